using UnityEngine;
using UnityEngine.UI; // Required when Using UI elements.

public class BossUI : MonoBehaviour
{
    public Text health;
    public Text step;
    public Text timer;
    public Slider heal;
    public Slider spel;
    public float life;
    public float spell;
    public EnemyClass boss;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        life = boss.health / boss.healthMx;
        spell = boss.healthSpell / boss.healthMx;
        heal.value = life;
        spel.value = spell;
        // Flooring shows 99.6% health as 99%, so 100% means full health.
        health.text = Mathf.FloorToInt(life*100) + "%";
        // Rounding up shows 0.2 seconds as 1, so 0 means time is out.
        timer.text = Mathf.CeilToInt(boss.time).ToString();
        step.text = boss.step.ToString()+"/"+boss.maxstep.ToString();
    }
}
