using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class DynamicBody : MonoBehaviour,ILocalPositionSaver
{
    [Space(10)]
    [Header("Physics Animation")]
    [SerializeField] private Transform _avatarBody = null;
    [SerializeField] private float animateForce = 0;
    [SerializeField] private float inertia = 1;

    [Space(10)]
    [Header("Fracture Settings")]
    [SerializeField] private float _density = 10;
    [SerializeField] private bool _canBeFractured = false;
    [SerializeField] private float _minSizeToBeFractured;

    public Transform avatar;

    /// <summary>
    /// Rigibody2D component
    /// </summary>
    private Rigidbody2D _body;
    private Transform parent;
    public Rigidbody2D body { get { return _body; } }

    private List<DynamicObject> _children;
    public List<DynamicObject> children {
        get {
            return _children;
        }
    }
    protected List<HingeJoint2D> _hinges;
    public List<HingeJoint2D> hinges {
        get {
            return _hinges;
        }
    }
    protected List<HingeJoint2D> _anchoredBodies;
    public List<HingeJoint2D> anchoredBodies {
        get {
            return _anchoredBodies;
        }
    }

    /// <summary>
    /// The density is used to calculate the mass based off the collider area.
    /// </summary>
    public float density {
        get {
            return _density;
        }
        set {
            _density = value;
        }
    }
    public bool canBeFractured {
        get {
            return _canBeFractured;
        }
        set { _canBeFractured = value; }
    }
    public float minSizeToBeFractured {
        get {
            return _minSizeToBeFractured;
        }
        set {
            _minSizeToBeFractured = value;
            // Negative sizes become 0. The serialized field itself is not clamped when set in the
            // inspector.
            _minSizeToBeFractured = Mathf.Clamp(_minSizeToBeFractured, 0, Mathf.Infinity);
        }
    }

    /// <summary>
    /// Creates a new Dynamic Body. Name can be null.
    /// 
    /// This also adds a Rigibody2D component to the body.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static DynamicBody CreateBody(string name)
    {
        GameObject obj = new GameObject(name);

        // RequireComponent makes AddComponent also add a Rigidbody2D, so Init already finds a body
        // here.
        var dynamicBody = obj.AddComponentIfNull<DynamicBody>();
        dynamicBody.Init();

        obj.AddComponent<Rigidbody2D>();

        return dynamicBody;
    }
    protected Quaternion initialQuaternion;
    protected JointAngleLimits2D initialLimits;
    public Transform avatarBody
    {
        get => _avatarBody;
        set => _avatarBody = value;
    }
    public virtual void Load()
    {
        // Stores the world rotation, not the local one.
        initialQuaternion = transform.rotation;
        if (Application.isPlaying)
        {
            if (Mathf.Abs(transform.localEulerAngles.z) > 1)
            {

            }
        }
    }
    protected bool initialized;
    /// <summary>
    /// Initializes things.
    /// </summary>
    public virtual void Init()
    {
        initialized = true;

        parent = transform.parent;
        _body = GetComponent<Rigidbody2D>();
        SaveLocalPosition();

        // Hinges are re-read from the components on each Init, so joints added later need Init or
        // Connect to be tracked.
        _hinges = new List<HingeJoint2D>(transform.GetComponents<HingeJoint2D>());
        // Anchors registered by other bodies before Init are kept. Children are rebuilt each time,
        // and only direct children with a DynamicObject are counted.
        if (_anchoredBodies == null)
            _anchoredBodies = new List<HingeJoint2D>(5);
        if (_children != null)
        {
            _children.Clear();
        }
        else
        {
            _children = new List<DynamicObject>(transform.childCount);
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            var childObject = transform.GetChild(i).GetComponent<DynamicObject>();
            if (childObject != null)
            {
                _children.Add(childObject);
            }
        }
    }
    public virtual void SetPivot(Vector3 pivot)
    {
        SetColliderPivot(pivot);
    }
    public virtual void SetColliderPivot(Vector3 pivot)
    {

    }

    public virtual void Flip()
    {

        foreach (HingeJoint2D hinge in hinges)
        {
            hinge.Flip();
        }

        // Only direct DynamicObject children found in Init are flipped, not deeper descendants.
        foreach (DynamicObject dynObj in _children)
        {
            dynObj.Flip();
        }
    }

    /// <summary>
    /// Gets the center of the dynamic body.
    /// </summary>
    /// <returns></returns>
    public virtual Vector3 GetCenter()
    {
        return Vector3.zero;
    }

    public virtual Vector3 GetClosestPoint(Vector3 point)
    {
        return point;
    }

    public virtual void DisableHinges()
    {
        foreach (HingeJoint2D hinge in hinges)
            hinge.enabled = false;
        // reset later reattaches the body to the parent captured in Init.
        transform.SetParent(null);
    }

    public virtual void reset()
    {
        transform.SetParent(parent);
        // The body is toggled to kinematic and back before the saved local pose is written back.
        body.isKinematic = true;
        body.isKinematic = false;
        RestoreLocalPosition();

        foreach (HingeJoint2D hinge in hinges)
        {
            // Disabling and re-enabling each hinge after the pose change.
            hinge.enabled = false;
            hinge.enabled = true;
        }
    }

    public virtual void SendAnchors()
    {
        if (_anchoredBodies == null)
        {
            _anchoredBodies = new List<HingeJoint2D>(5);
        }

        foreach (HingeJoint2D hinge in _hinges)
        {
            // Only enabled hinges whose connected body has a DynamicBody are registered.
            if (hinge.connectedBody != null && hinge.enabled && hinge.connectedBody.GetComponent<DynamicBody>() != null)
            {
                hinge.connectedBody.GetComponent<DynamicBody>().Anchor(hinge);
            }
        }
    }

    public virtual void JoinHingeAnchors()
    {
        foreach (HingeJoint2D hinge in _hinges)
        {
            hinge.JoinAnchors();
        }
    }



    /// <summary>
    /// This is overriden in classes that inherit form Dynamic Body.
    /// </summary>
    /// <returns>The polygon.</returns>
    public virtual Polygon2 GetPolygon()
    {
        return new Polygon2(GetColliderPoints(Space.Self), transform);
    }

    public virtual void Animate()
    {

        // Without an avatar the body gets no torque and its inertia is left unchanged. With one,
        // inertia is overwritten on every call.
        if (avatarBody)
        {
            body.AddTorqueTowards(avatarBody.eulerAngles.z, animateForce);
            body.inertia = inertia;
        }
    }
    public virtual void ResetHinges()
    {
        for (int i = 0; i < _hinges.Count; i++)
        {
            // Only the limits of the last hinge remain in initialLimits.
            initialLimits = _hinges[i].limits;
            // The list entry is replaced with what Reset returns, so later code uses that joint.
            _hinges[i] = _hinges[i].Reset();
        }
    }

    /// <summary>
    /// If a hinge is not inside
    /// then remove it and remove anchoring for
    /// the attached body.
    /// </summary>
    public virtual void CheckHinges()
    {
        for (int i = 0; i < hinges.Count; i++)
        {
            // The base IsInside always returns false, so on a plain DynamicBody every hinge fails
            // this test.
            if (!IsInside(transform.TransformPoint(hinges[i].anchor)))
            {
                HingeJoint2D hinge = hinges[i];
                // One hinge outside the shape is enough to detach the whole body from its parent.
                transform.SetParent(null);
                hinge.enabled = false;
                DynamicBody connected = hinge.connectedBody != null ? hinge.connectedBody.GetComponent<DynamicBody>() : null;
                if (connected != null && connected.anchoredBodies != null)
                    connected.anchoredBodies.Remove(hinge);
            }
        }

        // Removal waits until after the loop so the indices stay valid. Any disabled hinge is
        // dropped, including ones disabled before this call.
        hinges.RemoveAll(h => h.enabled == false);
    }

    public virtual void OnCollisionEnter2D(Collision2D collision)
    {
    }

    public virtual void SwapAnchors(DynamicBody target)
    {
        foreach (HingeJoint2D hinge in anchoredBodies)
        {
            // connectedAnchor is in this body's local space, so it is moved to world space before
            // the inside test.
            if (!IsInside(transform.TransformPoint(hinge.connectedAnchor)))
            {
                hinge.connectedBody = target.body;
                target.Anchor(hinge);
            }
        }

        // Drops destroyed hinges, disabled hinges, and the hinges just handed to target, since
        // their connectedBody is no longer this body.
        anchoredBodies.RemoveAll(h => h == null || !h.enabled || h.connectedBody != body);
    }
    public Vector3 savedLocalEuler { get; set; }
    /// <summary>
    /// The saved fields are shared by both Save methods. SavePosition overwrites them with world
    /// values, so each Restore must follow the matching Save.
    /// </summary>
    public Vector3 savedLocalPosition { get; set; }
    public virtual void SaveLocalPosition()
    {
        savedLocalEuler = transform.localEulerAngles;
        savedLocalPosition = transform.localPosition;
    }
    public virtual void RestoreLocalPosition()
    {
        transform.localEulerAngles = savedLocalEuler;
        transform.localPosition = savedLocalPosition;
    }
    public virtual void SavePosition()
    {
        savedLocalEuler = transform.eulerAngles;
        savedLocalPosition = transform.position;
    }
    public virtual void RestorePosition()
    {
        transform.eulerAngles = savedLocalEuler;
        transform.position = savedLocalPosition;
    }

    /// <summary>
    /// This connects two Dynamic Bodies. It will create a hinge connecting the two.
    /// </summary>
    /// <param name="body"></param>
    /// <param name="point"></param>
    public virtual void Connect(DynamicBody body, Vector2 point, bool lockLimits = false)
    {
        // Both anchors come from the same world point, each in its own body's local space, so the
        // joint starts with both ends at the same place.
        Vector3 anchor = transform.InverseTransformPoint(point);
        Vector3 connectAnchor = body.transform.InverseTransformPoint(point);
        HingeJoint2D j = transform.gameObject.AddComponent<HingeJoint2D>();
        j.anchor = anchor;
        j.connectedBody = body.body;
        j.connectedAnchor = connectAnchor;
        if (lockLimits)
        {
            j.SetLimits(0, 0, true);
        }
        _hinges.Add(j);

        // The other body records this hinge, then this body becomes its child.
        body.Anchor(j);

        transform.SetParent(body.transform);
    }
    public virtual void Anchor(HingeJoint2D hinge)
    {
        if (_anchoredBodies == null)
            _anchoredBodies = new List<HingeJoint2D>(5);
        // Duplicate registrations are ignored. The list is created lazily because Anchor can run
        // before Init.
        if (!_anchoredBodies.Contains(hinge))
            _anchoredBodies.Add(hinge);
    }
    public virtual bool Slice(List<Vector2> slicePath)
    {
        return false;
    }
    public virtual bool Slice(Vector3 a, Vector3 b)
    {
        return false;
    }
    public virtual bool Fracture(Collision2D collision, out DynamicBody piece)
    {
        piece = null;
        return false;
    }
    /// <summary>
    /// Attempts to fracture the body. Returns false if the body was not fractured.
    /// </summary>
    /// <param name="piece"></param>
    /// <returns></returns>
    public virtual bool Fracture(out DynamicBody piece)
    {
        piece = null;
        return false;
    }
    public virtual bool Fracture()
    {
        return false;
    }

    /// <summary>
    /// Fractures the body through its center along x or y. The cut out part is returned in piece.
    /// </summary>
    /// <param name="xOnly"></param>
    /// <param name="piece"></param>
    /// <returns></returns>
    public virtual bool Fracture(bool xOnly, out DynamicBody piece)
    {
        piece = null;
        return false;
    }
    /// <summary>
    /// Fractures the body at point with normal direction. This splits the body in two. The sliver will be the cut out piece.
    /// 
    /// This returns true if it was able to cut the body, otherwise false.
    /// </summary>
    /// <param name="point"></param>
    /// <param name="normal"></param>
    /// <returns></returns>
    public virtual bool Fracture(Vector2 point, Vector2 normal, out DynamicBody piece)
    {
        piece = null;
        return false;
    }
    public virtual bool Fracture(Vector2 point, out DynamicBody piece)
    {
        piece = null;
        return false;
    }

    /// <summary>
    /// Checks if speed and other parameters are correct to fracture the object
    /// </summary>
    /// <returns></returns>
    public virtual bool IsReadyToFracture(Collision2D collision)
    {
        return false;
    }

    public virtual bool IsInside(Vector3 point)
    {
        return false;
    }

    /// <summary>
    /// Returns the points as defined by the collider attached to this body.
    /// </summary>
    /// <param name="space"></param>
    /// <returns></returns>
    public virtual Vector2[] GetColliderPoints(Space space = Space.Self)
    {
        return new Vector2[] { };
    }

    public virtual float GetSize()
    {
        return 0;
    }
}

