using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class MeshFilter : Component
	{
		public Mesh mesh { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public Mesh sharedMesh { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
	}
}
