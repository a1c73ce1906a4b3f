// Stand-in for Unity's CanvasGroup: holds the group's alpha (0..1).
namespace UnityEngine
{
	public sealed class CanvasGroup : Component
	{
		float groupAlpha = 1f;

		public float alpha
		{
			get { return groupAlpha; }
			set { groupAlpha = value < 0f ? 0f : value > 1f ? 1f : value; }
		}
	}
}
