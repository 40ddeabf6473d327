using System.Collections.Generic;
using UnityEngine;

public class FireBirb : MonoBehaviour
{
    public EnemyClass data;
    public Rigidbody2D trans;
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
        trans = GetComponent<Rigidbody2D>();



    }

    /// <summary>
    /// Launches along its facing each time it is enabled.
    /// </summary>
    void OnEnable() 
    {
        trans = GetComponent<Rigidbody2D>();
        trans.velocity = transform.up * speed;
    }
   

    /// <summary>
    /// Deactivated instead of destroyed, so the object can be enabled again.
    /// </summary>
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
