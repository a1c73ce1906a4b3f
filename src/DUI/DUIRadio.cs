using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DUI
{
	public class DUIRadio : MonoBehaviour
	{
		public int selectedIndex { get { throw new System.NotImplementedException(); } }
		public event Sender<int> onRadioSwitch;
		public void SetRadio(int index) { throw new System.NotImplementedException(); }
	}
}
