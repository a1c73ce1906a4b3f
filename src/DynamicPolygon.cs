using UnityEngine;
using System.Collections.Generic;
using System.Text;

public  class DynamicPolygon : DynamicBody
{
	/// <summary>
	/// Set by Init and null until then; every other method reaches the collider points through it.
	/// </summary>
	private PolygonCollider2D _polygon;

	


	public PolygonCollider2D polygonCollider {
		get {
			return _polygon;
		}
	}

	public override void Init ()
	{
        base.Init();
        _polygon = transform.GetComponent<PolygonCollider2D>();
	}

    public override void Anchor(HingeJoint2D hinge)
    {
        base.Anchor(hinge);
    }

	/// <summary>
	/// Returns true when the path cuts the shape: this body keeps the points left in poly and a new
	/// body gets the cut-off piece. On false, neither body changes.
	/// </summary>
	public override bool Slice(List<Vector2> slicePath)
	{
		Polygon2 poly = new Polygon2(polygonCollider.points, transform);
		Polygon2 piece;
		if (poly.Slice (out piece, slicePath,Space.Self,.1f))
		{
			DynamicPolygon cut = CreatePolygon(name + "(clone)");
			// The new body copies this position and rotation so the piece's local points stay
			// where they were cut.
			cut.transform.position = transform.position;
			cut.transform.rotation = transform.rotation;
			cut.polygonCollider.SetPath(0, piece.points.ToArray());
			polygonCollider.SetPath(0, poly.points.ToArray());
			return true;
		}
		else return false;
	}

	public override Vector3 GetClosestPoint(Vector3 point)
	{
		Polygon2 poly = new Polygon2 (GetColliderPoints(Space.Self), transform);
		return poly.GetClosestPoint ((Vector2)point, Space.World);
	}

	/// <summary>
	/// Makes the world-space pivot the local origin by shifting collider points, child positions
	/// and hinge anchors by the same local offset. For example, a local pivot of (1,2) turns the
	/// point (3,3) into (2,1).
	/// </summary>
	public override void SetColliderPivot(Vector3 pivot)
	{
		pivot = transform.InverseTransformPoint (pivot);

		Vector2[] points = polygonCollider.points;

		for (int i = 0; i < points.Length; i++) {
			points [i] -= (Vector2)pivot;
		}
		foreach (Transform child in transform) {
			Vector3 diff = child.localPosition;
			diff -= pivot;
			child.localPosition = diff;
		}
		foreach (HingeJoint2D hinge in hinges) {
			hinge.anchor -= (Vector2)pivot;
		}
		// points is a copy of the collider's array, so the shift only takes effect once it is
		// written back here.
		polygonCollider.SetPath (0, points);
	}

	public override bool IsInside (Vector3 point)
	{
		return 	ColliderEditor.IsInside (transform.InverseTransformPoint(point), polygonCollider.points);
	}

	public override Vector2[] GetColliderPoints (Space space = Space.Self)
	{
		return space == Space.Self ? polygonCollider.points : polygonCollider.points.Convert (Space.World, transform);
	}

	public override Vector3 GetCenter ()
	{
		return transform.TransformPoint(ColliderEditor.GetCentroid (polygonCollider.points));
	}

	public override void Flip()
	{
        base.Flip();
        polygonCollider.SetPath(0, polygonCollider.points.Flip());
	}


    /// <summary>
    /// The collider is added before DynamicPolygon so that Init's GetComponent finds it.
    /// </summary>
    public static DynamicPolygon CreatePolygon(string name)
    {
        GameObject g = new GameObject(name);
        g.AddComponent<PolygonCollider2D>();
        DynamicPolygon dynamicPolygon = g.AddComponent<DynamicPolygon>();
        dynamicPolygon.Init();
        return dynamicPolygon;
    }
}
