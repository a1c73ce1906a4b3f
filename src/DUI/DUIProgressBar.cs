// DUIProgressBar: a bar filled to progress / total (the combo bar, a skill's level, an objective's progress).
// Layout: an Image child "fill" whose fillAmount is the filled part (else the Image on the bar itself), and an
// optional Text child "value_text" that shows "progress/total".
// SetProgress moves the bar there over time (a full bar in fillTime seconds of unscaled time); listeners added with
// AddProgressListener are called once when it gets there.
using UnityEngine;
using UnityEngine.UI;

namespace DUI
{
	public class DUIProgressBar : MonoBehaviour
	{
		const float fillTime = 0.5f;

		Image fill;
		Text valueText;
		bool found;
		int barTotal = 1;
		float target;
		CoroutineAction onProgressReached;

		// The progress shown now (0..total).
		public float progress { get; private set; }

		public int total
		{
			get { return barTotal; }
			set
			{
				barTotal = value;
				Refresh();
			}
		}

		public void Init()
		{
			FindParts();
			Refresh();
		}

		public void SetProgress(float progress)
		{
			target = Mathf.Clamp(progress, 0f, barTotal);

			// An inactive bar gets no frames: it goes there at once.
			if (!gameObject.activeInHierarchy)
				this.progress = target;

			Refresh();
			if (this.progress == target)
				Reached();
		}

		public void SetProgressImmediate(float progress)
		{
			target = Mathf.Clamp(progress, 0f, barTotal);
			this.progress = target;
			Refresh();
		}

		// Called once when a SetProgress gets to its value.
		public void AddProgressListener(CoroutineAction listener)
		{
			onProgressReached += listener;
		}

		public void RemoveListeners()
		{
			onProgressReached = null;
		}

		void Update()
		{
			if (progress == target)
				return;

			float speed = (barTotal > 1 ? barTotal : 1) / fillTime;
			progress = Mathf.MoveTowards(progress, target, speed * Time.unscaledDeltaTime);
			Refresh();
			if (progress == target)
				Reached();
		}

		void Reached()
		{
			CoroutineAction listeners = onProgressReached;
			onProgressReached = null;
			if (listeners != null)
				listeners();
		}

		void FindParts()
		{
			found = true;
			Transform fillChild = transform.FindChild("fill");
			fill = fillChild != null ? fillChild.GetComponent<Image>() : GetComponent<Image>();
			Transform valueChild = transform.FindChild("value_text");
			valueText = valueChild != null ? valueChild.GetComponent<Text>() : null;
		}

		void Refresh()
		{
			if (!found)
				FindParts();

			if (fill != null)
				fill.fillAmount = barTotal > 0 ? progress / barTotal : 0f;
			if (valueText != null)
				valueText.text = string.Format("{0}/{1}", Mathf.RoundToInt(progress), barTotal);
		}
	}
}
