/*
 * Holds tunable gameplay values for asteroids, movement, camera, gyro, magnet, lifes and armor,
 * marked Serializable.
 */
using System;

[Serializable]
public class TempSettings
{
    public bool showFPS;

    public int asteroidCount = 50;
    public float asteroidSpawnSpace = 50f;
    public float asteroidDensity = 50f;

    public float maxSpeed = 30.0f;
    public float speedBooster = 2.0f;
    public float steeringSpeed = 20f;
    public float torque = 50f;

    //settings
    public float camera = 1.3f;
    public float cameraMax = 25;
    public float force = 312.0f;
    public float orbit = 1.55f;

    public float menuGyro = 0.2f;
    public float gameGyro = 0.2f;

    public float magnetRadius = 30f;
    public float magnetForce = 30f;

    public float lifes = 30f;
    public float armor = 30f;

    /// <summary>
    /// The constructor runs after the field initializers, so its values win: maxSpeed ends at 20,
    /// not 30, camera at 15, torque at 55, orbit at 1.45 and magnetRadius at 3.
    /// </summary>
    public TempSettings() { 
        camera = 15.0f;

        asteroidCount = 50;
        asteroidSpawnSpace = 50f;
        asteroidDensity = 50f;

        maxSpeed = 20.0f;
        steeringSpeed = 20f;
        torque = 55f;
        cameraMax = 25;
        force = 312.0f;
        orbit = 1.45f;

        magnetForce = 7f;
        magnetRadius = 3f;
    }
}
