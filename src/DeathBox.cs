/*
 * Reloads the active scene whenever the player enters this trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DeathBox : MonoBehaviour
{
    private void OnTriggerEnter(Collider other) {
        if(other.gameObject.CompareTag("Player")){

            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

        }
    }
}
