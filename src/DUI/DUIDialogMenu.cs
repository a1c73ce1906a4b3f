using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DUI
{
	public class DUIDialogMenu : DUIPanel
	{
		public static bool isOn { get { throw new System.NotImplementedException(); } }
		public void ShowDialog(string text, CoroutineAction onYes, Sprite icon = null) { throw new System.NotImplementedException(); }
		public void ShowDialog(string text, CoroutineAction onYes, CoroutineAction onNo, Sprite icon = null) { throw new System.NotImplementedException(); }
		public void ShowInfo(string text, CoroutineAction onOk = null) { throw new System.NotImplementedException(); }
	}
}
