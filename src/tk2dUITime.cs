using UnityEngine;

public static class tk2dUITime
{
	static float _deltaTime = 1.0f / 60.0f; // assume 60fps to begin with
	public static float deltaTime { get { return _deltaTime; } }
	
	static double lastRealTime;
	
	public static void Init() 
	{
		lastRealTime = Time.realtimeSinceStartup;
		// Starts at the largest allowed step until the first Update measures a real one.
		_deltaTime = Time.maximumDeltaTime;
	}
	
	public static void Update() 
	{
		// it's possible that timeScale is 0, in which case, deltaTime is 0
		// it's also possible that the user has changed the timeScale
		// resulting in the deltaTime being incorrect
		
		// There are some cases where this still won't work (eg. user setting an arbitrary deltaTime 
		// and assuming it is affected by timeScale. in that scenario, we can't really do much about it)
		
		double realTime = Time.realtimeSinceStartup;
		// Below this scale Time.deltaTime is about zero, so real elapsed time is used instead,
		// capped at 1/15 s so a long stall gives no big jump.
		if (Time.timeScale < 0.001f) {
			// Since Time.deltaTime is 0, we need to use an alternative method
			// We use a max value of 1/15th of a second
			
			_deltaTime = Mathf.Min(1.0f / 15.0f, (float)(realTime - lastRealTime));
		}
		else 
		{
			// Dividing out timeScale gives unscaled time, e.g. 0.008 at scale 0.5 becomes 0.016.
			_deltaTime = Time.deltaTime / Time.timeScale;
		}
		lastRealTime = realTime;
	}
}
