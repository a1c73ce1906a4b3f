// Stand-in for Unity's RenderTexture: a size that cameras could draw into (nothing is drawn); `active` is the one ReadPixels reads.
namespace UnityEngine
{
	public sealed class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
		}

		public int depth { get; set; }

		public static RenderTexture active { get; set; }
	}
}
