// Stand-in for the 2D toolkit's scripts that src/ uses but does not hold: the sprite animator that
// tk2dUISpriteAnimator extends (it draws nothing and only keeps the clip's clock) and the UI manager,
// which drives tk2dUITime as the toolkit does.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour {

	// Seconds the current clip has played.
	public float clipTime;

	public virtual void LateUpdate () {
		UpdateAnimation(Time.deltaTime);
	}

	public void UpdateAnimation (float deltaTime) {
		clipTime += deltaTime;
	}
}

public class tk2dUIManager : MonoBehaviour {

	void Awake () {
		tk2dUITime.Init();
	}

	void Update () {
		tk2dUITime.Update();
	}
}
