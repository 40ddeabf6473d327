using UnityEngine;

/// <summary>
/// Contact hurt: if enabled, costs rings and pops the player upward.
/// </summary>
public class Enemy : MonoBehaviour
{
    public bool causeDamage;
    public bool breakable;
    public int dmg;

    private void OnTriggerEnter(Collider other) {

        // Any collider entering triggers this, not only the player.
        if(causeDamage){
            Rings.Instance.ChangeRings(-dmg);
            PlayerMovement.Instance.rb.velocity += Vector3.up * 27;
        }

    }
}
