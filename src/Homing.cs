/*
 * Trigger volume that keeps the transforms currently inside it as homing-attack candidates, in
 * order of entry. It registers itself with the player at Start, and it empties the list when
 * disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class Homing : MonoBehaviour
{

    public List<Transform> homeable;

    private void OnDisable() {

        homeable.Clear();

    }

    private void Start() {
        
        PlayerMovement.Instance.Homing = this;

    }

    public void RemoveHomeable(Transform obj){

        // The player calls this after disabling a target, since the disabled object no longer
        // leaves the trigger through OnTriggerExit.
        homeable.Remove(obj);

    }

    private void OnTriggerEnter(Collider other) {

        homeable.Add(other.transform);

    }
    private void OnTriggerExit(Collider other) {

        if(homeable.Contains(other.transform)){

            homeable.Remove(other.transform);

        }

    }
}
