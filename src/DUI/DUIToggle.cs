using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DUI
{
	public class DUIToggle : MonoBehaviour
	{
		public bool isOn { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public bool animateOnToggle { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public event Sender<bool> onToggleChanged;
	}
}
