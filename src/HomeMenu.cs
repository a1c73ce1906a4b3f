/*
 * Home screen that finds its buttons by child name and wires each to open another menu, share or
 * rate. Each time it shows, OnShow refreshes and shows the gem total, then calls Game.CheckEvents.
 * Init must run first, as it binds the buttons.
 */
using UnityEngine.UI;

// The home screen: EntryMenu (its play button starts a run) with the ways to the other menus.
public class HomeMenu : EntryMenu
{
	public Button mainMenuButton { get; private set; }
	public Button settingsButton { get; private set; }
	public Button infoButton { get; private set; }
	public Button googlePlayButton { get; private set; }
	public Button shareButton { get; private set; }
	public Button rateButton { get; private set; }

	public Image reminderImage { get; private set; }

	public override void Init()
	{
		base.Init();
		BindTramsforms();
		AddListeners();
	}

	private void BindTramsforms()
	{
		mainMenuButton = transform.FindChild("mainMenu_button").GetComponent<Button>();
		settingsButton = transform.FindChild("settings_button").GetComponent<Button>();
		infoButton = transform.FindChild("info_button").GetComponent<Button>();
		googlePlayButton = transform.FindChild("googlePlay_button").GetComponent<Button>();
		shareButton = transform.FindChild("share_button").GetComponent<Button>();
		rateButton = transform.FindChild("rate_button").GetComponent<Button>();

		// The path needs a child reminder_image under the mainMenu_button child.
		reminderImage = transform.FindChild("mainMenu_button/reminder_image").GetComponent<Image>();
	}

	private void AddListeners()
	{
		mainMenuButton.onClick.AddListener(() => { Game.UI.mainMenu.Show(true); });
		settingsButton.onClick.AddListener(() => { Game.UI.settingsMenu.Show(true); });
		infoButton.onClick.AddListener(() => { Game.UI.infoMenu.Show(true); });
		googlePlayButton.onClick.AddListener(() => { Game.UI.googlePlayMenu.Show(true); });
		shareButton.onClick.AddListener(() => { Game.shareAndRate.Share(); });
		rateButton.onClick.AddListener(() => { Game.shareAndRate.RateUs(); });

		// Subscribed once, in Init, so OnShow runs on every later show.
		onShow += OnShow;
	}

	void OnShow()
	{
		// Refreshing before Show makes the total match the player's gems when the screen opens.
		Game.UI.gemCount.SetGemCount();
		Game.UI.gemCount.Show(true);
		Game.CheckEvents();
	}
}
