using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public static Camera main { get { throw new System.NotImplementedException(); } }
		public float aspect { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public bool orthographic { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public float orthographicSize { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public RenderTexture targetTexture { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public void Render() { throw new System.NotImplementedException(); }
		public Vector3 ScreenToViewportPoint(Vector3 position) { throw new System.NotImplementedException(); }
	}
}
