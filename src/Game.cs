/*
 * Bootstraps the game scene, holds static references to the managers, owns the current save, and
 * drives each run from start to end. Awake stores the instance and schedules Init 0.1 s later;
 * Init locks orientation, loads the local save (moving an old persistent JSON file across once),
 * applies the saved language, then Load looks up and initializes the managers in a fixed order and
 * builds the menu reminder events. A run moves through StartSession, Pause and Resume,
 * OnPlayerDeath, then either Continue after a rewarded ad or EndSession, and DidGoHome saves
 * locally at once and to the cloud two seconds later. SaveData and PlayerStats are the
 * serializable save model; PlayerStats also searches and grows its item, purchase and skill
 * arrays.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Globalization;
using UnityEngine.Advertisements;

/// <summary>
/// Parameterless callback type used for the static session events and for dialog button actions.
/// </summary>
public delegate void CoroutineAction();
/// <summary>
/// One-argument callback type; StartTimer takes a Sender&lt;int&gt; and hands it to a Timer.
/// </summary>
public delegate void Sender<T>(T a);

/// <summary>
/// Implements IGameEventListener so the instance can be the listener of commonEvent, whose count is
/// the sum over gameEvents.
/// </summary>
public class Game: MonoBehaviour, IGameEventListener {
    private const bool RESET_PROGRESS_ON_UPDATE = false;

    /// <summary>
    /// When ticked in the inspector, Init calls ResetProgress after loading, so the loaded save is
    /// replaced by a fresh one.
    /// </summary>
    [SerializeField]
    private bool resetOnStart;
    /// <summary>
    /// Each event is raised only after a null check, and OnDestroy sets all seven back to null so
    /// handlers from a destroyed scene are dropped.
    /// </summary>
    public static event CoroutineAction onSessionDidStart, onPause, onResume, onDidGoHome, onStatsLoad, onPlayerDead, onContinue;
    /// <summary>
    /// Set by LoadLocalProgress from the stored lastSessionTime; stays a zero TimeSpan when that
    /// string is empty or cannot be parsed.
    /// </summary>
    public static TimeSpan timeSinceLastSession { get; private set; }
    /// <summary>
    /// Advanced once per unscaled second in Update, so it keeps counting while timeScale is 0.
    /// </summary>
    public static int secondsSinceLaunch { get; private set; }
    /// <summary>
    /// Written by Pause, Resume and OnPlayerDeath; while true, Update ignores the pause tap and the
    /// Escape key.
    /// </summary>
    public static bool paused { get; private set; }
    public static bool isPlaying { get; private set; }
    public static int sessionsPlayed { get; private set; }

    /// <summary>
    /// Filled in by Load; UI, ParticleManager, OrbManager, Enviroment and ShopManager can also fill
    /// their field lazily through their getters.
    /// </summary>
    static UIManager ui;
    static Player player;
    static ShopManager shopManager;
    static EnviromentManager enviroment;
    static OrbManager orbManager;
    static ParticleManager particleManager;
    public static Parallax parallax { get; set; }
    public static bool loaded { get; private set; }
    /// <summary>
    /// One RunStats instance is reused for every run; StartSession resets it and Continue keeps it.
    /// </summary>
    static RunStats _runStats = new RunStats ();
    /// <summary>
    /// Returns null rather than throwing while no save is loaded.
    /// </summary>
    public static PlayerStats playerStats { get { return data != null ? data.playerStats : null; } }

    static DecalManager decalManager;
    static CameraMovement cameraMovement;
    static SoundManager soundManager;
    static GemManager _gemManager;
    static Game _main;
    static QuestManager _questManager;
    static SkillManager _skillManager;
    static InAppPurchaseManager _inAppPurchaseManager;
    static SpawnManager _spawnManager;
    static Purchaser _purchaser;
    static ScreenshotTaker _screenshotTaker;
    static ShareAndRate _shareAndRate;

    /// <summary>
    /// Built by AddGameEvents, one entry per reminder image in the main menu.
    /// </summary>
    static List<GameEvent> gameEvents;
    static GameEvent commonEvent;
    /// <summary>
    /// Ticked once per second by Update; finished timers are removed there, and OnDataLoaded clears
    /// the list when a different save is adopted.
    /// </summary>
    static List<Timer> timers = new List<Timer> ();
    /// <summary>
    /// Current save; replaced by LoadLocalProgress, CreateNewSaveFile and OnDataLoaded.
    /// </summary>
    public static SaveData data;
    /// <summary>
    /// Static, so the FPS report in StartSession is sent at most once per process.
    /// </summary>
    static bool isFirstRun, reportHasBeenSent;

    /// <summary>
    /// Accumulates unscaled frame time so the one-second tick keeps running while the game is
    /// paused with timeScale 0.
    /// </summary>
    float currentTimer;

    public static Game Main { get { return _main; } }

    /// <summary>
    /// Searches the scene only when the cached field is null, which for a Unity object also covers
    /// a destroyed one.
    /// </summary>
    public static UIManager UI {
        get {
            if (ui == null)
                ui = FindObjectOfType<UIManager> ();
            return ui;
        }
    }

    public static ShareAndRate shareAndRate { get { return _shareAndRate; } }
    public static SpawnManager spawnManager { get { return _spawnManager; } }

    public static ParticleManager ParticleManager {
        get {
            if (particleManager == null)
                particleManager = FindObjectOfType<ParticleManager> ();
            return particleManager;
        }
    }

    public static ScreenshotTaker screenShotTaker { get { return _screenshotTaker; } }

    public static OrbManager OrbManager {
        get {
            if (orbManager == null)
                orbManager = FindObjectOfType<OrbManager> ();
            return orbManager;
        }
    }

    public static Player Player { get { return player; } }

    public static EnviromentManager Enviroment {
        get {
            if (enviroment == null)
                enviroment = FindObjectOfType<EnviromentManager> ();
            return enviroment;
        }
    }

    /// <summary>
    /// Same lazy lookup; PlayerStats' constructor reaches ShopManager through this getter, so a
    /// PlayerStats can be built before Load has run.
    /// </summary>
    public static ShopManager ShopManager {
        get {
            if (!shopManager)
                shopManager = FindObjectOfType<ShopManager> ();
            return shopManager;
        }
    }

    public static DecalManager DecalManager { get { return decalManager; } }

    public static CameraMovement CameraMovement { get { return cameraMovement; } }

    public static SoundManager SoundManager { get { return soundManager; } }

    public static RunStats runStats { get { return _runStats; } }


    public static GemManager gemManager { get { return _gemManager; } }

    public static SkillManager skillManager { get { return _skillManager; } }

    /// <summary>
    /// Load overwrites whatever is assigned here with the component found among this object's
    /// children.
    /// </summary>
    public static InAppPurchaseManager InAppPurchaseManager { get { return _inAppPurchaseManager; } set { _inAppPurchaseManager = value; } }

    public static QuestManager QuestManager { get { return _questManager; } }

    /// <summary>
    /// Unlike playerStats this does not check data for null, so it may only be read once a save is
    /// loaded.
    /// </summary>
    public static ObjectiveStats objectiveStats {
        get {
            return data.playerStats.objectiveStats;
        }
    }

    void Awake ()
    {
        // Main must be set first because Init and the later static methods reach the instance
        // through it, for example Main.Invoke.
        _main = this;
        // Invoked by method name, so renaming Init breaks this call silently; until it runs,
        // loaded is false and the managers are unset.
        Invoke ("Init", 0.1f);
    }

    public void Init ()
    {
        // Only portrait and upside-down portrait are allowed, so AutoRotation rotates between
        // those two alone.
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToPortrait = true;
        Screen.autorotateToPortraitUpsideDown = true;
        Screen.orientation = ScreenOrientation.AutoRotation;

        _screenshotTaker = FindObjectOfType<ScreenshotTaker> ();

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // The screenshot taker is found while active and then switched off; later lookups go
        // through the cached _screenshotTaker.
        screenShotTaker.gameObject.SetActive (false);

        // The system language is used while the save loads; SaveData.lang defaults to the same
        // value, so a new save keeps it on the next line.
        Local.currentLang = Local.GetSystemLanguage ();
        LoadLocalProgress ();
        Local.currentLang = data.lang;
        FindObjectOfType<Local> ().Init ();
        Local.LocalizeAll ();
        ObjectivesManager.Init ();
        data.playerStats.Init ();
        // Load must come after LoadLocalProgress because it reads data.soundSettings to mute music
        // and effects.
        Load ();
        if (resetOnStart)
        {
            ResetProgress ();
        }

        // Set only after everything above succeeds; OnSuccessfullyLoggedIn will not swap saves
        // before this.
        loaded = true;
    }

    /// <summary>
    /// After a login, GetSaveFileName returns the user name, so reloading here reads that player's
    /// file when it differs from the stats already loaded, then refreshes all systems through
    /// OnDataLoaded.
    /// </summary>
    public static void OnSuccessfullyLoggedIn ()
    {
        ui.googlePlayMenu.OnloggedIn ();
        if (loaded && GooglePlayServices.userName != data.playerStats.userName)
        {
            LoadLocalProgress ();
            OnDataLoaded (true, data);
        }
    }

    public static void OnLoginFailed ()
    {
        // Unsubscribes itself, so only the first failure after subscribing is handled.
        GooglePlayServices.onLoginFailed -= OnLoginFailed;
        // Failures within the first three seconds after launch show no dialog.
        if (Game.secondsSinceLaunch > 3)
            UI.dialog.ShowInfo (Local.__ ("Couldn't log in. Please check your internet connction and try again."), null);
    }

    /// <summary>
    /// loaded false shows an error; a null save offers to start over; otherwise the save is adopted
    /// and every manager and menu that caches progress is refreshed in the order below.
    /// </summary>
    public static void OnDataLoaded (bool loaded, SaveData dat)
    {
        if (loaded)
        {
            if (dat == null)
            {
                // Both buttons hide the wait menu; choosing yes calls ResetProgress, which comes
                // back here with a non-null fresh save.
                UI.dialog.ShowDialog (Local.__ ("Invalid save file. Do you want do create new save?"), new CoroutineAction (() => {
                    ResetProgress ();
                    ui.waitMenu.Hide (true);
                }), new CoroutineAction (() => {
                    ui.waitMenu.Hide (true);
                }));
                return;
            }
            // data is replaced before Init and onStatsLoad, so subscribers read the new stats.
            data = dat;
            data.playerStats.Init ();
            Debug.Log (string.Format ("---------> SAVE ID: {0} GEMS: {1}", data.id, playerStats.gems));
            if (onStatsLoad != null)
                onStatsLoad ();
            
            // The login name is stamped into the stats and the shared "save" file is rewritten at
            // once.
            data.playerStats.userName = GooglePlayServices.userName;
            OverwriteCommonSave ();
            // Pending timers belong to the previous progress and are dropped.
            timers.Clear ();
            player.changedOutFit = true;
            skillManager.Init ();
            ui.skillMenu.UpdateSkills ();
            shopManager.UpdateItems ();
            ui.infoMenu.completeObjectivesMenu.UpdateObjectives ();
            ui.gemCount.SetGemCount ();
            ui.waitMenu.Hide (true);
            ui.settingsMenu.LoadValues ();
            soundManager.LoadSettings (data.soundSettings);
            ui.pauseObjectives.UpdateObjectives ();
            ui.endSessionMenu.objectivesMenu.InitiateObjectives ();
            ui.inAppPurchaseMenu.UpdateProducts ();
            CheckEvents ();
        } else
        {
            ui.waitMenu.Hide (true);
            ui.dialog.ShowInfo (Local.__ ("Something went wrong!"), null);
        }
    }

    void Load ()
    {
        // Frame rate is capped at 60; outside the editor the standalone input module is switched
        // off, and it throws if the scene has none.
        Application.targetFrameRate = 60;
        if (!Application.isEditor)
        {
            FindObjectOfType<UnityEngine.EventSystems.StandaloneInputModule> ().enabled = false;
        }
        ui = FindObjectOfType<UIManager> ();
        // Most managers are looked up among this object's children; UIManager, CameraMovement and
        // Parallax are searched for across the whole scene.
        enviroment = GetComponentInChildren<EnviromentManager> ();
        orbManager = GetComponentInChildren<OrbManager> ();
        particleManager = GetComponentInChildren<ParticleManager> ();
        shopManager = GetComponentInChildren<ShopManager> ();
        decalManager = GetComponentInChildren<DecalManager> ();
        cameraMovement = FindObjectOfType<CameraMovement> ();
        soundManager = GetComponentInChildren<SoundManager> ();
        _gemManager = GetComponentInChildren<GemManager> ();
        _skillManager = GetComponentInChildren<SkillManager> ();
        parallax = FindObjectOfType<Parallax> ();
        _inAppPurchaseManager = GetComponentInChildren<InAppPurchaseManager> ();
        _questManager = GetComponentInChildren<QuestManager> ();
        _purchaser = GetComponentInChildren<Purchaser> ();
        _spawnManager = GetComponentInChildren<SpawnManager> ();
        _shareAndRate = GetComponentInChildren<ShareAndRate> ();
        // Spawn and shop managers are initialized before the player is built and assembled.
        _spawnManager.Init ();
        shopManager.Init ();
        InitPlayer ();
        player.Assemble ();
        soundManager.Init ();
        _purchaser.Init ();
        cameraMovement.Init ();
        decalManager.Init ();
        particleManager.Init ();
        Enviroment.Init ();
        OrbManager.Init ();
        gemManager.Init ();
        skillManager.Init ();
        InAppPurchaseManager.Init ();
        // Needs data, so LoadLocalProgress must already have run.
        soundManager.MuteMusic (data.soundSettings.muteMusic);
        soundManager.MuteEffects (data.soundSettings.muteEffects);
        UI.Init ();
        // Must follow UI.Init, since the events take their reminder images from the menus.
        AddGameEvents ();
        // The environment spawns its content while inactive; FirstShow is called on the UI 1.5 s
        // later.
        Enviroment.gameObject.SetActive (false);
        Enviroment.SpawnAll ();
        UI.Invoke ("FirstShow", 1.5f);
    }

    /// <summary>
    /// commonEvent uses this Game as its listener and drives the home menu reminder; the three
    /// entries in the list tie the shop, skill and slot machine listeners to their main menu
    /// reminders.
    /// </summary>
    private void AddGameEvents ()
    {
        commonEvent = new GameEvent (this, UI.homeMenu.reminderImage.gameObject);
        gameEvents = new List<GameEvent> (){ new GameEvent (shopManager, UI.mainMenu.clothMenuReminderImage.gameObject),
            new GameEvent (skillManager, UI.mainMenu.skillMenuReminderImage.gameObject),
            new GameEvent (ui.slotMachine, UI.mainMenu.slotMachineReminderImage.gameObject)
        };
    }

    /// <summary>
    /// Does nothing until AddGameEvents has created commonEvent.
    /// </summary>
    public static void CheckEvents ()
    {
        if (commonEvent != null)
            commonEvent.GetEventCount ();
    }

    /// <summary>
    /// Sums the per-listener counts; for example 2 shop, 0 skill and 1 slot machine events give 3.
    /// It throws if called before AddGameEvents.
    /// </summary>
    public int GetEventCount ()
    {
        int sum = 0;
        for (int i = 0; i < gameEvents.Count; i++)
        {
            sum += gameEvents [i].GetEventCount ();
        }
        return sum;
    }

    public void InitPlayer ()
    {
        // Found by the object name "Player" and left inactive after Init.
        player = GameObject.Find ("Player").GetComponent<Player> ();
        player.Init ();
        player.gameObject.SetActive (false);
    }

    void Update ()
    {
        if (Input.GetMouseButtonDown (0) && !paused && isPlaying)
        {
            // Viewport coordinates run 0 to 1 from the bottom-left, so only a tap in the top-right
            // 15% of both axes pauses; on a 1080×1920 screen that is x above 918 and y above 1632
            // pixels.
            Vector3 mousePos = Camera.main.ScreenToViewportPoint (Input.mousePosition);
            if (mousePos.y > 0.85f && mousePos.x > 0.85f)
            {
                UI.playScreen.PressPause ();
            }
        }

        if (Input.GetKeyDown (KeyCode.Escape) && isPlaying && !paused)
        {
            UI.playScreen.PressPause ();
        }

        // Logs the persistent data path and saves a screenshot at twice the screen resolution; the
        // name uses only the current minute, so two shots in the same minute share one file.
        if (Input.GetKeyDown (KeyCode.S))
        {
            Debug.Log (string.Format ("{0}", Application.persistentDataPath));
            Application.CaptureScreenshot ("screen" + DateTime.Now.Minute + ".png", 2);
        }
        currentTimer += Time.unscaledDeltaTime;
        // The counter is reset to 0 rather than reduced by 1, so any time past the second is
        // discarded and each tick spans at least one second.
        if (currentTimer >= 1f)
        {
            secondsSinceLaunch++;

            currentTimer = 0;
            for (int i = 0; i < timers.Count; i++)
            {
                Timer t = timers [i];
                if (t.isFinished)
                {
                    timers.Remove (t);
                    // Stepping i back after Remove keeps the element that moved into slot i from
                    // being skipped.
                    i--;
                    continue;
                }
                t.Click ();
            }
        }
    }

    /// <summary>
    /// Maps the interstitial's bool onto ShowResult, so the callback only ever sees Finished or
    /// Failed, never Skipped.
    /// </summary>
    public static void ShowSkippableAd (Action<ShowResult> callback)
    {
        Ads.ShowInterstitial ((bool res) => {
            callback (res ? ShowResult.Finished : ShowResult.Failed);
        });
    }

    public static void ShowRewardedVideoAd (Action<ShowResult> callback)
    {
        // Time is frozen before the ad and only RewardWathedAd sets it back to 1, so the callback
        // has to restore timeScale. When no ad is ready the callback runs at once with Failed.
        Time.timeScale = 0;
        if (Advertisement.IsReady ())
        {
            ShowOptions options = new ShowOptions { resultCallback = callback };
            Advertisement.Show ("rewardedVideo", options);
        } else
            callback (ShowResult.Failed);
    }

    /// <summary>
    /// Finished records the ad, counts a second chance and resumes through Continue once the dialog
    /// is dismissed; Skipped or Failed reopens the continue menu.
    /// </summary>
    public static void RewardWathedAd (ShowResult result)
    {
        Time.timeScale = 1;
        switch (result)
        {
            case ShowResult.Finished:
                runStats.addWatched = true;
                playerStats.totalAdsWatched++;
                runStats.secondChancesUsed++;
                GooglePlayServices.IncrementAchievement ("YOUR_ACHIEVEMENT_ID_TIME_TRAVEL", 1);
                UI.dialog.ShowInfo (Local.__ ("Thanks for watching! Press button below to continue."), delegate {
                    
                    Continue ();

                });
                break;
            case ShowResult.Skipped:
            case ShowResult.Failed:
                UI.dialog.ShowInfo (Local.__ ("Something went wrong!"), delegate {
                    
                    ui.continueMenu.Show (true);

                });
                break;
        }
    }

    public static void StartSession ()
    {
        // Cancelling every pending Invoke on the UI, sound manager and this Game also drops a
        // DelayedSave queued by DidGoHome if a run starts within two seconds.
        ui.CancelInvoke ();
        soundManager.CancelInvoke ();
        SoundManager.SetMusic (soundManager.mainTheme);
        SoundManager.Play (soundManager.startSound);
        Main.CancelInvoke ();

        isPlaying = true;
        cameraMovement.reset ();
        parallax.TeleportTarget ();
        // Run stats are zeroed before Resume and onSessionDidStart, so handlers see a clean run.
        runStats.Reset ();
        DecalManager.ClearDecals ();
        Resume ();
        ParticleManager.gameObject.SetActive (true);
        if (!reportHasBeenSent)
        {
            Reporter.SendFPSReport ();
            reportHasBeenSent = true;
        }
        cameraMovement.SetTarget (player.controller.body, CameraMovement.CameraFollowAxis.XY);
        cameraMovement.SetDefaultOffset ();
        if (onSessionDidStart != null)
            onSessionDidStart ();
        // Forces a full garbage collection before play begins.
        GC.Collect ();
    }

    public static void BreakPoint ()
    {
    }

    /// <summary>
    /// Brings the player back in the same run: runStats is left as is, so distance and
    /// secondChancesUsed carry over.
    /// </summary>
    public static void Continue ()
    {
        CameraMovement.reset ();
        parallax.TeleportTarget ();

        Player.Ressurect ();
        
        cameraMovement.SetTarget (player.controller.body, CameraMovement.CameraFollowAxis.XY);
        cameraMovement.SetDefaultOffset ();
        DecalManager.ClearDecals ();
        if (onContinue != null)
            onContinue ();
        Resume ();
        GC.Collect ();
    }

    public void LoadFromBinary (System.Object game)
    {
    }

    /// <summary>
    /// Only raises onDidGoHome; the teardown and saving in DidGoHome are not done here.
    /// </summary>
    public static void EnterMainMenu ()
    {
        if (onDidGoHome != null)
        {
            onDidGoHome ();
        }
    }

    void OnDestroy ()
    {
        onSessionDidStart = null;
        onPause = null;
        onResume = null;
        onDidGoHome = null;
        onStatsLoad = null;
        onPlayerDead = null;
        onContinue = null;
    }

    /// <summary>
    /// Builds a fresh save and sends it through OnDataLoaded, so every menu refreshes and the
    /// shared "save" file is overwritten; the per-user file is rewritten only at the next
    /// SaveProgress.
    /// </summary>
    public static void ResetProgress ()
    {
        SaveData file = new SaveData () {
            playerStats = new PlayerStats (),
            soundSettings = new SoundManager.Settings (),
            temp = new TempSettings (),
            version = Application.version
        };
        skillManager.reset ();
        OnDataLoaded (true, file);
    }

    /// <summary>
    /// paused is set after onPause fires, so handlers still read false; the gyro damping of 0.2 is
    /// reset to 0.05 by Resume.
    /// </summary>
    public static void Pause ()
    {
        Time.timeScale = 0;
        parallax.SetGyroDamp (0.2f);
        UI.EnableEventSystem (true);
        UI.pauseObjectives.UpdateObjectives ();
        if (onPause != null)
            onPause ();
        paused = true;
        
    }

    /// <summary>
    /// paused is cleared last, so onResume handlers still read true.
    /// </summary>
    public static void Resume ()
    {
        CameraMovement.ShiftOffset (false);
        UI.InvokeSetEnabled (false, 1);

        if (Game.UI.playScreen.hidden)
            Game.UI.playScreen.Show (true);
        Time.timeScale = 1;
        parallax.SetGyroDamp (0.05f);
        UI.EnableEventSystem (false);
        if (onResume != null)
            onResume ();
        paused = false;
    }

    /// <summary>
    /// Marks the game paused without touching timeScale; input is re-enabled at once and the
    /// continue menu appears after one second.
    /// </summary>
    public static void OnPlayerDeath ()
    {
        paused = true;
        InterfaceData.main.DelayFunction (() => {
            UI.continueMenu.Show (true);
        }, 1f);
        UI.EnableEventSystem (true);
    }

    /// <summary>
    /// Every fifth ended game shows an interstitial when data.doll is 0: the counter goes from 4 to
    /// 5, the ad is shown and the counter returns to 0. The counter still resets when doll is not
    /// 0.
    /// </summary>
    public static void EndSession ()
    {
        playerStats.gamesPlayedInOneSession++;
        if (playerStats.gamesPlayedInOneSession >= 5)
        {
            if (data.doll == 0)
                ShowSkippableAd ((ShowResult result) => {});
            playerStats.gamesPlayedInOneSession = 0;
        }

        playerStats.totalSessionsPlayed++;
        // Run time is cut to whole seconds here and when it is added to secondsInSpace.
        if (!Application.isEditor)
            Reporter.SendSessionReport (runStats.gems, runStats.distance, playerStats.totalSessionsPlayed, (int)runStats.time);
        playerStats.secondsInSpace += (int)runStats.time;
        // Records are updated before onPlayerDead, so its handlers see the new highscores.
        CalculateResults ();
        if (onPlayerDead != null)
            onPlayerDead ();
        playerStats.sessionBeforeSurveyPlayed++;

        UI.InvokeSetEnabled (true, 0f);

        UI.endSessionMenu.Show (true);
    }

    public static void MuteEffects (bool mute)
    {
        // Stored in the save, so the setting persists once SaveProgress writes it.
        data.soundSettings.muteEffects = mute;
        soundManager.MuteEffects (mute);
    }

    public static void MuteMusic (bool mute)
    {
        data.soundSettings.muteMusic = mute;
        soundManager.MuteMusic (mute);
    }

    /// <summary>
    /// Lifetime totalDistance drives the first two achievements and run values drive the rest.
    /// Records use strict less-than, so a tie does not resubmit, and since records are updated in
    /// place a second call for the same run submits no new best scores.
    /// </summary>
    public static void CalculateResults ()
    {
        if (playerStats.totalDistance >= 1000)
            GooglePlayServices.UnlockAchievement ("YOUR_ACHIEVEMENT_ID_STEADY");
        if (playerStats.totalDistance >= 50000)
            GooglePlayServices.UnlockAchievement ("YOUR_ACHIEVEMENT_ID_GONE_TRANSPARENT");
        if (playerStats.highscoreDistance < runStats.distance)
        {
            GooglePlayServices.SubmitScore (runStats.distance, "YOUR_LEADERBOARD_ID_BEST_DISTANCE");
            playerStats.highscoreDistance = runStats.distance;
        }
        if (playerStats.highscore < runStats.score)
        {
            playerStats.highscore = runStats.score;
            GooglePlayServices.SubmitScore (runStats.score, "YOUR_LEADERBOARD_ID_BEST_SCORE");
        }

        if (playerStats.highscoreGems < runStats.gems)
        {
            playerStats.highscoreGems = runStats.gems;
        }
        if (runStats.distance >= 10000)
            GooglePlayServices.UnlockAchievement ("YOUR_ACHIEVEMENT_ID_NO_MORE_EARTH");
        if (runStats.distance >= 1000 && runStats.secondChancesUsed == 0)
            GooglePlayServices.UnlockAchievement ("YOUR_ACHIEVEMENT_ID_NO_REWIND");
        GooglePlayServices.IncrementEvent ("YOUR_EVENT_ID_GET_LOST", runStats.distance);
        GooglePlayServices.SubmitScore (playerStats.totalGemsEarned, "YOUR_LEADERBOARD_ID_ALL_GEMS");
    }

    public static void DidGoHome ()
    {
        // Pause supplies the paused flag, the damping, the enabled input and onPause; time is then
        // set running again for the menus.
        Pause ();
        Time.timeScale = 1;
        cameraMovement.active = false;
        isPlaying = false;
        Enviroment.CancelInvoke ();
        OrbManager.gameObject.SetActive (false);
        ParticleManager.gameObject.SetActive (false);
        Enviroment.gameObject.SetActive (false);
        Player.gameObject.SetActive (false);
        if (onDidGoHome != null)
            onDidGoHome ();
        CalculateResults ();
        SaveProgress ();
        // The local save happens now and the cloud upload two seconds later through DelayedSave;
        // StartSession cancels it if a run begins first.
        Main.Invoke ("DelayedSave", 2);
    }

    void DelayedSave ()
    {
        SaveToCloud ();
    }

    /// <summary>
    /// The timer is ticked by Update once per second until it reports finished.
    /// </summary>
    public static void StartTimer (Sender<int> onClick, int seconds)
    {
        timers.Add (new Timer (onClick, seconds));
    }

    public static void SaveProgress ()
    {
        if (data != null)
        {
            // Written with the invariant culture so that LoadLocalProgress parses it the same way
            // on any device locale.
            playerStats.lastSessionTime = DateTime.Now.ToString (CultureInfo.InvariantCulture);
            // Writes the per-user file and then the shared "save" file; while logged out both
            // names are "save".
            Serializator.SerializeJSON (data, GetSaveFileName ());
            OverwriteCommonSave ();
        }
    }

    static void SaveToCloud ()
    {
        // Uploads only after InitPlayer has assigned the player.
        if (player)
            GooglePlayServices.SaveData (data);
    }

    public static void LoadLocalProgress ()
    {
        string fileName = GetSaveFileName ();
        string persistentPath = Application.persistentDataPath + "/" + fileName + ".json";

        // One-time move of an old file at persistentDataPath/<name>.json: the PlayerPrefs flag is
        // set before reading, so the move is never tried again, then the file is read with
        // JsonUtility, deleted and written back through SaveProgress, which writes nothing if
        // parsing gave null.
        if (!PlayerPrefs.HasKey ("saveTransfered") && System.IO.File.Exists (persistentPath))
        {
            PlayerPrefs.SetInt ("saveTransfered", 1);
            using (var sr = System.IO.File.OpenText (persistentPath))
                data = JsonUtility.FromJson<SaveData> (sr.ReadToEnd ());
            System.IO.File.Delete (persistentPath);
            SaveProgress ();
        } else
            data = Serializator.DeserializeJSON<SaveData> (fileName);

        // With no readable save a new one is created, written locally and also uploaded.
        if (data == null)
        {
            Debug.Log (string.Format ("{0}", "Save file not found. New save file created."));
            CreateNewSaveFile ();
            GooglePlayServices.SaveData (data);
        }
        // An older version string is simply overwritten; nothing else in the save is migrated.
        if (data.version != Application.version)
        {
            data.version = Application.version;
        }
        DateTime lastSession;
        if (!String.IsNullOrEmpty (playerStats.lastSessionTime) && DateTime.TryParse (playerStats.lastSessionTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out lastSession))
            timeSinceLastSession = DateTime.Now - lastSession;
    }

    void InformAboutResetingProgress ()
    {
        // Shows an apology dialog and resets progress once it is dismissed.
        ui.dialog.ShowInfo (Local.__ ("You will have to start over due to balance changes. Sorry."), new CoroutineAction (ResetProgress));
    }

    static void OverwriteCommonSave ()
    {
        // Always uses the name "save", whether or not a user is logged in.
        Serializator.SerializeJSON (data, "save");
    }

    void OnApplicationPause ()
    {
        // Saves the local file whenever Unity sends the pause message.
        SaveProgress ();

    }

    /// <summary>
    /// Exact, case-sensitive strings "dev", "reset" and "moneys" trigger local actions; any other
    /// text is sent through MySQL.SendReport and thanked for.
    /// </summary>
    public static void SendReport (string report)
    {
        switch (report)
        {
            case "dev":
                UI.dialog.ShowDialog ("Enable dev mode?", new CoroutineAction (EnableDevMode));
                break;
            case "reset":
                UI.dialog.ShowInfo (Local.__ ("progress has been reset"), null);
                ResetProgress ();
                break;
            case "moneys":
                UI.dialog.ShowInfo (Local.__ ("There you go"), null);
                player.Reward (10000000);
                break;
            default:
                MySQL.SendReport (report, 0);

                UI.dialog.ShowInfo (Local.__ ("Thank you!"));
                break;
        }
    }

    static void EnableDevMode ()
    {
        // Dev mode is saved straight away so it survives a restart.
        playerStats.devMode = true;
        UI.settingsMenu.OnShow ();
        SaveProgress ();
    }

    void OnApplicationQuit ()
    {
        // On quit the local save is written first, then the cloud upload.
        SaveProgress ();
        SaveToCloud ();
    }

    static string GetSaveFileName ()
    {
        // A logged-in player reads and writes a file named after the user; otherwise the name is
        // "save".
        if (GooglePlayServices.isLoggedIn)
        {
            return GooglePlayServices.userName;
        } else
            return "save";
    }

    public static void CreateNewSaveFile ()
    {
        // version is filled in by the SaveData constructor; the file is written at once.
        data = new SaveData () {
            playerStats = new PlayerStats (),
            soundSettings = new SoundManager.Settings (),
            temp = new TempSettings ()
        };
        Serializator.SerializeJSON (data, GetSaveFileName ());
    }
}

/// <summary>
/// Serializable save root; field initializers give each new save a random id, used in the load log,
/// and the system language.
/// </summary>
[Serializable]
public class SaveData
{
    public int doll;
    public string id = System.IO.Path.GetRandomFileName ();
    public bool saveTransfered;
    public string version;
    public StringLocalizator.Language lang = Local.GetSystemLanguage ();
    public PlayerStats playerStats;
    public SoundManager.Settings soundSettings;
    public TempSettings temp;

    public SaveData ()
    {
        version = Application.version;
    }
}

/// <summary>
/// Lifetime counters and inventory saved with the game; building one needs a ShopManager in the
/// scene for the default item groups.
/// </summary>
[Serializable]
public class PlayerStats
{
    // technical
    public string userName;
    public string firstLaunchTime;
    public string lastSessionTime;
    public int gamesPlayedInOneSession;
    public int slotMachinePlayed;
    public int timeSinceVideoAddWatched;
    public int timeSinceBannerAddWatched;
    public int totalAdsWatched;
    public int secondsSpendInStore;
    // stats
    public int gems;
    public int distanceUsingOrbs;
    public int distanceUsingSpeedUp;
    public int totalDistance;
    public int totalOrbsPickedUp;
    public int totalShieldsPickedUp;
    public int totalResurrectionsCount;
    public int totalHeartsPickedUp;
    public int helmetsLost;
    public int totalSpeedUpsPickedUp;
    public int totalArmorPickedUp;
    public int totalDistanceWithoutSteering;
    public int totalItemPurchased;
    public int totalSkillsIncreased;
    public int gemsSpentInStore;
    public int totalGemsSpent;
    public int totalGemsEarned;
    public int totalScore;
    public int maxDistance;
    public int highscore;
    public int highscoreDistance;
    public int highscoreGems;
    public int totalSessionsPlayed;
    public int sessionBeforeSurveyPlayed;
    public int totalMagnetsPickedUp;
    public int objectivesCompleted;
    public int totalTokensCollected;
    public int tokens;
    public int secondsInSpace;
    public ItemGroupData[] itemGroups;
    public string[] unlockedAchievements;
    public ObjectiveStats objectiveStats;
    /// <summary>
    /// Starts as an empty array, so the skill loops work before any skill is added.
    /// </summary>
    public PlayerSkill[] skills = new PlayerSkill[0];

    public string[] purchasedItems;

    public bool devMode;

    public PlayerStats ()
    {
        firstLaunchTime = DateTime.Now.ToString (CultureInfo.InvariantCulture);
        itemGroups = Game.ShopManager.GetItemData ();
        unlockedAchievements = new string[0];
        objectiveStats = new ObjectiveStats ();
    }

    /// <summary>
    /// Time since firstLaunchTime rather than time spent playing; a zero span when the string
    /// cannot be parsed.
    /// </summary>
    public TimeSpan TotalPlayedTime ()
    {
        DateTime firstLaunch;
        return DateTime.TryParse (firstLaunchTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out firstLaunch) ? DateTime.Now - firstLaunch : new TimeSpan ();
    }

    public void Equip (Item item)
    {
        // Throws when GetItemData finds no entry, so the item must already be in itemGroups.
        GetItemData (item).equiped = true;
    }

    /// <summary>
    /// Linear search of all groups for the first entry with the same level and type; returns null
    /// if there is none.
    /// </summary>
    public ItemData GetItemData (Item item)
    {
        for (int i = 0; i < itemGroups.Length; i++)
        {
            ItemGroupData itemGroup = itemGroups [i];
            for (int j = 0; j < itemGroup.items.Length; j++)
            {
                ItemData itemData = itemGroup.items [j];
                if (itemData.level == item.level && itemData.type == item.type)
                    return itemData;
            }
        }

        return null;
    }

    /// <summary>
    /// Appends an unpurchased, unequipped entry to the first group of the item's type, growing its
    /// array by one; there is no duplicate check, and GetItemData keeps returning the first match.
    /// Returns null when no group has that type.
    /// </summary>
    public ItemData AddItemData (Item item)
    {
        for (int i = 0; i < itemGroups.Length; i++)
        {
            ItemGroupData itemGroup = itemGroups [i];
            if (itemGroup.type == item.type)
            {
                Array.Resize (ref itemGroup.items, itemGroup.items.Length + 1);
                ItemData itemData = new ItemData () { equiped = false, level = item.level, type = item.type, purchased = false };
                itemGroup.items [itemGroup.items.Length - 1] = itemData;
                return itemData;
            }
        }
        return null;
    }

    public bool IsPurchased (GemProduct prod)
    {
        // A loaded save may have no array, so it is created empty here and in Purchase.
        if (purchasedItems == null)
            purchasedItems = new string[0];
        for (int i = 0; i < purchasedItems.Length; i++)
        {
            if (purchasedItems [i] == prod.id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Appends the id even when it is already present, growing the array by one element on each
    /// call.
    /// </summary>
    public void Purchase (GemProduct prod)
    {
        if (purchasedItems == null)
            purchasedItems = new string[0];
        Array.Resize (ref purchasedItems, purchasedItems.Length + 1);
        purchasedItems [purchasedItems.Length - 1] = prod.id;
    }

    /// <summary>
    /// Clears counters, items, purchases and achievements and sets all skills to level 1. userName,
    /// lastSessionTime, gamesPlayedInOneSession, slotMachinePlayed and helmetsLost keep their
    /// values.
    /// </summary>
    public void Reset ()
    {
        totalAdsWatched = 0;
        secondsSpendInStore = 0;
        totalTokensCollected = 0;
        tokens = 0;
        objectivesCompleted = 0;
        highscoreDistance = 0;
        highscoreGems = 0;
        secondsInSpace = 0;
        timeSinceVideoAddWatched = 0;
        timeSinceBannerAddWatched = 0;
        gems = 0;
        distanceUsingOrbs = 0;
        distanceUsingSpeedUp = 0;
        totalDistance = 0;
        totalOrbsPickedUp = 0;
        totalShieldsPickedUp = 0;
        totalResurrectionsCount = 0;
        totalHeartsPickedUp = 0;
        totalSpeedUpsPickedUp = 0;
        totalArmorPickedUp = 0;
        totalDistanceWithoutSteering = 0;
        totalItemPurchased = 0;
        totalSkillsIncreased = 0;
        gemsSpentInStore = 0;
        totalGemsSpent = 0;
        totalGemsEarned = 0;
        totalScore = 0;
        maxDistance = 0;
        highscore = 0;
        totalSessionsPlayed = 0;
        sessionBeforeSurveyPlayed = 0;
        totalMagnetsPickedUp = 0;
        firstLaunchTime = DateTime.Now.ToString (CultureInfo.InvariantCulture);
        unlockedAchievements = new string[0];
        itemGroups = Game.ShopManager.GetItemData ();
        objectiveStats.Reset ();
        purchasedItems = new string[0];
        devMode = false;
        for (int i = 0; i < skills.Length; i++)
        {
            skills [i].level = 1;
        }
    }

    public void Init ()
    {
        objectiveStats.Init ();
    }

    /// <summary>
    /// Returns the level of the first skill of that type, or 1 when none is stored, the same level
    /// Reset gives.
    /// </summary>
    public int GetSkillLevel (Orb.OrbType type)
    {
        for (int i = 0; i < skills.Length; i++)
        {
            if (skills [i].type == type)
            {
                return skills [i].level;
            }
        }
        return 1;
    }
}
