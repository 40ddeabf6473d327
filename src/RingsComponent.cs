using UnityEngine;

public class RingsComponent : MonoBehaviour {
    public int addition;
    // Start is called before the first frame update
    void Start() {
        RingsJob.Instance.rings.Add(transform);
    }

    private void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Player")) {
            Rings.Instance.ChangeRings(addition);
            // Deactivated so it can't be collected twice, while staying in RingsJob's list.
            gameObject.SetActive(false);
        }
    }
}
