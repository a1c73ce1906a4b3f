using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class Vertex
{
	public int index;
	public Vector3 point;
	public Vector2 uv;
	public Vector3 normal;
	public BoneWeight boneWeight;
	public DynamicBoneWeight dynamicBoneWeight;
}
