/*
 * Base MonoBehaviour for scene objects that load on demand, can be flipped and re-pivoted, can
 * detach and reattach their children, and can save and restore their transform. It also runs in
 * edit mode: OnEnable calls Initilize only outside play mode, and Initilize only loads while
 * playing, so in play mode Initilize or Load must be called explicitly. pixelsPerUnit is stored
 * here for subclasses' unit conversions. SetPivot moves the transform to a new point while
 * shifting children, 2D colliders and joints by the opposite amount, so nothing moves in the
 * world.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DynamicObject : MonoBehaviour,ILocalPositionSaver {
	
	[SerializeField]
	private bool _loadOnAwake = true;

	private bool _loaded;

	[SerializeField]
	private bool _flipped;

	[Header ("Pool Settings")]
	[SerializeField]
    [Space]
	private bool _usePool;

	[SerializeField]
	private int _poolSize = 10;

	[SerializeField]
	private bool _useSharedPool;

	[Header ("Debug Settings")]
	[SerializeField]
    [Space]
    private bool _debug;


	[SerializeField]
	private Color _debugColor = Color.white;

	/// <summary>
	/// Filled by Initilize, DeparentAll and SetPivot; ParentBack reattaches whatever was recorded
	/// last.
	/// </summary>
	private Transform[] _rootChildren;

	
	public Transform[] rootChildren {
		get {
			return _rootChildren;
		}
	}

	protected bool dragging;
	[SerializeField]
	private float _pixelsPerUnit;

	protected Vector2 pressedMouse;

	public Vector3 mousePosition {
		get {
			return InterfaceData.GetMouse(0);
		}
	}


	public bool useSharedPool {
		get {
			return _useSharedPool;

		}
		set {
			_useSharedPool = value;
		}
	}


	public bool flipped {
		get {
			return _flipped;
		}
		// Flip toggles _flipped itself, so the assignment after it leaves the flag equal to value
		// either way.
		set {
			if (value != _flipped) {
				Flip ();
			}
			_flipped = value;
		}

	}

	public bool debug {
		get {
			return _debug;
		}
		set{ 
			_debug = value;
		}
	}


	public bool loaded {
		get {
			return _loaded;
		}
		set {
			_loaded = value;
		}
	}

    public virtual float pixelsPerUnit
    {
        get
        {
            return _pixelsPerUnit;
        }
        set
        {
            _pixelsPerUnit = value;
        }
    }

    public virtual bool loadOnAwake
    {
        get
        {
            return _loadOnAwake;
        }
        set
        {
            _loadOnAwake = value;
        }
    }

	public bool usePool {
		get {
			return _usePool;
		}
		set {
			_usePool = value;
		}
	}

	public int poolSize {
		get {
			// Clamped to 1..1000 on read, so a stored 0 is returned as 1.
			_poolSize = Mathf.Clamp (_poolSize, 1, 1000);
			return _poolSize;
		}
		set {
			_poolSize = Mathf.Clamp (_poolSize, 1, 1000);
			_poolSize = value;
		}
	}

	
	public Color debugColor {
		get {
			return _debugColor;
		}
		set {
			_debugColor = value;
		}
	}

	public Vector3 savedLocalEuler {
		get;
		set;
	}

	public Vector3 savedLocalPosition {
		get;
		set;
	}

	protected bool initialized;


	/// <summary>
	/// Clears loadOnAwake so a later Initilize will not load a second time.
	/// </summary>
	public virtual void Load()
	{
		loadOnAwake = false;
        loaded = true;
	}

	void OnEnable () {
		if (!initialized && !Application.isPlaying) {
			Initilize ();
		}
	}

	public virtual void ResetData()
	{

	}

	/// <summary>
	/// The initialized guard makes repeated calls no-ops. Root children are recorded only after
	/// Load, so children added during loading are included.
	/// </summary>
	public virtual void Initilize()
	{
		if (!initialized) {
			initialized = true;
			if (!loaded && loadOnAwake && Application.isPlaying) {
				Load ();
				loadOnAwake = false;
				_rootChildren = transform.GetChildren ();
			}
		}
	}

	public virtual void Disable()
	{
		
	}

	public virtual void DeparentAll()
	{
		_rootChildren = transform.GetChildren ();
		for (int i = 0; i < _rootChildren.Length; i++) {
			_rootChildren[i].transform.SetParent (null);
		}
	}

	public virtual void DeparentAll(Transform newParent)
	{
		_rootChildren = transform.GetChildren ();
		for (int i = 0; i < _rootChildren.Length; i++) {
			_rootChildren[i].transform.SetParent (newParent);
		}
	}

	public virtual void ParentBack()
	{
		for (int i = 0; i < _rootChildren.Length; i++) {
			_rootChildren[i].transform.SetParent (transform);
		}
	}

	public virtual void SetCopy()
	{
		loadOnAwake = false;
	}

	public virtual void Flip()
	{
		_flipped = !_flipped;
		transform.Flip ();
	}
    public virtual void SetPivot(Vector3 pivot)
	{
		// Example: a local pivot of (1, 0) moves each child's local x by -1 while the transform
		// moves +1, so on an unscaled, unrotated object nothing moves in the world.
		Vector2 localPivot = transform.InverseTransformPoint (pivot);
		_rootChildren = transform.GetChildren ();
		for (int i = 0; i < _rootChildren.Length; i++) {
			_rootChildren[i].transform.localPosition -= (Vector3)localPivot;
		}
		foreach (PolygonCollider2D collider in GetComponents<PolygonCollider2D>()) {
			collider.points = collider.points.Shift (localPivot);
		}
		foreach (BoxCollider2D collider in GetComponents<BoxCollider2D>()) {
			collider.offset -= localPivot;
		}
		foreach (CircleCollider2D collider in GetComponents<CircleCollider2D>()) {
			collider.offset -= localPivot;
		}
		foreach (EdgeCollider2D collider in GetComponents<EdgeCollider2D>()) {
			collider.points = collider.points.Shift (localPivot);
		}
		foreach (HingeJoint2D joint in GetComponents<HingeJoint2D>()) {
			joint.anchor -= localPivot;
		}
		foreach (DistanceJoint2D joint in GetComponents<DistanceJoint2D>()) {
			joint.anchor -= localPivot;
			joint.connectedAnchor -= localPivot;
		}
		foreach (SpringJoint2D joint in GetComponents<SpringJoint2D>()) {
			joint.anchor -= localPivot;
			joint.connectedAnchor -= localPivot;
		}
		foreach (SliderJoint2D joint in GetComponents<SliderJoint2D>()) {
			joint.anchor -= localPivot;
			joint.connectedAnchor -= localPivot;
		}
		foreach (WheelJoint2D joint in GetComponents<WheelJoint2D>()) {
			joint.anchor -= localPivot;
			joint.connectedAnchor -= localPivot;
		}
		// Scans every HingeJoint2D in the loaded scenes. Joints connected to this body store their
		// connected anchor in this body's space, so it must shift too.
		HingeJoint2D[] otherHinges = FindObjectsOfType<HingeJoint2D> ();
		foreach (HingeJoint2D hinge in otherHinges) {
			if (hinge.connectedBody != null && hinge.connectedBody == GetComponent<Rigidbody2D>()) {
				hinge.connectedAnchor -= localPivot;
			}
		}
		transform.position = pivot;
	}
    public virtual void SetMaterial(Material mat)
    {
    
    }
	/// <summary>
	/// SaveLocalPosition and SavePosition write the same two properties, so each save overwrites
	/// the other, and the restore has to match the kind of save.
	/// </summary>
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
	/// Writes the field directly, bypassing the virtual pixelsPerUnit setter.
	/// </summary>
	public virtual void SetInitialPPU(float ppu)
	{
		_pixelsPerUnit = ppu;
	}


	public virtual Vector3 GetCenter()
	{
		return transform.position;
	}

	/// <summary>
	/// Instantiate clones the whole GameObject and returns this component on the clone.
	/// </summary>
	public virtual  DynamicObject Copy()
	{	
		return Instantiate (this);
	}
}
