/*
 * Stage script that caches the shared enemy list at Start, then waits three seconds of scaled time
 * before activating the boss object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestStage : MonoBehaviour
{

    public GameObject enemy;
    public GameObject boss;
    public pettyEnemyList enemyList;

    // Start is called before the first frame update
    void Start()
    {

        enemyList = pettyEnemyList.Instance;
        StartCoroutine("Stage");
        
    }

    IEnumerator Stage(){

        yield return new WaitForSeconds(3);

        boss.SetActive(true);

    }
}
