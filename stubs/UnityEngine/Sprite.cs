// Stand-in for Unity's Sprite: a blank, named placeholder (there is no art).
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
	}
}
