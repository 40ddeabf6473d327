/*
 * Tracks the ring count shown as UI text, restored from PlayerPrefs; Awake sets the static
 * Instance that pickups and the goal call into.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Rings : MonoBehaviour {
    public int rings;
    public static Rings Instance;
    public Text display;
    void Awake() {
        Instance = this;
    }

    void Start() {
        display = GetComponent<Text>();
        rings = PlayerPrefs.GetInt("rings");
        display.text = "Rings: " + rings.ToString();
    }

    public void ChangeRings(int amt) {
        if (rings >= 0) {
            rings += amt;
            // Clamps at zero, e.g. 3 rings with amt -5 shows 0 rather than -2.
            if(rings <= 0) {
                rings = 0;
            }
            display.text = "Rings: " + rings.ToString();
        }
        // A loss that leaves zero rings reloads the current level.
        if(rings == 0 && amt < 0) {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }
}
