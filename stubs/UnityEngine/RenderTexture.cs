using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class RenderTexture : Texture
	{
		public static RenderTexture active { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
	}
}
