/*
 * Owns the main UI canvas and every menu on it. Init finds each menu by child name under this
 * object, on the play canvas, or by type, calls their Init in a fixed order, raises onUILoad,
 * wires the sounds and back-button behaviour, and then hides everything. At run time the manager
 * turns the main canvas, its raycaster and the event system on or off, optionally after a delay,
 * and keeps currentCanvas pointing at the canvas in use. GoHome and OnRestart move the shared
 * dialog between the two canvases so it stays on the active one. Init must run before any other
 * member, since all menu references and the event system are found there.
 */
using System;using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DUI;
using System.Globalization;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Culture used for number formatting with space-separated thousands groups.
    /// </summary>
    public static CultureInfo SPACE_FORMAT_INFO = CultureInfo.CreateSpecificCulture("sv-SE");

    bool logoReturned;

    public event CoroutineAction onUILoad;
   
    public bool isEnabled { get; private set; }

    public RectTransform currentCanvas { get; private set; }
    public RectTransform mainRect { get; private set; }
    public Canvas canvas { get; private set; }
    public UnityEngine.UI.GraphicRaycaster raycaster { get; private set; }

    public UnityEngine.UI.CanvasScaler scaler { get; private set; }

    public SettingsMenu settingsMenu { get; private set; }
    public PauseMenu pauseMenu { get; private set; }
    public ShopMenu shopMenu { get; private set; }
    public HomeMenu homeMenu { get; private set; }
    public EndSessionMenu endSessionMenu { get; private set; }
    public UnityEngine.UI.Image uiBackgroundImage { get; private set; }
    public PlayScreen playScreen { get; private set; }
    public GooglePlayMenu googlePlayMenu { get; private set; }
    public InfoMenu infoMenu { get; private set; }
    public ContinueMenu continueMenu { get; private set; }
    public GemParticles gemParticles { get; private set; }
    public GemCount gemCount { get; private set; }
    public MainMenu mainMenu { get; private set; }
    public InAppPurchaseMenu inAppPurchaseMenu { get; private set; }
    public SkillMenu skillMenu { get; private set; }
    public DUIDialogMenu dialog { get; private set; }
    public DUIInputDialog inputDialog { get; private set; }
    public DUIButton backButton { get; private set; }
    public PauseObjectivesMenu pauseObjectives { get; private set; }
    public DifficultySurvey difficultySurvey { get; private set; }
    public DUIWaitMenu waitMenu { get; private set; }
    public SlotMachine slotMachine { get; private set; }
    public FacebookMenu facebookMenu { get; private set; }
    public bool isUsingGamepad { get; private set; }
    public RectTransform playScreenCanvas { get; private set; }

    public void Init()
    {
        playScreenCanvas = GameObject.Find("PlayCanvas").GetComponent<RectTransform>();
        shopMenu = GetElement<ShopMenu>("ShopMenu");
        mainRect = GetComponent<RectTransform>();
        uiBackgroundImage = GetComponent<Image>();
        canvas = GetComponent<Canvas>();
        scaler = GetComponent<CanvasScaler>();
        raycaster = GetComponent<GraphicRaycaster>();
        playScreen = FindObjectOfType<PlayScreen>();
        infoMenu = FindObjectOfType<InfoMenu>();

        eventSystem = transform.FindChild("EventSystem").gameObject;

        gemParticles = FindObjectOfType<GemParticles>();
        gemCount = FindObjectOfType<GemCount>();

        settingsMenu = GetElement<SettingsMenu>("SettingsMenu");
        pauseMenu = playScreenCanvas.FindChild("PauseMenu").GetComponent<PauseMenu>();
        continueMenu = playScreenCanvas.FindChild("ContinueMenu").GetComponent<ContinueMenu>();
        homeMenu = GetElement<HomeMenu>("HomeMenu");
        endSessionMenu = GetElement<EndSessionMenu>("EndSessionMenu");
        googlePlayMenu = GetElement<GooglePlayMenu>("GooglePlayMenu");
        mainMenu = GetElement<MainMenu>("MainMenu");
        skillMenu = GetElement<SkillMenu>("SkillMenu");
        backButton = GetElement<DUIButton>("back_button");
        inAppPurchaseMenu = GetElement<InAppPurchaseMenu>("InAppPurchaseMenu");
        dialog = GetElement<DUIDialogMenu>("DialogMenu");
        inputDialog = GetElement<DUIInputDialog>("InputMenu");
        pauseObjectives = pauseMenu.transform.FindChild("Objectives").GetComponent<PauseObjectivesMenu>();
        difficultySurvey = GetComponentInChildren<DifficultySurvey>();
        waitMenu = GetComponentInChildren<DUIWaitMenu>();
        slotMachine = GetComponentInChildren<SlotMachine>();
        facebookMenu = GetComponentInChildren<FacebookMenu>();

        // Always true in the editor; on a device, true when any joystick name is reported. Panels
        // use it to turn on navigation.
        isUsingGamepad = Input.GetJoystickNames().Length > 0 || Application.isEditor;

        slotMachine.Init();
        waitMenu.Init();
        difficultySurvey.Init();
        backButton.Init();
        settingsMenu.Init();
        pauseMenu.Init();
        shopMenu.Init();
        homeMenu.Init();
        endSessionMenu.Init();
        playScreen.Init();
        googlePlayMenu.Init();
        infoMenu.Init();
        continueMenu.Init();
        gemCount.Init();
        mainMenu.Init();
        skillMenu.Init();
        inAppPurchaseMenu.Init();
        dialog.Init();
        inputDialog.Init();
        pauseObjectives.Init();
        facebookMenu.Init();

        // Raised after every menu's Init, so handlers can use menus that are already initialized.
        if (onUILoad != null)
            onUILoad();

        var panels = FindObjectsOfType<DUIPanel>();

        foreach (var panel in panels)
        {
            // Panels that show a back button or are chained play the swipe sound when their show
            // animation starts.
            if (panel.showBackButton || panel.isChained)
                panel.onShowAnimationBegan += () =>
                {
                    Game.SoundManager.PlaySwipe();
                };
            panel.useNavigation = isUsingGamepad;
        }

        // isEnabled is set only after HideAll, and EnableUI and DisableUI act only when this flag
        // changes.
        HideAll(false);
        isEnabled = true;

        Game.onSessionDidStart += OnRestart;

        backButton.onPointerDown += () => { DUIPanel.ShowPrevious(); };
        inputDialog.onShowAnimationBegan += () => { Game.SoundManager.PlaySwipe(); };
        dialog.onShowAnimationBegan += () => { Game.SoundManager.PlaySwipe(); };

        inputDialog.onHideAnimationBegan += () => { Game.SoundManager.PlaySwipe(); };
        dialog.onHideAnimationBegan += () => { Game.SoundManager.PlaySwipe(); };
        currentCanvas = mainRect;

        // Keeps the dialog drawn above its sibling panels each time it opens.
        dialog.onShowAnimationBegan += OnDialogWillBeShown;

        DUIPanel.onStartShowing += OnPanelShow;
    }

    void OnDialogWillBeShown()
    {
        dialog.rectTransform.SetAsLastSibling();
    }

    void DisableScaler()
    {
        GetComponent<CanvasScaler>().enabled = false;
    }

    /// <summary>
    /// Subscribed to every panel's start of showing, so the back button follows the flag of the
    /// panel being shown.
    /// </summary>
    void OnPanelShow(DUIPanel panel)
    {
        if (panel.showBackButton)
            backButton.Show(true);
        else
            backButton.Hide(true);
    }

    public void ReturnLogo()
    {
        // Runs once, and later calls do nothing. The logo is moved under the home menu, centred on
        // its anchor with its scale reset, while its animation keeps playing until the coroutine
        // stops the Animator.
        if (!logoReturned)
        {
            logoReturned = true;
            var logo = transform.FindChild("logo");

            StartCoroutine(disableLogo(logo.GetComponent<Animator>()));

            logo.SetParent(homeMenu.rectTransform);
            logo.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
            logo.localScale = new Vector3(1, 1, 1);
        }

    }
    IEnumerator disableLogo(Animator anim)
    {
        // Waits frame by frame until layer 0 of the animator has played through once (normalized
        // time 1).
        while (anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
        {
            yield return null;
        }
        anim.enabled = false;
    }

    public void HideAll(bool animate = false)
    {
        shopMenu.Hide(animate);
        settingsMenu.Hide(animate);
        pauseMenu.Hide(animate);
        homeMenu.Hide(animate);
        endSessionMenu.Hide(animate);
        googlePlayMenu.Hide(animate);
        infoMenu.Hide(animate);
        continueMenu.Hide(animate);
        mainMenu.Hide(animate);
        skillMenu.Hide(animate);
        backButton.Hide(animate);
        inAppPurchaseMenu.Hide(animate);
        dialog.Hide(animate);
        inputDialog.Hide(animate);
        difficultySurvey.Hide(animate);
        waitMenu.Hide(animate);
        slotMachine.Hide(animate);
        facebookMenu.Hide(animate);
        gemCount.Hide(animate);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            Game.StartSession();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape goes back only when no input or message dialog is open and the current panel
            // offers a back button.
            if (!DUIInputDialog.isOn && !DUIDialogMenu.isOn && DUIPanel.current.showBackButton)
                DUIPanel.ShowPrevious();
        }

    }

    public void FirstShow()
    {
        homeMenu.Show(() => { ReturnLogo(); }
        , true, true);
    }

    public void BindValues()
    {

    }

    public void OnRestart()
    {
        // The main UI turns off one second after a session starts, and a GoHome within that second
        // cancels this through InvokeSetEnabled. The dialog moves to the play canvas so it can
        // still show while the main canvas is off.
        InvokeSetEnabled(false, 1);
        gemCount.Hide(true);
        dialog.rectTransform.SetParent(playScreenCanvas);
    }

    public void TryGoHome()
    {
        // GoHome runs only on confirm, and no cancel callback is given.
        dialog.ShowDialog(Local.__("Are you sure? Current progress will be lost!"), GoHome, null);
    }

    public void GoHome()
    {
        currentCanvas = mainRect;
        Game.SoundManager.SetMusic(Game.SoundManager.menuTheme);
        InvokeSetEnabled(true);

        gemCount.SetGemCount();

        homeMenu.Show(() => {
            Game.DidGoHome();
        }
        , true, true);

        infoMenu.completeObjectivesMenu.UpdateObjectives();

        Game.parallax.ShiftColors(new Vector3(0,5,0), 0.5f, 1);
        endSessionMenu.objectivesMenu.SkipAnimating();
        // Brings the dialog back to the main canvas, undoing the move in OnRestart.
        dialog.rectTransform.SetParent(mainRect);

        if (!continueMenu.hidden)
            continueMenu.Hide(true);
        Game.CameraMovement.Shift();
    }

    /// <summary>
    /// Unlike the parameterless GoHome, this overload leaves the music, objectives, parallax,
    /// dialog parent and continue menu unchanged. It runs onGoneHome before Game.DidGoHome in the
    /// home menu's show callback and sets the camera size to 150.
    /// </summary>
    public void GoHome(CoroutineAction onGoneHome)
    {
        InvokeSetEnabled(true);

        gemCount.SetGemCount();

        homeMenu.Show(() => {
            onGoneHome();
            Game.DidGoHome();
        }
        , true, true);

        CameraMovement.Instance.SetSize(150);
    }

    public void InvokeSetEnabled(bool enable, float t = 0)
    {
        // CancelInvoke drops every pending Invoke on this component, so the latest call wins: a
        // pending DisableUI from OnRestart is cancelled by a later enable. EnableUI and DisableUI
        // are invoked by name, so renaming them breaks the delayed path.
        CancelInvoke();

        if (t <= 0)
        {
            if (enable)
            {
                EnableUI();
            }
            else
            {
                DisableUI();
            }
        }
        else
        {
            if (enable)
            {
                Invoke("EnableUI", t);
            }
            else
            {
                Invoke("DisableUI", t);
            }
        }
    }

    void DisableUI()
    {
        if (isEnabled)
        {
            // The event system stays active when the pause menu was pressed while dead, so UI
            // input keeps working.
            if (!pauseMenu.pressedWhileDead)
                EnableEventSystem(false);
            canvas.enabled = false;
            raycaster.enabled = false;
            isEnabled = false;
            // The play canvas becomes the current one while the main canvas is off.
            currentCanvas = playScreenCanvas;
        }
    }
    void EnableUI()
    {
        if (!isEnabled)
        {
            // Puts gemCount back under the main canvas.
            gemCount.rectTransform.SetParent(transform);
            EnableEventSystem(true);
            canvas.enabled = true;
            raycaster.enabled = true;
            isEnabled = true;
            currentCanvas = mainRect;
        }
    }

    GameObject eventSystem;

    public void EnableEventSystem(bool enable)
    {
        // Also cancels any pending delayed EnableUI or DisableUI.
        CancelInvoke();
        eventSystem.SetActive(enable);
    }

    public T GetElement<T>(string path) where T : Component
    {
        // FindChild resolves path relative to this object only. A missing element logs a warning
        // and returns null, which then fails at that menu's Init call.
        var tr = transform.FindChild(path);
        if (tr == null)
        {
            Debug.LogWarning(string.Format("{1} {0} not found in hiearachy.", path, typeof(T).ToString()));
            return null;
        }
        else 
            return tr.GetComponent<T>();
    }
}
