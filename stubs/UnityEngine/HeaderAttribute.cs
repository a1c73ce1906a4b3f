using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class HeaderAttribute : PropertyAttribute
	{
		public HeaderAttribute(string header) { throw new System.NotImplementedException(); }
	}
}
