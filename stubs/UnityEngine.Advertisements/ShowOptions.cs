using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
	}
}
