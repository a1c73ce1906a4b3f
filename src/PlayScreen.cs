/*
 * Binds the run's text fields, then follows the Player's change events so each value is redrawn as
 * it changes. On session start and on continue it redraws everything at once. The panel starts
 * hidden, and the pause button is shown again on resume. PressPause opens the pause menu only
 * while a run is playing and the menu is still hidden.
 */
using UnityEngine.UI;
using DUI;

// The in-run screen: gems, distance, score, combo, lives and armor from the Player's events, and the pause button (the top-right corner).
public class PlayScreen : DUIPanel
{
	public Text gemText { get; private set; }
	public Text distanceText { get; private set; }
	public Text scoreText { get; private set; }
	public Text comboText { get; private set; }
	public Text lifesText { get; private set; }
	public Text armorText { get; private set; }
	public DUIProgressBar comboDUIProgressBar { get; private set; }
	public DUIComponent pauseDUIComponent { get; private set; }

	public override void Init()
	{
		base.Init();
		BindTramsforms();
		AddListeners();
		// UpdateAll writes into the texts that BindTramsforms found, so it has to come after
		// binding.
		UpdateAll();
		Hide(false);
	}

	private void BindTramsforms()
	{
		gemText = transform.FindChild("gem_text").GetComponent<Text>();
		distanceText = transform.FindChild("distance_text").GetComponent<Text>();
		scoreText = transform.FindChild("score_text").GetComponent<Text>();
		comboText = transform.FindChild("combo_text").GetComponent<Text>();
		lifesText = transform.FindChild("lifes_text").GetComponent<Text>();
		armorText = transform.FindChild("armor_text").GetComponent<Text>();
		comboDUIProgressBar = transform.FindChild("combo_dUIProgressBar").GetComponent<DUIProgressBar>();
		pauseDUIComponent = transform.FindChild("pause_dUIComponent").GetComponent<DUIComponent>();

		comboDUIProgressBar.Init();
		// The combo bar is given a total of 1, and UpdateAll sets its progress back to 0 without
		// animation.
		comboDUIProgressBar.total = 1;
	}

	private void AddListeners()
	{
		Player player = Game.Player;
		player.onLifesChange += SetLifes;
		player.onArmorChange += SetArmor;
		player.onComboChanged += SetCombo;
		player.onScoreChange += SetScore;
		player.onDistanceChange += SetDistance;

		// Gems have no event here, so the gem text only changes when UpdateAll runs at session
		// start or on continue.
		Game.onSessionDidStart += UpdateAll;
		Game.onContinue += UpdateAll;
		Game.onResume += OnResume;
	}

	// Player.Reset and Ressurect set lives and armor without their events.
	void UpdateAll()
	{
		Player player = Game.Player;
		gemText.text = Game.runStats.gems.ToString("N0", UIManager.SPACE_FORMAT_INFO);
		SetDistance(Game.runStats.distance);
		SetScore(Game.runStats.score);
		SetCombo(player.combo);
		SetLifes(player.health);
		SetArmor(player.armor);
		comboDUIProgressBar.SetProgressImmediate(0f);
	}

	void OnResume()
	{
		pauseDUIComponent.Show(true);
	}

	void SetLifes(int lifes)
	{
		lifesText.text = lifes.ToString();
	}

	void SetArmor(int armor)
	{
		armorText.text = armor.ToString();
	}

	void SetCombo(int combo)
	{
		// A combo of 3 shows as "x3".
		comboText.text = "x" + combo;
	}

	void SetScore(int score)
	{
		scoreText.text = score.ToString("N0", UIManager.SPACE_FORMAT_INFO);
	}

	void SetDistance(int distance)
	{
		// A distance of 250 shows as "250 m".
		distanceText.text = distance + " m";
	}

	// Pauses the run and shows the pause menu.
	public void PressPause()
	{
		PauseMenu pauseMenu = Game.UI.pauseMenu;
		// A press is ignored outside a run or while the pause menu is already up, so a second
		// press cannot pause twice.
		if (!Game.isPlaying || !pauseMenu.hidden)
			return;

		// Whether the player was dead at the moment of the press is handed to the pause menu
		// before the game is paused.
		pauseMenu.pressedWhileDead = Game.Player.dead;
		Game.Pause();
		pauseMenu.Show(true);
	}
}
