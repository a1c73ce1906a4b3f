using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Screen
	{
		public static bool autorotateToLandscapeLeft { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public static bool autorotateToLandscapeRight { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public static bool autorotateToPortrait { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public static bool autorotateToPortraitUpsideDown { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public static ScreenOrientation orientation { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public static int sleepTimeout { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
	}
}
