/*
 * Runs the player character. Each frame it reads input to set movement, facing and interactions;
 * each physics step it moves the body and any dragged cube, drains oxygen and runs the time-switch
 * timer. Health and oxygen live here and are mirrored to UI bars that Start finds by object name,
 * so Start has to run before any bar is updated. Interact probes a circle placed ahead of the last
 * facing direction and acts on the tag of the collider it finds. Death stops input and movement,
 * and DeathFinished reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Recomputed every frame in PlayerInput from origionalSpeed, so any value set here directly is
    /// overwritten.
    /// </summary>
    public float moveSpeed;
    public float origionalSpeed = 5f;
    /// <summary>
    /// Speed factor while dragging a cube: with origionalSpeed 5 and 0.25 the player moves at 1.25
    /// units per second.
    /// </summary>
    public float cubeMoveMultiplier = 0.25f;
    public float currentHealth;
    public float maxHealth = 10f;
    public float currentOxygen;
    public float maxOxygen = 20f;
    public int maxRewind;
    public int currentRewind; 
    /// <summary>
    /// Extra distance added beyond the facing step when placing the interaction circle; see
    /// SetPlayerInteractPos.
    /// </summary>
    public float interactOffset = 0.5f;
    public float cubeArea = 1f;

    /// <summary>
    /// Damage dealt on each oxygen tick once oxygen is empty: with 10 health and 0.25, this takes
    /// 40 ticks to kill.
    /// </summary>
    public float HealthLossMultiplier = 0.25f;
    /// <summary>
    /// Seconds between oxygen ticks: with 1 second per tick and 1 oxygen per tick, a full 20 drains
    /// in about 20 seconds.
    /// </summary>
    public float OxygenDecreaseRate = 1f;
    public float OxygenLossOnDecrease = 1f;
    /// <summary>
    /// Scales each tick's loss only while rapidOxygenDecrease is set, e.g. 3 makes each tick remove
    /// 3 instead of 1.
    /// </summary>
    public float OxygenRapidLossMultiplier = 1f;
    public float fadeWhiteTime = 2f;
    public float fadeWhiteRate;

    public HealthBar healthBar;
    public OxygenBar oxygenBar;
    public RewindBar rewindbar;

    public float interactRange;

    public LevelController levelController;

    /// <summary>
    /// Seconds the switch must recharge after a switched period ends before another switch is
    /// accepted.
    /// </summary>
    public float switchTimeCooldown = 2f;
    /// <summary>
    /// Seconds a time switch lasts before FixedUpdate switches back automatically.
    /// </summary>
    public float switchTimeUse = 5f;
    public float switchTimeCooldownTime;

    public float switchTimeUseTime;
    

    public bool switchTimeCooldownComplete = true;
    public bool switchTimeUseComplete = true;


    public Vector2 movement;
    /// <summary>
    /// Axis-aligned facing kept by PlayerInput; it survives releasing the keys, so the animator and
    /// the interaction circle keep the last facing.
    /// </summary>
    public Vector2 lastMovement;

    public Rigidbody2D rb;
    public Rigidbody2D cube;


    public Animator animator;

    public LayerMask InteractableLayer;

    public Transform originalInteractPos;
    /// <summary>
    /// World position of the interaction circle, recomputed every frame from lastMovement.
    /// </summary>
    private Vector2 interactPos;

    private Vector2 cubeAreaPos;

    public Collider2D thingToInteract;

    public Collider2D cubeCol;


    /// <summary>
    /// Countdown to the next oxygen tick, reset to OxygenDecreaseRate after each tick.
    /// </summary>
    public float OxygenTimeUntilDecrease;
    public bool OxygenDecreasing;

    public bool draggingCube;
    public bool rapidOxygenDecrease;

    public bool playerDead;

    public AudioSource deathSound;
    public AudioSource pickUpSound;

    public MusicController MusicController;

    public Music music;

    /// <summary>
    /// Finds shared scene objects by exact name and fills health and oxygen to their maxima. It
    /// also starts the switch bar full with cooldown at zero; since switchTimeCooldownComplete
    /// starts true, the first switch is allowed immediately.
    /// </summary>
    private void Start() 
    {
        music = GameObject.Find("InGame Music").GetComponent<Music>();

        healthBar = GameObject.Find("Health Bar").GetComponent<HealthBar>();
        oxygenBar = GameObject.Find("Oxygen Bar").GetComponent<OxygenBar>();
        rewindbar = GameObject.Find("Rewind Bar").GetComponent<RewindBar>();
        MusicController = GameObject.Find("Music Controller").GetComponent<MusicController>();
        currentHealth = maxHealth;
        healthBar.SetMaxHealth(maxHealth);
        Debug.Log("Start MaxO2 : " + maxOxygen);
        currentOxygen = maxOxygen;
        oxygenBar.SetMaxOxygen(maxOxygen);

        OxygenTimeUntilDecrease = OxygenDecreaseRate;

        levelController = GameObject.Find("Level Controller").GetComponent<LevelController>();

        rewindbar.SetMaxTime(switchTimeUse);
        rewindbar.SetTime(switchTimeUse);
        switchTimeUseTime = switchTimeUse;
        switchTimeCooldownTime = 0;
        moveSpeed = origionalSpeed;
    }

    private void FixedUpdate() 
    {
        
        // Oxygen drains only while the flag is set and the level is in present time, so being in
        // the other period pauses the countdown.
        if(OxygenDecreasing == true && levelController.presentTime == true)
        {
            // The test is strictly below zero, so each tick takes one physics step longer than
            // OxygenDecreaseRate.
            if (OxygenTimeUntilDecrease < 0)
            {
                
                
                LoseOxygen(OxygenLossOnDecrease);
                OxygenTimeUntilDecrease = OxygenDecreaseRate;
                
            }
            else
            {
                // Inside FixedUpdate, Time.deltaTime returns the fixed step, so this counts
                // physics time.
                OxygenTimeUntilDecrease -= Time.deltaTime;
            }
        }
        
        // While a switch is in use, the remaining time counts down on the bar; at zero, use is
        // marked complete and SwitchTime is called again to return to the other period. Example:
        // with 5 seconds of use and 2 of cooldown, the bar drains from 5 to 0, time switches back,
        // then the cooldown fills from 0 to 2 before another switch is accepted.
        if (switchTimeUseComplete == false)
        {
            if(switchTimeUseTime <= 0)
            {
                switchTimeUseComplete = true;
                levelController.SwitchTime();
            }
            else
            {
                switchTimeUseTime -= Time.deltaTime;
                
                rewindbar.SetTime(switchTimeUseTime);
            }
            // The cooldown stays blocked for the whole time a switch is in use.
            switchTimeCooldownComplete = false;
            rewindbar.SetMaxTime(switchTimeUse);
        }
        
        // After use ends, the cooldown time climbs toward switchTimeCooldown while the use time is
        // refilled. It is clamped, and the switch re-enabled, on the step after it passes the
        // limit.
        if(switchTimeUseComplete == true)
        {
            rewindbar.SetMaxTime(switchTimeCooldown);
            if (switchTimeCooldownTime < switchTimeCooldown)
            {
                switchTimeCooldownTime += Time.deltaTime;
                
                
                rewindbar.SetTime(switchTimeCooldownTime);
                switchTimeUseTime = switchTimeUse;
                
            }
            else if (switchTimeCooldownTime > switchTimeCooldown)
            {
                switchTimeCooldownTime = switchTimeCooldown;
                switchTimeCooldownComplete = true;
            }
        }
        
        if(playerDead != true)
        {
            // A diagonal input of (1,1) moves about 1.41 times as far per step as a single axis.
            rb.MovePosition(rb.position + movement * moveSpeed * Time.fixedDeltaTime);
        }
        
        // The dragged cube gets the same step as the player, so it moves in lockstep and stops
        // when the player dies.
        if(draggingCube == true && playerDead != true)
        {
            cube.MovePosition(cube.position + movement * moveSpeed * Time.fixedDeltaTime);    
        } 
    }



    private void Update() 
    {
        // In dev mode, oxygen loss is switched off every frame and the level controller is told to
        // keep doors active and run its level selection.
        if (music.DevMode == true)
        {
            OxygenDecreasing = false;
            levelController.DoorAlwaysActive();
            levelController.LevelSelect();
        }

        // While dead, no input, interaction or facing updates run.
        if (playerDead != true)
        {
            PlayerInput();

            PlayerInteract();

            SetPlayerInteractPos();
            
        }
        // Dragging ends whenever the last interaction probe found nothing, or when the held object
        // has been destroyed, since Unity compares destroyed objects equal to null.
        if(thingToInteract == null)
        {
            draggingCube = false;
        }
    }

        

    /// <summary>
    /// Health is not clamped, and PlayerDie runs before the bar update, so a killing hit still
    /// shows its zero or negative value on the bar.
    /// </summary>
    private void TakeDamage(float damage) 
    {
        currentHealth -= damage;
            if (currentHealth <= 0) 
            {
                PlayerDie();
            }
        healthBar.SetHealth(currentHealth);    
    }

    /// <summary>
    /// The rapid multiplier is applied before subtracting. Oxygen is then clamped at zero so the
    /// bar never goes negative, and each tick at zero deals HealthLossMultiplier damage.
    /// </summary>
    private void LoseOxygen(float air) 
    {
        if(rapidOxygenDecrease == true)
        {
            air = air * OxygenRapidLossMultiplier;
        }

        currentOxygen -= air;
            if (currentOxygen < 0) 
            {
                currentOxygen = 0;
            }    
            if (currentOxygen <= 0) 
            {
                TakeDamage(HealthLossMultiplier);
            }
        oxygenBar.SetOxygen(currentOxygen);    
    }

    /// <summary>
    /// Setting playerDead stops movement, input and interaction here and also stops turret fire,
    /// since Turret checks this flag. It then notifies the music controller, triggers the death
    /// animation and plays the death sound if it is not already playing.
    /// </summary>
    private void PlayerDie() 
    {
        playerDead = true;
        MusicController.PlayerDied();
        animator.SetTrigger("DeathAnimation");

        if(deathSound.isPlaying == false)
        {
            deathSound.Play();
            deathSound.Play();
        }
    }

    /// <summary>
    /// Reloads the active scene by build index, which resets all level state.
    /// </summary>
    public void DeathFinished() 
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void PlayerInput() 
    {
        // Speed is chosen before reading input, so it follows the dragging state set during the
        // previous frame.
        if(draggingCube == true)
        {
            moveSpeed = origionalSpeed * cubeMoveMultiplier;
        }
        else
        {
            moveSpeed = origionalSpeed;
        }
        
        movement.x = Input.GetAxisRaw ("Horizontal");
        movement.y = Input.GetAxisRaw ("Vertical");

        if(Input.GetAxisRaw ("Horizontal") != 0)
        {
            lastMovement.x = Input.GetAxisRaw ("Horizontal");

            if(Input.GetAxisRaw ("Vertical") == 0)
            {
                lastMovement.y = 0;
            }
        }

        if(Input.GetAxisRaw ("Vertical") != 0)
        {
            lastMovement.y = Input.GetAxisRaw ("Vertical");
        }

        // This last block overrides the earlier ones so the facing always lies on one axis, with
        // horizontal winning: pressing right and up gives movement (1,1) but lastMovement (1,0).
        // With no input, lastMovement keeps its previous value.
        if (movement.x != 0) 
        {
            lastMovement.x = movement.x;
            lastMovement.y = 0;
        }

        else if (movement.y != 0) 
        {
            lastMovement.y = movement.y;
            lastMovement.x = 0;
        }

        animator.SetFloat ("MovementX", movement.x);
        animator.SetFloat ("MovementY", movement.y);
        animator.SetFloat ("LastX", lastMovement.x);
        animator.SetFloat ("LastY", lastMovement.y);
        // Squared length of the raw input, e.g. 0 when idle, 1 on one axis and 2 on a diagonal.
        animator.SetFloat ("Speed", movement.sqrMagnitude);

        // A switch is accepted only after the cooldown. It switches time, refills the bar to the
        // full use time and starts the use countdown that FixedUpdate runs.
        if (Input.GetButtonDown ("SwitchTime") && switchTimeCooldownComplete == true) 
        {
            levelController.SwitchTime();
            rewindbar.SetMaxTime(switchTimeUse);
            rewindbar.SetTime(switchTimeUse);

            switchTimeUseComplete = false;
            switchTimeCooldownTime = 0;
        }
    }

    private void PlayerInteract() 
    {
        if (Input.GetButtonDown ("Interact"))
        {
            // Update calls this before SetPlayerInteractPos, so the probe uses the position
            // computed in the previous frame.
            thingToInteract = Physics2D.OverlapCircle (interactPos, interactRange, InteractableLayer);

            // A press while dragging only releases the cube; the probe above has still replaced
            // thingToInteract.
            if (draggingCube == true)
            {
                draggingCube = false;
                return;
            }
            
            if (thingToInteract != null) 
            {
                
                    // Dispatches on the collider's tag, and each tag expects the matching
                    // component on the same object.
                    if(thingToInteract.tag == "Lever") 
                    {
                        thingToInteract.GetComponent<Lever>().Toggle();
                        
                    }

                    else if (thingToInteract.tag == "Symbol") 
                    {
                        thingToInteract.GetComponent<Symbol>().NextSymbol();
                        
                    }

                    else if (thingToInteract.tag == "Cube" && draggingCube == false) 
                    {
                        if(draggingCube == false)
                        {
                            // Stores the cube's body so FixedUpdate moves it by the same step as
                            // the player.
                            cube = thingToInteract.GetComponent<Rigidbody2D>();
                            thingToInteract.GetComponent<Cube>().DragCube();
                            draggingCube = true;
                        }
                    }

                    else if (thingToInteract.tag == "Turret Switch") 
                    {
                        thingToInteract.GetComponent<TurretSwitch>().ToggleTurrets();
                        
                    }

                    else if (thingToInteract.tag == "Health Pack") 
                    {
                        // Pickups refill to the maximum rather than adding an amount, and the
                        // pickup object is destroyed.
                        pickUpSound.Play();
                        healthBar.SetHealth(maxHealth);
                        currentHealth = maxHealth; 

                        Destroy(thingToInteract.gameObject);
                    }

                    else if (thingToInteract.tag == "Oxygen Pack") 
                    {
                        pickUpSound.Play();
                        oxygenBar.SetOxygen(maxOxygen);
                        currentOxygen = maxOxygen;
                        Destroy(thingToInteract.gameObject);
                    }
                    
                
            }
            
        }
    }

    public void FastOxygenDecrease()
    {
        rapidOxygenDecrease = true;
    }

    public void NormalOxygenDecrease()
    {
        rapidOxygenDecrease = false;
    }
    /// <summary>
    /// Places the probe one facing step plus interactOffset beyond originalInteractPos along the
    /// facing axis. Facing right with offset 0.5 gives x + 1.5 with y unchanged; with no facing
    /// yet, the probe sits at originalInteractPos itself.
    /// </summary>
    public void SetPlayerInteractPos() 
    {
        if(lastMovement.x > 0)
        {
            interactPos.x = originalInteractPos.position.x + lastMovement.x + interactOffset;
        }
        else if (lastMovement.x < 0)
        {
            interactPos.x = originalInteractPos.position.x + lastMovement.x - interactOffset;
        }
        else 
        {
            interactPos.x = originalInteractPos.position.x + lastMovement.x;
        }

        if (lastMovement.y > 0)
        {
            interactPos.y = originalInteractPos.position.y + lastMovement.y + interactOffset; 
        }
        else if(lastMovement.y < 0) 
        {
            interactPos.y = originalInteractPos.position.y + lastMovement.y - interactOffset;
        }
        else
        {
            interactPos.y = originalInteractPos.position.y + lastMovement.y;
        }
    }
    private void OnDrawGizmosSelected() 
    {
        Gizmos.color = Color.red;
        // Draws the probe circle in the editor while the player is selected.
        Gizmos.DrawWireSphere(interactPos, interactRange);    
    }
    
    /// <summary>
    /// Each collision with a collider tagged "Turret Projectile" costs one health, so with 10
    /// maximum health the tenth hit kills.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D col) 
    {
        
        if(col.collider.tag == "Turret Projectile") 
        {
            TakeDamage(1);
            
        }
    }
}
