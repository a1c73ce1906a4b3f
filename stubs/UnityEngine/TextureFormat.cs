// Stand-in for Unity's TextureFormat.
namespace UnityEngine
{
	public enum TextureFormat
	{
		ARGB32 = 5, RGBA32 = 4
	}
}
