/*
 * Each frame, halves the player's lean angle and offsets both arms' z rotation from 85 degrees by
 * it, one arm each way.
 */
using UnityEngine;

public class PlayerBalance : MonoBehaviour {

	public Transform armL;
	public Transform armR;
	public Transform handL;
	public Transform handR;
	public Transform milk;

	public float milkRot;

	private PlayerControl playerControl;

	void Start () {
		playerControl = FindObjectOfType<PlayerControl>();
	}
	
	void Update () {

		milkRot = playerControl.playerAngle/2;

		armL.localRotation = Quaternion.Euler(0f, 180f, 85f-milkRot);
		armR.localRotation = Quaternion.Euler(0f, 0f, 85f+milkRot);

	}
}
