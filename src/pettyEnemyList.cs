/*
 * Scene singleton that holds a list of enemy objects and publishes itself in Awake, so TestStage
 * can read Instance from its Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class pettyEnemyList : MonoBehaviour
{

    public static pettyEnemyList Instance;

    public List<GameObject> enemies;

    void Awake()
    {

        Instance = this;

    }

    void Start()
    {

        


    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
