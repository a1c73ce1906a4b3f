/*
 * Routes a ParticleType to one of nine inspector-assigned effect slots and moves that effect to
 * the requested point before emitting or playing it. The three-argument Emit covers all nine
 * types, while Play and the four-argument Emit cover seven; for Gem and GemBurst they match no
 * case and do nothing. Each ParticelEffect keeps the z of its own effect, so only x and y of the
 * requested position are used.
 */
using System;
using UnityEngine;

public class ParticleManager : MonoBehaviour, IInitializable
{
    public ParticleManager.ParticelEffect sandBurst;
    public ParticleManager.ParticelEffect sandSpark;
    public ParticleManager.ParticelEffect metalBurst;
    public ParticleManager.ParticelEffect gem;
    public ParticleManager.ParticelEffect gemBurst;
    public ParticleManager.ParticelEffect frostBurst;
    public ParticleManager.ParticelEffect frostSpark;
    public ParticleManager.ParticelEffect metalSpark;
    public ParticleManager.ParticelEffect flameBurst;

    /// <summary>
    /// Gem ignores emissionRate and emits its slot's defaultEmissionCount.
    /// </summary>
    public void Emit(ParticleType type, int emissionRate, Vector3 pos)
    {
        switch (type)
        {
            case ParticleType.SandBurst:
                this.sandBurst.Emit(emissionRate, pos);
                return;

            case ParticleType.MetalBurst:
                this.metalBurst.Emit(emissionRate, pos);
                return;

            case ParticleType.Gem:
                this.gem.Emit(pos);
                return;

            case ParticleType.GemBurst:
                this.gemBurst.Emit(emissionRate, pos);
                return;

            case ParticleType.FrostBurst:
                this.frostBurst.Emit(emissionRate, pos);
                return;

            case ParticleType.FlameBurst:
                this.flameBurst.Emit(emissionRate, pos);
                return;

            case ParticleType.MetalSparks:
                this.metalSpark.Emit(emissionRate, pos);
                return;

            case ParticleType.SandSparks:
                this.sandSpark.Emit(emissionRate, pos);
                return;

            case ParticleType.FrostSparks:
                this.frostSpark.Emit(emissionRate, pos);
                return;
        }
    }

    /// <summary>
    /// normal is widened to a Vector3 with z 0 and sets the burst direction in ParticelEffect.Play.
    /// </summary>
    public void Play(ParticleType type, Vector3 pos, Vector2 normal)
    {
        switch (type)
        {
            case ParticleType.SandBurst:
                this.sandBurst.Play(pos, normal);
                return;

            case ParticleType.MetalBurst:
                this.metalBurst.Play(pos, normal);
                return;

            case ParticleType.FrostBurst:
                this.frostBurst.Play(pos, normal);
                return;

            case ParticleType.FlameBurst:
                this.flameBurst.Play(pos, normal);
                return;

            case ParticleType.MetalSparks:
                this.metalSpark.Play(pos, normal);
                return;

            case ParticleType.SandSparks:
                this.sandSpark.Play(pos, normal);
                return;

            case ParticleType.FrostSparks:
                this.frostSpark.Play(pos, normal);
                return;
        }
    }

    /// <summary>
    /// angle is a z rotation in degrees, and it stays on the effect for later calls that do not set
    /// one.
    /// </summary>
    public void Emit(ParticleType type, int count, Vector3 pos, float angle)
    {
        switch (type)
        {
            case ParticleType.SandBurst:
                this.sandBurst.Emit(count, pos, angle);
                return;

            case ParticleType.MetalBurst:
                this.metalBurst.Emit(count, pos, angle);
                return;

            case ParticleType.FrostBurst:
                this.frostBurst.Emit(count, pos, angle);
                return;

            case ParticleType.FlameBurst:
                this.flameBurst.Emit(count, pos, angle);
                return;

            case ParticleType.MetalSparks:
                this.metalSpark.Emit(count, pos, angle);
                return;

            case ParticleType.SandSparks:
                this.sandSpark.Emit(count, pos, angle);
                return;

            case ParticleType.FrostSparks:
                this.frostSpark.Emit(count, pos, angle);
                return;
        }
    }

    /// <summary>
    /// Empty; all state comes from the serialized slots.
    /// </summary>
    public void Init()
    {
    }

    /// <summary>
    /// One slot wrapping an Effect; every call is skipped while no effect is assigned.
    /// </summary>
    [Serializable]
    public class ParticelEffect
    {
        [SerializeField]
        private Effect effect;
        [SerializeField]
        private int defaultEmissionCount = 5;

        /// <summary>
        /// count is cut to an int toward zero, so 5.9 emits 5.
        /// </summary>
        public void Emit(float count, Vector3 position)
        {
            if (this.effect != null)
            {
                position.z = this.effect.cachedTransform.localPosition.z;
                this.effect.cachedTransform.localPosition = position;
                this.effect.particles.Emit((int) count);
            }
        }

        public void Emit(float count, Vector3 position, float angle)
        {
            if (this.effect != null)
            {
                position.z = this.effect.cachedTransform.localPosition.z;
                this.effect.cachedTransform.localPosition = position;
                // Sets the world rotation around z, while the position above is local.
                this.effect.cachedTransform.eulerAngles = new Vector3(0f, 0f, angle);
                this.effect.particles.Emit((int) count);
            }
        }

        public void Play(Vector3 position, Vector3 normal)
        {
            if (this.effect != null)
            {
                position.z = this.effect.cachedTransform.localPosition.z;
                this.effect.cachedTransform.localPosition = position;
                // Turns the effect to the angle InterfaceData.EulerToTarget gives from the point
                // toward the point plus the normal, less 45 degrees, then plays it.
                this.effect.cachedTransform.eulerAngles = new Vector3(0f, 0f, InterfaceData.EulerToTarget(position, position + normal, false) - 45f);
                this.effect.particles.Play(true);
            }
        }

        public void Emit(Vector3 position)
        {
            if (this.effect != null)
            {
                position.z = this.effect.cachedTransform.localPosition.z;
                this.effect.cachedTransform.localPosition = position;
                // Uses defaultEmissionCount, 5 unless changed in the inspector.
                this.effect.particles.Emit(this.defaultEmissionCount);
            }
        }

        /// <summary>
        /// True once an effect is assigned; callers can check it before emitting.
        /// </summary>
        public bool ready
        {
            get
            {
                return (this.effect != null);
            }
        }
    }

    public enum ParticleType
    {
        SandBurst = 0,
        MetalBurst = 1,
        Gem = 2,
        GemBurst = 3,
        FrostBurst = 4,
        FlameBurst = 5,
        SandSparks = 6,
        MetalSparks = 7,
        FrostSparks = 8
    }
}
