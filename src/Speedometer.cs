using UnityEngine;

public class Speedometer : MonoBehaviour {
    public Transform needle;
    public PlayerMovement player;
    public float maxSpeed;
    public float speedFactor;
    public float ZERO_SPEED_ROTATION;
    public float MAX_SPEED_ROTATION;

    void Start() {
        maxSpeed = player.maxFullSpeed;
        // The needle's full sweep between the zero and max-speed angles.
        speedFactor = MAX_SPEED_ROTATION - ZERO_SPEED_ROTATION;
    }

    void Update() {
        needle.eulerAngles = new Vector3(0, 0, NeedleAngle());
    }

    private float NeedleAngle() {
        float speedRatio = player.fullSpeed / player.maxFullSpeed; // The ratio of the current speed to the maximum it will get to
        // While a spindash is being prepped, the needle shows tempSpeed instead.
        if(player.spindashPrepping) {
            speedRatio = player.tempSpeed / player.maxFullSpeed;
        }
        // Starts at the zero-speed angle and adds the sweep scaled by the ratio: a ratio of 0.5
        // with a sweep of 180 gives 90 past ZERO_SPEED_ROTATION.
        return ZERO_SPEED_ROTATION + speedFactor * speedRatio; // Returns our speed ratio so we can see how much the needle needs to move
    }
}
