/*
 * Holds an enemy's health, timer and damage scaling; Damage subtracts scaled damage, lets
 * healthSpell follow health down and clamps health at zero.
 */
using UnityEngine;

[System.Serializable]
public class EnemyArray 
{
    public float health;
    public float healthMx;
    public float time;
    public float attackMultiplier;
    public bool infinity;
}

public class EnemyClass : MonoBehaviour
{
    public float health;
    public float healthSpell;
    public float healthMx;
    public float time;
    public float attackMultiplier;
    public int step;
    public int maxstep;

    //Enemies taking damage
    public void Damage(float dmg)
    {
        // A multiplier of 0 makes the enemy immune; at .25, a hit of 4 removes 1.
        health -= dmg * attackMultiplier;
        if (health <= healthSpell)
        {
            healthSpell = health;
        }

        if(health <= 0)
        {
            health = 0;
        }


    }
    
    
}
