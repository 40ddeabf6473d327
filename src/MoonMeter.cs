using UnityEngine.UI;
using UnityEngine;

public class MoonMeter : MonoBehaviour {
    public PlayerMovement player;
    public Slider meter;
    // Start is called before the first frame update
    void Start() {
        meter = GetComponent<Slider>();
        player = PlayerMovement.Instance;
    }

    // Update is called once per frame
    void Update() {
        // Shown as a fraction of maxDarkness and refreshed every frame.
        meter.value = player.darkness / player.maxDarkness;
    }
}
