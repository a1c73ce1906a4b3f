using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { throw new System.NotImplementedException(); }
		public void SetPixel(int x, int y, Color color) { throw new System.NotImplementedException(); }
		public void SetPixels32(Color32[] colors) { throw new System.NotImplementedException(); }
		public void ReadPixels(Rect source, int destX, int destY) { throw new System.NotImplementedException(); }
		public void Apply() { throw new System.NotImplementedException(); }
		public byte[] EncodeToPNG() { throw new System.NotImplementedException(); }
		public byte[] EncodeToJPG() { throw new System.NotImplementedException(); }
	}
}
