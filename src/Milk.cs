/*
 * Draws the liquid in a carried container as a quad whose top edge tilts with the player's lean.
 * It reports a spill to the GameManager while a raised corner passes the rim.
 */
using UnityEngine;

public class Milk : MonoBehaviour {

	public float milkInertia;
	public float milkFull;
	public float milkPadding;

	private float width;
	private float height;
	private float maxHBeforeSpill;
	
	private PlayerMain player;
	private PlayerControl playerControl;

	private Vector3[] verts;
	private Mesh mesh;

	[SerializeField] private float rot;
	[SerializeField] private float dh;

	[SerializeField] private Transform spillPoint1;
	[SerializeField] private Transform spillPoint2;

	[SerializeField] private Vector2 size;

	private GameManager gameMgr;

	void Start () {

		gameMgr = FindObjectOfType<GameManager>();

		player = FindObjectOfType<PlayerMain>();
		playerControl = FindObjectOfType<PlayerControl>();

		verts = new Vector3[4];
		int[] tris = new int[6];

		// The liquid is inset by milkPadding, and maxHBeforeSpill is the space from its surface up
		// to the padded rim.
		width = size.x - 2*milkPadding;
		height = size.y*milkFull - milkPadding;
		maxHBeforeSpill = size.y - height - milkPadding;

		verts[0].Set(-0.5f*width,		0f,		0);
		verts[1].Set(-0.5f*width,		height,	0);
		verts[2].Set(0.5f*width,		height,	0);
		verts[3].Set(0.5f*width,		0,	0);

		tris[0] = 0;
		tris[1] = 1;
		tris[2] = 2;
		tris[3] = 0;
		tris[4] = 2;
		tris[5] = 3;

		mesh = new Mesh();
		mesh.vertices = verts;
		mesh.triangles = tris;

		GetComponent<MeshFilter>().mesh = mesh;

		rot = 0f;

		transform.Translate(0f, milkPadding, 0f);

		spillPoint1.localPosition = new Vector3(-0.5f*size.x, size.y - milkPadding, 0f);
		spillPoint2.localPosition = new Vector3(0.5f*size.x, size.y - milkPadding, 0f);


	}
	
	void Update () {

		if(!gameMgr.isPlaying) {
			return;
		}

		float targetRot = player.rotAngle + playerControl.playerAngle;

		// rot closes the fraction milkInertia of its gap each frame, so 0.1 covers a tenth of the
		// remaining gap.
		rot += milkInertia*(targetRot-rot);

		// Half the width times the tangent of rot is how far each top corner shifts, one side up
		// and the other down.
		dh = 0.5f*width*Mathf.Tan(Mathf.Deg2Rad*rot);

		verts[1].y = height + dh;
		verts[2].y = height - dh;

		mesh.vertices = verts;

		transform.localRotation = Quaternion.Euler(0f, 0f, 0.5f*playerControl.playerAngle);

		if(Mathf.Abs(dh)>=maxHBeforeSpill) {

			// Positive dh raises the left corner, so the left point is reset to the rim and lifted
			// by the overflow.
			Transform point = dh>0 ? spillPoint1 : spillPoint2;

			point.localPosition = new Vector3(point.localPosition.x, size.y - milkPadding, 0f);
			point.Translate(0f, Mathf.Abs(dh)-maxHBeforeSpill, 0f, Space.Self);
		
			gameMgr.SpillMilk(point.position, (dh>0));
		}

	}

}
