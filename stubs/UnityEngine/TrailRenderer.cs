// Stand-in for Unity's TrailRenderer: holds its widths and time.
namespace UnityEngine
{
	public sealed class TrailRenderer : Renderer
	{
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public float time { get; set; } = 5f;
	}
}
