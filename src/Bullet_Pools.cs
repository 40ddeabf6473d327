/*
 * Bullet pool in which Start builds, for each serialized Pool entry, a queue of inactive instances
 * under one parent object, keyed by tag. SpawnBullet takes the oldest instance from a tag's queue,
 * moves and reactivates it, sets its atk and calls Initialize. It then puts the instance straight
 * back at the tail, so each pool hands out its instances in round-robin order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bullet_Pools : MonoBehaviour
{
    public static Bullet_Pools instance; //Singleton
    public List<Pool> pools; //Serialized List of Bullet Pools
    public Dictionary<string, Queue<Bullet_Movement>> BulletDictionary; //Dictionary with Queues of Bullets

    private void Awake() {
        instance = this;
    }
    private void Start() {

        //Creating BulletDictionary
        BulletDictionary = new Dictionary<string, Queue<Bullet_Movement>>();
        foreach(Pool pool in pools){
            Queue<Bullet_Movement> queue = new Queue<Bullet_Movement>();

            GameObject parent = Instantiate<GameObject>(new GameObject(pool.tag + " Objects"), transform);

            for (int i = 0; i < pool.size; i++)
            {
                Bullet_Movement bullet = Instantiate(pool.prefab, parent.transform);
                bullet.gameObject.SetActive(false);
                queue.Enqueue(bullet);
            }

            // Dictionary.Add throws if two pools share a tag.
            BulletDictionary.Add(pool.tag, queue);
        }

    }

    //Spawning Bullets and sending them to the BulletDictionary
    public Bullet_Movement SpawnBullet(string tag, Vector3 position, Quaternion rotation, float atk)
    {

        // An unknown tag throws KeyNotFoundException, and a pool of size zero throws here because
        // its queue is empty.
        Bullet_Movement spawnedObject = BulletDictionary[tag].Dequeue();
        spawnedObject.transform.position = position;
        spawnedObject.transform.rotation = rotation;
        spawnedObject.gameObject.SetActive(true);
        spawnedObject.atk = atk;
        spawnedObject.Initialize();
        // The instance is requeued at once, so the queue never shrinks and a bullet still in
        // flight is taken again after size more spawns of this tag.
        BulletDictionary[tag].Enqueue(spawnedObject);

        return spawnedObject;
    }
    
    [System.Serializable]
    public class Pool {
        public string tag;
        public Bullet_Movement prefab;
        public int size;
    }
}
