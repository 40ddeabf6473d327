/*
 * Script-driven dialogue player that splits a text asset into lines and reads them in order from
 * index l. Command lines (Scene, Show, Name, Title and Character, with or without trailing
 * parentheses) take their argument from the following line or lines and update the background,
 * portrait or labels. Any other non-empty line is shown as dialogue and stops reading until
 * Continue fires. Reading past the last line loads the next scene in build order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.InputSystem;

public class Dialogue : MonoBehaviour
{
    public TextAsset text;
    public Image image;
    public Image bg;
    public Text nameText;
    public Text titleText;
    public Text dialogueText;
    public string str;
    public string[] lines;
    public int l;
    public bool waitingForInput;

    // Start is called before the first frame update
    void Start()
    {
        str = text.text;
        // Carriage returns are stripped so that files with Windows line endings still match the
        // command strings exactly.
        lines = str.Replace("\r", "").Split('\n');
        UpdateText();
    }

    public void UpdateText()
    {
        // Cleared so that the loop consumes command and blank lines until it reaches the next
        // dialogue line.
        waitingForInput = false;
        Debug.Log("Updating Text");

        while(!waitingForInput)
        {
            //Check if cond true
            if (l >= lines.Length){

                Scene scene = SceneManager.GetActiveScene();
                // Past the end of the script, the scene with the next build index is loaded.
                SceneManager.LoadScene(scene.buildIndex + 1);
                return;

            }
            else{

                switch(lines[l])
                {
                    case "Scene()":
                        // The helper advances l past its argument and the l += 1 below skips the
                        // command itself, so each single-argument command uses two lines.
                        Scene(lines[l+1]);
                        break;
                    case "Show()":
                        Show(lines[l+1]);
                        Debug.Log("Showing image");
                        break;
                    case "Name()":
                        Name(lines[l+1]);
                        Debug.Log("Showing name");
                        break;
                    case "Title()":
                        Title(lines[l+1]);
                        Debug.Log("Showing title");
                        break;
                    case "Character()":
                        // Character() takes sprite, name and title on the next three lines. Each
                        // helper advances l, so each call reads the line after the one before.
                        Show(lines[l+1]);
                        Name(lines[l+1]);
                        Title(lines[l+1]);
                        break;
                    case "Scene":
                        Scene(lines[l+1]);
                        break;
                    case "Show":
                        Show(lines[l+1]);
                        Debug.Log("Showing image");
                        break;
                    case "Name":
                        Name(lines[l+1]);
                        Debug.Log("Showing name");
                        break;
                    case "Title":
                        Title(lines[l+1]);
                        Debug.Log("Showing title");
                        break;
                    case "Character":
                        Show(lines[l+1]);
                        Name(lines[l+1]);
                        Title(lines[l+1]);
                        break;
                    // Blank lines are consumed without stopping the loop.
                    case "":
                        Debug.Log("Skipping Line");
                        break;
                    default:
                        // A dialogue line sets waitingForInput, which ends the loop after l is
                        // advanced, so the next Continue starts at the following line.
                        Display(lines[l]);
                        Debug.Log("Showing dialogue");
                        waitingForInput = true;
                        break;

                }

                l += 1;

            }
        }
        Debug.Log("Text Updated");
    }

    public void Scene(string img){

        bg.sprite = Resources.Load<Sprite>(img);
        l += 1;

    }

    public void Show(string img){

        image.sprite = Resources.Load<Sprite>(img);
        l += 1;

    }

    public void Name(string name){

        nameText.text = name;
        l += 1;

    }

    public void Title(string title){

        titleText.text = title;
        l += 1;

    }

    public void Display(string text){

        // Unlike the command helpers, this does not advance l; the increment after the switch does
        // that.
        dialogueText.text = text;

    }

    /// <summary>
    /// Only the performed phase advances the script, so a single press is not counted again when it
    /// starts or is released.
    /// </summary>
    public void Continue(InputAction.CallbackContext ctx){
        if(ctx.performed){
            UpdateText();
        }
    }
}
