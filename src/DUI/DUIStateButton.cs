using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DUI
{
	public class DUIStateButton : MonoBehaviour
	{
		public bool hidden { get { throw new System.NotImplementedException(); } }
		public event CoroutineAction onPointerDown;
		public void Init() { throw new System.NotImplementedException(); }
		public void Show(bool animate) { throw new System.NotImplementedException(); }
		public void SetState(DUIStateButton.State state, bool animate = true) { throw new System.NotImplementedException(); }
		public enum State
		{
			ACTIVE, INACTIVE, ACTIVATED, DISABLED
		}
	}
}
