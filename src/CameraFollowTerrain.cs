/*
 * Keeps the camera vertically above the ground under the player and can switch to a smooth zoom
 * toward a point. Init fixes the visible width and enables following. ZoomTo turns following off,
 * so Update no longer overwrites pos while PerformZoom eases both pos and the orthographic size.
 */
using UnityEngine;
using System.Collections;

public class CameraFollowTerrain : MonoBehaviour {

	public bool isFollowing;
	[SerializeField]
	float deltaH;
	PointOnGround point;
	Ground ground;
	Vector3 pos;
	PlayerMain player;
	GameManager gameMgr;
	
	public void Init() {
		gameMgr = FindObjectOfType<GameManager>();
		player = FindObjectOfType<PlayerMain>();
		ground = FindObjectOfType<Ground>();
		pos = Vector3.zero;
		isFollowing = true;
		
		float screenWidth = 16;
		// Fixes the visible width at 16 units: aspect 1.6 gives size 5.
		Camera.main.orthographicSize = 0.5f*screenWidth/Camera.main.aspect;
		Debug.Log("Camera aspect="+Camera.main.aspect+" size "+Camera.main.orthographicSize);
	}
	
	void Update() {
		if(!isFollowing) {
			return;
		}
		point = ground.GetPointOnGround(player.playerX);
		pos.Set(0, point.position.y+deltaH, transform.position.z);
		transform.position = pos;
	}
	
	public void ZoomTo(Vector3 zoomPos, float zoomFactor = 2.5f) {
		isFollowing = false;
		StartCoroutine(PerformZoom(zoomPos, zoomFactor, 0.015f));
	}
	
	IEnumerator PerformZoom(Vector3 tgtPos, float zoomFactor, float inertia) {
		tgtPos.z = pos.z;
		float startOrthoSize = Camera.main.orthographicSize;
		float targetOrthoSize = startOrthoSize/zoomFactor;
		// Each frame covers 2% of the remaining distance and an inertia fraction of the remaining
		// size; it stops once the size is within 0.5 of the target, so size 5 zoomed by 2.5 aims
		// at 2 and ends below 2.5.
		while(Mathf.Abs(Camera.main.orthographicSize-targetOrthoSize) > 0.5f) {
			pos += 0.02f*(tgtPos-pos);
			transform.position = pos;
			Camera.main.orthographicSize += inertia*(targetOrthoSize-Camera.main.orthographicSize);
			yield return null;
		}
	}
}
