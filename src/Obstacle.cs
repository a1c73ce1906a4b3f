/*
 * Gives a pooled 2D obstacle its collision feedback. Physics contacts above a speed threshold
 * become light touches with sparks and a quiet sound. Hit plays a louder sound and a burst chosen
 * by the obstacle's Type. Both paths are debounced by a flag that Invoke clears after a delay.
 * Init must run before the cached body, collider and transform are read. OnEnable and OnDisable
 * keep active in step with the component, and enabling also clears gotHit.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    /// <summary>
    /// Selects the particle effect used by Hit and Touch; All has no case in either switch, so it
    /// plays none.
    /// </summary>
    public Type type;
    public int poolSize;

    public AudioClip[] hitSounds;
    public float minSpawnRate = 10;
    public float maxSpawnRate = 30;
    public float hitMagnitudeThreshold = 100;
    public float damageMagnitudeThreshold = 300;

    public bool randomizeEuler;
    public bool hasSpikes;

    protected Rigidbody2D _body;
    protected Collider2D _collider2d;
    protected Transform _cachedTransfrom;
    public bool active
    {
        get;
        private set;
    }
    public bool gotHit;
    public bool gotTouched;
    public bool unique;

    public Rigidbody2D body
    {
        get
        {
            return _body;
        }
    }
	
    public Transform cachedTransform
    {
        get
        {
            return _cachedTransfrom;
        }
    }

    public Collider2D collider2d
    {
        get
        {
            return _collider2d;
        }
    }

    void OnEnable()
    {
        active = true;
        gotHit = false;
    }

    void OnDisable()
    {
        active = false;
    }

    public virtual void OnPositionChanged()
    {
    }
	
    public virtual void Hit (Vector2 normal, Vector2 contactPoint, float magnitude)
    {
        // A second Hit within one second returns here; SetGotHit clears the flag once that delay
        // has passed.
        if(gotHit) return;
        gotHit = true;
        Invoke("SetGotHit", 1);
        // Volume falls as magnitude rises: a magnitude of 500 gives a scale of 2, and 2000 gives
        // 0.5.
        Game.SoundManager.Play(hitSounds.Random(), volumeScale: 1000f/magnitude);
        switch(type)
        {
            case Type.Sand:
                Game.ParticleManager.Play(ParticleManager.ParticleType.SandBurst, contactPoint, normal);
                break;
            case Type.Frost:
                Game.ParticleManager.Play(ParticleManager.ParticleType.FrostBurst, contactPoint, normal);
                // Frost is the only type whose hit also calls Freeze on the player.
                Game.Player.Freeze(2.25f, 0.65f);
                break;
            case Type.Flame:
                Game.ParticleManager.Play(ParticleManager.ParticleType.FlameBurst, contactPoint, normal);
                break;
            case Type.Junk:
                Game.ParticleManager.Play(ParticleManager.ParticleType.MetalBurst, contactPoint, normal);
                break;
        }
    }
	
    void OnCollisionEnter2D(Collision2D collision)
    {
        // Squared relative speed serves as the magnitude, so a threshold of 50 means a speed above
        // about 7.07.
        float relativeVelocity = collision.relativeVelocity.sqrMagnitude;
        if( relativeVelocity > 50)
        {

            // Only the first contact supplies the effect position and normal.
            ContactPoint2D contact = collision.contacts[0];
            Touch(contact.normal, contact.point, magnitude: relativeVelocity);
        }
    }

    public void Touch(Vector2 normal, Vector2 contactPoint, float magnitude)
    {
        if(gotTouched) return;
        gotTouched = true;
        Invoke("SetGotTouched", 0.2f);
        // One spark per 100 of magnitude, clamped to 1..3: magnitude 60 gives 1, 250 gives 2 and
        // 900 gives 3.
        int sparksCount = Mathf.Clamp( (int)(magnitude/100), 1, 3 );
        // Angle toward a point one normal away from the contact, shifted by -225 degrees.
        float particleEuler = InterfaceData.EulerToTarget( contactPoint, contactPoint + normal) - 225;
        switch(type)
        {
            case Type.Sand:
                Game.ParticleManager.Emit(ParticleManager.ParticleType.SandSparks, sparksCount, contactPoint, particleEuler);
                break;
            case Type.Frost:
                Game.ParticleManager.Emit(ParticleManager.ParticleType.FrostSparks, sparksCount, contactPoint, particleEuler);
                break;
            case Type.Flame:
                Game.ParticleManager.Emit(ParticleManager.ParticleType.MetalSparks, sparksCount, contactPoint, particleEuler);
                break;
            case Type.Junk:
                Game.ParticleManager.Emit(ParticleManager.ParticleType.MetalSparks, sparksCount, contactPoint, particleEuler);
                break;
        }

        // Sound plays only if the contact is on camera, at a fixed low volume, unlike Hit.
        if(CameraMovement.Instance.IsVisible(contactPoint, cachedTransform.localScale.x))
        {
            Game.SoundManager.Play(hitSounds.Random(), volumeScale: 0.2f);
        }
    }
	
    public enum Type
    {
        Sand,
        Frost,
        Flame,
        Junk,
        All
    }

    public virtual void Init()
    {
        _body = GetComponent<Rigidbody2D>();
        _cachedTransfrom = transform;
        _collider2d = GetComponent<Collider2D>();
    }
	
    /// <summary>
    /// Clears only gotHit; gotTouched stays on its own timer.
    /// </summary>
    public virtual void reset()
    {
        gotHit = false;
    }
	
    public virtual bool IsReadyToReset()
    {
        // Ready once off camera; reads cachedTransform, so Init must have run.
        return !CameraMovement.Instance.IsVisible(cachedTransform.localPosition, cachedTransform.localScale.x);
    }

    public virtual void Spawn()
    {
    }

    void SetGotTouched()
    {
        gotTouched = false;
    }

    void SetGotHit()
    {
        gotHit = false;
    }
}
