/*
 * Checks the dialogue player and the three menus. Each component is built by hand, its fields are
 * wired, it is activated with On, and it is then driven through its public methods or StandIn
 * input. Scene changes are read through LoadedOnStep, which the tests expect to give -1 when
 * nothing was loaded and otherwise the build index of the loaded scene. The other state they
 * observe is Time.timeScale and the event system's selected object, and every menu that stops time
 * is expected to restore it to 1 before it loads a scene.
 */
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : HostTest
{
    [Fact]
    public void D1_PlaysTheScriptCommandByCommandThenLoadsTheNextScene()
    {
        // The two empty image files exist so that the names bg and ann in the script have
        // something to resolve to; only the resulting sprite names are checked, never the image
        // data.
        Directory.CreateDirectory("Resources");
        File.WriteAllBytes("Resources/bg.png", new byte[0]);
        File.WriteAllBytes("Resources/ann.png", new byte[0]);
        var d = Add<Dialogue>();
        // The script alternates commands and values: Scene() takes bg, Character() takes ann and
        // then the name, title and line, and Name, Title and Show each take the next line, with
        // Show given nothing so the portrait is cleared.
        d.text = new TextAsset("Scene()\r\nbg\r\nCharacter()\r\nann\r\nAnn\r\nCook\r\nHello\r\nName\r\nBob\r\nTitle\r\nChef\r\nShow\r\nnothing\r\n\r\nBye");
        d.image = Add<Image>(); d.bg = Add<Image>();
        d.nameText = Add<Text>(); d.titleText = Add<Text>(); d.dialogueText = Add<Text>();
        On(d);
        StandIn.Step();
        Assert.Equal("bg", d.bg.sprite.name);
        Assert.Equal("ann", d.image.sprite.name);
        Assert.Equal("Ann Cook Hello", $"{d.nameText.text} {d.titleText.text} {d.dialogueText.text}");
        // A canceled input must not advance the script, so the line still reads Hello.
        d.Continue(Canceled);
        Assert.Equal("Hello", d.dialogueText.text);
        // One performed press applies the Name, Title and Show commands together with the line
        // Bye.
        d.Continue(Performed());
        Assert.Null(d.image.sprite);
        Assert.Equal("Bob Chef Bye", $"{d.nameText.text} {d.titleText.text} {d.dialogueText.text}");
        Assert.Equal(-1, LoadedOnStep());
        // Only the press after the last line loads the next scene, build index 1.
        d.Continue(Performed());
        Assert.Equal(1, LoadedOnStep());
    }

    [Fact]
    public void M1_SubmenusTakeFocusAndPlayStoresTheMode()
    {
        var menu = Add<MainMenu>();
        menu.ev = Add<EventSystem>();
        menu.mainMen = new GameObject("Main");
        menu.menus = new SubMenu[2];
        for (int i = 0; i < 2; i++)
            menu.menus[i] = new SubMenu { panel = new GameObject("Panel"), firstButton = new GameObject("First"), mainButton = new GameObject("Back") };
        On(menu);
        // Opening submenu 1 hides the main panel and moves the selection to that submenu's first
        // button.
        menu.SubMen(1);
        Assert.True(menu.menus[1].panel.activeSelf);
        Assert.False(menu.mainMen.activeSelf);
        Assert.Same(menu.menus[1].firstButton, menu.ev.currentSelectedGameObject);
        // Return closes both panels and selects the mainButton of the submenu that was open, not
        // one from submenu 0.
        menu.Return();
        Assert.False(menu.menus[0].panel.activeSelf || menu.menus[1].panel.activeSelf);
        Assert.True(menu.mainMen.activeSelf);
        Assert.Same(menu.menus[1].mainButton, menu.ev.currentSelectedGameObject);
        // Play stores its argument under the PlayerPrefs key in, the same key StageTests sets to
        // choose between counting deaths and spending lives, and then loads scene 1.
        menu.Play(1);
        Assert.Equal(1, PlayerPrefs.GetInt("in"));
        Assert.Equal(1, LoadedOnStep());
    }

    [Fact]
    public void M2_PauseButtonTogglesAndTheMenuButtonsRestartOrLeave()
    {
        // Loading scene 2 first lets a reload by Restart be told apart from the load of scene 0 by
        // Menu.
        SceneManager.LoadScene(2);
        StandIn.Step();
        var pause = Add<PauseMenu>();
        pause.ev = Add<EventSystem>();
        pause.fBut = new GameObject("Resume");
        pause.menu = new GameObject("Menu");
        pause.menu.SetActive(false);
        On(pause);
        StandIn.Press("Pause");
        StandIn.Step();
        Assert.True(pause.paused && pause.menu.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Same(pause.fBut, pause.ev.currentSelectedGameObject);
        StandIn.Press("Pause");
        StandIn.Step();
        Assert.False(pause.paused || pause.menu.activeSelf);
        Assert.Equal(1, Time.timeScale);
        // Restart and Menu are each called from the paused state, so each must undo the zero time
        // scale itself.
        pause.Pause();
        pause.Restart();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(2, LoadedOnStep());
        pause.Pause();
        pause.Menu();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, LoadedOnStep());
    }

    [Fact]
    public void M3_DeathMenuStopsTimeAndRetryReloads()
    {
        var death = Add<DeathMenu>();
        var es = Add<EventSystem>();
        death.button = new GameObject("Retry");
        On(es, death);
        // Activation alone stops time and focuses Retry; no step is run before these checks.
        Assert.Equal(0, Time.timeScale);
        Assert.Same(death.button, es.currentSelectedGameObject);
        death.Retry();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, LoadedOnStep());
    }
}
