// Stand-in for Unity's Coroutine: a running routine of a script, stepped by the Scene loop; yielding it waits for its end.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;                                   // the routine it was started with
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();   // nested routines, innermost on top
		internal bool done;
		internal double resumeAt = double.NegativeInfinity;             // WaitForSeconds: scaled time to go on at
		internal bool atEndOfFrame;                                     // WaitForEndOfFrame
		internal Coroutine waitingFor;                                  // yielded Coroutine
		internal int lastStepFrame = -1;
	}
}
