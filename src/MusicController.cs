/*
 * Stops the given music source when PlayerDied is called.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
    public AudioSource music;

    public void PlayerDied()
    {
        music.Stop();
    }
}
