using UnityEngine;
using UnityEngine.UI;

// Use this as a debug for amount of bullets onscreen

public class BulletsDisplayed : MonoBehaviour
{
    public BulletPooler data;
    public Text txt;

    // Start is called before the first frame update
    void Start()
    {
        data = BulletPooler.Instance;
        txt = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // Shows tracked active entries against the total pool capacity.
        txt.text = "" +data.activeBullets.Count + "/" +  data.bulletPool.Count;
    }
}
