using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DUI
{
	public class DUIInputDialog : DUIPanel
	{
		public static bool isOn { get { throw new System.NotImplementedException(); } }
		public void ShowDialog(string text, Sender<string> onSubmit) { throw new System.NotImplementedException(); }
	}
}
