/*
 * Enemy bullet behaviour: when enabled it starts moving along its facing, and it hands itself back
 * to the pooler when it touches a 'destroy' or 'bomb' trigger.
 */
using UnityEngine;

public class BulletInstance : MonoBehaviour
{
    public float speed = 1f;
    public bool useRB = true;
    public Vector3 rot;
    private BulletPooler shotManager;
    // Start is called before the first frame update
    void Start()
    {
        shotManager = BulletPooler.Instance;
    }

    private void OnEnable()
    {
        if (useRB) 
        {
            GetComponent<Rigidbody2D>().velocity = speed * transform.up;
        }
        else 
        {
            // Without the rigidbody, MovementJob moves it along this stored direction.
            rot = transform.up;
        }


    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("destroy") || other.gameObject.CompareTag("bomb"))
        {
            shotManager.DeleteBullet(this.gameObject);            
            Debug.Log("Collision");
        }
    }

}
