/*
 * Gives the ball's relative joint a random maximum force between 2 and 15 at start, and emits
 * particles on each collision in proportion to the impact speed.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    RelativeJoint2D joint;
    ParticleSystem particle;

    // Use this for initialization
    void Start()
    {
        joint = GetComponent<RelativeJoint2D>();
        joint.maxForce = Random.Range(2f, 15f);

        particle = GetComponent<ParticleSystem>();
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        float relativeSpeed = collision.relativeVelocity.magnitude;

        // The cast truncates, so a relative speed of 7.8 emits 7 particles and any speed below 1
        // emits none.
        particle.Emit((int)relativeSpeed);
    }
}
