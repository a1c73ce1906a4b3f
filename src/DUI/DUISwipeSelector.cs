// DUISwipeSelector: a strip of entries (an object with an icon and optional content) of which one is selected;
// SwipeLeft/SwipeRight move the selection (the shop's items of one group).
// Layout: an optional child "icon_image" (Image) that shows the selected entry's icon. An entry's content, when it
// has one, is on only while the entry is selected.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DUI
{
	public class DUISwipeSelector : MonoBehaviour
	{
		class Entry
		{
			public object obj;
			public Sprite icon;
			public RectTransform content;
		}

		List<Entry> entries;

		public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }

		public int selectedIndex { get; private set; }

		public bool isFirstItem { get { return selectedIndex == 0; } }

		public bool isLastItem { get { return entries == null || selectedIndex >= entries.Count - 1; } }

		public bool isInTheMiddle { get { return !isFirstItem && !isLastItem; } }

		// Set by the shop when a button (not a swipe) changed the selection.
		public bool clickedToSwap { get; set; }

		// Raised with the new index when a swipe changes the selection.
		public event Sender<int> onObjectSwap;

		// Selects the first entry (call after the entries are added).
		public void Init()
		{
			selectedIndex = 0;
			ShowSelected();
		}

		public void AddObject(object obj, Sprite icon, RectTransform content)
		{
			if (entries == null)
				entries = new List<Entry>();
			entries.Add(new Entry() { obj = obj, icon = icon, content = content });
		}

		// The selected entry's object (default when it has none, or of another type).
		public T GetObject<T>()
		{
			if (entries == null || entries.Count == 0)
				return default(T);
			object obj = entries[selectedIndex].obj;
			return obj is T ? (T)obj : default(T);
		}

		// Toward the first entry.
		public void SwipeLeft()
		{
			Select(selectedIndex - 1);
		}

		// Toward the last entry.
		public void SwipeRight()
		{
			Select(selectedIndex + 1);
		}

		void Select(int index)
		{
			if (entries == null || index < 0 || index >= entries.Count || index == selectedIndex)
				return;

			selectedIndex = index;
			ShowSelected();

			if (onObjectSwap != null)
				onObjectSwap(index);
		}

		void ShowSelected()
		{
			if (entries == null)
				return;

			for (int i = 0; i < entries.Count; i++)
			{
				if (entries[i].content != null)
					entries[i].content.gameObject.SetActive(i == selectedIndex);
			}

			Transform icon = transform.FindChild("icon_image");
			Image iconImage = icon != null ? icon.GetComponent<Image>() : null;
			if (iconImage != null && entries.Count > 0)
				iconImage.sprite = entries[selectedIndex].icon;
		}
	}
}
