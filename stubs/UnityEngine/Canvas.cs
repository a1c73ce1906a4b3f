// Stand-in for Unity's Canvas: the root of a UI tree; it draws nothing.
namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
	}
}
