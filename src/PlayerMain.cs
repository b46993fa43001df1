using UnityEngine;

public class PlayerMain : MonoBehaviour {

	// What the ground scrolls per second; 0 while stopped.
	public float speed;
	public float playerX;
	// The ground's angle under the player, in degrees.
	public float rotAngle;
	[SerializeField] private float runSpeed;

	private Ground ground;
	private PlayerControl playerControl;
	private PointOnGround point;

	// Found here, since the engine also calls the public Start.
	void Awake () {
		ground = FindObjectOfType<Ground>();
		playerControl = FindObjectOfType<PlayerControl>();
	}

	public void Init () {
		StandOnGround();
	}

	public void UpdatePlayer () {
		playerControl.Read();
		StandOnGround();
	}

	/// <summary>
	/// Stands the player on the ground at playerX, turned to the ground's angle there.
	/// </summary>
	void StandOnGround () {
		point = ground.GetPointOnGround(playerX);
		rotAngle = point.angle;
		transform.position = new Vector3(playerX, point.position.y, transform.position.z);
		transform.rotation = Quaternion.Euler(0f, 0f, rotAngle);
	}

	public void Start () {
		speed = runSpeed;
		// The tilt at the start of play is neutral.
		playerControl.Reset();
	}

	public void Stop () {
		speed = 0f;
	}
}
