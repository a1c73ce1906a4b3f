/*
 * Wires the pause panel: on Init it looks up its child controls by name, then hooks buttons, mute
 * toggles and game events to Game and Game.UI. Lookup must run before wiring because the listeners
 * use the bound properties. Resuming when pressedWhileDead is set also re-enables the event system
 * and brings up the continue menu.
 */
using DUI;
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : DUIPanel
{
    public override void Init()
    {
        base.Init();
        this.BindTramsforms();
        this.AddListeners();
    }

    private void AddListeners()
    {
        this.restartButton.onClick.AddListener(() => Game.StartSession());
        this.resumeButton.onClick.AddListener(this.PressResume);
        this.settingButton.onClick.AddListener(delegate {
            Game.UI.InvokeSetEnabled(true, 0f);
            Game.UI.settingsMenu.Show(true);
        });
        // The shared dialog is moved under this panel's parent before showing, and going home
        // happens only when the confirm callback runs.
        this.homeMenuButton.onClick.AddListener(delegate {
            Game.UI.dialog.transform.SetParent(base.transform.parent);
            Game.UI.dialog.ShowDialog(Local.__("Are you sure? Current progress will be lost!"), delegate {
                Game.UI.GoHome();
            }, (Sprite) null);
        });
        // The high score text is set once now and refreshed on each player death, formatted N0
        // with UIManager.SPACE_FORMAT_INFO, giving group separators and no decimals.
        Game.onPlayerDead += delegate {
            this.scoreText.text = Game.playerStats.highscore.ToString("N0", UIManager.SPACE_FORMAT_INFO);
        };
        this.scoreText.text = Game.playerStats.highscore.ToString("N0", UIManager.SPACE_FORMAT_INFO);
        // A new session clears pressedWhileDead so a later resume does not open the continue menu.
        Game.onSessionDidStart += delegate {
            this.pressedWhileDead = false;
        };
        // Toggles start from the saved sound settings and report changes to Game.MuteMusic and
        // Game.MuteEffects.
        this.muteMusicDUIToggle.isOn = Game.data.soundSettings.muteMusic;
        this.muteMusicDUIToggle.animateOnToggle = true;
        this.muteMusicDUIToggle.onToggleChanged += Game.MuteMusic;
        this.muteEffectsDUIToggle.isOn = Game.data.soundSettings.muteEffects;
        this.muteEffectsDUIToggle.animateOnToggle = true;
        this.muteEffectsDUIToggle.onToggleChanged += Game.MuteEffects;
        // With a gamepad, focus starts on the resume button so the menu can be driven without a
        // pointer.
        this.onShow += delegate {
            if (Game.UI.isUsingGamepad)
            {
                this.resumeButton.Select();
            }
        };
    }

    /// <summary>
    /// FindChild searches only direct children by exact name; a missing child makes GetComponent
    /// run on null and throw.
    /// </summary>
    private void BindTramsforms()
    {
        this.scoreText = base.transform.FindChild("score_text").GetComponent<Text>();
        this.restartButton = base.transform.FindChild("restart_button").GetComponent<Button>();
        this.resumeButton = base.transform.FindChild("resume_button").GetComponent<Button>();
        this.settingButton = base.transform.FindChild("setting_button").GetComponent<Button>();
        this.muteMusicDUIToggle = base.transform.FindChild("muteMusic_dUIToggle").GetComponent<DUIToggle>();
        this.muteEffectsDUIToggle = base.transform.FindChild("muteEffects_dUIToggle").GetComponent<DUIToggle>();
        this.homeMenuButton = base.transform.FindChild("homeMenu_button").GetComponent<Button>();
    }

    public void PressResume()
    {
        Game.Resume();
        if (this.pressedWhileDead)
        {
            Game.UI.EnableEventSystem(true);
            Game.UI.continueMenu.Show(true);
        }
    }

    public Text scoreText { get; private set; }

    public Button restartButton { get; private set; }

    public Button resumeButton { get; private set; }

    public Button settingButton { get; private set; }

    public Button homeMenuButton { get; private set; }

    public bool pressedWhileDead { get; set; }

    public DUIToggle muteMusicDUIToggle { get; private set; }

    public DUIToggle muteEffectsDUIToggle { get; private set; }
}
