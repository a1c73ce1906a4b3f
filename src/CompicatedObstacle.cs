/*
 * Groups its child obstacles into one obstacle that spawns above the player when it and every
 * child report ready and the player's speed-up is off, and otherwise retries after a random delay.
 * Init gathers and initialises the children, and reset resets them and restarts the spawn timer,
 * so Spawn calls keep chaining through Invoke until StopSpawning cancels them.
 */
using UnityEngine;
using System.Collections.Generic;

public class CompicatedObstacle : Obstacle
{
    List<Obstacle> obstacles;

    public override void Init()
    {
        obstacles = new List<Obstacle>();
        GetComponentsInChildren(obstacles);
        // GetComponentsInChildren also returns this object's own Obstacle, so it is removed to
        // stop Init, IsReadyToReset and reset from recursing into themselves.
        obstacles.Remove(this);
        base.Init();
        // Set after base.Init so any value assigned there is overridden.
        unique = true;
        for (int i = 0; i < obstacles.Count; i++)
        {
            obstacles[i].Init();
        }
    }

    public override bool IsReadyToReset()
    {
        for (int i = 0; i < obstacles.Count; i++)
        {
            if (!obstacles[i].IsReadyToReset()) return false;
        }

        return base.IsReadyToReset();
    }

    public override void Spawn()
    {
        base.Spawn();

        float height = CameraMovement.camSize.y * 2f;
        Vector3 playerPos = Game.Player.position3;

        if (IsReadyToReset() && !Game.Player.controller.speedUpEnabled)
        {
            reset();
            // Places the group height units above the player, where height is twice
            // CameraMovement.camSize.y.
            transform.localPosition = playerPos + new Vector3(0, height);
        }
        else
        {
            // Not ready yet, so Spawn schedules itself again rather than waiting for a reset.
            Invoke("Spawn", Random.Range(minSpawnRate, maxSpawnRate));
        }
    }

    public void StartSpawning()
    {
        // Clears any pending Spawn first so only one timer is ever queued.
        CancelInvoke();
        Invoke("Spawn", Random.Range(minSpawnRate, maxSpawnRate));
    }

    public void StopSpawning()
    {
        CancelInvoke();
    }

    public override void reset()
    {
        for (int i = 0; i < obstacles.Count; i++)
        {
            obstacles[i].reset();
        }

        base.reset();
        StartSpawning();
    }
}
