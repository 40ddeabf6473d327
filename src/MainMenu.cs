/*
 * Switches between the main panel and its submenus. SubMen hides the main panel, shows one
 * submenu, focuses its first button and remembers its index. Return hides every panel and
 * refocuses the button that submenu names. Play stores the mode and loads scene 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

[System.Serializable]
public class SubMenu
{
    [Tooltip("Submenu Gameobject")]
    public GameObject panel;
    [Tooltip("Submenu First Button")]
    public GameObject firstButton;
    [Tooltip("Main Menu Return Button")]
    public GameObject mainButton;

}

public class MainMenu : MonoBehaviour
{
    //Arrays who hold all the menu components
    public SubMenu[] menus;
    public int menu;
    public EventSystem ev;

    public GameObject mainMen;
    //For Going Into A Menu
    public void SubMen(int id)
    {
        SubMenu obj = menus[id];
        mainMen.SetActive(false);
        obj.panel.SetActive(true);
        ev.SetSelectedGameObject(obj.firstButton);
        menu = id;
    }

    //GoingOutOfAMenu
    public void Return()
    {
        for (int i = 0; i < menus.Length; i ++) 
        {
            menus[i].panel.SetActive(false);
        }
        mainMen.SetActive(true);
        ev.SetSelectedGameObject(menus[menu].mainButton);
    }

    //Play game

    public void Play(int inf) 
    {
        
        // 0 selects the deaths-counting mode read by Damage and DeathUI; any other value uses
        // lives.
        PlayerPrefs.SetInt("in", inf);
        SceneManager.LoadScene(1);
    }


}
