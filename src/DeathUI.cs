using UnityEngine;
using UnityEngine.UI;

public class DeathUI : MonoBehaviour
{
    public Damage data;
    public Text ui;
    public bool inf;
    // Start is called before the first frame update
    void Start()
    {
        // "in" set to 0 means unlimited-deaths mode, the same check Damage uses.
        if(PlayerPrefs.GetInt("in") == 0) 
        {
            inf = true;
        } 
        else 
        {
            inf = false;
        }
        ui = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if (inf) 
        {
            ui.text = "Deaths: " + data.deaths.ToString();
        }
        else 
        {
            ui.text = "Lives: "+ data.lives.ToString();
        }
    }
}