/// <summary>
/// Represents a dynamic box.
/// </summary>
public class DynamicBox : DynamicBody
{

    private BoxCollider2D _box;
    public BoxCollider2D boxCollider
    {
        get
        {
            return _box;
        }
        set
        {
            _box = value;
        }
    }

    public override void Init()
    {
        // A second Init is a no-op here, while the base Init has no such guard. base.Init sets
        // initialized.
        if (initialized)
            return;
        _box = transform.GetComponent<BoxCollider2D>();
        base.Init();
    }

    public override void Load()
    {
        base.Load();
    }

    public override bool IsInside(Vector3 point)
    {
        Vector2[] pts = GetColliderPoints(Space.World);
        return ColliderEditor.IsInside(point, pts);
    }
    public override Vector3 GetClosestPoint(Vector3 point)
    {
        Polygon2 poly = new Polygon2(GetColliderPoints(Space.Self), transform);
        return poly.GetClosestPoint(point, Space.World);
    }
    public override bool Slice(Vector3 a, Vector3 b)
    {
        RaycastHit2D[] hits = Physics2D.RaycastAll(a, b - a, Vector2.Distance(a, b));

        foreach (RaycastHit2D hit in hits)
        {
            // Any hit on this object fractures through the center. Where the segment crosses the
            // box plays no part, and the piece is discarded.
            if (hit.collider.gameObject == transform.gameObject)
            {
                return Fracture(false, out _);
            }
        }

        return false;
    }

