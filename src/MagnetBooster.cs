/*
 * Booster that, once activated, turns on the orb manager's magnet flag and sets the player's face
 * to happy for its duration; Disable clears the flag.
 */
using UnityEngine;

public class MagnetBooster : Booster
{
    public override void Activate(Transform parent, int level, CoroutineAction onDisable, float flickerTimer = 3)
    {
        base.Activate(parent, level, onDisable, flickerTimer);
        Game.OrbManager.isMagnetActive = true;
        Game.Player.Face.SetState(Face.FaceState.Happy, duration);
    }

    public override void Disable()
    {
        base.Disable();
        Game.OrbManager.isMagnetActive = false;
    }
}
