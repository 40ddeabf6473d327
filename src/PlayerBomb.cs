/*
 * Player bomb that, while no bomb is active, activates every bomb object at the player's position,
 * rotated i * 20 degrees about z. It then runs a timer that sets invic on the Damage component for
 * three seconds, followed by half a second before another bomb is allowed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerBomb : MonoBehaviour
{
    public GameObject[] bombObjects;
    public Damage invi;
    public bool bomb;

    void Start() {
        invi = GetComponent<Damage>();
    }

    public void Bomb(){

        if(!bomb){
            for(int i = 0; i < bombObjects.Length; i++){

                bombObjects[i].SetActive(true);
                bombObjects[i].transform.position = transform.position;
                bombObjects[i].transform.rotation = Quaternion.Euler(0, 0, i * 20);
                
            }
            
            // The bomb flag is set inside the coroutine, so a repeat press during the 3.5 seconds
            // does nothing.
            StartCoroutine("Invi");
            
        }

    }

    IEnumerator Invi(){

        bomb = true;
        invi.invic = true;
        yield return new WaitForSeconds(3);
        invi.invic = false;
        yield return new WaitForSeconds(.5f);
        bomb = false;

    }

    public void OnBomb(InputAction.CallbackContext ctx){

        // Only the performed phase triggers, so one press drops one bomb.
        if(ctx.performed){

            Bomb();

        }
    }

}
