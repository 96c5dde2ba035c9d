using UnityEngine;

/// <summary>
/// The player moves the cube's Rigidbody2D itself; the cube only plays its sound when picked up.
/// </summary>
public class Cube : MonoBehaviour
{
    public AudioSource dragSound;

    public void DragCube()
    {
        dragSound.Play();
    }
}
