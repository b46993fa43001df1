/*
 * Turns device tilt into a steering angle. Reset stores the resting acceleration and zeroes both
 * sensitivities; Update ramps them up while the mouse value is below its target. Read smooths tilt
 * relative to that rest and scales its x part into playerAngle.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour {

	public float playerAngle;
	[SerializeField] private float mouseSensitivity;
	[SerializeField] private float accelSensitivity;
	private Vector3 zeroAcc;
	private Vector3 currAcc;

	[SerializeField] private float currMouseSens;
	[SerializeField] private float currAccelSens;
	private float smoothAcc = 0.5f;

	public void Reset () {
		currMouseSens = 0f;
		currAccelSens = 0f;
		zeroAcc = Input.acceleration;
		currAcc = Vector3.zero;
		playerAngle = 0f;
	}

	public void Update () {
		if (currMouseSens < mouseSensitivity) {
			currMouseSens += mouseSensitivity * Time.deltaTime;
			currAccelSens += accelSensitivity * Time.deltaTime;
		}
	}

	public void Read () {
		// The Lerp factor is deltaTime/0.5, so at 60 fps each call moves about 3% toward the new
		// reading.
		currAcc = Vector3.Lerp(currAcc, Input.acceleration - zeroAcc, Time.deltaTime / smoothAcc);
		playerAngle = -currAccelSens * currAcc.x;
		Debug.Log("ACCELERATION:" + currAcc.x + " ANG:" + playerAngle + " CURR SENS:" + currAccelSens); 
	}
}
