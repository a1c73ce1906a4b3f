// DUIPanel: a panel of the game's UI library; showing and hiding turn its GameObject on and off (no animation).
// Layout: any; the panel itself needs only a RectTransform. Its kind is set by whoever builds the scene:
//   showBackButton = true: a screen reached from another one; the back button is shown with it and leads back.
//   isChained = true:      a screen without the back button (home, play screen, pause menu, end of run).
//   neither:               an overlay (dialogs, gem count, continue menu, sub-panels); it shows over the current screen.
// Showing a screen hides the current screen (which goes on the history, unless we are going back to a screen in it),
// makes it `current` and raises onStartShowing. Screens must not be children of other screens, since hiding one
// turns off its children too.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DUI
{
	public class DUIPanel : MonoBehaviour
	{
		static readonly List<DUIPanel> history = new List<DUIPanel>();

		// The last shown screen that is not hidden (null before the first one and after it hides).
		public static DUIPanel current { get; private set; }

		// Raised when a screen starts showing (overlays don't raise it).
		public static event Sender<DUIPanel> onStartShowing;

		CoroutineAction showCallback;
		CoroutineAction hideCallback;
		bool clearHistoryOnShow;

		// The back button: hides the current screen and shows the one before it.
		public static void ShowPrevious()
		{
			if (history.Count == 0)
				return;

			DUIPanel previous = history[history.Count - 1];
			history.RemoveAt(history.Count - 1);

			if (current != null)
				current.Hide(true);
			previous.Show(true);
		}

		public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }

		public bool hidden { get; private set; }

		public bool showBackButton { get; set; }

		public bool isChained { get; set; }

		// Selects selectedOnShowElement on show (gamepad navigation).
		public bool useNavigation { get; set; }

		public Selectable selectedOnShowElement { get; set; }

		public event CoroutineAction onShow;
		public event CoroutineAction onShowAnimationBegan;
		public event CoroutineAction onHideAnimationBegan;

		// Panels start as the scene has them (shown when active); UIManager hides them all after initialising.
		public virtual void Init()
		{
			hidden = !gameObject.activeSelf;
		}

		public virtual void Show(bool animate = true)
		{
			CoroutineAction callback = showCallback;
			bool reset = clearHistoryOnShow;
			showCallback = null;
			clearHistoryOnShow = false;

			if (isScreen)
				BecomeCurrent(reset);

			hidden = false;
			gameObject.SetActive(true);

			if (onShowAnimationBegan != null)
				onShowAnimationBegan();

			if (useNavigation && selectedOnShowElement != null)
				selectedOnShowElement.Select();

			if (onShow != null)
				onShow();

			if (callback != null)
				callback();
		}

		// Shows the panel, then calls onShown; clearHistory (used for the home menu) forgets the screens before it.
		public void Show(CoroutineAction onShown, bool animate, bool clearHistory)
		{
			showCallback = onShown;
			clearHistoryOnShow = clearHistory;
			Show(animate);
		}

		public virtual void Hide(bool animate = true)
		{
			CoroutineAction callback = hideCallback;
			hideCallback = null;

			if (current == this)
				current = null;

			if (!hidden)
			{
				hidden = true;

				if (onHideAnimationBegan != null)
					onHideAnimationBegan();

				gameObject.SetActive(false);
			}

			if (callback != null)
				callback();
		}

		public void Hide(CoroutineAction onHidden, bool animate)
		{
			hideCallback = onHidden;
			Hide(animate);
		}

		// Puts a hidden panel where hidden panels are (off) at once, whatever was done to it since it hid.
		public void SetHiddenPosition()
		{
			if (hidden)
				gameObject.SetActive(false);
		}

		// Local re-translates every text it found; panels override this for the texts they build themselves.
		public virtual void UpdateLang()
		{
		}

		// A copy of a row template (a child of this panel), named and placed i rows below the template.
		protected T CopyRow<T>(T template, string name, int i) where T : Component
		{
			T copy = Instantiate(template);
			copy.name = name;
			RectTransform rect = copy.GetComponent<RectTransform>(), from = template.GetComponent<RectTransform>();
			rect.SetParent(transform);
			rect.localScale = new Vector3(1, 1, 1);
			rect.anchoredPosition = new Vector2(from.anchoredPosition.x, from.anchoredPosition.y - i * from.sizeDelta.y);
			return copy;
		}

		// Nothing runs per frame: showing and hiding are immediate. Panels override it for their own work.
		protected virtual void Update()
		{
		}

		bool isScreen { get { return showBackButton || isChained; } }

		void BecomeCurrent(bool reset)
		{
			int index = history.IndexOf(this);
			bool goingBack = index >= 0;

			if (reset)
				history.Clear();
			else if (goingBack)
				history.RemoveRange(index, history.Count - index);

			DUIPanel previous = current;
			if (previous != null && previous != this)
			{
				if (!reset && !goingBack)
					history.Add(previous);
				previous.Hide(true);
			}

			current = this;

			if (onStartShowing != null)
				onStartShowing(this);
		}

		void OnDestroy()
		{
			history.Remove(this);
			if (current == this)
				current = null;
		}
	}
}
