/*
 * Forwards Unity's particle collision callback to subscribers of an argument-free event, ignoring
 * the colliding object.
 */
using UnityEngine;

public class ParticleCollider : MonoBehaviour
{
    public event CoroutineAction onParticleCollision;

    private void OnParticleCollision(GameObject other)
    {
        if (this.onParticleCollision != null)
        {
            this.onParticleCollision();
        }
    }
}
