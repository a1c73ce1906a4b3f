/*
 * Holds a particle system field, and its OnEnable hook does no work.
 */
using UnityEngine;

public class BloodEmitter : MonoBehaviour
{
    ParticleSystem partSystem;

    void OnEnable()
    {
        
    }
}
