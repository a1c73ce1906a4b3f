using System;
using UnityEngine;

// A mesh vertex as MeshData keeps it: its index in the mesh, position, uv, normal and bone weights.
[Serializable]
public class Vertex
{
	public int index;
	public Vector3 point;
	public Vector2 uv;
	public Vector3 normal;
	public DynamicBoneWeight dynamicBoneWeight = new DynamicBoneWeight();

	// The same weight as a mesh's BoneWeight (read from a mesh, given by a cut): kept in dynamicBoneWeight, which ProcessMesh writes.
	public BoneWeight boneWeight
	{
		get { return dynamicBoneWeight.boneWeightNormalized; }
		set
		{
			dynamicBoneWeight.bone = new[] { value.boneIndex0, value.boneIndex1, value.boneIndex2, value.boneIndex3 };
			dynamicBoneWeight.weight = new[] { value.weight0, value.weight1, value.weight2, value.weight3 };
		}
	}
}
