/*
 * An obstacle whose reset disables its cached hinge joint and reactivates its game object.
 */
using UnityEngine;

public class SpikedObstacle : Obstacle
{
    HingeJoint2D hinge;
    bool spiked = false;

    public override void Init()
    {
        base.Init();
        hinge = GetComponent<HingeJoint2D>();
    }
    public override void reset()
    {
        hinge.enabled = false;
        gameObject.SetActive(true);
    }
}
