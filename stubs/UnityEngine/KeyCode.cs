// Stand-in for Unity's KeyCode: the keys the game reads (Unity's numbers).
namespace UnityEngine
{
	public enum KeyCode
	{
		Return = 13, Escape = 27, Space = 32, S = 115
	}
}
