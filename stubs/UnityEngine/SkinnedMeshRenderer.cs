using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public Mesh sharedMesh { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public Bounds localBounds { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public bool updateWhenOffscreen { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public SkinQuality quality { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public void BakeMesh(Mesh mesh) { throw new System.NotImplementedException(); }
	}
}
