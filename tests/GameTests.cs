// Each test builds the game scene as the start does and plays it through the engine stand-in's
// frame loop. The stand-in is static, so the tests run one at a time.
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {

	static GameManager Play (int frames, float tilt = 0) {
		Input.acceleration = new Vector3(tilt, 0, 0);
		GameManager game = GameScene.Build();
		Frames(frames);
		return game;
	}

	static void Frames (int frames) {
		for(int i=0 ; i<frames ; i++) {
			Engine.Frame();
		}
	}

	// Plays until the score is reached, for at most a minute of frames.
	static void PlayToScore (GameManager game, int score) {
		for(int i=0 ; i<3600 && game.score<score ; i++) {
			Engine.Frame();
		}
		Assert.Equal(score, game.score);
	}

	static T Find<T> () where T : Component {
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	static float AngleOf (Transform t) {
		Vector3 right = t.rotation*new Vector3(1, 0, 0);
		return Mathf.Atan2(right.y, right.x)*Mathf.Rad2Deg;
	}

	[Fact]
	public void RunScrollsTheGroundAndKeepsThePlayerAndCameraOnIt () {
		GameManager game = Play(300);
		PlayerMain player = Find<PlayerMain>();
		PointOnGround point = Find<Ground>().GetPointOnGround(player.playerX);

		Assert.NotNull(GameObject.Find("Debug").GetComponent<Text>().text);
		Assert.Equal(player.playerX, player.transform.position.x);
		Assert.Equal(point.position.y, player.transform.position.y);
		Assert.Equal(point.angle, AngleOf(player.transform), 3);
		Assert.Equal(point.position.y + 4, Camera.main.transform.position.y, 4);
		Assert.Equal(300*game.diffInc, game.difficulty, 5);

		game.difficulty = 1 - 0.5f*game.diffInc;
		Frames(1);
		Assert.InRange(game.difficulty, 0.3f, 0.6f);
	}

	[Fact]
	public void NewGroundFollowsTheHalfCosineAndPointsFitTheSegmentUnderThem () {
		Play(1);
		Ground ground = Find<Ground>();
		float dx = ground.dx;
		// A move of 60 dx in a frame of 1/60 s adds one segment.
		ground.Move(60*dx);
		string[] debug = GameObject.Find("Debug").GetComponent<Text>().text.Split('\n');
		int segments = int.Parse(debug[1].Substring(5));
		float targetY = 8*float.Parse(debug[2].Substring(3));
		for(int i=0 ; i<segments ; i++) {
			ground.Move(60*dx);
		}
		Vector3[] verts = ground.GetComponent<MeshFilter>().mesh.vertices;
		int last = verts.Length/2 - 1;
		Assert.Equal(targetY, verts[2*last].y, 4);
		Assert.Equal(0.5f*targetY, verts[2*(last - segments/2)].y, 4);

		// Scrolled half a segment, a point a quarter into a curved segment.
		ground.Move(30*dx);
		int column = last - 5;
		float x = ground.transform.position.x + verts[2*column].x + 0.25f*dx;
		float dy = verts[2*column + 2].y - verts[2*column].y;
		PointOnGround point = ground.GetPointOnGround(x);
		Assert.Equal(verts[2*column].y + 0.25f*dy, point.position.y, 4);
		Assert.Equal(Mathf.Atan2(dy, dx)*Mathf.Rad2Deg, point.angle, 3);
		Assert.Equal(-dy/MathF.Sqrt(dx*dx + dy*dy), point.normal.x, 4);
		Assert.Equal(dx/MathF.Sqrt(dx*dx + dy*dy), point.normal.y, 4);
	}

	[Fact]
	public void TiltTurnsThePlayerAgainstItAndTheMilkWithTheGround () {
		// The tilt at the start is neutral.
		Play(1, 0.2f);
		Input.acceleration.x = 0.3f;
		Frames(200);
		PlayerControl control = Find<PlayerControl>();
		Assert.InRange(control.playerAngle, -9.3f, -8.9f);

		// Stopped on a slope, the milk settles.
		PlayerMain player = Find<PlayerMain>();
		player.Stop();
		Frames(100);
		Assert.NotEqual(0, player.rotAngle);
		Vector3[] milk = Find<Milk>().GetComponent<MeshFilter>().mesh.vertices;
		float surface = player.rotAngle + control.playerAngle;
		Assert.Equal(0.8f*Mathf.Tan(surface*Mathf.Deg2Rad), milk[1].y - milk[2].y, 2);
		Assert.Equal(0.5f*control.playerAngle, AngleOf(Find<Milk>().transform) - AngleOf(player.transform), 3);
	}

	[Fact]
	public void StarsPassingThePlayerScore () {
		PlayerPrefs.SetInt("hiScore", 0);
		GameManager game = Play(0);
		game.dontDie = true;
		GameObject help = GameObject.Find("Help");
		GameObject star = null;
		for(int i=0 ; i<600 && star == null ; i++) {
			Engine.Frame();
			star = GameObject.Find("Star");
		}
		PointOnGround point = Find<Ground>().GetPointOnGround(star.transform.position.x);
		Assert.Equal(point.position.y, star.transform.position.y, 4);
		Assert.Equal(point.angle, AngleOf(star.transform), 3);

		PlayToScore(game, 9);
		Color before = Camera.main.backgroundColor;
		Assert.True(help.activeSelf);

		PlayToScore(game, 10);
		Assert.Equal("10", Find<GuiMgr>().scoreLabel.text);
		Assert.False(help.activeSelf);
		Frames(30);
		Assert.NotEqual(before, Camera.main.backgroundColor);
	}

	[Fact]
	public void SpillEndsTheRunAndStoresTheScoresASecondLater () {
		PlayerPrefs.SetInt("hiScore", 3);
		PlayerPrefs.SetInt("totalScore", 7);
		GameManager game = GameScene.Build();
		GameObject splash = GameObject.Find("Splash");
		Camera camera = Camera.main;
		game.dontDie = true;
		Input.acceleration.x = 0;
		Frames(1);
		Input.acceleration.x = -0.6f;
		Frames(120);
		Assert.True(game.isPlaying);

		game.score = 5;
		game.dontDie = false;
		Frames(30);
		Assert.False(game.isPlaying);
		Assert.Equal(0, Find<PlayerMain>().speed);
		Assert.Equal(1, splash.transform.localScale.x, 3);
		// Milk spilled in the frames before leaves the rim, not a point risen by each of them.
		Vector3 fromGlass = splash.transform.position - GameObject.Find("Glass").transform.position;
		Assert.InRange(MathF.Sqrt(fromGlass.x*fromGlass.x + fromGlass.y*fromGlass.y), 1.5f, 3f);
		// Spilled on the left, the splash is turned.
		Assert.Equal(-1, (splash.transform.rotation*new Vector3(1, 0, 0)).x, 3);
		Assert.True(camera.orthographicSize < 14);
		Color32 bg = camera.backgroundColor;

		Frames(32);
		Assert.Equal("GameOver", Application.loadedLevelName);
		Assert.Equal(new[] {5, 5, 12, 1}, new[] {PlayerPrefs.GetInt("score"), PlayerPrefs.GetInt("hiScore"), PlayerPrefs.GetInt("totalScore"), PlayerPrefs.GetInt("isRecord")});
		Assert.Equal(bg.r.ToString("X2") + bg.g.ToString("X2") + bg.b.ToString("X2"), PlayerPrefs.GetString("bgColor"));
	}

	[Fact]
	public void PauseStopsPlayUntilATap () {
		GameManager game = GameScene.Build();
		GameObject pauseGui = GameObject.Find("PauseGui");
		tk2dUISpriteAnimator animator = pauseGui.GetComponent<tk2dUISpriteAnimator>();
		Frames(10);
		Input.Tap();
		Frames(1);
		Assert.True(game.isPlaying);
		Assert.False(pauseGui.activeSelf);

		Engine.Pause(true);
		Frames(2);
		float clipTime = animator.clipTime;
		Frames(6);
		Assert.Equal(0, Time.deltaTime);
		Assert.True(pauseGui.activeSelf);
		Assert.False(game.isPlaying);
		Assert.Equal(0, Find<PlayerMain>().speed);
		Assert.Equal(0.1f, animator.clipTime - clipTime, 4);

		Input.Tap();
		Frames(1);
		Assert.True(game.isPlaying);
		Assert.Equal(1, Time.timeScale);
		Assert.False(pauseGui.activeSelf);
		Assert.NotEqual(0, Find<PlayerMain>().speed);
	}

	[Fact]
	public void HelpSignTurnsAgainstTheGroundAtItsX () {
		Play(150);
		InGameHelp help = Find<InGameHelp>();
		float angle = Find<Ground>().GetPointOnGround(help.checkAtX).angle;
		Assert.NotEqual(0, angle);
		Assert.Equal(-angle, AngleOf(help.transform), 3);
	}

	[Fact]
	public void AdRemovalIsBoughtOnlyWhenTheStoreApproves () {
		AdsManager ads = AdsManager.Instance;
		ads.shouldShowAds = true;
		ads.interstitialCached = false;
		ads.bannerShown = true;
		Play(1);
		Assert.True(ads.interstitialCached);
		Assert.False(ads.bannerShown);

		bool? result = null;
		StoreManager store = StoreManager.Instance;
		store.SetPurchaseCallback(success => result = success);
		store.PurchaseAdRemoval();
		Assert.False(result);
		Assert.True(ads.shouldShowAds);

		Unibiller.approvesPurchases = true;
		store.PurchaseAdRemoval();
		Unibiller.approvesPurchases = false;
		Assert.True(result);
		Assert.False(ads.shouldShowAds);

		// Bought before: removed without a purchase.
		ads.shouldShowAds = true;
		result = null;
		store.PurchaseAdRemoval();
		Assert.True(result);
		Assert.False(ads.shouldShowAds);
	}

	[Fact]
	public void HarderPatternsComeAsDifficultyRises () {
		GameManager game = Play(1);
		GroundPatterns patterns = Find<GroundPatterns>();
		// The widest pattern takes under 150 heights, so 300 reach a new pattern in the band.
		foreach((float difficulty, int min, int max) in new[] {(0.1f, 1, 7), (0.3f, 4, 11), (0.6f, 8, 15), (0.8f, 13, 20)}) {
			game.difficulty = difficulty;
			for(int i=0 ; i<300 ; i++) {
				patterns.UpdateHeight(0);
			}
			Assert.InRange(int.Parse(patterns.debug.text.Split('\n')[0].Substring(8)), min, max);
		}
	}

	[Fact]
	public void ScoreSoundsCycleNotesAndMarkTensAndFifties () {
		GameManager game = Play(1);
		AudioSource sound = game.GetComponent<AudioSource>();
		for(int score=1 ; score<=50 ; score++) {
			game.AddScore();
			AudioClip clip = score%50 == 0 ? game.sndCow : score%10 == 0 ? game.sndSheep : game.sndBeep;
			Assert.Same(clip, sound.lastClip);
			if(clip == game.sndBeep) {
				Assert.Equal(MathF.Pow(1.06f, new[] {0, 2, 4, 5, 7}[score%5]), sound.pitch, 4);
			}
		}
	}

	[Fact]
	public void HighScorersLoseTheHelpSoonerAndABelowRecordRunKeepsTheHiScore () {
		PlayerPrefs.SetInt("hiScore", 20);
		PlayerPrefs.SetInt("totalScore", 0);
		GameManager game = Play(1);
		GameObject help = GameObject.Find("Help");
		for(int i=0 ; i<4 ; i++) {
			game.AddScore();
		}
		Assert.True(help.activeSelf);
		game.AddScore();
		Assert.False(help.activeSelf);

		game.SpillMilk(Vector3.zero, false);
		Assert.Equal(1, GameObject.Find("Splash").transform.rotation.w);
		Frames(61);
		Assert.Equal(new[] {5, 20, 5, 0}, new[] {PlayerPrefs.GetInt("score"), PlayerPrefs.GetInt("hiScore"), PlayerPrefs.GetInt("totalScore"), PlayerPrefs.GetInt("isRecord")});
	}
}
