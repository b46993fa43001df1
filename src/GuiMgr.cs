/*
 * Shows the given score as text on the assigned label.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiMgr : MonoBehaviour {

	public Text scoreLabel;

	void Start () {
		
	}
		
	public void UpdateScore(int score) {
		scoreLabel.text = score.ToString();
	}

}
