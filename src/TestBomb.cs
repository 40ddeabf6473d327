/*
 * 2D projectile that flies along its up direction at speed, turning ang degrees each physics step
 * so that it curves. It disables itself on touching a "destroy" trigger. While overlapping an
 * "enemy", it deals dmg through EnemyClass each time its timer reaches rte.
 */
using UnityEngine;

public class TestBomb : MonoBehaviour
{
    public Rigidbody2D rb;
    public float speed;
    public float ang;
    public float dmg;
    public float rte;
    public float tiem;

    private void OnEnable()
    {

        rb = GetComponent<Rigidbody2D>();
        rb.velocity = transform.up * speed;

    }

    private void FixedUpdate()
    {

        transform.Rotate(Vector3.forward * ang);
        rb.velocity = transform.up * speed;

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {

        if(collision.CompareTag("destroy")){

        gameObject.SetActive(false);

        }

        
    }

    private void OnTriggerStay2D(Collider2D collision)
    {

        if(collision.CompareTag("enemy")){

            // tiem accumulates while overlapping and each hit resets it to 0, so an rte of 0.5
            // hits roughly twice a second.
            if(tiem >= rte){

                collision.gameObject.GetComponent<EnemyClass>().Damage(dmg);
                Debug.Log("THAT'S A LOT OF DAMAGE!!");
                tiem = 0;

            }else{

                tiem += Time.deltaTime;

            }

        }

    }

}
