// Stand-in for Unity's PrimitiveType.
namespace UnityEngine
{
	public enum PrimitiveType
	{
		Sphere = 0, Capsule = 1
	}
}
