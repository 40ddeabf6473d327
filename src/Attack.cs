/*
 * Trigger hitbox that disables any enemy or box it touches: an enemy adds one darkness to the
 * player, and a box awards five rings.
 */
using UnityEngine;

public class Attack : MonoBehaviour
{
    private void OnTriggerEnter(Collider other) {

        if(other.gameObject.CompareTag("Enemy")){

            PlayerMovement.Instance.darkness += 1;
            other.gameObject.SetActive(false);

        }

        if(other.gameObject.CompareTag("Box")){

            Rings.Instance.ChangeRings(5);
            other.gameObject.SetActive(false);

        }

    }
}
