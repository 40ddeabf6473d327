/*
 * Moves the object forward each physics step, ramping speed from startSpeed toward endSpeed by
 * speedChangeRate, and deactivates it after killTime seconds; OnEnable resets timer and speed so
 * the object can be re-enabled.
 */
using UnityEngine;

public class Bullet_Movement : MonoBehaviour {

	public float atk = 1f;
	public float startSpeed = 15f;
	public float endSpeed = 3f;

	public float speedChangeRate = 0.1f;

	public float speed;
	private float scr;
	private bool accel = true;
	public Transform trans;


	public float killTime;
	private float time = 0f;

	// Use this for initialization
	void OnEnable () {
		Initialize ();
	}

	public void Initialize(){
		time = 0f;
		speed = startSpeed;
		if (startSpeed > endSpeed) {
			scr = speedChangeRate * -1f;
			accel = false;
		} else {
			scr = speedChangeRate * 1f;
			accel = true;
		}
	}

	void Start () {
		trans = transform;
	}

	void FixedUpdate () {
		trans.Translate (Vector3.forward * Time.deltaTime * speed);
		if (accel) {
			// Speed can overshoot endSpeed by up to one step (2.95 + 0.1 = 3.05), then stops
			// changing.
			if (speed < endSpeed) {
				speed += scr;
			}
		} else {
			if (speed > endSpeed) {
				speed += scr;
			}
		}

		time += Time.deltaTime;
		if (time >= killTime) {
			gameObject.SetActive (false);
		}
	}

}
