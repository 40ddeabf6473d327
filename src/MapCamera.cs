using UnityEngine;

/// <summary>
/// Keeps the minimap camera directly above the player at a fixed height.
/// </summary>
public class MapCamera : MonoBehaviour
{
    private Transform player;
    public float height = 153;
    // Start is called before the first frame update
    void Start()
    {

        // Needs PlayerMovement.Awake to have run, so the player must be in the scene.
        player = PlayerMovement.Instance.transform;

    }

    // Update is called once per frame
    void Update()
    {

        transform.position = new Vector3(player.position.x, height, player.position.z);
        
    }
}
