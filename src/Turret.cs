/*
 * Fires a projectile at the object named Player at a fixed interval while its active flag is set
 * and the player is alive. Every frame it shows or hides a child object to match that flag.
 * TurretSwitch sets the flag and calls ResetTimer.
 */
using UnityEngine;

public class Turret : MonoBehaviour
{
    GameObject player;
    public bool active = true;
    public GameObject activeTurret;

    public Rigidbody2D ProjectilePrefab;
    public float turretCooldownLength = 3f;
    public float turretCooldownTimer;

    public Rigidbody2D projectileRB;
    public float speed;

    public Vector3 towardsPlayer;

    public AudioSource fireSound;
    void Start()
    {
        turretCooldownTimer = turretCooldownLength;
        player = GameObject.Find("Player");
    }

    // Update is called once per frame
    void Update()
    {
        
        if(active == true)
        {
            activeTurret.SetActive(true);
        }
        else
        {
            activeTurret.SetActive(false);
        }
    }

    void FixedUpdate() 
    {
        if(active == true && player.GetComponent<Player>().playerDead != true)
        {
            // Counts down in physics time and restarts the interval before firing, so shots come
            // every turretCooldownLength seconds plus one step.
            if (turretCooldownTimer <= 0)
            {
                turretCooldownTimer = turretCooldownLength;
                FireTurret();
            }
            else 
            {
                turretCooldownTimer -= Time.deltaTime;
            }
        }
        
    }

    void FireTurret() 
    {
        fireSound.Play();

        var projectileSpawnPos = new Vector3(transform.position.x, transform.position.y + 0.82f, transform.position.z);

        // Takes the vector from the raised spawn point to the player and divides it by the
        // turret-to-player distance; this is then scaled by speed to give the projectile's
        // velocity.
        towardsPlayer = (player.transform.position - projectileSpawnPos) / (player.transform.position - gameObject.transform.position).magnitude;
        
        projectileRB = Instantiate(ProjectilePrefab, projectileSpawnPos, Quaternion.identity);

        projectileRB.velocity = towardsPlayer * speed;

    }

    public void ResetTimer() 
    {
        turretCooldownTimer = turretCooldownLength;
    }
}
