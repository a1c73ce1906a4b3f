/*
 * Obstacle that respawns itself whenever it is reset.
 */
using UnityEngine;

public class Asteroid : Obstacle
{
    public override void reset()
    {
        base.reset();

        Spawn();
    }
}
