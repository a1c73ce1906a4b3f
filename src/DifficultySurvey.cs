using UnityEngine.UI;
using DUI;

// Asked once, on the restart after ten runs: how hard the game is. The answer goes to the report server, then the run restarts.
public class DifficultySurvey : DUIPanel
{
	public Button easyButton { get; private set; }
	public Button normalButton { get; private set; }
	public Button hardButton { get; private set; }

	public override void Init()
	{
		base.Init();
		BindTramsforms();
		AddListeners();
	}

	private void BindTramsforms()
	{
		easyButton = transform.FindChild("easy_button").GetComponent<Button>();
		normalButton = transform.FindChild("normal_button").GetComponent<Button>();
		hardButton = transform.FindChild("hard_button").GetComponent<Button>();
	}

	private void AddListeners()
	{
		easyButton.onClick.AddListener(() => Answer("easy"));
		normalButton.onClick.AddListener(() => Answer("normal"));
		hardButton.onClick.AddListener(() => Answer("hard"));
	}

	void Answer(string difficulty)
	{
		MySQL.SendReport("difficulty: " + difficulty, 1);
		Hide(true);
		// The end menu's restart, now past the survey.
		Game.UI.endSessionMenu.restartButton.onClick.Invoke();
	}
}
