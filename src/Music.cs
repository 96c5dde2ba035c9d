using UnityEngine;

/// <summary>
/// Holds the volumes that the pause menu seeds its sliders from and writes back, and the dev mode
/// switch that the player reads.
/// </summary>
public class Music : MonoBehaviour
{
    public float sfxVolumeFloat = 1f;
    public float musicVolumeFloat = 1f;
    public bool DevMode;
}
