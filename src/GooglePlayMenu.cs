/*
 * Panel whose button starts Google Play sign-in; OnloggedIn then shows the player's name and hides
 * the button. Init binds both from named children, so it must run first.
 */
using UnityEngine.UI;
using DUI;

// Google Play sign-in: the player's name once signed in, else a sign-in button.
public class GooglePlayMenu : DUIPanel
{
	public Button signInButton { get; private set; }
	public Text userNameText { get; private set; }

	public override void Init()
	{
		base.Init();
		BindTramsforms();
		AddListeners();
	}

	private void BindTramsforms()
	{
		signInButton = transform.FindChild("signIn_button").GetComponent<Button>();
		userNameText = transform.FindChild("userName_text").GetComponent<Text>();
	}

	private void AddListeners()
	{
		signInButton.onClick.AddListener(SignIn);
		// Blank until signed in.
		if (GooglePlayServices.isLoggedIn)
			OnloggedIn();
		else
			userNameText.text = string.Empty;
	}

	void SignIn()
	{
		// Removing first keeps the handler subscribed once, however often the button is pressed.
		GooglePlayServices.onLoginFailed -= Game.OnLoginFailed;
		GooglePlayServices.onLoginFailed += Game.OnLoginFailed;
		GooglePlayServices.SignIn();
	}

	public void OnloggedIn()
	{
		userNameText.text = GooglePlayServices.userName;
		signInButton.gameObject.SetActive(false);
	}
}
