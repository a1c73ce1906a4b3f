/*
 * Keeps a serialized view type and a list of body components gathered from this object and its
 * children.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicRagdoll : DynamicObject
{
    public enum RagdollType { Perspective, Side, Front }

    private List<DynamicBody> _bodyParts;

    [SerializeField] private RagdollType _type;

    public RagdollType type
    {
        get { return _type; }
        set { _type = value; }
    }

    public List<DynamicBody> bodyParts
    {
        get { return _bodyParts; }
    }

    public override void Initilize()
    {
        // Filled before the base call, so the list is ready while base setup runs; each call
        // replaces the whole list.
        _bodyParts = new List<DynamicBody>(GetComponentsInChildren<DynamicBody>());
        base.Initilize();
    }
}
