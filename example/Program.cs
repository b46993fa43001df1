// The start: builds the game scene and plays it from commands on standard input, one a line:
// tilt X, run N, tap, pause. After each it prints one status line.
using System;
using System.Globalization;
using UnityEngine;

public static class Program {

	public static void Main () {
		GameManager game = GameScene.Build();
		GameObject pauseGui = GameObject.Find("PauseGui");
		string line;
		while(Application.loadedLevelName == "Game" && (line = Console.ReadLine()) != null) {
			string[] words = line.Trim().Split(' ');
			float value = 0;
			bool hasValue = words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
			if(words[0] == "tilt" && hasValue) {
				Input.acceleration.x = value;
			} else if(words[0] == "run" && hasValue) {
				for(int i=0 ; i<value ; i++) {
					Engine.Frame();
				}
			} else if(line.Trim() == "tap") {
				Input.Tap();
				Engine.Frame();
			} else if(line.Trim() == "pause") {
				Engine.Pause(true);
			} else {
				Console.WriteLine("unknown command: " + line);
				continue;
			}
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "time {0:F2} score {1} hiScore {2} playing {3} paused {4} scene {5}",
				Time.time, game.score, game.hiScore, game.isPlaying, pauseGui.activeSelf, Application.loadedLevelName));
		}
		// As the engine does when a program quits.
		PlayerPrefs.Save();
		Console.WriteLine("stored: score " + PlayerPrefs.GetInt("score") + " hiScore " + PlayerPrefs.GetInt("hiScore") + " totalScore " + PlayerPrefs.GetInt("totalScore")
			+ " isRecord " + PlayerPrefs.GetInt("isRecord") + " bgColor " + PlayerPrefs.GetString("bgColor"));
	}
}
