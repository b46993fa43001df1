using UnityEngine;

[AddComponentMenu("2D Toolkit/UI/Core/tk2dUISpriteAnimator")]
public class tk2dUISpriteAnimator : tk2dSpriteAnimator {
	
	// Update is called once per frame
	// need to update animator after button
	public override void LateUpdate () 
	{
		// Uses UI time so the animation keeps running while timeScale is zero.
		UpdateAnimation(tk2dUITime.deltaTime);
	}
}
