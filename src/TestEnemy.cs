/*
 * Enemy that moves down at a set speed while firing two turning rings, five bullets every 10
 * physics steps and six every 15. It adds itself to pettyEnemyList's enemies on Start. It removes
 * itself when its health hits zero or it leaves a 'Finish' trigger after at least 180 steps.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestEnemy : MonoBehaviour
{
    private BulletPooler shotManager;
    private pettyEnemyList list;
    public int count;
    public Sprite shot;
    public Sprite shot2;
    public Vector2 size;
    public Vector2 size2;
    public bool caps;
    public bool caps2;
    public EnemyClass data;
    public Rigidbody2D rb;
    public float speed;
    // Start is called before the first frame update
    void Start()
    {
        data = GetComponent<EnemyClass>();
        shotManager = BulletPooler.Instance;
        list = pettyEnemyList.Instance;
        rb = GetComponent<Rigidbody2D>();
        list.enemies.Add(this.gameObject);
        
    }

    void FixedUpdate()
    {
        
        if (count % 10 == 0)
        {
            for (int i = 0; i < 5; i ++) 
            {
                // Five shots 72° apart span the circle and the ring turns 1.2° per step, so at
                // count 10 the first shot is at 12°.
                shotManager.SpawnBullet(transform.position, count * 1.2f + (i * 72), 3, shot, size, caps);
            }
            
        }
        if (count%15 == 0) 
        {
            for (int i = 0; i < 6; i ++) 
            {
                // Six shots 60° apart, turning the other way by 1.1° per step.
                shotManager.SpawnBullet(transform.position,count *-1.1f + (i * 60), 1.5f, shot2, size2, caps2);
            }
        }


        count++;
        rb.velocity = Vector2.down * speed;

        if (data.health <= 0) 
        {
            // Taken off the list and stops firing right away. The object itself is destroyed 0.5 s
            // later.
            list.enemies.Remove(this.gameObject);
            Destroy(this.gameObject, .5f);
            enabled = false;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Finish") && count >= 180)
        {
            list.enemies.Remove(this.gameObject);
            Destroy(this.gameObject, .5f);
        }
    }


}
