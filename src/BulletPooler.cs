using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletPooler : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other components can read it safely from their own Start.
    /// </summary>
    public static BulletPooler Instance;

    [System.Serializable]
    public class Pool
    {
        public string tag;
        public GameObject prefab;
        public int size;
    }
    [HideInInspector]
    public Queue<GameObject> playerPool = new Queue<GameObject>();
    public Pool bullets;
    public Pool playerBullets;
    public Pool[] items;
    public List<GameObject> activeBullets;

    public Dictionary<string, Queue<GameObject>> poolDict;
    [HideInInspector]
    public Queue<GameObject> bulletPool;

    private void Awake()
    {
        Instance = this;
    }


    // Start is called before the first frame update
    void Start()
    {
        poolDict = new Dictionary<string, Queue<GameObject>>();
        bulletPool = new Queue<GameObject>();
        
        for (int i = 0; i < bullets.size; i++) 
        {
            GameObject obj = Instantiate(bullets.prefab);
            obj.SetActive(false);
            bulletPool.Enqueue(obj);
        }

        for (int i = 0; i < items.Length; i++) 
        {
            Queue<GameObject> objPool = new Queue<GameObject>();

            for (int s = 0; s < items[i].size; s++) 
            {
                GameObject obj = Instantiate(items[i].prefab);
                obj.SetActive(false);
                objPool.Enqueue(obj);
            }
            // Dictionary.Add throws if two items share a tag, so each tag must be unique.
            poolDict.Add(items[i].tag, objPool);
        }

        playerPool = new Queue<GameObject>();
        for (int i = 0; i < playerBullets.size; i++) 
        {
            GameObject obj = Instantiate(playerBullets.prefab);
            obj.SetActive(false);
            playerPool.Enqueue(obj);
        }
        
    }

    public GameObject SpawnBullet(Vector2 position, float rotation, float speed, Sprite img, Vector2 size, bool cap) 
    {
        
        
        // The pool works as a ring. Each spawn takes the front object and puts it back at the end,
        // so when every bullet is in use the oldest one is reused; it is deleted first, so it is
        // listed once and OnEnable sets its new velocity. A pool of size 0 throws here.
        GameObject obj = bulletPool.Dequeue();
        if (obj.activeSelf) DeleteBullet(obj);
        obj.transform.position = position;
        //For rotations 
        obj.transform.rotation = Quaternion.Euler(Vector3.forward * rotation);
        //For Bullets's Speed
        obj.GetComponent<BulletInstance>().speed = speed;
        //For Sprites
        obj.GetComponent<SpriteRenderer>().sprite = img;
        
        
        //Changes bullet's size, just to actively change hitboxes.     
        if(cap)
        {
            // Capsule hitbox. Squid heads and other long bullets
            CapsuleCollider2D altCollider = obj.GetComponent<CapsuleCollider2D>();
            altCollider.enabled = true;
            obj.GetComponent<CircleCollider2D>().enabled = false;
            altCollider.size = size;
        }
        else
        {
            //Circle
            CircleCollider2D chitbox = obj.GetComponent<CircleCollider2D>();
            chitbox.enabled = true;
            obj.GetComponent<CapsuleCollider2D>().enabled = false;
            // Circle hitboxes use only size.x as their radius.
            chitbox.radius = size.x;
        }

        // Activate last, because OnEnable reads speed and transform.up to set the velocity.
        obj.SetActive(true);
        activeBullets.Add(obj);
        bulletPool.Enqueue(obj);
        return obj;
    }

    public GameObject SpawnBullet2(Vector2 position, Quaternion rotation, float speed, Sprite img, Vector2 size, bool cap) 
    {
        
        
        GameObject obj = bulletPool.Dequeue();
        if (obj.activeSelf) DeleteBullet(obj);
        obj.transform.position = position;
        //For rotations 
        obj.transform.rotation = rotation;
        //For Bullets's Speed
        obj.GetComponent<BulletInstance>().speed = speed;
        //For Sprites
        obj.GetComponent<SpriteRenderer>().sprite = img;
        
        
        //Changes bullet's size, just to actively change hitboxes.     
        if(cap)
        {
            // Capsule hitbox. Squid heads and other long bullets
            CapsuleCollider2D altCollider = obj.GetComponent<CapsuleCollider2D>();
            altCollider.enabled = true;
            obj.GetComponent<CircleCollider2D>().enabled = false;
            altCollider.size = size;
        }
        else
        {
            //Circle
            CircleCollider2D chitbox = obj.GetComponent<CircleCollider2D>();
            chitbox.enabled = true;
            obj.GetComponent<CapsuleCollider2D>().enabled = false;
            chitbox.radius = size.x;
        }

        obj.SetActive(true);
        activeBullets.Add(obj);
        bulletPool.Enqueue(obj);
        return obj;
    }

    public GameObject SpawnBulletA(Vector2 position, float rotation, float speed, BulletPrefab archetype, int shot)
    {
        // shot must be a valid index into archetype.bullets.
        Sprite img = archetype.bullets[shot];
        Vector2 size = archetype.size;
        bool cap = archetype.capsule;
        
        GameObject obj = bulletPool.Dequeue();
        if (obj.activeSelf) DeleteBullet(obj);
        obj.transform.position = position;
        //For rotations 
        obj.transform.rotation = Quaternion.Euler(Vector3.forward * rotation);
        //For Bullets's Speed
        obj.GetComponent<BulletInstance>().speed = speed;
        //For Sprites
        obj.GetComponent<SpriteRenderer>().sprite = img;
        
        
        //Changes bullet's size, just to actively change hitboxes.     
        if(cap)
        {
            // Capsule hitbox. Squid heads and other long bullets
            CapsuleCollider2D altCollider = obj.GetComponent<CapsuleCollider2D>();
            altCollider.enabled = true;
            obj.GetComponent<CircleCollider2D>().enabled = false;
            altCollider.size = size;
        }
        else
        {
            //Circle
            CircleCollider2D chitbox = obj.GetComponent<CircleCollider2D>();
            chitbox.enabled = true;
            obj.GetComponent<CapsuleCollider2D>().enabled = false;
            chitbox.radius = size.x;
        }

        obj.SetActive(true);
        activeBullets.Add(obj);
        bulletPool.Enqueue(obj);
        return obj;
    }

    public GameObject SpawnBullet2A(Vector2 position, Quaternion rotation, float speed, BulletPrefab archetype, int shot) 
    {
        Sprite img = archetype.bullets[shot];
        Vector2 size = archetype.size;
        bool cap = archetype.capsule;
        
        GameObject obj = bulletPool.Dequeue();
        if (obj.activeSelf) DeleteBullet(obj);
        obj.transform.position = position;
        //For rotations 
        obj.transform.rotation = rotation;
        //For Bullets's Speed
        obj.GetComponent<BulletInstance>().speed = speed;
        //For Sprites
        obj.GetComponent<SpriteRenderer>().sprite = img;
        
        
        //Changes bullet's size, just to actively change hitboxes.     
        if(cap)
        {
            // Capsule hitbox. Squid heads and other long bullets
            CapsuleCollider2D altCollider = obj.GetComponent<CapsuleCollider2D>();
            altCollider.enabled = true;
            obj.GetComponent<CircleCollider2D>().enabled = false;
            altCollider.size = size;
        }
        else
        {
            //Circle
            CircleCollider2D chitbox = obj.GetComponent<CircleCollider2D>();
            chitbox.enabled = true;
            obj.GetComponent<CapsuleCollider2D>().enabled = false;
            chitbox.radius = size.x;
        }

        obj.SetActive(true);
        activeBullets.Add(obj);
        bulletPool.Enqueue(obj);
        return obj;
    }

    /// <summary>
    /// Player bullets use their own ring queue and are not added to activeBullets, so ClearBullets
    /// leaves them alone.
    /// </summary>
    public GameObject PlayerBullet(Vector2 position, Quaternion rotation, float damage, float speed) 
    {
        GameObject obj = playerPool.Dequeue();
        PlayerBullet bul = obj.GetComponent<PlayerBullet>();
        obj.transform.position = position;
        obj.transform.rotation = rotation;
        bul.damage = damage;
        bul.speed = speed;
        obj.SetActive(true);
        playerPool.Enqueue(obj);
        return obj;
    }
 

    public void DeleteBullet(GameObject bullet) 
    {
        // List.Remove drops only the first matching entry.
        activeBullets.Remove(bullet);
        bullet.SetActive(false);
    }

    /// <summary>
    /// Deactivates every active bullet and empties activeBullets.
    /// </summary>
    public void ClearBullets() 
    {
        for (int i = 0; i < activeBullets.Count; i++) 
        {
            activeBullets[i].SetActive(false);
        }
        activeBullets.Clear();
    }

    public GameObject SpawnItem(Vector2 position, string tag) 
    {
        // An unknown tag logs a warning and returns null, so callers must check the result.
        if (!poolDict.ContainsKey(tag)) 
        {
            Debug.LogWarning(tag + " does not exist.");
            return null;
        }
        
        GameObject obj = poolDict[tag].Dequeue();
        obj.transform.position = position;
        obj.SetActive(true);

        poolDict[tag].Enqueue(obj);
        return obj;
    }

    
}
