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
	public BoneWeight boneWeight;
	public DynamicBoneWeight dynamicBoneWeight = new DynamicBoneWeight();
}
