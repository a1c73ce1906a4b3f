using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DUI
{
	public class DUIObjectiveBar : MonoBehaviour
	{
		public RectTransform rectTransform { get { throw new System.NotImplementedException(); } }
		public Objective objective { get { throw new System.NotImplementedException(); } }
		public DUIToggle toggle { get { throw new System.NotImplementedException(); } }
		public DUIProgressBar progressBar { get { throw new System.NotImplementedException(); } }
		public void Init() { throw new System.NotImplementedException(); }
		public void Prepare(Objective objective) { throw new System.NotImplementedException(); }
		public void SetCurrent(Objective objective) { throw new System.NotImplementedException(); }
		public void SetComplete(Objective objective) { throw new System.NotImplementedException(); }
		public void SetPreview(Objective objective) { throw new System.NotImplementedException(); }
		public void ShowCheckBox(bool show, bool animate) { throw new System.NotImplementedException(); }
		public void Animate(CoroutineAction onComplete) { throw new System.NotImplementedException(); }
	}
}
