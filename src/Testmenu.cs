/*
 * Looks up a fixed set of buttons, sliders and one toggle under Canvas/Testmenu through Game.UI
 * and keeps each in a property that only this class can set. It subscribes one handler per
 * control. Awake does the lookups and subscriptions and then caches the attached DUIComponent, so
 * the properties are assigned before any Start method runs. Unity's UI events pass each handler
 * the control's new value: a float for sliders and a bool for the toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class Testmenu : MonoBehaviour
{
    /// <summary>
    /// Cached in BindTramsforms from this same GameObject; it stays null until Awake has run.
    /// </summary>
    public DUI.DUIComponent duiComponent { get; private set; }
    public Button restartButton { get; private set; }
    public Slider asteroidSpawnSpaceSlider { get; private set; }
    public Slider asteroidCountSlider { get; private set; }
    public Slider asteroidDensitySlider { get; private set; }

    public Slider jetpackMaxSpeedSlider { get; private set; }
    public Slider steeringSpeedSlider { get; private set; }
    public Slider lifeCountSlider { get; private set; }
    public Button resumeButton { get; private set; }
    public Toggle showFPSToggle { get; private set; }

    public Slider steeringSlider { get; private set; }

    public Slider steering2Slider { get; private set; }

    public Slider steering3Slider { get; private set; }

    public Slider steering4Slider { get; private set; }

    /// <summary>
    /// AddListeners runs first, but it never reads duiComponent, so the order of the two steps does
    /// not matter to either one.
    /// </summary>
    void Awake()
    {
        AddListeners();
        BindTramsforms();
    }

    void BindTramsforms()
    {
        duiComponent = GetComponent<DUIComponent>();
    }

    /// <summary>
    /// Each control is fetched by its full hierarchy path and subscribed right away, so the path
    /// must match the scene. A lookup that yields no control makes the following AddListener call
    /// throw, which stops the bindings after it.
    /// </summary>
    void AddListeners()
    {
        restartButton = Game.UI.GetElement<Button>("Canvas/Testmenu/restart_button");
        restartButton.onClick.AddListener(OnRestartButtonClick);
        asteroidSpawnSpaceSlider = Game.UI.GetElement<Slider>("Canvas/Testmenu/asteroidSpawnSpace_slider");
        asteroidSpawnSpaceSlider.onValueChanged.AddListener(OnAsteroidSpawnSpaceSliderValueChanged);
        asteroidCountSlider = Game.UI.GetElement<Slider>("Canvas/Testmenu/asteroidCount_slider");
        asteroidCountSlider.onValueChanged.AddListener(OnAsteroidCountSliderValueChanged);
        asteroidDensitySlider = Game.UI.GetElement<Slider>("Canvas/Testmenu/asteroidDensity_slider");
        asteroidDensitySlider.onValueChanged.AddListener(OnAsteroidDensitySliderValueChanged);

        jetpackMaxSpeedSlider = Game.UI.GetElement<Slider>("Canvas/Testmenu/jetpackMaxSpeed_slider");
        jetpackMaxSpeedSlider.onValueChanged.AddListener(OnJetpackMaxSpeedSliderValueChanged);
        steeringSpeedSlider = Game.UI.GetElement<Slider>("Canvas/Testmenu/steeringSpeed_slider");
        steeringSpeedSlider.onValueChanged.AddListener(OnSteeringSpeedSliderValueChanged);
        lifeCountSlider = Game.UI.GetElement<Slider>("Canvas/Testmenu/lifeCount_slider");
        lifeCountSlider.onValueChanged.AddListener(OnLifeCountSliderValueChanged);
        resumeButton = Game.UI.GetElement<Button>("Canvas/Testmenu/resume_button");
        resumeButton.onClick.AddListener(OnResumeButtonClick);
        showFPSToggle = Game.UI.GetElement<Toggle>("Canvas/Testmenu/showFPS_toggle");
        showFPSToggle.onValueChanged.AddListener(OnShowFPSToggleChanged);
        steeringSlider = Game.UI.GetElement<Slider>("Canvas/Testmenu/steering_slider");
        steeringSlider.onValueChanged.AddListener(OnSteeringSliderValueChanged);
        steering2Slider = Game.UI.GetElement<Slider>("Canvas/Testmenu/steering2_slider");
        steering2Slider.onValueChanged.AddListener(OnSteering2SliderValueChanged);
        // A property's name and its path segment need not match; steering3Slider binds to whatever
        // element sits at this path string.
        steering3Slider = Game.UI.GetElement<Slider>("Canvas/Testmenu/steeri3_slider");
        steering3Slider.onValueChanged.AddListener(OnSteering3SliderValueChanged);
        steering4Slider = Game.UI.GetElement<Slider>("Canvas/Testmenu/ste4ri3_slider");
        steering4Slider.onValueChanged.AddListener(OnSteering4SliderValueChanged);
    }

    void OnRestartButtonClick()
    {

    }

    /// <summary>
    /// Unity passes the slider's new value, already clamped to the slider's min and max, and
    /// rounded when whole numbers are enabled.
    /// </summary>
    void OnAsteroidSpawnSpaceSliderValueChanged(float value)
    {

    }

    void OnAsteroidCountSliderValueChanged(float value)
    {

    }
    void OnAsteroidDensitySliderValueChanged(float value)
    {

    }

    void OnJetpackMaxSpeedSliderValueChanged(float value)
    {

    }
    void OnSteeringSpeedSliderValueChanged(float value)
    {

    }
    void OnLifeCountSliderValueChanged(float value)
    {

    }
    void OnResumeButtonClick()
    {

    }
    /// <summary>
    /// Called with the toggle's new isOn state each time it changes.
    /// </summary>
    void OnShowFPSToggleChanged(bool value)
    {

    }

    void OnSteeringSliderValueChanged(float value)
    {
    }

    void OnSteering2SliderValueChanged(float value)
    {
    }

    void OnSteering3SliderValueChanged(float value)
    {
    }

    void OnSteering4SliderValueChanged(float value)
    {
    }
}
