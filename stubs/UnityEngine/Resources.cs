using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Resources
	{
		public static T Load<T>(string path) where T : Object { throw new System.NotImplementedException(); }
	}
}
