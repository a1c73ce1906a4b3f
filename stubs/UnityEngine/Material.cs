using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public void SetFloat(string name, float value) { throw new System.NotImplementedException(); }
		public Texture GetTexture(string name) { throw new System.NotImplementedException(); }
		public void SetTexture(string name, Texture value) { throw new System.NotImplementedException(); }
		public void SetTextureOffset(string name, Vector2 value) { throw new System.NotImplementedException(); }
		public void SetTextureScale(string name, Vector2 value) { throw new System.NotImplementedException(); }
	}
}
