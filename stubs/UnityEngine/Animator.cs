// Stand-in for Unity's Animator: no animation data; its one state lasts one second of game time from when it was made and reports its normalizedTime.
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		const float StateLength = 1f;

		readonly float since = Time.time;   // game time when the state began

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			float seconds = Time.time - since;
			return new AnimatorStateInfo(seconds / StateLength, StateLength);
		}
	}
}
