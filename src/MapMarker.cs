/*
 * Keeps a minimap marker above its target at a fixed height, lying flat at 90 degrees about x, and
 * turned to the target's heading when rotate is set.
 */
using UnityEngine;

public class MapMarker : MonoBehaviour
{

    public Transform target;
    public float height = 107;
    public bool rotate;

    // Update is called once per frame
    void Update()
    {

        transform.position = new Vector3(target.position.x, height, target.position.z);

        if(rotate){

            transform.rotation = Quaternion.Euler(90, target.eulerAngles.y, 0);

        }else{

            transform.rotation = Quaternion.Euler(90, 0, 0);

        }
        
    }
}
