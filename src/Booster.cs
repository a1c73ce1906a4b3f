/*
 * A timed power-up component. Init caches the transform and renderer, hides the object and hooks
 * game session events, and it must run before Activate. Activate parents the booster, sets its
 * duration from the level and starts it. FixedUpdate then advances a timer, grows the scale toward
 * 1, optionally flickers near the end, and calls onDisable at expiry. After that the timer eases
 * toward 1.5 while the object shrinks, and Disable hides it once the timer passes 1.
 */
using UnityEngine;
using System.Collections;

public class Booster : MonoBehaviour
{
    public bool isActive { get; private set; }
    public bool lockRotation;
    public int scoreAmount = 100;

    [SerializeField]
    protected float durationMultipiller = 1;
    [SerializeField]
    protected float appearSpeed = 5;
    [SerializeField]
    protected float minDuration = 3;

    [SerializeField]
    bool flickerAtTheEnd;

    [SerializeField]
    AudioClip pickUpSound;

    [SerializeField]
    ParticleManager.ParticelEffect effect;
    /// <summary>
    /// Set in Activate as minDuration + durationMultipiller * level, for example 3 + 1 * 2 = 5
    /// seconds.
    /// </summary>
    protected float _duration;

    public float duration
    {
        get
        {
            return _duration;
        }
    }

    protected Transform cachedTransform;

    protected Renderer render;

    /// <summary>
    /// Seconds since activation while active; after expiry the same field is reused as shrink
    /// progress from 0 toward 1.
    /// </summary>
    protected float timer;

    /// <summary>
    /// How many seconds before the end flickering starts; each hidden or shown phase lasts
    /// flickerTimer / 12.
    /// </summary>
    protected float flickerTimer;

    bool isFlickering;

    /// <summary>
    /// Cleared after expiry so the later Disable does not call it a second time.
    /// </summary>
    CoroutineAction onDisable;

    public virtual void Init()
    {
        cachedTransform = transform;
        render = GetComponent<Renderer>();
        cachedTransform.localScale = Vector3.zero;

        gameObject.SetActive(false);

        // Starting a session or continuing one deactivates any running booster through Reset.
        Game.onSessionDidStart += Reset;
        Game.onContinue += Reset;
        Game.onDidGoHome += OnDidGoHome;
    }

    public void Load(Orb.OrbType type)
    {       
    }

    void OnDidGoHome()
    {
        StopAllCoroutines();

        CancelInvoke();

        gameObject.SetActive(false);
    }

    public virtual void SetUp(int level)
    {

    }

    /// <summary>
    /// The scale starts at zero so OnAppearing can grow it in. flickerTimer is clamped into [0,
    /// duration], so 1.5 with a 1-second duration becomes 1.
    /// </summary>
    public virtual void Activate(Transform parent, int level, CoroutineAction onDisable, float flickerTimer = 1.5f)
    {
        timer = 0;
        this.onDisable = onDisable;
        this.flickerTimer = flickerTimer;
        gameObject.SetActive(true);

        cachedTransform.SetParent(parent);
        cachedTransform.localPosition = Vector3.zero;
        cachedTransform.localEulerAngles = Vector3.zero;
        cachedTransform.localScale = Vector3.zero;

        isActive = true;
        isFlickering = false;

        if (render)
        {
            render.enabled = true;
        }

        _duration = minDuration + durationMultipiller * level;
        this.flickerTimer = Mathf.Clamp(flickerTimer, 0, _duration);

        // Only the whole seconds are added, so a duration of 5.7 adds 5.
        Game.playerStats.distanceUsingOrbs += (int)duration;
        Game.SoundManager.Play(pickUpSound);
    }

    public virtual void Reset()
    {       
        StopAllCoroutines();
       
        cachedTransform.localScale = Vector3.zero;

        gameObject.SetActive(false);

        timer = 0;

        isActive = false;
    }

    /// <summary>
    /// For example, a flickerTimer of 1.5 hides and shows the renderer for 0.125 seconds each; the
    /// loop ends once isActive turns false.
    /// </summary>
    IEnumerator Flicker()
    {
        while (isActive)
        {
            render.enabled = false;
            yield return new WaitForSeconds(flickerTimer / 12f);
            render.enabled = true;
            yield return new WaitForSeconds(flickerTimer / 12f);
        }

        yield return null;
    }

    public virtual void Disable()
    {     
        if (onDisable != null)
            onDisable();

        Reset();
    }

    public virtual void Disappearing()
    {
        // timer is the interpolation factor: 0 keeps full size and 1 or more gives zero scale.
        cachedTransform.localScale = Vector3.Lerp(new Vector3(1, 1, 1), Vector3.zero, timer);
    }

    public virtual void OnAppearing()
    {
        Vector3 scale = cachedTransform.localScale;
        // Each step covers deltaTime * appearSpeed of the remaining distance, so the scale eases
        // toward 1 and CanAppear keeps this running while x is below 1.
        scale = Vector3.Lerp(scale, new Vector3(1, 1, 1), Time.deltaTime * appearSpeed);
        cachedTransform.localScale = scale;
    }

    public virtual bool CanAppear()
    {
        return cachedTransform.localScale.x < 1;
    }

    void FixedUpdate()
    {
        if (isActive)
        {
            if(lockRotation)
            {
                cachedTransform.eulerAngles = new Vector3(0, 0, 0);
            }

            timer += Time.deltaTime;

            // isFlickering makes this start only once per activation; with a 5-second duration and
            // flickerTimer 1.5, it starts when timer passes 3.5.
            if (flickerAtTheEnd && _duration - timer < flickerTimer && !isFlickering)
            {
                isFlickering = true;
                StartCoroutine(Flicker());
            }

            if (timer >= _duration)
            {
                // Clearing isActive ends the Flicker loop and sends later FixedUpdate calls to the
                // shrink branch, with timer restarting at 0.
                isActive = false;
                timer = 0;

                onDisable();
                onDisable = null;

                StopAllCoroutines();
            }

            if (CanAppear())
            {
                OnAppearing();
            }
        }
        else
        {
            // The timer eases toward 1.5 so it crosses 1 in finite time and triggers Disable; for
            // example, one 0.02-second step from 0 reaches 0.03.
            timer = Mathf.Lerp(timer, 1.5f, Time.deltaTime);

            if (timer >= 1)
                Disable();

            Disappearing();
        }
    }
}
