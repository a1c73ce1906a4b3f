using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DUI
{
	public class DUIPanel : MonoBehaviour
	{
		public static DUIPanel current { get { throw new System.NotImplementedException(); } }
		public static event Sender<DUIPanel> onStartShowing;
		public static void ShowPrevious() { throw new System.NotImplementedException(); }
		public RectTransform rectTransform { get { throw new System.NotImplementedException(); } }
		public bool hidden { get { throw new System.NotImplementedException(); } }
		public bool showBackButton { get { throw new System.NotImplementedException(); } }
		public bool isChained { get { throw new System.NotImplementedException(); } }
		public bool useNavigation { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public Selectable selectedOnShowElement { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public event CoroutineAction onShow;
		public event CoroutineAction onShowAnimationBegan;
		public event CoroutineAction onHideAnimationBegan;
		public virtual void Init() { throw new System.NotImplementedException(); }
		public virtual void Show(bool animate = true) { throw new System.NotImplementedException(); }
		public void Show(CoroutineAction onShown, bool animate, bool flag) { throw new System.NotImplementedException(); }
		public virtual void Hide(bool animate = true) { throw new System.NotImplementedException(); }
		public void Hide(CoroutineAction onHidden, bool animate) { throw new System.NotImplementedException(); }
		public void SetHiddenPosition() { throw new System.NotImplementedException(); }
		public virtual void UpdateLang() { throw new System.NotImplementedException(); }
		protected virtual void Update() { throw new System.NotImplementedException(); }
	}
}
