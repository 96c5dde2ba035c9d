using UnityEngine;

/// <summary>
/// Plays the part of the player's death clip: one second after the Animator gets the
/// "DeathAnimation" trigger, the clip's animation event calls DeathFinished, as Unity's would.
/// </summary>
public class DeathClip : MonoBehaviour
{
    private float time;

    private void Update()
    {
        if (GetComponent<Animator>().triggers.Contains("DeathAnimation"))
        {
            time += Time.deltaTime;
            if (time >= 1f)
            {
                GetComponent<Player>().DeathFinished();
            }
        }
    }
}
