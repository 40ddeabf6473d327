/*
 * Runs a three-stage boss fight on the EnemyClass beside it through coroutines. Main sets each
 * stage's health, timer and damage multiplier, starts that stage's attack and waits until the
 * timer runs out or health falls to the stage's limit. Between stages it clears enemy bullets and
 * waits 3 s with the boss immune. First spins two sets of emitter objects in opposite directions,
 * while Second and Third fire patterns through the pooler. After stage three it loads the next
 * scene in build order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TestEmitter : MonoBehaviour
{
    
    private BulletPooler shotManager;
    public int count;
    public Sprite shot;
    public Sprite shot2;
    public Vector2 size;
    public Vector2 size2;
    public bool caps;
    public bool caps2;
    public GameObject[] extraEmitters;
    public Emitter[] emitters;
    public GameObject[] extraEmitters2;
    public Emitter[] emitters2;
    public EnemyClass data;
    public GameObject win;
    public GameObject ui;
    public GameObject Spell;
    private void Awake()
    {
        // Enabled in Awake so the UI is on before any Start in the scene runs.
        ui.SetActive(true);
    }

    private void Start()
    {
        data = GetComponent<EnemyClass>();
        shotManager = BulletPooler.Instance;
        // Sets up the Emitter under each object of the first set; emitters needs at least as many
        // slots as extraEmitters, and emitters2 likewise below.
        for (int i = 0; i < extraEmitters.Length; i ++) 
        {
            emitters[i] = extraEmitters[i].GetComponentInChildren<Emitter>();
            emitters[i].shot = shot;
            emitters[i].size = size;
            emitters[i].capsule = caps;
            emitters[i].space = 5;
            emitters[i].speed = 3;
        }

        for (int i = 0; i < extraEmitters2.Length; i++)
        {
            emitters2[i] = extraEmitters2[i].GetComponentInChildren<Emitter>();
            emitters2[i].shot = shot2;
            emitters2[i].size = size2;
            emitters2[i].capsule = caps2;
            emitters2[i].space = 10;
            emitters2[i].speed= 1.5f;
        }
        StartCoroutine("Main");
    }

    void FixedUpdate()
    {   



    }

    IEnumerator Main()
    {
        //Setting Stage 1 Parameters
        data.time = 15;
        data.health = 450;
        data.healthMx = 450;
        data.step = 0;
        data.maxstep = 2;
        data.attackMultiplier = 1;
        data.healthSpell = 175;

        //Onto Stage 1 Attack
        StartCoroutine("First");

        // Ends when First's timer runs out or 275 damage has taken health from 450 to 175; First
        // tests the same condition, so both stop together.
        while (data.time > 0 && data.health > 175)
        {
            yield return null;
        }

        //Transition to Stage 2
        data.attackMultiplier = 0;
        data.health = 175;
        shotManager.ClearBullets();


        //Reset Stage 2
        yield return new WaitForSeconds(3);
        data.time = 30;
        data.health = 175;
        // At a quarter, the 175 health of stage 2 takes 700 raw damage to clear.
        data.attackMultiplier = .25f;
        
        Spell.SetActive(true);
        Spell.GetComponent<Text>().text = "Advent of the Sage";
        //Second Attack
        StartCoroutine("Second");
        
        while (data.time > 0 && data.health > 0)
        {
            yield return null;
        }
        // One more frame lets Second see its end before stage 3's values are set.
        yield return null;

        Spell.SetActive(false);
        //Transition to Stage 3
        data.attackMultiplier = 0;
        // Stage 3: 325 health at .25 needs 1300 raw damage within 60 s.
        data.health = 325;
        data.healthMx = 325;
        data.healthSpell = 325;
        data.step++;
        data.time = 60;
        shotManager.ClearBullets();

        //Reset Stage 3
        yield return new WaitForSeconds(3);
        Spell.SetActive(true);
        Spell.GetComponent<Text>().text = "Sage's Finale ~ Requiem";
        //Final Attack
        data.attackMultiplier = .25f;
        StartCoroutine("Third");
        while (data.time > 0 && data.health > 0)
        {
            yield return null;
        }
        //Query Win Screen
        data.step++;
        data.health = 0;
        shotManager.ClearBullets();

        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    IEnumerator First() 
    {
        for(int i = 0; i < extraEmitters.Length; i ++) 
        {
            extraEmitters[i].SetActive(true);
        }

        for (int i = 0; i < extraEmitters2.Length; i++)
        {
            extraEmitters2[i].SetActive(true);
        }
        while (data.time > 0 && data.health > 175)
        {
            // While timeScale is 0, as DeathMenu sets it, the emitters stop turning and the stage
            // timer holds.
            if (Time.timeScale != 0f)
            {
                for (int i = 0; i < extraEmitters.Length; i ++) 
                {
                    extraEmitters[i].transform.Rotate(Vector3.forward, 1);
                }
                for(int i = 0; i < extraEmitters2.Length; i ++) 
                {
                    extraEmitters2[i].transform.Rotate(Vector3.forward, -1);
                }



                count++;

                data.time -= Time.deltaTime;
            }
            yield return null;
        }

        for (int i = 0; i < extraEmitters.Length; i++)
        {
            extraEmitters[i].SetActive(false);
        }
        for (int i = 0; i < extraEmitters2.Length; i++) 
        {
            extraEmitters2[i].SetActive(false);
        }

    }

    IEnumerator Second() 
    {
        count = 0;
        while (data.time > 0 && data.health > 0)
        {
            if (Time.timeScale != 0f)
            {

                // Each frame adds one bullet to each of two spirals whose angles step 135.7° and
                // 153.7°; at count 2 the first heads to 271.4°.
                shotManager.SpawnBullet(transform.position, count * 135.7f, 2, shot, size, caps);
                shotManager.SpawnBullet(transform.position, count * 153.7f, 1.5f, shot2, size2, caps2);


                count++;

                data.time -= Time.deltaTime;
            }
            yield return null;
        }
    }

    IEnumerator Third()
    {
        count = 0;
        while (data.time > 0 && data.health > 0)
        {
            if (Time.timeScale != 0f)
            {
                if(count %15 == 0) 
                {
                    for (int i = 0; i < 10; i ++) 
                    {
                        // Every 15 frames, a ring of 10 bullets 36° apart, turned 1.7° per frame:
                        // at count 15 it starts at 25.5°.
                        shotManager.SpawnBullet(transform.position, (i * 36) + count * 1.7f, 3, shot, size, caps);
                    }
                }
                
                // True at 15, 45, 75 and so on, which also pass the %15 test, so both rings fire
                // that frame; 36 bullets 10° apart, offset about 6.52° at count 15.
                if(count % 30 == 15) 
                {
                    for (int i = 0; i < 36; i ++) 
                    {
                        shotManager.SpawnBullet(transform.position, (i * 10) + (count/2.3f), 2, shot2, size2, caps2);
                    }
                }

                count++;

                data.time -= Time.deltaTime;
            }
            yield return null;
        }
    }


}
