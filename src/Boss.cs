/*
 * Boss bullet emitter driven by a counter that advances once per physics step. On every ninth step
 * up to step 270, it fires a ring of evenly spaced bullets from the shared pool. After step 621
 * the counter wraps around and the pattern repeats.
 */
using UnityEngine;

public class Boss : MonoBehaviour
{
    public int count;

    private void Start() {
        
    }

    private void FixedUpdate() {

        // With count running from 0 to 621, this fires on 31 steps (0, 9, ..., 270) and then stays
        // quiet until the wrap.
        if(count % 9 == 0 && count <= 270){

            Vector3 spawnPos = transform.position + (Vector3.up * yOffset);

            for (int i = 0; i < lines; i++)
            {

                Quaternion spawnRot = Quaternion.Euler(angleVariation * Mathf.Sin(count), count * angleOffset + (i * (360/lines)), angleVariation * Mathf.Cos(count));
                Bullet_Pools.instance.SpawnBullet("Daddy", spawnPos, spawnRot, 0);
                
            }

        }

        if(count >= 621){

            // Set to -1 so the increment below brings it back to 0 for the next step.
            count = -1;

        }

        count++;

    }

    private void OnDrawGizmosSelected() {

        Gizmos.color = Color.red;
        Gizmos.DrawIcon(transform.position + (Vector3.up * yOffset), "Bullet Centre");
        Gizmos.DrawSphere(transform.position + (Vector3.up * yOffset), 1);

    }
    public float yOffset;
    public float angleVariation = 15;
    public int lines = 3;
    public float angleOffset = 1.27f;
}
