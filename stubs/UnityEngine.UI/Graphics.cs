// Stand-in for Unity's UI graphics (Graphic, Text, Image): state only (text, color, sprite, fill, fade), nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		Color graphicColor = new Color(1f, 1f, 1f, 1f);

		public virtual Color color
		{
			get { return graphicColor; }
			set { graphicColor = value; }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform ?? GetComponent<RectTransform>(); }
		}

		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { }
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		string content = "";

		public virtual string text
		{
			get { return content; }
			set { content = value ?? ""; }
		}
	}

	public class Image : MaskableGraphic
	{
		float fill = 1f;

		public Sprite sprite { get; set; }

		// 0..1, for filled images such as bars.
		public float fillAmount
		{
			get { return fill; }
			set { fill = value < 0f ? 0f : value > 1f ? 1f : value; }
		}
	}
}
