// DUIComponent: a UI element of the game's library that shows and hides (its GameObject on and off, no animation).
// Layout: any (e.g. PlayScreen's pause_dUIComponent). DUIButton and DUIStateButton are DUIComponents.
using UnityEngine;

namespace DUI
{
	public class DUIComponent : MonoBehaviour
	{
		public bool hidden { get; private set; }

		public void Show(bool animate)
		{
			hidden = false;
			gameObject.SetActive(true);
		}

		public void Hide(bool animate)
		{
			hidden = true;
			gameObject.SetActive(false);
		}
	}
}
