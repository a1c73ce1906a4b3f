using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public Vector3[] normals { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public Vector2[] uv { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public int[] triangles { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public BoneWeight[] boneWeights { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public Matrix4x4[] bindposes { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public Bounds bounds { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public int vertexCount { get { throw new System.NotImplementedException(); } }
		public void Clear() { throw new System.NotImplementedException(); }
		public void RecalculateBounds() { throw new System.NotImplementedException(); }
		public void RecalculateNormals() { throw new System.NotImplementedException(); }
	}
}
