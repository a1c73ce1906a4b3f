/*
 * End-of-run panel. Init looks up its widgets, prepares the objectives menu, and hooks up the
 * buttons and the show event. When shown, it fills gems, score and distance from the run stats,
 * shows the gem counter, and stops the camera from following. One second later it starts the
 * objectives animation and the gem reward. Restart either opens the difficulty survey on the tenth
 * counted session or hides the panel and starts a new session.
 */
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class EndSessionMenu : DUIPanel
{
    #region Components

    public Button restartButton { get; private set; }
    public Text sessionScoreText { get; private set; }
    public Text newRecordText { get; private set; }
    public ObjectivesMenu objectivesMenu { get; private set; }
    public Text distanceText { get; private set; }
    public Text gemsText { get; private set; }
    public RectTransform gemIcon { get; private set; }
    public Button goHomeButton { get; private set; }

    #endregion

    #region Custom Methods
    #region Init
    public override void Init()
    {
        base.Init();

        BindTramsforms();

        AddListeners();
    }

    private void BindTramsforms()
    {
        // The first four widgets come from the UI manager by path and the rest from direct
        // children of this panel, so a renamed child makes GetComponent run on null and throw.
        restartButton = Game.UI.GetElement<Button>("EndSessionMenu/restart_button");
        sessionScoreText = Game.UI.GetElement<Text>("EndSessionMenu/sessionScore_text");
        newRecordText = Game.UI.GetElement<Text>("EndSessionMenu/newRecord_text");
        objectivesMenu = Game.UI.GetElement<ObjectivesMenu>("EndSessionMenu/Objectives");

        distanceText = transform.FindChild("distance_text").GetComponent<Text>();
        gemsText = transform.FindChild("gems_text").GetComponent<Text>();
        gemIcon = transform.FindChild("gemIcon").GetComponent<RectTransform>();
        goHomeButton = transform.FindChild("goHome_button").GetComponent<Button>();

        objectivesMenu.Init();
        objectivesMenu.InitiateObjectives();
    }

    private void AddListeners()
    {
        restartButton.onClick.AddListener(OnRestartButtonPressed);
        onShow += OnShow;
        goHomeButton.onClick.AddListener(()=>Game.UI.GoHome());
    }
    #endregion

    public override void UpdateLang()
    {
        objectivesMenu.InitiateObjectives();
    }

    void OnShow()
    {
        objectivesMenu.calculating = true; //play score calculation (update objectives with coroutine)
        // Delayed by one second; OnDisable and OnRestart cancel it so that a hidden panel does not
        // start the animation or the reward.
        Invoke("CalculateObjectives", 1F);
        // Moves the gem counter under the play screen's parent before showing it.
        Game.UI.gemCount.rectTransform.SetParent(Game.UI.playScreen.rectTransform.parent);
        Game.UI.gemCount.Show(true);

        gemsText.text = Game.runStats.gems.ToString("N0", UIManager.SPACE_FORMAT_INFO);
        sessionScoreText.text = Game.runStats.score.ToString("N0", UIManager.SPACE_FORMAT_INFO);
        distanceText.text = Game.runStats.distance.ToString() + " m";
        // The record label is shown only when the player has a new high score.
        newRecordText.gameObject.SetActive(Game.Player.newHighScore);
        CameraMovement.Instance.StopFollow();
        CameraMovement.Instance.followTarget = false;
        CameraMovement.Instance.SetOffset(0, -10);
    }

    void OnDisable()
    {
        CancelInvoke();
    }

    void CalculateObjectives()
    {
        objectivesMenu.StartAnimation();
        Game.Player.Reward(Game.runStats.gems, Game.UI.endSessionMenu.gemIcon);
    }

    void OnRestartButtonPressed() //Pressionando Restart
    {
        // At exactly 10 the survey opens and the counter moves to 11, so the next press restarts;
        // the panel stays up in the meantime.
        if (Game.playerStats.sessionBeforeSurveyPlayed == 10)
        {
            Game.UI.difficultySurvey.Show(true);
            Game.playerStats.sessionBeforeSurveyPlayed++;
            return;
        }
        Hide(OnRestart, true);
    }

    void OnRestart()
    {
        CancelInvoke();
        // Finishes any running objectives animation before the new session starts.
        Game.UI.endSessionMenu.objectivesMenu.SkipAnimating(); //Se estiver animando, termina automaticamente
        Game.StartSession();
    }
    #endregion
}
