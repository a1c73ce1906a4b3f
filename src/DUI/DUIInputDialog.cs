// DUIInputDialog: a dialog with a text field (the report dialog). An overlay panel (not a screen).
// Layout (children of the dialog):
//   Input (Text)   the field: ShowDialog puts the given text in it, the player types into it (host: set PATH TEXT)
//   OK (Button)    hides the dialog, then passes the field's text to onSubmit; an empty field just closes it
using UnityEngine.UI;

namespace DUI
{
	public class DUIInputDialog : DUIPanel
	{
		static DUIInputDialog open;

		Text inputText;
		Button okButton;
		Sender<string> onSubmit;

		// An input dialog is showing.
		public static bool isOn { get { return open != null && !open.hidden; } }

		public override void Init()
		{
			base.Init();
			inputText = transform.FindChild("Input").GetComponent<Text>();
			okButton = transform.FindChild("OK").GetComponent<Button>();
			okButton.onClick.AddListener(Submit);
		}

		public void ShowDialog(string text, Sender<string> onSubmit)
		{
			inputText.text = text;
			this.onSubmit = onSubmit;
			open = this;
			Show(true);
		}

		// The callback may open another dialog, so this one hides first.
		void Submit()
		{
			Sender<string> action = onSubmit;
			string text = inputText.text;
			onSubmit = null;

			Hide(true);
			if (action != null && text.Trim().Length > 0)
				action(text);
		}
	}
}
