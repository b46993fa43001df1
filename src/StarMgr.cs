using UnityEngine;

/// <summary>
/// Puts stars from the scene's pool on every segmentsPerStar-th new ground segment; a star that
/// reaches the player scores.
/// </summary>
public class StarMgr : MonoBehaviour {

	[SerializeField] private int segmentsPerStar;
	[SerializeField] private GameObject[] stars;

	private int segmentCount;
	private int nextStar;

	private PlayerMain player;
	private GameManager gameMgr;

	void Awake () {
		player = FindObjectOfType<PlayerMain>();
		gameMgr = FindObjectOfType<GameManager>();
	}

	// x and y are the new segment's midpoint, angle its slope in radians.
	public void SegmentAdded (float x, float y, float angle) {
		segmentCount++;
		if(segmentCount < segmentsPerStar) {
			return;
		}
		segmentCount = 0;

		GameObject star = stars[nextStar];
		nextStar = (nextStar+1) % stars.Length;
		star.transform.position = new Vector3(x, y, 0f);
		star.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Rad2Deg*angle);
		star.SetActive(true);
	}

	void Update () {
		foreach(GameObject star in stars) {
			if(!star.activeSelf) {
				continue;
			}
			// Moves as the ground does.
			star.transform.Translate(-player.speed*Time.deltaTime, 0f, 0f, Space.World);
			if(star.transform.position.x <= player.playerX) {
				star.SetActive(false);
				gameMgr.AddScore();
			}
		}
	}
}
