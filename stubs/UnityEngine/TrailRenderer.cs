// Stand-in for Unity's TrailRenderer: holds its start width.
namespace UnityEngine
{
	public sealed class TrailRenderer : Renderer
	{
		public float startWidth { get; set; } = 1f;
	}
}
