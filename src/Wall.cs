/*
 * Deactivates any 'bullet'-tagged object entering its trigger, through the pooler's DeleteBullet,
 * so it also leaves the active list.
 */
using UnityEngine;

public class Wall : MonoBehaviour
{
    private BulletPooler shotManager;
    // Start is called before the first frame update
    void Start()
    {
        shotManager = BulletPooler.Instance;
    }

    

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("bullet"))
        {
            shotManager.DeleteBullet(other.gameObject);            
            Debug.Log("Collision");
        }
    }
}
