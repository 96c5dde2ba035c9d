using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows the level of the current time period, and keeps the door active while every symbol is
/// solved and every lever is on.
/// </summary>
public class LevelController : MonoBehaviour
{
    public bool presentTime = true;
    public GameObject presentLevel;
    public GameObject pastLevel;
    public GameObject door;
    public Symbol[] symbols = new Symbol[0];
    public Lever[] levers = new Lever[0];

    private bool doorAlwaysActive;

    private void Update()
    {
        bool solved = true;

        for (int i = 0; i < symbols.Length; i++)
        {
            if (symbols[i].solved == false)
            {
                solved = false;
            }
        }

        for (int i = 0; i < levers.Length; i++)
        {
            if (levers[i].on == false)
            {
                solved = false;
            }
        }

        door.SetActive(solved || doorAlwaysActive);
    }

    public void SwitchTime()
    {
        presentTime = !presentTime;
        presentLevel.SetActive(presentTime);
        pastLevel.SetActive(!presentTime);
    }

    /// <summary>
    /// Called every frame in dev mode: the door stays active whatever the puzzles say.
    /// </summary>
    public void DoorAlwaysActive()
    {
        doorAlwaysActive = true;
    }

    /// <summary>
    /// Called every frame in dev mode: number key N loads the scene with build index N.
    /// </summary>
    public void LevelSelect()
    {
        for (int i = 0; i <= 9; i++)
        {
            if (Input.GetKeyDown(KeyCode.Alpha0 + i))
            {
                SceneManager.LoadScene(i);
            }
        }
    }
}
