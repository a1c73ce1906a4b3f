// DUIToggle: an on/off switch of the game's library; the host flips it with Toggle().
// Layout: an optional child "on" (any object, e.g. a check mark Image), on while isOn.
using UnityEngine;

namespace DUI
{
	public class DUIToggle : MonoBehaviour
	{
		bool on;

		// Setting it from code shows the state without raising onToggleChanged.
		public bool isOn
		{
			get { return on; }
			set
			{
				on = value;
				Transform mark = transform.FindChild("on");
				if (mark != null)
					mark.gameObject.SetActive(value);
			}
		}

		// Whether the player's flip animates (kept for the game; flips are immediate here).
		public bool animateOnToggle { get; set; }

		// Raised when the player flips it, with the new value.
		public event Sender<bool> onToggleChanged;

		// Press entry point.
		public void Toggle()
		{
			isOn = !isOn;
			if (onToggleChanged != null)
				onToggleChanged(isOn);
		}
	}
}
