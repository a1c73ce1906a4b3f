// DUIButton: a button of the game's library; the host presses it with OnPointerDown().
// Layout: an Image on the button's own object (its `image`); no children needed.
using UnityEngine.UI;

namespace DUI
{
	public class DUIButton : DUIComponent
	{
		Image buttonImage;

		public Image image
		{
			get
			{
				if (buttonImage == null)
					buttonImage = GetComponent<Image>();
				return buttonImage;
			}
		}

		public event CoroutineAction onPointerDown;

		public void Init()
		{
			buttonImage = GetComponent<Image>();
		}

		// Press entry point.
		public void OnPointerDown()
		{
			if (onPointerDown != null)
				onPointerDown();
		}
	}
}