    public override float GetSize()
    {
        // The corners are in local space, so the transform's scale does not enter the size.
        Vector2[] pts = GetColliderPoints(Space.Self);
        return ColliderEditor.PolygonSquare(pts);
    }
    /// <summary>
    /// Checks if speed and other parameters are correct to fracture the object
    /// </summary>
    /// <returns></returns>
    public override bool IsReadyToFracture(Collision2D collision)
    {
        // The comparison is strict, so a relative speed of exactly 15 is not enough.
        if (collision.relativeVelocity.magnitude > 15)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Fractures the body at point with normal direction. This splits the body in two. The sliver will be the cut out piece.
    /// 
    /// This returns true if it was able to cut the body, otherwise false.
    /// </summary>
    /// <param name="point"></param>
    /// <param name="normal"></param>
    /// <returns></returns>
    public override bool Fracture(Vector2 hitPoint, Vector2 normal, out DynamicBody piece)
    {
        BoxCollider2D thisCollider = boxCollider;
        // Cache the current box properties for the split algorithm
        var size = thisCollider.size;
        var off = thisCollider.offset;


        // Get the normal in body coordinates
        var localDirection = transform.InverseTransformDirection(normal).normalized;
        
        // Determine which dimension to split
        bool splitx;
        // splitx is true when the local normal leans toward local y. For example, a local normal
        // of (0.2, 0.9) gives splitx true, and (0.9, 0.2) gives false.
        if (Mathf.Abs(localDirection.x) < Mathf.Abs(localDirection.y)) 
        {
            splitx = true;
        }
        else
        {
            splitx = false;
        }
        
        bool disableHitPoint = false;
        if (disableHitPoint)
            hitPoint = thisCollider.bounds.center;
        
        // Do the actual split in the width or height (presently)
        if (thisCollider.Slice(hitPoint, ref size, ref off, splitx, 0.01f))
        {
            BoxCollider2D newCollider;

            DynamicBox piece_;
            piece_ = CreateBox(name + "(clone)");
            // The piece gets the same position and rotation, so local anchor coordinates keep
            // their meaning. SwapAnchors changes connectedBody but leaves connectedAnchor as it
            // is.
            piece_.transform.position = transform.position;
            piece_.transform.rotation = transform.rotation;
            newCollider = piece_.boxCollider;
            newCollider.sharedMaterial = boxCollider.sharedMaterial;
            newCollider.size = size;
            newCollider.offset = off;
            
            // The piece inherits this body's motion, so the two halves keep moving together right
            // after the split.
            piece_.body.velocity = this.body.velocity;
            piece_.body.angularVelocity = this.body.angularVelocity;
            ///Copy anchor points of the body to the sliver. 
            ///This way at least one should remain if any farther fracturing occurs.
            piece_._anchoredBodies = new List<HingeJoint2D>(this.anchoredBodies);
            // Order matters here. The piece first takes a copy of this body's anchored hinges.
            // Each SwapAnchors then keeps only the hinges whose connected anchor lies inside its
            // own shape and hands the rest to the other body. A hinge outside both shapes ends up
            // back on this body.
            CheckHinges();
            SwapAnchors(piece_);
            piece_.SwapAnchors(this);
            piece_.CheckHinges();

            // Each body re-registers its own enabled hinges with the bodies they connect to, after
            // the swaps have rebuilt the anchored lists.
            SendAnchors();
            piece_.SendAnchors();

            

            piece = piece_;
            return true;
        }

        piece = null;
        return false;
    }

    public override bool Fracture(Collision2D collision, out DynamicBody slice)
    {
        // This needs at least one contact point, because contacts[0] throws on an empty array.
        return Fracture(collision.contacts[0].point, collision.contacts[0].normal, out slice);
    }

    public override bool Fracture()
    {
        Vector2 point = transform.TransformPoint(boxCollider.offset);
        return Fracture(point, out _);
    }

    public override bool Fracture(bool xOnly, out DynamicBody piece)
    {
        // With xOnly, the normal is local left, so splitx is false. Otherwise it is local up, so
        // splitx is true. The cut always goes through the collider center.
        Vector3 dir = xOnly ? transform.TransformDirection(Vector2.left) : transform.TransformDirection(Vector2.up);

        var point = transform.TransformPoint(boxCollider.offset);
        return Fracture(point, dir, out piece);
    }
    /// <summary>
    /// A point outside the box returns false with no piece. The normal is chosen from the box
    /// shape: a size of (4, 1) uses the up direction, which gives splitx true.
    /// </summary>
    public override bool Fracture(Vector2 hitPoint, out DynamicBody piece)
    {
        if (IsInside(hitPoint))
        {
            Vector3 dir = transform.TransformDirection(Vector2.left);
            if (boxCollider.size.x > boxCollider.size.y)
                dir = transform.TransformDirection(Vector2.up);
            return Fracture(hitPoint, dir, out piece);
        }

        piece = null;
        return false;
    }
    public override void SetPivot(Vector3 pivot)
    {
        Vector3 local = transform.InverseTransformPoint(pivot);
        Vector2 o = boxCollider.offset;

        // The offset becomes relative to pivot. For example, a pivot at local (1, 0) turns an
        // offset of (0, 0) into (-1, 0). Only the offset moves, so the collider keeps its world
        // place only if the transform is then moved to pivot.
        o.x -= local.x;
        o.y -= local.y;

        boxCollider.offset = o;

        base.SetPivot(pivot);
    }





    public override Vector3 GetCenter()
    {
        return transform.TransformPoint(boxCollider.offset);
    }



    public override void Flip()
    {
        // Hinges and children are flipped first, then this body's own collider offset.
        base.Flip();
        boxCollider.offset = boxCollider.offset.Flip();
    }
    public override Vector2[] GetColliderPoints(Space space = Space.Self)
    {
        // Corners go counter-clockwise from (+x, +y). For size (2, 1) and offset (0, 0) they are
        // (1, 0.5), (-1, 0.5), (-1, -0.5), (1, -0.5). World points include the transform's
        // rotation and scale.
        Vector2[] points = new Vector2[4];
        float halfX = boxCollider.size.x / 2;
        float halfY = boxCollider.size.y / 2;

        Vector2 off = boxCollider.offset;

        points[0] = space == Space.Self ? new Vector2(off.x + halfX, off.y + halfY) : (Vector2)transform.TransformPoint(new Vector2(off.x + halfX, off.y + halfY));
        points[1] = space == Space.Self ? new Vector2(off.x - halfX, off.y + halfY) : (Vector2)transform.TransformPoint(new Vector2(off.x - halfX, off.y + halfY));
        points[2] = space == Space.Self ? new Vector2(off.x - halfX, off.y - halfY) : (Vector2)transform.TransformPoint(new Vector2(off.x - halfX, off.y - halfY));
        points[3] = space == Space.Self ? new Vector2(off.x + halfX, off.y - halfY) : (Vector2)transform.TransformPoint(new Vector2(off.x + halfX, off.y - halfY));


        return points;
    }

    public static DynamicBox CreateBox(string name)
    {
        GameObject obj = new GameObject(name);
        // The BoxCollider2D is added before DynamicBox so that Init finds it. The RequireComponent
        // on the base class also adds the Rigidbody2D.
        obj.AddComponent<BoxCollider2D>();
        var dynBody = obj.AddComponent<DynamicBox>();
        dynBody.Init();
        return dynBody;
    }
}
