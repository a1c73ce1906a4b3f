using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public virtual int height { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
	}
}
