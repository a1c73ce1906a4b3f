// Stand-in for Unity's UI controls (Selectable, Button, Toggle, Slider): state and events only; the host presses them.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		Image targetImage;

		public bool interactable { get; set; } = true;

		// The control's image: the one set, else the Image on the same object.
		public Image image
		{
			get { return targetImage != null ? targetImage : GetComponent<Image>(); }
			set { targetImage = value; }
		}

		public virtual void Select() { }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public Button.ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		bool on;

		public Toggle.ToggleEvent onValueChanged = new ToggleEvent();

		// Setting a different value raises onValueChanged.
		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value)
					return;
				on = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float>
		{
		}

		float current;

		public Slider.SliderEvent onValueChanged { get; set; } = new SliderEvent();

		public float minValue { get; set; } = 0f;
		public float maxValue { get; set; } = 1f;
		public bool wholeNumbers { get; set; }

		// Clamped to minValue..maxValue (rounded with wholeNumbers); a change raises onValueChanged.
		public virtual float value
		{
			get { return current; }
			set
			{
				float v = value < minValue ? minValue : value > maxValue ? maxValue : value;
				if (wholeNumbers)
					v = (float)System.Math.Round(v);
				if (v == current)
					return;
				current = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}
