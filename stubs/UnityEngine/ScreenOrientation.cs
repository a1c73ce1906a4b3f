// Stand-in for Unity's ScreenOrientation.
namespace UnityEngine
{
	public enum ScreenOrientation
	{
		Portrait = 1, AutoRotation = 5
	}
}
