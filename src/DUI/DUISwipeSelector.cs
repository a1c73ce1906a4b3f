using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DUI
{
	public class DUISwipeSelector : MonoBehaviour
	{
		public RectTransform rectTransform { get { throw new System.NotImplementedException(); } }
		public int selectedIndex { get { throw new System.NotImplementedException(); } }
		public bool isFirstItem { get { throw new System.NotImplementedException(); } }
		public bool isLastItem { get { throw new System.NotImplementedException(); } }
		public bool isInTheMiddle { get { throw new System.NotImplementedException(); } }
		public bool clickedToSwap { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public event Sender<int> onObjectSwap;
		public void Init() { throw new System.NotImplementedException(); }
		public void AddObject(object obj, Sprite icon, RectTransform content) { throw new System.NotImplementedException(); }
		public T GetObject<T>() { throw new System.NotImplementedException(); }
		public void SwipeLeft() { throw new System.NotImplementedException(); }
		public void SwipeRight() { throw new System.NotImplementedException(); }
	}
}
