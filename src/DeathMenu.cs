/*
 * Pauses the game when the death menu wakes and focuses its button for navigation; Retry unpauses
 * and reloads the current scene.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class DeathMenu : MonoBehaviour
{
    public EventSystem es;
    public GameObject button;

    private void Start()
    {
    }

    private void Awake()
    {
        //pause the game
        Time.timeScale = 0;
        es = FindObjectOfType<EventSystem>();
        es.SetSelectedGameObject(button);
    }





    public void Retry()
    {
        // Restored before loading because timeScale carries over into the new scene.
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
