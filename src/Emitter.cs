/*
 * Fires pooled bullets on a fixed rhythm: WriteData copies sprite, size, collider shape, speed and
 * timing from a bullet prefab, and each physics step spawns one along the parent's rotation when
 * the counter matches.
 */
using UnityEngine;

public class Emitter : MonoBehaviour
{
    private BulletPooler shotManager;
    public int count;
    public Sprite shot;
    public Vector2 size;
    public bool capsule;
    public int space;
    public int offset;
    public Transform parent;
    public float speed = 1;
    public void WriteData(BulletPrefab bullet, int sprite, int spce, int offst, float spd)
    {
        shot = bullet.bullets[sprite];
        size = bullet.size;
        capsule = bullet.capsule;
        speed = spd;
        space = spce;
        offset = offst;
    }
    void Start()
    {
        shotManager = BulletPooler.Instance;
    }

     void FixedUpdate()
    {
        // With space 4 and offset 1, shots fire on steps 1, 5, 9 and so on.
        if(count % space == offset){
            shotManager.SpawnBullet2(transform.position, parent.rotation, speed, shot, size, capsule);
        }
        count++;
    }
}
