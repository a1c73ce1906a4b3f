/*
 * Base for sprite-like mesh components that map local vertex positions to texture UVs through the
 * sprite rectangle, the original texture rectangle and pixelsPerUnit, and that paint brush stamps
 * into a per-object decal texture. Load has to run before the material and decal helpers in play
 * mode, because it caches the renderer, the fallback material taken from parentPrefab and the
 * name-keyed animation table. GetUV and GetPointFromTextureCoordinates convert in opposite
 * directions using uvZero and uvSize, and PreserveUVs, SetVertices and PlaceDecal all go through
 * GetUV. Vertex edits such as SetPivot and Flip change the mesh and then hand over to
 * DynamicObject, so the transform, colliders, joints and children follow.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Linq;
public abstract class DynamicMesh : DynamicObject {

	protected Renderer meshRenderer;

	[SerializeField]
	private bool _useSelfDecal;

	[SerializeField]
	protected List<Vector2> _savedUV;

	[SerializeField]
	private Rect _originalTextureRect;

	[SerializeField]
	private Rect _spriteRect;

    [SerializeField]
    private Texture2D _decal;

    [SerializeField]
    public Vector2 _pivot;

    [SerializeField]
    private bool _useDecal;

    [SerializeField]
    private Vector2 decalOffset;

	[SerializeField]
	private List<UVAnimation> _animations;

	/// <summary>
	/// Filled by Load from animations and keyed by each animation's name.
	/// </summary>
	private Dictionary<string, UVAnimation> _animationsCache;

	[SerializeField]
	protected Vector3[] _alphaBounds;

	protected bool isDirty;

	[SerializeField]
	private GameObject _parentPrefab;

	/// <summary>
	/// Captured in Load from the parentPrefab renderer; ResetData and PutDefaultMaterial put it
	/// back.
	/// </summary>
	private Material defaultMat;

	public int decalIndex;

	public abstract Mesh mesh {
		get;
		set;
	}

	public abstract Material sharedMaterial {
		get;
		set;
	}

	/// <summary>
	/// UV units per local unit. For example, with pixelsPerUnit 100 and a texture 200 pixels wide,
	/// x is 0.5, so a point 2 units right of uvZero gets UV x 1.0.
	/// </summary>
	public virtual Vector2 uvSize {
		get {
			return new Vector2(pixelsPerUnit / originalTextureRect.width, pixelsPerUnit / originalTextureRect.height);
		}
	}

	/// <summary>
	/// Local position of the texture's bottom-left corner, which puts the local origin at the
	/// sprite rectangle's centre. With spriteRect x 50, width 100 and pixelsPerUnit 100, the centre
	/// is at 100 px, so x is -1.
	/// </summary>
	public Vector2 uvZero {
		get {
			return new Vector2(-(spriteRect.x + spriteRect.width / 2)/pixelsPerUnit, -(spriteRect.y+spriteRect.height/2)/pixelsPerUnit);
		}
	}

	public Rect spriteRect {
		get {
			return _spriteRect;
		}
		set {
            _spriteRect = value;
        }
	}

	public List<Vector2> savedUV {
		get {
			return _savedUV;
		}
	}

	public Rect originalTextureRect {
		get {
			return _originalTextureRect;
		}
		set {
			_originalTextureRect = value;
		}
	}
	
	/// <summary>
	/// Holds width/height in x and its reciprocal in y.
	/// </summary>
	public Vector2 textureAspect
	{
		get {
			return new Vector2(originalTextureRect.width/originalTextureRect.height,originalTextureRect.height/ originalTextureRect.width);
		}
	}

	/// <summary>
	/// In play mode this reads meshRenderer, which Load sets. Renderer.material clones the material
	/// on first access, so play-mode changes affect only this renderer, while edit mode reads and
	/// writes the shared asset.
	/// </summary>
	public Material material {
		get {
			if (Application.isPlaying) {
				return meshRenderer.material;
			}
			return GetComponent<Renderer>().sharedMaterial;
		}
		set {
			if(Application.isPlaying){
				GetComponent<Renderer> ().material = value;
            }
            else
				GetComponent<Renderer>().sharedMaterial = value;
        }
	}

	public bool useDecal {
		get {
			return _useDecal;
		}
	}

    public Bounds spriteBounds {
        get {
			// The centre is converted from sprite pixels to a local point; the size is the
			// sprite's pixel size divided by pixelsPerUnit, with zero depth.
			Vector3 center = GetPointFromTextureCoordinates (spriteRect.center.x, spriteRect.center.y, Space.Self);
			Vector3 size = new Vector3 (_spriteRect.width / pixelsPerUnit,_spriteRect.height / pixelsPerUnit );
	        return new Bounds { center = center, size = size, extents = new Vector3(size.x/2,size.y/2)};
		}
	}

	public Vector2 pivot {
		get {
			return _pivot;
		}
		set {
			_pivot = value;
		}
	}
		
	/// <summary>
	/// Drops the decal reference and restores the material captured in Load.
	/// </summary>
	public override void ResetData()
	{
		_decal = null;
        sharedMaterial = defaultMat;
	}

	public GameObject parentPrefab {
		get {
			return _parentPrefab;
		}
		set {
			_parentPrefab = value;
		}
	}

	/// <summary>
	/// Ratio of the whole texture to the sprite, for example 512/128 = 4. PlaceDecal multiplies UVs
	/// by it, and SetSelfDecal uses it as the decal texture scale.
	/// </summary>
	public Vector2 decalScale {
		get {
			return new Vector2(originalTextureRect.width / spriteRect.width, originalTextureRect.height / spriteRect.height);
		}
	}

	public Vector3[] alphaBounds {
		get {
			return _alphaBounds;
		}
		set {
			_alphaBounds = value;
		}
	}
	public List<UVAnimation> animations {
		get {
			return _animations;
		}
		set {
			_animations = value;
		}
    }

    public bool useSelfDecal {
        get {
            return _useSelfDecal;
        }

        set {
            _useSelfDecal = value;
        }
    }



    public Texture2D decal {
        get {
            return _decal;
        }

        set {
            _decal = value;
        }
    }

    public override void Load () {
		base.Load ();
		meshRenderer = GetComponent<Renderer> ();
		if (parentPrefab == null) {
			parentPrefab = gameObject;
		}
		// If no parent prefab was set, this is the object's own shared material at load time.
		defaultMat = _parentPrefab.GetComponent<Renderer>().sharedMaterial;

		// Throws if animations is null, and Dictionary.Add throws if two animations share a name.
		_animationsCache = new Dictionary<string, UVAnimation>(animations.Count);
		for (int i = 0; i < _animations.Count; i++) {
			_animationsCache.Add (_animations [i].name, _animations [i]);
		}
        if (useDecal && useSelfDecal)
        {
            SetSelfDecal();
        }
        
    }
    private void OnDestroy()
    {
    }

    /// <summary>
    /// Writes into the material returned by material, which is a per-renderer instance during play.
    /// </summary>
    public void SetOriginalDecal(Texture2D original)
    {
        _decal = original;
        material.SetTexture("_DecalTex", original);
        _useDecal = true;
    }

    public void SetPPU(float ppu)
    {
    }

    

    /// <summary>
    /// Takes the pooled material and texture for decalIndex from DecalManager instead of cloning
    /// anything locally.
    /// </summary>
    public void InstantiateUniqueDecal()
    {
        DecalManager.MaterialPool.Instance mat = DecalManager.main.GetDecalMaterial(decalIndex);
        sharedMaterial = mat.mat;
        _decal = mat.texture;
        _useDecal = true;
    }

    /// <summary>
    /// Painting with SetPixel would otherwise change the texture asset shared by every user, so the
    /// current decal texture is cloned and the clone is assigned back. If the material has no
    /// _DecalTex, nothing changes and useDecal keeps its value.
    /// </summary>
    public void SetSelfDecal()
	{
        Texture2D d = (Texture2D)material.GetTexture("_DecalTex");
        if(d)
        {
            _decal = Instantiate((Texture2D)material.GetTexture("_DecalTex"));
            material.SetTexture("_DecalTex", _decal);
            material.SetTextureOffset("_DecalTex", decalOffset);
            material.SetTextureScale("_DecalTex", decalScale);
            _useDecal = true;
        }
	}


	public void PutDefaultMaterial()
	{
		meshRenderer.sharedMaterial = defaultMat;
	}

	/// <summary>
	/// The width and height are the whole original texture in local units. In world space only the
	/// corner is transformed, so the size is not scaled or rotated.
	/// </summary>
	public Rect GetTextureOriginalRect(Space space = Space.Self)
	{
		Vector2 zero = space == Space.World ? (Vector2)transform.TransformPoint (uvZero) : uvZero;
		return new Rect {
			width = originalTextureRect.width / pixelsPerUnit, height = originalTextureRect.height / pixelsPerUnit, x = zero.x, y = zero.y
		};
	}

	public Vector3[] GetTextureOriginalBox(Space space = Space.Self)
	{
		Rect rect = GetTextureOriginalRect (space);
		// Corners go bottom-left, top-left, top-right, bottom-right.
		return new Vector3[] {
			new Vector3 ( rect.x,  rect.y),
			new Vector3 ( rect.x,  rect.y + rect.height),
			new Vector3 ( rect.x + rect.width,  rect.y + rect.height),
			new Vector3 ( rect.x + rect.width,  rect.y)
		};
	}

	public Vector3[] GetTexturePivotBox(Space space = Space.Self)
	{
		Rect rect = GetTexturePivotRect (space);
		return new Vector3[] {
			new Vector3 ( rect.x,  rect.y),
			new Vector3 ( rect.x,  rect.y + rect.height),
			new Vector3 ( rect.x + rect.width,  rect.y + rect.height),
			new Vector3 ( rect.x + rect.width,  rect.y)
		};
	}

	public Rect GetTexturePivotRect(Space space = Space.Self)
	{
		Vector2 zero = space == Space.World ? (Vector2)transform.TransformPoint (uvZero) : uvZero;
		return new Rect {
			width = originalTextureRect.width / pixelsPerUnit, height = originalTextureRect.height / pixelsPerUnit, x = zero.x, y = zero.y
		};
	}

	/// <summary>
	/// Stored so that later SetSelfDecal and PlaceDecal calls use the same offset as the material.
	/// </summary>
	public void SetDecalOffset(Vector2 offset)
	{
		decalOffset = offset;
		material.SetTextureOffset ("_DecalTex", offset);
	}


    /// <summary>
    /// The decal count is global and shared with the other overload. When the cap is reached and
    /// placeAnyway is set, the call is retried every half second for as long as the cap still
    /// holds; otherwise the stamp is dropped.
    /// </summary>
    public void PlaceDecal(Vector2 point, DecalBrush brush, bool simple, bool placeAnyway = false)
    {
        if(DecalManager.decalsPlaced >= DecalManager.maxdDecals)
        {
            if (placeAnyway)
            { 
                InterfaceData.main.DelayFunction(() => PlaceDecal(point, brush, simple, placeAnyway), .5f);
            }
            return;
        }
        // Counted before painting, including the lazy decal creation below.
        DecalManager.decalsPlaced++;

        if (_decal == null)
        {
            InstantiateUniqueDecal();
        }
        Vector2 uv = GetUV(point,Space.World);
        uv.x *= decalScale.x;
        uv.y *= decalScale.y;
        uv += decalOffset;
        // UV is turned into decal pixels. For example, UV (0.25, 0.5) on a 256x256 decal gives
        // pixel (64, 128).
        PixelPoint uvOrigin = new PixelPoint((int)(uv.x * decal.width),(int)(uv.y*decal.height));
		
        PixelPoint pixelOffset = new PixelPoint();
        List<PixelPoint> points = brush.pixelPoints;
		// Shifts the start by half the brush map so the stamp is centred on the hit point. A 32x32
		// map at (64, 128) starts at (48, 112), and each brush point adds its own offset.
		int startX = uvOrigin.x - brush.map.width / 2;
		int startY = uvOrigin.y - brush.map.height / 2;
        for (int i = 0; i < points.Count; i++)
        {
            pixelOffset = points[i];
			_decal.SetPixel(startX+pixelOffset.x, startY+pixelOffset.y, pixelOffset.color);
        }
		// One Apply after all SetPixel calls uploads the changed pixels to the GPU once per stamp.
		_decal.Apply ();
	}

    /// <summary>
    /// Same stamping as the overload above, but when the cap is reached the stamp is simply
    /// dropped.
    /// </summary>
    public void PlaceDecal(Vector2 point, DecalBrush brush, float strengh = 1)
    {
        if(DecalManager.decalsPlaced >= DecalManager.maxdDecals)
        {
            return;
        }
        DecalManager.decalsPlaced++;

        if (_decal == null)
        {
            InstantiateUniqueDecal();
        }
		Vector2 uv = GetUV(point,Space.World);
		uv.x *= decalScale.x;
		uv.y *= decalScale.y;
		uv += decalOffset;
		PixelPoint uvOrigin = new PixelPoint((int)(uv.x * decal.width),(int)(uv.y*decal.height));
		
		PixelPoint pixelOffset = new PixelPoint();
		List<PixelPoint> points = brush.pixelPoints;
		int startX = uvOrigin.x - brush.map.width / 2;
		int startY = uvOrigin.y - brush.map.height / 2;
		for (int i = 0; i < points.Count; i++) {
			pixelOffset = points [i];
			_decal.SetPixel (startX + pixelOffset.x, startY + pixelOffset.y, pixelOffset.color);
		}
		_decal.Apply ();
	}


	/// <summary>
	/// A default Color32 array, so every pixel is transparent black. It is reallocated only when
	/// the decal's pixel count changes.
	/// </summary>
	private Color32[] blankDecal;

	public void ClearDecal()
	{
		if (blankDecal == null || blankDecal.Length != decal.width * decal.height) {
			blankDecal = new Color32[decal.width * decal.height];
		}
		decal.SetPixels32 (blankDecal);
		decal.Apply ();
	}	

	/// <summary>
	/// Each vertex is read, given a UV computed from its local point, and stored back, so the mesh
	/// data keeps its UVs in line with its positions.
	/// </summary>
	public void PreserveUVs(MeshData meshData)
	{
		for (int i = 0; i < meshData.vertexCount; i++) {
			Vertex vertex = meshData.vertices[i];
			vertex.uv = GetUV (meshData.vertices [i].point,uvZero, uvSize, Space.Self);
			meshData.vertices[i] = vertex;
		}
	}


	/// <summary>
	/// Gives the same value as the base uvSize, but this method is not virtual.
	/// </summary>
	public Vector2 GetUVSize()
	{
		return GetUVSize (new Rect (0, 0, originalTextureRect.width, originalTextureRect.height));
	}

	public Vector2 GetUVSize(Rect rect)
	{
		return new Vector2(pixelsPerUnit / rect.width, pixelsPerUnit / rect.height);
	}


	/// <summary>
	/// Takes pixel coordinates in the original texture to a local point. With width 200,
	/// pixelsPerUnit 100 (uvSize.x 0.5) and uvZero.x -1, x = 150 gives 150/200/0.5 - 1 = 0.5.
	/// </summary>
	public Vector3 GetPointFromTextureCoordinates(float x, float y, Space space = Space.Self)
	{
		Vector3 ret = Vector3.zero;
		ret.x = x / originalTextureRect.width / uvSize.x + uvZero.x;
		ret.y = y / originalTextureRect.height / uvSize.y + uvZero.y;
		return space == Space.World ? transform.TransformPoint(ret) : ret;
	}

	public virtual Vector2 GetUV(Vector3 point, Space space = Space.World)
	{
		return GetUV (point, uvZero, uvSize, space);
	}

	/// <summary>
	/// A world point is first brought into local space. The z component is dropped by the Vector2
	/// conversion on return.
	/// </summary>
	public Vector2 GetUV(Vector3 point, Vector2 zero, Vector2 size, Space space = Space.World)
	{
		if (space == Space.World)
			point = transform.InverseTransformPoint (point);
		point.x = (point.x - zero.x) * size.x;
		point.y = (point.y - zero.y) * size.y;
		return point;
	}

	public override void SetPivot(Vector3 pivot)
	{
		// The world pivot becomes a local 2D offset.
		pivot = (Vector2)transform.InverseTransformPoint (pivot);
		this.pivot += (Vector2)pivot;
		// Moving spriteRect by the same amount in pixels shifts uvZero by -pivot, matching the
		// vertex shift below, so every vertex keeps its UV.
		_spriteRect.x += pivot.x * pixelsPerUnit;
		_spriteRect.y += pivot.y * pixelsPerUnit;

		Vector3[] vertices = mesh.vertices;
		for (int i = 0; i < mesh.vertexCount; i++) {
			vertices[i] -= pivot;
		}
		alphaBounds = alphaBounds.Shift (pivot);
		mesh.vertices = vertices;
		mesh.RecalculateBounds ();
		// The transform has not moved yet, so this passes the same point in world space; the base
		// class converts it back to local, shifts children, colliders and joints, and then moves
		// the transform.
		base.SetPivot(transform.TransformPoint(pivot));
	}

	/// <summary>
	/// Derives pixels per unit from the first two vertices. For UV x 0 and 0.5, width 200 and
	/// vertex x 0 and 1, this gives 100/1 = 100, truncated to an int. Those two vertices must
	/// differ in x.
	/// </summary>
	public int GetPixelsPerUnit(Rect rect)
	{
		Mesh mesh = this.mesh;
		return (int)((mesh.uv [0].x*rect.width - mesh.uv [1].x*rect.width) / (mesh.vertices [0].x - mesh.vertices [1].x));
	}

	public int GetPixelsPerUnit()
	{
		return GetPixelsPerUnit (new Rect (0, 0, originalTextureRect.width, originalTextureRect.height));
	}


	/// <summary>
	/// The UV array is taken from the mesh and refilled in place, so this expects the vertex count
	/// the mesh already has.
	/// </summary>
	public void SetVertices(Vector3[] vertices)
	{
		mesh.vertices = vertices;

		Vector2[] newUV = mesh.uv;
		for (int i = 0; i < mesh.vertices.Length; i++) {
			newUV [i] = GetUV (mesh.vertices [i], Space.Self);
		}
		mesh.uv = newUV;
		mesh.triangles = new Triangulator2(vertices).Triangulate();
	}
    /// <summary>
    /// Clear drops the old triangles and UVs first, so arrays of a new length can be assigned
    /// without mismatching the old index data.
    /// </summary>
    public void SetVerticesAndTriangulate(Vector3[] vertices)
    {
        mesh.Clear();
        mesh.vertices = vertices;
        mesh.triangles = new Triangulator2(vertices).Triangulate();
        Vector2[] newUV = new Vector2[vertices.Length];
        for (int i = 0; i < newUV.Length; i++)
        {
            newUV[i] = GetUV(vertices[i], Space.Self);
        }
        mesh.uv = newUV;
    }
        


    public override Vector3 GetCenter()
    {
        return transform.TransformPoint(mesh.bounds.center);
    }



    /// <summary>
    /// Returns the cut-off piece first and the polygon the slice ran on second, or null when the
    /// path does not cut the mesh.
    /// </summary>
    public Polygon3[] SliceMesh(List<Vector3> slicePath)
    {
        Polygon3 poly = new Polygon3(mesh.vertices, transform);

        Polygon3 piece;
        if (poly.Slice(out piece, slicePath, Space.Self, 0f))
            return new Polygon3[] { piece, poly };
        else return null;
    }

    public Polygon3[] SliceMesh(Vector3 a, Vector3  b)
    {
        Polygon3 poly = new Polygon3(mesh.vertices, transform);

        Polygon3 piece;
        if (poly.Slice(out piece, a,b))
            return new Polygon3[] { piece, poly };
        else return null;
    }

    /// <summary>
    /// The base class flips the transform and the flag; the vertex array is then flipped as well.
    /// </summary>
    public override void Flip () {
		base.Flip ();
		mesh.vertices = mesh.vertices.Flip ();
	}
}
