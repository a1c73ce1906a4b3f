using UnityEngine;

public class Shield : Booster
{
    [SerializeField] private float force;

    [SerializeField] private float forceMultipiller = 0.25f;

    private PointEffector2D effector;

    public override void Init()
    {
        base.Init();
        effector = GetComponent<PointEffector2D>();
    }

    public override void Activate(Transform parent, int level, CoroutineAction onDisable, float flickerTimer = 3)
    {
        base.Activate(parent, level, onDisable, flickerTimer);
        level = Mathf.Clamp(level, 1, Skill.MAX_LEVEL);
        // Magnitude scales linearly with the clamped level: force 10 at level 2 with multiplier
        // 0.25 gives 5. base.Activate still receives the unclamped level.
        effector.forceMagnitude = force * (level * forceMultipiller);
        Game.Player.immortal = true;
        Game.Player.controller.shieldEnabled = true;
        Game.SoundManager.Play(Game.SoundManager.orbSound);
        Game.Player.Face.SetState(Face.FaceState.Happy, duration, false);
    }
}
