using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DUI
{
	public class DUIButton : MonoBehaviour
	{
		public Image image { get { throw new System.NotImplementedException(); } }
		public event CoroutineAction onPointerDown;
		public void Init() { throw new System.NotImplementedException(); }
		public void Show(bool animate) { throw new System.NotImplementedException(); }
		public void Hide(bool animate) { throw new System.NotImplementedException(); }
	}
}
