using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class TrailRenderer : Renderer
	{
		public float startWidth { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
	}
}
