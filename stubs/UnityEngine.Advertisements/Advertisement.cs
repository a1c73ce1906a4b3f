using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool IsReady() { throw new System.NotImplementedException(); }
		public static void Show(string placementId, ShowOptions showOptions) { throw new System.NotImplementedException(); }
	}
}
