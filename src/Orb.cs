/*
 * A collectible orb of a given OrbType whose renderer and collider are toggled through
 * change-guarded setters. Pick hides the orb and hands it to Game.OrbManager. Init must run first,
 * because isRendered and SetColliderActive use the cached renderer, collider and transform.
 */
using UnityEngine;

public class Orb: MonoBehaviour
{
    public OrbType type;
    private ParticleSystem effect;

    private Renderer rend;
    private Collider2D _collider2d;
    public int level;
    private bool _colliderIsActive;
    public Booster booster;

    public AudioClip pickUpSound;

    public bool isRendered
    {
        get{return rend.enabled;}
        set
        {
            // Writes to the renderer only when the value actually changes.
            if(value != rend.enabled)
            {
                rend.enabled = value;
            }
        }
    }

    public Collider2D collider2d
    {
        get{return _collider2d;}
    }

    public void SetColliderActive(bool active)
    {
        // Acts only on a change of state and also restores unit scale; the flag starts false, so a
        // first call with false does nothing.
        if(_colliderIsActive != active)
        {
            _colliderIsActive = active;
            cachedTransform.localScale = Vector3.one;
            _collider2d.enabled = active;
        }
    }
	
    private bool _isRendered;

    public Transform cachedTransform;

    public enum OrbType
    {
        Heart,
        Shield,
        SpeedUp,
        Armor,
        Magnet,
        Gem,
        Token
    }

    public void Init()
    {
        cachedTransform = transform;
        rend = GetComponent<Renderer>();
        isRendered = false;
        _collider2d = GetComponent<Collider2D>();
    }

    public void Pick()
    {
        isRendered = false;
        Game.OrbManager.PickUpOrb( this );
    }
}
