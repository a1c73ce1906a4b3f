using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DUI
{
	public class DUIComponent : MonoBehaviour
	{
		public void Hide(bool animate) { throw new System.NotImplementedException(); }
	}
}
