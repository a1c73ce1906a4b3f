// Stand-in for Unity's RectTransform: a Transform for UI; anchoredPosition is the local x/y position, sizeDelta a plain value.
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		internal Vector2 sizeDeltaField;

		public Vector2 anchoredPosition
		{
			get { return new Vector2(lp.x, lp.y); }
			set { lp.x = value.x; lp.y = value.y; }
		}

		public Vector2 sizeDelta { get { return sizeDeltaField; } set { sizeDeltaField = value; } }
	}
}
