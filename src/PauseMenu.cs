/*
 * Pause menu toggled by the Pause button. Pausing sets timeScale to 0, shows the menu and selects
 * a default button for controller navigation. Resume, Restart and Menu each set timeScale back to
 * 1 first, because timeScale persists across scene loads.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    public EventSystem ev;
    public GameObject fBut;
    public GameObject menu;
    public bool paused;
    
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Pause"))
        {
            if (paused)
            {
                Resume();
                // Returning here stops the same press from pausing again.
                return;
            }

            Pause();

        }
    }

    public void Pause(){

        Time.timeScale = 0;
        menu.SetActive(true);
        // Selecting a button gives keyboard and gamepad navigation a starting point in the menu.
        ev.SetSelectedGameObject(fBut);
        paused = true;

    }

    public void Menu(){

        Time.timeScale = 1;
        SceneManager.LoadScene(0);

    }

    public void Resume(){

        Time.timeScale = 1;
        menu.SetActive(false);
        paused = false;

    }

    public void Restart(){

        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

    }
}
