/*
 * Obstacle that records its starting parent and pose when it wakes and puts itself back on reset
 * or Spawn.
 */
using UnityEngine;

public class BreakableObstacle : Obstacle
{
    public AudioClip breakSound;

    public HingeJoint2D hinge;

    PositionData posData;

    bool broken;

    void Awake()
    {
        Init();
    }

    public override void Init()
    {
        base.Init();

        hinge = GetComponent<HingeJoint2D>();
        posData = new PositionData(transform);
    }

    public override void reset()
    {
        RestorePos();
    }

    void RestorePos()
    {
        Debug.Log(string.Format("{0}", "RestorePos"));

        // The body is kinematic while it is reparented and moved, then dynamic again.
        body.isKinematic = true;

        transform.SetParent(posData.parent);
        posData.Restore(transform);

        body.isKinematic = false;

        broken = false;
        hinge.enabled = true;
    }

    public override void Spawn()
    {
        RestorePos();

        // The pose is restored before base Spawn runs.
        base.Spawn();
    }
}
