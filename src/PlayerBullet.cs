/*
 * Player shot launched along its facing when enabled. On touching an enemy it passes its damage to
 * that enemy's EnemyClass and deactivates; a 'destroy' trigger also deactivates it.
 */
using UnityEngine;

public class PlayerBullet : MonoBehaviour
{
    public float speed = 5f;
    public float damage = 1f;

    public Rigidbody2D rb;
    private BulletPooler shotManager;

    // Start is called before the first frame update
    void Start()
    {
        shotManager = BulletPooler.Instance;




    }


    void OnEnable() 
    {
        // The pooler's PlayerBullet sets speed and rotation before activating, so this uses the
        // current shot's values.
        rb.velocity = transform.up * speed;
    }

    void FixedUpdate()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("enemy"))
        {
            //enemy gameobject takes damage
            collision.gameObject.GetComponent<EnemyClass>().Damage(damage);
            Debug.Log("THAT'S A LOT OF DAMAGE!!");
            this.gameObject.SetActive(false);
        }

        if (collision.CompareTag("destroy"))
        {
            this.gameObject.SetActive(false);
        }
    }

}
