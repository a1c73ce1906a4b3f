// DUIDialogMenu: the message dialog, a question with Yes/No or a note with OK. An overlay panel (not a screen).
// Layout (children of the dialog):
//   Text (Text)    the message
//   Yes (Button)   hides the dialog, then calls onYes
//   No (Button)    hides the dialog, then calls onNo
//   OK (Button)    hides the dialog, then calls onOk
//   Icon (Image)   optional: the icon given to ShowDialog, on only when one is given
using UnityEngine;
using UnityEngine.UI;

namespace DUI
{
	public class DUIDialogMenu : DUIPanel
	{
		static DUIDialogMenu open;

		Text messageText;
		Button yesButton;
		Button noButton;
		Button okButton;
		Transform iconPart;

		CoroutineAction onYes;
		CoroutineAction onNo;
		CoroutineAction onOk;

		// A dialog is showing.
		public static bool isOn { get { return open != null && !open.hidden; } }

		public override void Init()
		{
			base.Init();
			messageText = transform.FindChild("Text").GetComponent<Text>();
			yesButton = transform.FindChild("Yes").GetComponent<Button>();
			noButton = transform.FindChild("No").GetComponent<Button>();
			okButton = transform.FindChild("OK").GetComponent<Button>();
			iconPart = transform.FindChild("Icon");

			yesButton.onClick.AddListener(delegate { Answer(onYes); });
			noButton.onClick.AddListener(delegate { Answer(onNo); });
			okButton.onClick.AddListener(delegate { Answer(onOk); });
		}

		public void ShowDialog(string text, CoroutineAction onYes, Sprite icon = null)
		{
			ShowDialog(text, onYes, null, icon);
		}

		public void ShowDialog(string text, CoroutineAction onYes, CoroutineAction onNo, Sprite icon = null)
		{
			Open(text, icon, true);
			this.onYes = onYes;
			this.onNo = onNo;
		}

		public void ShowInfo(string text, CoroutineAction onOk = null)
		{
			Open(text, null, false);
			this.onOk = onOk;
		}

		void Open(string text, Sprite icon, bool question)
		{
			onYes = null;
			onNo = null;
			onOk = null;

			messageText.text = text;
			yesButton.gameObject.SetActive(question);
			noButton.gameObject.SetActive(question);
			okButton.gameObject.SetActive(!question);

			if (iconPart != null)
			{
				iconPart.gameObject.SetActive(icon != null);
				Image iconImage = iconPart.GetComponent<Image>();
				if (iconImage != null)
					iconImage.sprite = icon;
			}

			open = this;
			Show(true);
		}

		// The answer may open the dialog again (e.g. a report that asks a question), so the dialog hides first.
		void Answer(CoroutineAction action)
		{
			onYes = null;
			onNo = null;
			onOk = null;

			Hide(true);
			if (action != null)
				action();
		}
	}
}
