using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Application
	{
		public static bool isPlaying { get { throw new System.NotImplementedException(); } }
		public static bool isEditor { get { throw new System.NotImplementedException(); } }
		public static string persistentDataPath { get { throw new System.NotImplementedException(); } }
		public static string dataPath { get { throw new System.NotImplementedException(); } }
		public static string version { get { throw new System.NotImplementedException(); } }
		public static SystemLanguage systemLanguage { get { throw new System.NotImplementedException(); } }
		public static int targetFrameRate { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public static void OpenURL(string url) { throw new System.NotImplementedException(); }
		public static void CaptureScreenshot(string filename, int superSize) { throw new System.NotImplementedException(); }
	}
}
