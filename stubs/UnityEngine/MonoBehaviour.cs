// Stand-in for Unity's MonoBehaviour: the base of scripts; coroutines and Invoke timers run by the Scene's frame loop.
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, onEnableCalled, started;

		// Runs the routine to its first yield at once; the rest runs in the frame loop. Refused (error logged, null
		// returned) when the object is not active, as in Unity. Deactivating or destroying the object stops it;
		// disabling the script does not (as in Unity).
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new ArgumentNullException("routine");
			if (destroyed || !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return Scene.StartCoroutine(this, routine);
		}

		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopAllCoroutines() { Scene.StopCoroutines(this, null); }

		// Calls the named method (private too, no parameters) after `time` seconds of scaled game time, from the frame
		// loop. Invokes keep running while the script is disabled or inactive; destroying it or CancelInvoke stops them.
		public void Invoke(string methodName, float time) { Scene.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Scene.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Scene.CancelInvokes(this, null); }
		public void CancelInvoke(string methodName) { Scene.CancelInvokes(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
