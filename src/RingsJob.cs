using System.Collections.Generic;
using UnityEngine;
using Unity.Jobs;
using Unity.Collections;

public class RingsJob : MonoBehaviour {
    public List<Transform> rings;
    public float speed;
    public static RingsJob Instance;
    void Awake() {
        Instance = this;
    }
    // Update is called once per frame
    void Update()
    {
        // A new array is made every frame and disposed of at the end of Update.
        NativeArray<float> ringRot = new NativeArray<float>(rings.Count, Allocator.Persistent);

        // Add the rotation of each ring to the aforementioned array
        for(int i = 0; i < rings.Count; i++) {
            // Only the Y angle is read, so any X or Z tilt is lost.
            ringRot[i] = rings[i].rotation.eulerAngles.y;
        }

        // Schedule a job to update the rotation of the rings asynchronously
        RingJob job = new RingJob {
            deltaTime = Time.deltaTime,
            speedJ = speed,
            ringRot = ringRot
        };
        JobHandle handle = job.Schedule();
        // Completed straight away, so the angles are final before they are written back.
        handle.Complete();

        // Copy the array back to the actual rings
        for (int i = 0; i < rings.Count; i++) {
            // Rebuilt from Y alone, so each ring is left upright.
            rings[i].rotation = Quaternion.Euler(0f, ringRot[i], 0f);
        }

        ringRot.Dispose();
    }

    struct RingJob : IJob {
        public NativeArray<float> ringRot;
        public float deltaTime;
        public float speedJ;

        public void Execute() {
            for (int i = 0; i < ringRot.Length; i++) {
                // Degrees per second times frame time: speed 90 at 0.02 s adds 1.8 degrees.
                ringRot[i] += speedJ * deltaTime;
            }
        }
    }

}
