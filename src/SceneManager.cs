using UnityEngine;

public class SceneManager
{
		/// <summary>
		/// The two ints pick the transition effects out and in; no TransitionFX subclass exists, so
		/// the scene opens at once.
		/// </summary>
		public void OpenScene (string name, int fxOut, int fxIn)
		{
				Application.LoadLevel (name);
		}

		//Singleton Access
		protected SceneManager ()
		{
		}

		static SceneManager _instance = null;

		public static SceneManager Instance {
				get {
						if (_instance == null) {
								_instance = new SceneManager ();
						}

						return _instance;
				}
		}
}
