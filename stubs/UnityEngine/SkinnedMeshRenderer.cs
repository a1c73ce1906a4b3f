// Stand-in for Unity's SkinnedMeshRenderer: holds mesh, bones and settings; BakeMesh gives a copy of the mesh as it is (bones do not deform it here).
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones { get; set; } = new Transform[0];
		public Mesh sharedMesh { get; set; }
		public Bounds localBounds { get; set; }
		public bool updateWhenOffscreen { get; set; }
		public SkinQuality quality { get; set; } = SkinQuality.Bone4;

		public void BakeMesh(Mesh mesh)
		{
			if (mesh == null)
				return;
			mesh.Clear();
			if (sharedMesh != null)
				sharedMesh.CopyTo(mesh);
		}
	}
}
