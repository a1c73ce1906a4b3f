using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DUI
{
	public class DUIProgressBar : MonoBehaviour
	{
		public int total { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public void Init() { throw new System.NotImplementedException(); }
		public void SetProgress(float progress) { throw new System.NotImplementedException(); }
		public void SetProgressImmediate(float progress) { throw new System.NotImplementedException(); }
		public void RemoveListeners() { throw new System.NotImplementedException(); }
	}
}
