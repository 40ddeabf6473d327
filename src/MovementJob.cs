/*
 * Moves pooled bullets each frame with a parallel job. It copies each object in the pooler's queue
 * (position, stored direction rot and speed) into native arrays, runs BulletMovement over them and
 * writes the new positions back to the transforms. The arrays are allocated and disposed within
 * each Update.
 */
using System.Collections.Generic;
using Unity.Collections;
using Unity.Jobs;
using UnityEngine;

internal class MovementJob : MonoBehaviour
{
    public BulletPooler pool;
    private Queue<GameObject> bulletPool;

    // Start is called before the first frame update
    public void Start()
    {
        pool = BulletPooler.Instance;
        // Keeps the pooler's own queue, not a copy, so later spawns cycling through it are seen
        // here.
        bulletPool = pool.bulletPool;
    }

    // Update is called once per frame
    public void Update()
    {
        GameObject[] obj = bulletPool.ToArray();
        NativeArray<Vector3> Position = new NativeArray<Vector3>(2048, Allocator.Persistent);
        NativeArray<Vector3> Rotation = new NativeArray<Vector3>(2048, Allocator.Persistent);
        NativeArray<float> listSpeed = new NativeArray<float>(2048, Allocator.Persistent);

        for( int i = 0; i < obj.Length; i++) 
        {
            GameObject ob = obj[i];
            BulletInstance bulletInst = ob.GetComponent<BulletInstance>();

            Position[i] = ob.transform.position;
            Rotation[i] = bulletInst.rot;
            listSpeed[i] = bulletInst.speed;
        }

        BulletMovement movement = new BulletMovement() 
        {
            deltaTime = Time.deltaTime,
            position = Position,
            speed = listSpeed,
            rotation = Rotation
        };

        JobHandle handle = movement.Schedule(Position.Length, 32);
        handle.Complete();
        
        for (int i = 0; i < obj.Length; i++) 
        {
            obj[i].transform.position = Position[i];
        }

        Rotation.Dispose();
        Position.Dispose();
        listSpeed.Dispose();

    }

    private struct BulletMovement : IJobParallelFor 
    {
        public NativeArray<float> speed;
        public NativeArray<Vector3> position;
        public NativeArray<Vector3> rotation;

        public float deltaTime;

        public void Execute(int i) 
        {
            // Step is direction times speed times frame time, e.g. up (0,1,0) at speed 2 over 0.02
            // s moves 0.04 up.
            position[i] += rotation[i] * speed[i] * deltaTime;
        }
    }



}
