/*
 * Plays background music and sound effects through three AudioSources taken by index from the main
 * camera, so Init must run before any other play, pause or volume call. Init hooks a click sound
 * onto UI buttons, loads the stored settings from Game.data and schedules the intro clip, then
 * looping menu music that fades in once the intro has finished. Effect calls scale their volume
 * through effectVolume, which yields 0 while effects are muted. Grunts, swipes and gem sounds are
 * each rate-limited by their own flag or timer.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DUI;
// this class is in charge of playing and handling sound, used as a singleton
public class SoundManager : MonoBehaviour
{
    [System.Serializable]
    public class Settings
    {
        public bool muteEffects;
        public bool muteMusic;
        public float musicVolume = 0.3f;
        public float effectVolume = 0.5f;
    }


    private AudioSource musicSource;
    private AudioSource effectSource;
    private AudioSource gemSource;

    [SerializeField] private float introDelay;
    [SerializeField] private Settings _settings;

    public float effectVolume
    {
        // Returns 0 when muted; the setter only stores the value, because one-shot effects read it
        // on every call.
        get { return settings.muteEffects ? 0 : settings.effectVolume; }
        set
        {
            settings.effectVolume = value;
        }
    }
    public AudioClip menuTheme;
    public AudioClip mainTheme;
    public AudioClip startSound;
    public AudioClip deniedSound;
    public AudioClip comboSound;
    public AudioClip purchaseSound;
    public AudioClip equipSound;
    public AudioClip orbSound;
    public AudioClip buttonClickSound;
    public AudioClip intro;
    public AudioClip swipeSound;
    public AudioClip coinSound;
    public AudioClip death;
    public AudioClip[] grunt;
    public AudioClip[] stone;
    public AudioClip[] metal;
    public AudioClip[] flesh;
    public AudioClip[] cough;
    public AudioClip freeze;
    public AudioClip[] armorDown;
    public AudioClip[] armorUp;
    public AudioClip lifeDown;
    public AudioClip[] laughter;
    bool canGrunt = true;
    public bool IsMusicPlaying(AudioClip clip) { return musicSource.clip == clip; }
    public float musicVolume
    {
        get { return settings.muteMusic ? 0 : settings.musicVolume; }
        set
        {
            // The raw value goes to the source even when muteMusic is set.
            musicSource.volume = value;
            settings.musicVolume = value;
        }
    }

    public void SetMusic(AudioClip clip)
    {
        // Only a different clip restarts playback, so passing the current clip keeps its position.
        if (musicSource.clip != clip)
        {
            musicSource.Stop();
            musicSource.clip = clip;
            musicSource.Play();
        }
    }
    public void PauseAll()
    {
        effectSource.Pause();
        musicSource.Pause();
        gemSource.Pause();
    }
    public void UnPauseAll()
    {
        effectSource.UnPause();
        musicSource.UnPause();
        gemSource.UnPause();
    }
    public void Init()
    {
        foreach (var button in FindObjectsOfType<Button>())
        {
            button.onClick.AddListener(PlayClick);
        }
        foreach (var button in FindObjectsOfType<DUIButton>())
        {
            // Skips DUIButtons that also carry a Button, which already got PlayClick above and
            // would otherwise click twice.
            if (button.GetComponent<Button>() == null)
            {
                button.onPointerDown += PlayClick;
            }
        }
        // Needs at least three AudioSources on the main camera, in the order music, effects, gem.
        var sources = Camera.main.GetComponents<AudioSource>();
        musicSource = sources[0];
        effectSource = sources[1];
        gemSource = sources[2];

        LoadSettings(Game.data.soundSettings);
        Invoke("PlayIntro", introDelay);
        // Music starts when the intro ends: with introDelay 0.5 and a 2 s intro, it starts at 2.5
        // s.
        Invoke("PlayMusic", introDelay + intro.length);
    }

    public void PlayGrunt()
    {
        // Grunts requested within one second of the last one are dropped until SetGrunt reopens
        // the gate.
        if (canGrunt)
        {
            canGrunt = false;
            effectSource.PlayOneShot(grunt.Random(), effectVolume);
            Invoke("SetGrunt", 1f);
        }
    }
    void SetGrunt()
    {
        canGrunt = true;
    }

    public void PlayStone(float volume = 1)
    {
        // The scale is clamped to 0..1, so with effectVolume 0.5 a call with 0.4 plays at 0.2 and
        // a call with 2 plays at 0.5.
        var v = Mathf.Clamp(volume, 0, 1);
        effectSource.PlayOneShot(stone.Random(), effectVolume * v);
    }
    public void PlayFlesh(float volume = 1)
    {
        var v = Mathf.Clamp(volume, 0, 1);
        effectSource.PlayOneShot(flesh.Random(), effectVolume * v);
    }
    public void PlayMetal( float volume = 1)
    {
        var v = Mathf.Clamp(volume, 0, 1);
        effectSource.PlayOneShot(metal.Random(), effectVolume * v);
    }
    public void PlayClick()
    {
        var volume = settings.muteEffects ? 0 : settings.effectVolume;
        effectSource.PlayOneShot(buttonClickSound, volume);
    }

    public void PlayDeath()
    {
        effectSource.PlayOneShot(death, effectVolume);
    }


    float timeSinceSwipe;
    public void PlaySwipe()
    {
        // Uses unscaled time accumulated in Update, so the throttle still runs while timeScale is
        // 0. The timer starts at 0, so no swipe plays in the first 0.1 s.
        if (timeSinceSwipe > 0.1f)
        {
            Play(swipeSound);
            timeSinceSwipe = 0;
        }
    }
    private void Update()
    {
        timeSinceSwipe += Time.unscaledDeltaTime;
    }

    public void Play(AudioClip clip)
    {
        effectSource.PlayOneShot(clip, effectVolume);
    }
    public void Play(AudioClip clip, float volumeScale)
    {
        volumeScale = Mathf.Clamp(volumeScale, 0, 1);
        effectSource.PlayOneShot(clip, effectVolume * volumeScale);
    }

    public void PlayCombo(float normalizedPitch)
    {
        // Maps 0..1 to pitch 1..3. gemSource is shared, so this pitch also carries over to the
        // next PlayGem.
        gemSource.pitch = 1 + normalizedPitch * 2;
        gemSource.PlayOneShot(comboSound, effectVolume);
    }

    public void MuteMusic(bool mute)
    {
        musicSource.mute = mute;
    }
    public void MuteEffects(bool mute)
    {
        // Mutes the sources directly and leaves settings.muteEffects unchanged.
        gemSource.mute = mute;
        effectSource.mute = mute;
    }

    float timeSinceLastPlay;
    public void PlayGem(float normalizedPitch)
    {
        // Calls within 0.02 s of the previous gem sound are ignored.
        if (!ready) return;

        ready = false;
        gemSource.pitch = 1 + normalizedPitch * 2;
        gemSource.PlayOneShot(coinSound, effectVolume * 0.6f);
        timeSinceLastPlay += 1;
        Invoke("SetReady", 0.02f);
    }
    bool ready = true;
    void SetReady()
    {
        ready = true;
    }

    void PlayIntro()
    {
        effectSource.PlayOneShot(intro, effectVolume);
    }

    void PlayMusic()
    {
        musicSource.clip = menuTheme;
        // Starts silent; volumeUp raises it to the stored music volume.
        musicSource.volume = 0;
        StartCoroutine(volumeUp(0.1f));
        musicSource.loop = true;
        musicSource.Play();
    }

    public Settings settings { get { return _settings; } }
    /// <summary>
    /// Keeps the passed object itself, then reassigns through the properties so the music volume
    /// reaches the source.
    /// </summary>
    public void LoadSettings(Settings set)
    {
        _settings = set;
        musicVolume = settings.musicVolume;
        effectVolume = settings.effectVolume;
    }

    IEnumerator volumeUp(float speed)
    {
        // Adds speed × deltaTime each frame, so at speed 0.1 a target of 0.3 takes about 3 s. The
        // last step can overshoot slightly.
        while (musicSource.volume < settings.musicVolume)
        {
            musicSource.volume += Time.deltaTime * speed;
            yield return null;
        }
        yield return null;
    }
}
