// Stand-in for Unity's Space: whether coordinates are in the world or relative to an object.
namespace UnityEngine
{
	public enum Space
	{
		World, Self
	}
}
