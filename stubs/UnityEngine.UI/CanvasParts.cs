// Stand-in for Unity's CanvasScaler and GraphicRaycaster: plain components on the canvas (the screen has one size and the host presses UI objects directly).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class CanvasScaler : UIBehaviour
	{
	}

	public class GraphicRaycaster : BaseRaycaster
	{
	}
}
