// The engine's part of the start: builds the game scene's objects with their inspector values, as
// the engine's scene loader would. The tests build the scene through it too.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class GameScene {

	// Returns the scene's GameManager; the first Engine.Frame() wakes and starts it all.
	public static GameManager Build () {
		Engine.NewScene("Game");

		GameObject[] stars = new GameObject[5];
		for(int i=0 ; i<stars.Length ; i++) {
			stars[i] = new GameObject("Star");
			stars[i].SetActive(false);
		}
		// Made before the GameManager, so a star shown in a frame stays where the ground put it until
		// the next.
		Add<StarMgr>(new GameObject("StarMgr"), "segmentsPerStar", 10, "stars", stars);

		GameObject gameObj = new GameObject("GameManager");
		Add<AudioSource>(gameObj);
		GameManager game = Add<GameManager>(gameObj, "maxDiffInSecs", 30f, "sndCow", new AudioClip(), "sndBeep", new AudioClip(), "sndSheep", new AudioClip());

		GameObject ground = new GameObject("Ground");
		Add<MeshFilter>(ground);
		Add<Ground>(ground, "NumSegments", 40);
		Add<GroundPatterns>(ground, "maxY", 8f, "debug", Add<Text>(new GameObject("Debug")));

		GameObject bg = new GameObject("Background");
		Add<MeshFilter>(bg);
		Add<Renderer>(bg, "sharedMaterial", new Material());
		Color[] colors = {new Color(0.9f, 0.6f, 0.5f, 1), new Color(0.5f, 0.8f, 0.6f, 1), new Color(0.5f, 0.6f, 0.9f, 1), new Color(0.9f, 0.8f, 0.4f, 1)};
		Add<BackgroundControl>(bg, "numStripes", 8, "fillRate", 0.5f, "bgSpeed", 0.5f, "transitionDuration", 1f, "colors", colors);

		// Level ground keeps the milk in; a slope past about 19 degrees spills it unless the tilt
		// leans against it.
		GameObject player = new GameObject("Player");
		Add<PlayerMain>(player, "playerX", -4f, "runSpeed", 5f);
		Add<PlayerControl>(player, "mouseSensitivity", 1f, "accelSensitivity", 90f);
		GameObject glass = Child("Glass", player);
		glass.transform.localPosition = new Vector3(0f, 2f, 0f);
		Add<MeshFilter>(glass);
		Add<Milk>(glass, "milkInertia", 0.1f, "milkFull", 0.93f, "milkPadding", 0.1f, "size", new Vector2(1f, 2f),
			"spillPoint1", Child("SpillLeft", glass).transform, "spillPoint2", Child("SpillRight", glass).transform);
		GameObject armL = Child("ArmL", player);
		GameObject armR = Child("ArmR", player);
		Add<PlayerBalance>(player, "armL", armL.transform, "armR", armR.transform,
			"handL", Child("HandL", armL).transform, "handR", Child("HandR", armR).transform, "milk", glass.transform);

		// Made after the ground and the player, so it follows them in the same frame.
		GameObject cam = new GameObject("Main Camera");
		cam.transform.position = new Vector3(0f, 0f, -10f);
		Add<Camera>(cam, "aspect", 9f/16f);
		Add<CameraFollowTerrain>(cam, "deltaH", 4f);

		Add<GuiMgr>(new GameObject("GuiMgr"), "scoreLabel", Add<Text>(new GameObject("Score")));
		Add<tk2dUISpriteAnimator>(new GameObject("PauseGui"));
		Add<InGameHelp>(new GameObject("Help"), "checkAtX", 0f);
		new GameObject("Splash").transform.localScale = Vector3.zero;
		Add<tk2dUIManager>(new GameObject("tk2dUIManager"));
		return game;
	}

	static GameObject Child (string name, GameObject parent) {
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	// Adds the component and sets its inspector values, given as name, value pairs.
	static T Add<T> (GameObject obj, params object[] fields) where T : Component, new() {
		T c = obj.AddComponent<T>();
		for(int i=0 ; i<fields.Length ; i+=2) {
			typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, fields[i+1]);
		}
		return c;
	}
}
