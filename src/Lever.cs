/*
 * Holds one on/off state that Toggle flips and LevelController reads.
 */
using UnityEngine;

public class Lever : MonoBehaviour
{
    public bool on;

    public void Toggle()
    {
        on = !on;
    }
}
