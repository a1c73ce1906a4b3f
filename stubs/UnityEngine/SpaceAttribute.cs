using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class SpaceAttribute : PropertyAttribute
	{
		public SpaceAttribute() { throw new System.NotImplementedException(); }
		public SpaceAttribute(float height) { throw new System.NotImplementedException(); }
	}
}
