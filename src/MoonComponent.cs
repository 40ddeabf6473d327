using UnityEngine;

public class MoonComponent : MonoBehaviour {
    public int addition;
    // Start is called before the first frame update
    void Start() {
        // Moons spin along with the rings.
        RingsJob.Instance.rings.Add(transform);
    }

    private void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Player")) {
            PlayerMovement.Instance.darkness += addition;
            // Deactivated, not destroyed, so RingsJob's list still holds a live Transform.
            gameObject.SetActive(false);
        }
    }
}
