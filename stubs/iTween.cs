// Stand-in for the iTween library: only ScaleTo, which takes an object's localScale to a size over a
// time in game seconds. Nothing is drawn.
using UnityEngine;

public class iTween : MonoBehaviour {

	Vector3 from;
	Vector3 to;
	float duration;
	float elapsed;

	public static void ScaleTo (GameObject target, Vector3 scale, float time) {
		iTween tween = target.AddComponent<iTween>();
		tween.from = target.transform.localScale;
		tween.to = scale;
		tween.duration = time;
	}

	void Update () {
		elapsed += Time.deltaTime;
		transform.localScale = Vector3.Lerp(from, to, elapsed/duration);
		enabled = elapsed < duration;
	}
}
