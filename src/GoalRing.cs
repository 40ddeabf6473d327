/*
 * On player contact, stores rings and darkness in PlayerPrefs and loads the scene at the next
 * build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GoalRing : MonoBehaviour {

    // Start is called before the first frame update
    void Start() {
        RingsJob.Instance.rings.Add(transform);
    }

    private void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Player")) {
            // Rings.Start in the next scene reads this key back.
            PlayerPrefs.SetInt("rings", Rings.Instance.rings);
            PlayerPrefs.SetFloat("darkness", PlayerMovement.Instance.darkness);
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
    }
}
