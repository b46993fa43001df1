/*
 * Each frame, turns this object about z by the negated ground angle sampled at the fixed x
 * position checkAtX.
 */
using UnityEngine;

public class InGameHelp : MonoBehaviour {

	public float checkAtX;
	private Ground ground;
	private PointOnGround point;

	void Start () {
		ground = FindObjectOfType<Ground>();
	}
	
	void Update () {
		point = ground.GetPointOnGround(checkAtX);
		transform.rotation = Quaternion.Euler(0f, 0f, -point.angle);
	}
}
