/*
 * Splits its turrets into a group that starts on and a group that starts off. In present time it
 * turns on one group according to the switch flag, and in the other period it forces both groups
 * off. ToggleTurrets, called from the player's interaction, flips every turret and also the
 * switch's own flag and sprite.
 */
using UnityEngine;

public class TurretSwitch : MonoBehaviour
{
    public GameObject[] turretArray = new GameObject[0];
    public GameObject[] startOnArray = new GameObject[0];
    public GameObject[] startOffArray = new GameObject[0];

    public bool startLevel = true;

    public GameObject turretSwitchOff;
    public bool active;

    public LevelController levelController;

    public int startOnCount;
    public int startOffCount;

    void Start()
    {
        int startOnIndex;
        int startOffIndex;
        levelController = GameObject.Find("Level Controller").GetComponent<LevelController>();

        // Grouping uses each turret object's own active state at start, not the Turret component's
        // flag; the two counts size the arrays before they are filled in order.
        for (int i = 0; i < turretArray.Length; i++)
        {
            Debug.Log(i + ": " + "turretArray: " + turretArray[i].active);

            if(turretArray[i].active == true)
            {
                startOnCount++;
            }
            else
            {
                startOffCount++;
            }
        }


        
        System.Array.Resize(ref startOnArray, startOnCount);
        System.Array.Resize(ref startOffArray, startOffCount);

        Debug.Log("startOnCount: " + startOnCount);
        Debug.Log("startOffCount: " + startOffCount);


        startOnIndex = 0;
        startOffIndex = 0;

        for (int i = 0; i < turretArray.Length; i++)
        {
            if(turretArray[i].active == true)
            {
                startOnArray[startOnIndex] = turretArray[i];
                startOnIndex++;
            }
            else
            {
                startOffArray[startOffIndex] = turretArray[i];
                startOffIndex++;
            }
        }

        // Two toggles cancel out for every flag, but the second resets the timer of each turret it
        // turns back on. It also leaves the sprites matching the switch's active flag.
        ToggleTurrets();

        ToggleTurrets();
    }

    
    void Update()
    {
        // In the other time period both groups are forced off every frame, whatever the switch state.
        if(levelController.presentTime == false)
        {
            for(int i = 0; i < startOnArray.Length; i++)
            {
                startOnArray[i].GetComponent<Turret>().active = false;
            }
            for(int i = 0; i < startOffArray.Length; i++)
            {
                startOffArray[i].GetComponent<Turret>().active = false;
            }
        }

        
        // Update only turns a group on; the other group goes off through the flip in ToggleTurrets
        // or the past-time branch above.
        if(levelController.presentTime == true)
        {
            if(active == true)
            {
                for(int i = 0; i < startOnArray.Length; i++)
                {
                    startOnArray[i].GetComponent<Turret>().active = true;
                }
            }
            else
            {
                for (int i = 0; i < startOffArray.Length; i++) {
                    startOffArray[i].GetComponent<Turret>().active = true;
                }
            }
        }
    }

    /// <summary>
    /// Flips each Turret flag, resetting the countdown of any turret turned on so it waits a full
    /// interval before firing. It then flips the switch flag, showing the off sprite when the flag
    /// becomes false and its own sprite when it becomes true.
    /// </summary>
    public void ToggleTurrets()
    {
        for (int i = 0; i < turretArray.Length; i++)
        {
            
            if(turretArray[i].GetComponent<Turret>().active == true)
            {
                turretArray[i].GetComponent<Turret>().active = false;
                Debug.Log("TurretArray " + i + ": "  + "false");
            }
            else
            {
                turretArray[i].GetComponent<Turret>().active = true;
                turretArray[i].GetComponent<Turret>().ResetTimer();
                Debug.Log("TurretArray " + i + ": "  + "true");
            }
        }

        if(active == true)
        {
            active = false;
            turretSwitchOff.GetComponent<SpriteRenderer>().enabled = true;
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
        }
        else
        {
            active = true;
            turretSwitchOff.GetComponent<SpriteRenderer>().enabled = false;
            gameObject.GetComponent<SpriteRenderer>().enabled = true;
        }
    }
}
