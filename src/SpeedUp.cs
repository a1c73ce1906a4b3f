/*
 * A booster that speeds up the player and swaps trails. Init caches and hides its own trail.
 * Activate raises the booster level, starts the controller's timed speed-up and records the jet
 * trail width. OnAppearing fades its own trail in and the jet trail out; Disappearing reverses
 * both.
 */
using UnityEngine;

public class SpeedUp : Booster
{
    TrailRenderer trail;
    float defaultTrailWidth;
    float jetTrailWidth;
    [SerializeField]
    float speedMultipiller = 1.5f;

    [SerializeField]
    float minSpeed = 30;
    public override void Init()
    {
        base.Init();
        trail = GetComponent<TrailRenderer>();
        defaultTrailWidth = trail.startWidth;
        trail.startWidth = 0;
    }

    public override void Activate(Transform parent, int level, CoroutineAction onDisable, float flickerTimer = 3)
    {
        // Integer division: a passive speed level of 3 adds 1 to the base level.
        base.Activate(parent, level + Game.Player.passiveSpeedLevel / 2, onDisable, flickerTimer);
        // Uses the unraised level: level 2 gives 30 + 2 × 1.5 = 33.
        Game.Player.controller.SpeedUp(duration, minSpeed + level * speedMultipiller, delegate {  });

        jetTrailWidth = Game.Player.controller.trail.startWidth;
        Game.Player.Face.SetState(Face.FaceState.VeryHappy, duration);
    }

    public override void OnAppearing()
    {
        // Each call moves the width by up to fixedDeltaTime × 2 toward its target.
        trail.startWidth = Mathf.MoveTowards(trail.startWidth, defaultTrailWidth, Time.fixedDeltaTime * 2);
        var jetTrail = Game.Player.controller.trail;
        jetTrail.startWidth = Mathf.MoveTowards(jetTrail.startWidth, 0, Time.fixedDeltaTime * 2);
        base.OnAppearing();
    }
    public override void Disappearing()
    {
        // A timer of 0 gives the full default width and 1 gives zero.
        trail.startWidth = Mathf.Lerp(defaultTrailWidth, 0, timer);
        var jetTrail = Game.Player.controller.trail;
        jetTrail.startWidth = Mathf.MoveTowards(jetTrail.startWidth, jetTrailWidth, Time.fixedDeltaTime * 2);
        base.Disappearing();
    }
}
