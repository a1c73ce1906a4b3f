// DUIRadio: a row of options of which one is chosen (the shop's costume / helmet / jetpack switch); the host chooses
// with Choose(index).
// Layout: one child per option, in order (any objects; the chosen index is the child's position).
using UnityEngine;

namespace DUI
{
	public class DUIRadio : MonoBehaviour
	{
		public int selectedIndex { get; private set; }

		// Raised with the chosen index each time an option is set, even the same one again (the shop refreshes on it).
		public event Sender<int> onRadioSwitch;

		public void SetRadio(int index)
		{
			selectedIndex = index;
			if (onRadioSwitch != null)
				onRadioSwitch(index);
		}

		// Press entry point: the player chooses option `index`; an index without an option is refused.
		public void Choose(int index)
		{
			if (index < 0 || index >= transform.childCount)
			{
				Debug.LogWarning(string.Format("{0} has no option {1}.", name, index));
				return;
			}
			SetRadio(index);
		}
	}
}
