// Stand-in for Unity's MeshRenderer: a Renderer for the MeshFilter beside it.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
