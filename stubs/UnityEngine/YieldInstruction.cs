// Stand-in for Unity's YieldInstruction: base of what a coroutine can yield to the Scene loop.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
