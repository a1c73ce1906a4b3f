using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class RangeAttribute : PropertyAttribute
	{
		public RangeAttribute(float min, float max) { throw new System.NotImplementedException(); }
	}
}
