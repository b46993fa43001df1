/*
 * Base for transition effects: Init stores the mid and end callbacks, and StartFx does nothing
 * here, so this class never invokes either callback.
 */
using UnityEngine;

public class TransitionFX : MonoBehaviour
{
		public float duration;

		public delegate void TransitionCallback ();

		public TransitionCallback midCallback;
		public TransitionCallback endCallback;

		public virtual void Init (TransitionCallback onMid, TransitionCallback onFinish)
		{
				midCallback = onMid;
				endCallback = onFinish;

		}

		public virtual void StartFx ()
		{
				//Do nothing
		}
}
