// Stand-in for Unity's Animator: no animation data; each state lasts one second of game time and reports its name and normalizedTime.
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		const float StateLength = 1f;

		string state = "Entry";
		float accumulated;            // state seconds before the last speed change
		float since = Time.time;      // game time of the last state or speed change
		float animSpeed = 1f;

		public float speed
		{
			get { return animSpeed; }
			set
			{
				accumulated += (Time.time - since) * animSpeed;
				since = Time.time;
				animSpeed = value;
			}
		}

		public string currentState { get { return state; } }

		public void Play(string stateName) { Play(stateName, 0, 0f); }

		public void Play(string stateName, int layer, float normalizedTime)
		{
			state = stateName;
			accumulated = normalizedTime * StateLength;
			since = Time.time;
		}

		// Without a state machine a trigger goes straight to the state of the same name.
		public void SetTrigger(string name) { Play(name); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			float seconds = accumulated + (Time.time - since) * animSpeed;
			return new AnimatorStateInfo(state, seconds / StateLength, StateLength);
		}
	}
}
