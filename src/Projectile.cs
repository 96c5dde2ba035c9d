using UnityEngine;

public class Projectile : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    /// <summary>
    /// The projectile is removed on its first collision with anything.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        Destroy(gameObject);
    }
}
