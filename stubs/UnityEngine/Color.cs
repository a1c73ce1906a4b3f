using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;
		public Color(float r, float g, float b, float a) : this() { throw new System.NotImplementedException(); }
		public static Color white { get { throw new System.NotImplementedException(); } }
		public static Color Lerp(Color a, Color b, float t) { throw new System.NotImplementedException(); }
	}
}
