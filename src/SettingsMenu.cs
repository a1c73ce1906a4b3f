using System;
using UnityEngine;
using UnityEngine.Events;
#if UNITY_ANALYTICS
using UnityEngine.Analytics;

#endif
using UnityEngine.UI;

public class SettingsMenu : DUI.DUIPanel
{
    GameObject
        fps;
    
    public Toggle 
        showFPSToggle {get; private set;}
    public Toggle
        disableBackgroundToggle {get; private set;}
    
    public Slider 
        musicVolumeDUISlider {get; private set;}
    public Slider
        effectsVolumeDUISlider {get; private set;}
    public Button
        resetSaveButton {get; private set;}
    public Button
        reportButton {get; private set;}
    public Button
        langButton {get; private set;}

    
    public Text 
        versionText {get; private set;}
    public Text
        devModeText {get; private set;}

    public override void Init ()
    {
        base.Init();
        BindTramsforms();
        LoadValues();
        AddListeners();
		
	}
	
	void BindTramsforms ()
	{
		showFPSToggle = transform.FindChild("showFPS_toggle").GetComponent<Toggle>();
		disableBackgroundToggle = transform.FindChild("disableBackground_toggle").GetComponent<Toggle>();
		
		musicVolumeDUISlider = transform.FindChild("musicVolume_slider").GetComponent<Slider>();
		effectsVolumeDUISlider = transform.FindChild("effectsVolume_slider").GetComponent<Slider>();
		resetSaveButton = transform.FindChild("resetSave_button").GetComponent<Button>();
		fps = transform.parent.FindChild("fps").gameObject;
		versionText = transform.FindChild("version_text").GetComponent<Text>();
		devModeText = transform.FindChild("devMode_text").GetComponent<Text>();
        reportButton = transform.FindChild("report_button").GetComponent<Button>();
        langButton = transform.FindChild("lang_button").GetComponent<Button>();
        langButton.image.sprite = Resources.Load<Sprite>("Flags/" + Local.currentLang);
    }
    
	
	
	public void LoadValues ()
	{
		SoundManager.Settings soundSettings = Game.data.soundSettings;
		
		musicVolumeDUISlider.value = soundSettings.musicVolume;
		effectsVolumeDUISlider.value = soundSettings.effectVolume;
		
		showFPSToggle.isOn = Game.data.temp.showFPS;
		fps.gameObject.SetActive(showFPSToggle.isOn);
		versionText.text = "v. " + Application.version;
	}
	
	void AddListeners ()
	{
		showFPSToggle.onValueChanged.AddListener(
			(v) => { Game.data.temp.showFPS = v; 
				fps.SetActive(v);
		});	
		
		musicVolumeDUISlider.onValueChanged.AddListener(
			delegate(float v) {
				Game.SoundManager.musicVolume = v;
		});
		
		effectsVolumeDUISlider.onValueChanged.AddListener(
			delegate(float v){
				Game.SoundManager.effectVolume = v;
		});
		
		resetSaveButton.onClick.AddListener(
			delegate(){
				Game.UI.dialog.ShowDialog(Local.__("You sure?"), 
					new CoroutineAction(delegate()
					{
						Game.ResetProgress();
					}));
		});
		disableBackgroundToggle.onValueChanged.AddListener(
			(v) => 
			{ 
				Camera.main.transform.FindChild("0").gameObject.SetActive(!v);
			});
        reportButton.onClick.AddListener(() => { Game.UI.inputDialog.ShowDialog(string.Empty, Game.SendReport); });
		
		selectedOnShowElement = effectsVolumeDUISlider;
		onShow += OnShow;
		langButton.onClick.AddListener(SwitchLang);
	}
	
	void SwitchLang ()
	{
		Local.SwitchLang();
		
		langButton.image.sprite = Resources.Load<Sprite>("Flags/" + Local.currentLang);
	}

	public void OnShow ()
	{
		bool dev = Game.playerStats.devMode;
		
		devModeText.gameObject.SetActive(dev);
		showFPSToggle.gameObject.SetActive(dev);
		resetSaveButton.gameObject.SetActive(dev);
		disableBackgroundToggle.gameObject.SetActive(dev);
	}
	
	void OnResetSettings ()
	{
		Game.data.temp = new TempSettings();
		LoadValues();
		Game.SaveProgress();
	}
}
