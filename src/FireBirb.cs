/*
 * Enemy that flies straight along its facing at a set speed from the moment it is enabled, and
 * deactivates itself once its health reaches zero or it leaves a 'destroy' trigger.
 */
using System.Collections.Generic;
using UnityEngine;

public class FireBirb : MonoBehaviour
{
    public EnemyClass data;
    public Rigidbody2D rb;
    public float speed;
    private BulletPooler shotManager;
    private pettyEnemyList list;
    public int count;
    public BulletPrefab bullet;
    public List<BulletInstance> inst;
    // Start is called before the first frame update
    void Start()
    {
        data = GetComponent<EnemyClass>();
        shotManager = BulletPooler.Instance;



    }

    void OnEnable() 
    {
        // Fetched here rather than in Start because OnEnable runs first.
        rb = GetComponent<Rigidbody2D>();
        rb.velocity = transform.up * speed;
    }
   

    void FixedUpdate()
    {
        if (data.health <= 0)
        {
            this.gameObject.SetActive(false);
        }
    }


    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("destroy"))
        {
            this.gameObject.SetActive(false);
        }
    }
}
