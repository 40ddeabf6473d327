using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Damage : MonoBehaviour
{
    //Player's Shield
    public float lives = 2;
    //Player invincibility 
    public bool invic;
    //Player hitbox
    public CircleCollider2D hitbox;
    public int deaths;
    public Animator anim;
    public ParticleSystem effect;
    public bool infi;
    public GameObject ded;
    // Start is called before the first frame update
    void Start()
    {
        if(PlayerPrefs.GetInt("in") == 0) 
        {
            infi = true;
        } 
        else 
        {
            infi = false;
        }
        anim = GetComponent<Animator>();
        deaths = 0;
        invic = false;
        hitbox = GetComponent<CircleCollider2D>();

    }

    /// <summary>
    /// Counts the 2.5 s window down by the frame's scaled time, so it holds while paused.
    /// </summary>
    IEnumerator Invincibility() 
    {
        hitbox.enabled = false;
        invic = true;
        float timeLeft = 2.5f;
        anim.Play("Invincibility");
        while (timeLeft > 0)
        {
            timeLeft -= Time.deltaTime;
            yield return null;
        }
        hitbox.enabled = true;
        invic = false;
    }

    IEnumerator Death() 
    {
        hitbox.enabled = false;
        invic = true;
        // Waits before showing the death object.
        yield return new WaitForSeconds(1.5f);
        ded.SetActive(true);
    }
    
    private void OnTriggerEnter2D(Collider2D collision)
    {
    
        // Every hit triggers the particle effect and a spell of invincibility, in either mode; a hit
        // while invincible (after a hit or during a bomb) does not count.
        if (collision.CompareTag("bullet") && !invic)
        {
            effect.Play();
            if(infi) 
            {
                deaths ++;
            } 
            else 
            {
                //receive damage "lives -1"
                lives -= 1;
                // With lives starting at 2, death comes on the third hit, when lives reaches -1.
                if (lives < 0)
                {
                    Debug.Log("Bitch you fucking dead");
                    StartCoroutine("Death");
                }
                    
            }
            StartCoroutine("Invincibility");
            Debug.Log("You suck, hahaha!");
        }
    }
}
