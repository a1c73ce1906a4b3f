/*
 * Obstacle whose spikes check whether a target lies within an angular arc, and whose reset
 * disables the hinge joints gathered in Init and reactivates the object.
 */
using System;
using UnityEngine;

public class ComplicatedSpikeObstacle : Obstacle
{
    [Serializable]
    public class Spike
    {
        public Transform spikeTransform;
        public float arcRadius;

        public bool IsFacingTarget(Vector3 target)
        {
            // Unsigned degrees between the target direction and the spike's local right, z
            // ignored; 30 against arcRadius 45 counts as facing.
            float a = Vector2.Angle(target - spikeTransform.position, spikeTransform.TransformDirection(Vector2.right));
            return Mathf.Abs(a) < arcRadius;
        }
    }

    HingeJoint2D[] hinges;
    int hingesConnected = 0;
    public Spike[] spikes;

    public override void Init()
    {
        base.Init();
        // Init must run before reset, which reads this array.
        hinges = GetComponents<HingeJoint2D>();
    }

    public override void reset()
    {
        hingesConnected = 0;

        for (int i = 0; i < hinges.Length; i++)
        {
            hinges[i].enabled = false;
        }

        gameObject.SetActive(true);
    }
}
