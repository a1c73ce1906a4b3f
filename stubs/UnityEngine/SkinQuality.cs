// Stand-in for Unity's SkinQuality.
namespace UnityEngine
{
	public enum SkinQuality
	{
		Bone4 = 4
	}
}
