/*
 * Wraps the ParticleSystem on its own GameObject. It caches that system, its transform and its
 * parent the first time it is enabled, or whenever Load is called. Sleep later deactivates the
 * object and puts it back under that parent.
 */
using UnityEngine;

public class Effect : MonoBehaviour
{
    //Cache
    private ParticleSystem _parts;
    Transform defParent;
    public Transform cachedTransform;
    public ParticleSystem particles { get { return _parts; } }
    ParticleCollisionEvent[] collisionEvents;
    bool loaded;
    static bool deb;
    [SerializeField] bool loadOnAwake;

    public void Load()
    {
        _parts = GetComponent<ParticleSystem>();
        cachedTransform = transform;
        // Stored so that Sleep can reattach the effect to the parent it had at load time.
        defParent = transform.parent;
        loaded = true;
    }

    private void OnEnable()
    {
        // Load runs only on the first enable, and later enables reuse the cached references.
        if (!loaded)
        {
            Load();
        }
    }

    private void OnDisable()
    {
        CancelInvoke();
    }

    void Sleep()
    {
        gameObject.SetActive(false);
        transform.SetParent(defParent);
    }
}
