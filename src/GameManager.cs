/*
 * Runs a round: resolves the scene's components, starts them in order, drives background, ground
 * and player each frame while playing, and handles pause, scoring, difficulty and the game-over
 * sequence. Difficulty rises by a fixed step per frame. Scores, totals and the last background
 * color are saved to PlayerPrefs before the GameOver scene opens. SpillMilk ends a round by
 * zooming on the spill, showing the splash and starting FinishGame.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {
	
	public float difficulty;
	public float maxDiffInSecs;
	WaitForSeconds waitFinish = new WaitForSeconds(1);
	
	public int score;
	public int hiScore;
	public int totalScore;
	
	public bool isPlaying;
	public bool dontDie;
	
	Ground ground;
	BackgroundControl bg;
	PlayerMain player;
	GuiMgr gui;
	CameraFollowTerrain camera;
	SceneManager sceneMgr;
	AdsManager ads;
	public AudioClip sndCow;
	public AudioClip sndBeep;
	public AudioClip sndSheep;
	GameObject splash;
	public float diffInc;
	AudioSource sound;
	GameObject help;
	int cutOffHelpScore;
	
	GameObject pausedGui;
	
	bool isTouched;
	
	float[] pitches;
	float semiNote = 1.06f;
	
	void Awake() {
		Application.targetFrameRate = 60;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		sound = GetComponent<AudioSource>();
		ads = AdsManager.Instance;
		sceneMgr = SceneManager.Instance;
		camera = FindObjectOfType<CameraFollowTerrain>();
		// Runs in Awake so the orthographic size is set before Start calls bg.Init and
		// ground.Init, which size their meshes from it.
		camera.Init();
		ground = FindObjectOfType<Ground>();
		player = FindObjectOfType<PlayerMain>();
		gui = FindObjectOfType<GuiMgr>();
		bg = FindObjectOfType<BackgroundControl>();
		pausedGui = GameObject.Find("PauseGui");
		help = GameObject.Find("Help");
		
		splash = GameObject.Find("Splash");
		splash.SetActive(false);
	}
	
	void OnApplicationPause(bool status) {
		if(status) {
			PlayerPrefs.Save();
			if(isPlaying) {
				PauseGame();
			}
		}
	}
	
	void Start() {
		ads.HideBanner();
		if(ads.shouldShowAds) {
			ads.CacheInterstitial();
			ads.CacheBanner(false);
		}
		LoadScores();
		
		// Per-frame step at 60 frames a second: maxDiffInSecs 120 gives 1/7200, so difficulty
		// climbs by 1 in 7200 frames.
		diffInc = 1.0f/(maxDiffInSecs*60.0f);
		bg.Init();
		ground.Init();
		player.Init();
		InitSounds();
		gui.UpdateScore(score);
		PlayGame();
		pausedGui.SetActive(false);
	}
	
	bool IsTouch() {
		return (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetMouseButtonDown(0);
	}
	
	void Update() {
		if(isPlaying) {
			bg.Move(player.speed);
			ground.Move(player.speed);
			player.UpdatePlayer();
			UpdateDifficulty();
		} else if(pausedGui.activeSelf && IsTouch()) {
			PlayGame();
		}
	}
	
	void UpdateDifficulty() {
		difficulty += diffInc;
		if(difficulty >= 1) {
			// After reaching 1, difficulty drops back to a random value between 0.3 and 0.6 and
			// climbs again.
			difficulty = Random.Range(0.3f,0.6f);
		}
	}
	
	void LoadScores() {
		score = 0;
		hiScore = PlayerPrefs.GetInt("hiScore");
		totalScore = PlayerPrefs.GetInt("totalScore");
		// Players with a best score over 15 lose the help overlay after 5 points, others after 10.
		cutOffHelpScore = (hiScore > 15) ? 5 : 10;
	}
	
	void StoreScores() {
		totalScore += score;
		// Compared before hiScore is updated, so a tie isn't flagged as a record.
		bool isRecord = score > hiScore;
		hiScore = Mathf.Max(score, hiScore);
		
		PlayerPrefs.SetInt("score", score);
		PlayerPrefs.SetInt("hiScore", hiScore);
		PlayerPrefs.SetInt("totalScore", totalScore);
		PlayerPrefs.SetInt("isRecord", isRecord?1:0);
	}
	
	void StoreColor() {
		PlayerPrefs.SetString("bgColor", ColorToHex(Camera.main.backgroundColor));
	}
	
	IEnumerator FinishGame() {
		// One second delay; WaitForSeconds uses scaled time, and timeScale is still 1 here.
		yield return waitFinish;
		StoreScores();
		StoreColor();
		sceneMgr.OpenScene("GameOver", 0, 0);
	}
	
	public void PlayGame() {
		isPlaying = true;
		camera.isFollowing = true;
		Time.timeScale = 1;
		pausedGui.SetActive(false);
		player.Start();
	}
	
	public void PauseGame() {
		isPlaying = false;
		Time.timeScale = 0;
		pausedGui.SetActive(true);
		player.Stop();
	}
	
	public void GameOver() {
		camera.enabled = false;
		StartCoroutine(FinishGame());
	}
	
	public void SpillMilk(Vector3 spillPos, bool isLeft) {
		// Ignored once the round has ended or when dontDie is set, so a spill can only end a round
		// once.
		if(!isPlaying || dontDie) {
			return;
		}
		player.Stop();
		Debug.Log("Spill milk!");
		isPlaying = false;
		camera.ZoomTo(spillPos, 2.5f);
		GameOver();
		splash.SetActive(true);
		splash.transform.position = spillPos;
		if(isLeft) {
			// Mirrors the splash for spills on the left side.
			splash.transform.rotation = Quaternion.Euler(0, 180, 0);
		}
		iTween.ScaleTo(splash, Vector3.one, 0.4f);
	}
	
	public void AddScore() {
		score++;
		gui.UpdateScore(score);
		if(score%10 == 0) {
			bg.TransitionColor();
		}
		PlayScoreSound();
		
		if(help.activeSelf && score >= cutOffHelpScore) {
			help.SetActive(false);
		}
	}
	
	void InitSounds() {
		// Pitch ratios 0, 2, 4, 5 and 7 semitones above the base, with 1.06 as the semitone step.
		pitches = new float[] {1, Mathf.Pow(semiNote, 2), Mathf.Pow(semiNote, 4), Mathf.Pow(semiNote, 5), Mathf.Pow(semiNote, 7)};
	}
	
	void PlayScoreSound() {
		// Multiples of 50 play sndCow and other multiples of 10 play sndSheep, each at a random
		// pitch; other scores cycle the five pitches, so score 7 uses index 2, ratio 1.06^4 ≈
		// 1.26.
		if( score%50 == 0) {
			sound.pitch = Random.Range(0.9f, 1.1f);
			sound.PlayOneShot(sndCow);
		} else if(score % 10 == 0) {
			sound.pitch = Random.Range(0.9f, 1.1f);
			sound.PlayOneShot(sndSheep);
		} else {
			sound.pitch = pitches[score%pitches.Length];
			sound.PlayOneShot(sndBeep);
		}
	}
	
	string ColorToHex(Color32 color)
    {
        // Six uppercase hex digits for red, green and blue with no alpha: Color32(255,128,0) gives
        // "FF8000".
        return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
    }

	Color HexToColor(string hex)
    {
        // Reads the first six characters as RRGGBB pairs and sets alpha to 255.
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        return new Color32(r,g,b, 255);
    }
}
