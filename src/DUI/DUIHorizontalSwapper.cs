// DUIHorizontalSwapper: pages side by side of which one is shown (the shop's item groups, a DUISwipeSelector each).
// Layout: none needed; each page's content (given to AddObject) is on only while its page is current.
using System.Collections.Generic;
using UnityEngine;

namespace DUI
{
	public class DUIHorizontalSwapper : MonoBehaviour
	{
		List<RectTransform> pages;

		public int selectedIndex { get; private set; }

		// Shows the current page (the first one at the start), once the pages are added.
		public void Init()
		{
			SetCurrent(selectedIndex);
		}

		// A page: its object and icon would title it (nothing shows titles here); its content is what is swapped.
		public void AddObject(object obj, Sprite icon, RectTransform content)
		{
			if (pages == null)
				pages = new List<RectTransform>();
			pages.Add(content);
		}

		public void SetCurrent(int index)
		{
			if (pages == null || index < 0 || index >= pages.Count)
				return;

			selectedIndex = index;

			for (int i = 0; i < pages.Count; i++)
			{
				if (pages[i] != null)
					pages[i].gameObject.SetActive(i == index);
			}
		}
	}
}
