using UnityEngine;

/// <summary>
/// This is an empty component with no behaviour yet.
/// </summary>
public class RotateComponent : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
