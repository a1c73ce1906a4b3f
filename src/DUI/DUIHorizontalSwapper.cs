using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DUI
{
	public class DUIHorizontalSwapper : MonoBehaviour
	{
		public int selectedIndex { get { throw new System.NotImplementedException(); } }
		public void Init() { throw new System.NotImplementedException(); }
		public void AddObject(object obj, Sprite icon, RectTransform content) { throw new System.NotImplementedException(); }
		public void SetCurrent(int index) { throw new System.NotImplementedException(); }
	}
}
