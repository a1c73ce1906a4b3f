// Stand-in for Unity's SkinnedMeshRenderer: holds mesh, bones and settings; BakeMesh gives a copy of the mesh with its vertices where the bones hold them.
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
			if (sharedMesh == null)
				return;
			sharedMesh.CopyTo(mesh);
			Vector3[] vertices = sharedMesh.vertices;
			BoneWeight[] weights = sharedMesh.boneWeights;
			Matrix4x4[] bindposes = sharedMesh.bindposes;
			if (weights.Length != vertices.Length)
				return;
			// Each bone's current placement times its bindpose, into this renderer's local space.
			var skin = new Matrix4x4[System.Math.Min(bones.Length, bindposes.Length)];
			for (int b = 0; b < skin.Length; b++)
				skin[b] = transform.worldToLocalMatrix * bones[b].localToWorldMatrix * bindposes[b];
			for (int i = 0; i < vertices.Length; i++)
			{
				BoneWeight w = weights[i];
				int[] bone = { w.boneIndex0, w.boneIndex1, w.boneIndex2, w.boneIndex3 };
				float[] weight = { w.weight0, w.weight1, w.weight2, w.weight3 };
				Vector3 skinned = Vector3.zero;
				float total = 0f;
				for (int k = 0; k < 4; k++)
					if (weight[k] > 0f && bone[k] < skin.Length)
					{
						skinned += skin[bone[k]].MultiplyPoint3x4(vertices[i]) * weight[k];
						total += weight[k];
					}
				if (total > 0f)   // a vertex bound to no bone stays where it is
					vertices[i] = skinned / total;
			}
			mesh.vertices = vertices;
		}
	}
}
