/*
 * Pulls every listed asteroid toward every listed planet once per physics step, adding one force
 * per pair so pulls from several planets add up.
 */
using UnityEngine;

public class PlanetManager : MonoBehaviour
{
    [SerializeField]
    private CircleCollider2D[] planets;
    [SerializeField]
    private Rigidbody2D[] asteroids;
    [SerializeField]
    private float gravity = 1f;

    private void FixedUpdate()
    {
        int asteroidIndex;
        for (asteroidIndex = 0; asteroidIndex < this.asteroids.Length; asteroidIndex++)
        {
            Vector3 position = this.asteroids[asteroidIndex].transform.position;
            int planetIndex = 0;
            while (planetIndex < this.planets.Length)
            {
                Vector3 planetPosition = this.planets[planetIndex].transform.position;
                Vector3 force = new Vector3();
                force += position;
                force -= planetPosition;
                float distance = force.magnitude;
                // Inverse square: gravity 1 at distance 2 gives strength 0.25.
                float strength = this.gravity / Mathf.Pow(distance, 2f);
                // Dividing by the distance makes the vector unit length, and the minus sign turns
                // it to point toward the planet.
                force *= -1f / distance;
                force *= strength;
                this.asteroids[asteroidIndex].AddForce(force);
                planetIndex++;
            }
        }
    }
}
