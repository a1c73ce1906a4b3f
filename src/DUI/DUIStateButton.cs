// DUIStateButton: a button with a state; the host presses it with OnPointerDown().
// Layout: optional children named after the states, "active", "inactive", "activated" and "disabled" (e.g. each with
// a Text: buy / equip / equipped); only the one of the current state is on. DISABLED hides the whole button (the
// shop's "coming soon" entry has nothing to press) until Show.
using UnityEngine;

namespace DUI
{
	public class DUIStateButton : DUIComponent
	{
		public enum State
		{
			ACTIVE, INACTIVE, ACTIVATED, DISABLED
		}

		Transform[] stateParts;

		public State state { get; private set; }

		public event CoroutineAction onPointerDown;

		public void Init()
		{
			stateParts = new Transform[]
			{
				transform.FindChild("active"),
				transform.FindChild("inactive"),
				transform.FindChild("activated"),
				transform.FindChild("disabled")
			};
			ShowState();
		}

		public void SetState(DUIStateButton.State state, bool animate = true)
		{
			this.state = state;
			ShowState();

			if (state == State.DISABLED)
				Hide(animate);
		}

		// Press entry point.
		public void OnPointerDown()
		{
			if (state != State.DISABLED && onPointerDown != null)
				onPointerDown();
		}

		void ShowState()
		{
			if (stateParts == null)
				return;

			for (int i = 0; i < stateParts.Length; i++)
			{
				if (stateParts[i] != null)
					stateParts[i].gameObject.SetActive(i == (int)state);
			}
		}
	}
}
