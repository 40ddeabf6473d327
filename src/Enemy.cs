/*
 * Contact hazard that, when causeDamage is set, removes dmg rings from the player and knocks them
 * upward.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public bool causeDamage;
    public bool breakable;
    public int dmg;

    private void OnTriggerEnter(Collider other) {

        // Only the player is hurt.
        if(causeDamage && other.CompareTag("Player")){
            Rings.Instance.ChangeRings(-dmg);
            PlayerMovement.Instance.rb.velocity += Vector3.up * 27;
        }

    }
}
