/*
 * Keeps a closed outline as points local to a parent Transform, plus a list of edge segments
 * rebuilt from those points, and answers containment, intersection, nearest-point and area queries
 * against it. Each edit method for the points (SetPoint, Insert, Remove, SetPivot, Sort) ends with
 * UpdateSegments so the two lists stay in step; code that edits points directly must do the same.
 * World-space inputs are brought into local space with parent.InverseTransformPoint, and world
 * results are produced with parent.TransformPoint. Slice walks a path against the segments and
 * builds an Intersection of entry and exit; ProcessSlice splits the outline there, keeps one part
 * and returns the other as a new Polygon2. Several lookups sort the segments list in place, so a
 * segment's list position is not a stable index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// Serializable, with its three fields marked SerializeField, so Unity can store the points,
/// segments and parent reference along with whatever holds the polygon.
/// </summary>
[Serializable]
public class Polygon2 
{
    /// <summary>
    /// Anchor points in the parent's local space. List order defines the outline, and after
    /// UpdateSegments each point is the start (a) of exactly one segment.
    /// </summary>
    [SerializeField]
    private List<Vector2> _points;

    /// <summary>
    /// Edges built from points, one per point, each carrying index_a and index_b into points.
    /// Lookups such as GetClosestSegment reorder this list, so relate a segment to its points
    /// through index_a and index_b rather than through its list position.
    /// </summary>
    [SerializeField]
    private List<Segment2> _segments;

    /// <summary>
    /// Transform whose local space the points live in. Every Space.World conversion goes through
    /// it, so it must be set before any world-space call.
    /// </summary>
    [SerializeField]
    private Transform _parent;

    /// <summary>
    /// Builds one segment per input point, from points[i] to the item NextItem gives, with index_a
    /// = i and index_b from NextIndex, and copies the points into a new list. The caller's array is
    /// not kept, so later edits to it do not reach the polygon.
    /// </summary>
    public Polygon2(Vector2[] points, Transform parent)
    {
        _segments = new List<Segment2>(points.Length);
        _points = new List<Vector2>(points.Length);

        for (int i = 0; i < points.Length; i++)
        {     
            _segments.Add(new Segment2(points[i], points.NextItem(i),i, points.NextIndex(i)));
            this.points.Add(points[i]);
        }

        _parent = parent;
    }

    #region ACCESSORS
    /// <summary>
    /// Returns the live list, not a copy. Editing it directly skips UpdateSegments, and Init and
    /// ProcessSlice replace it with a new list, so a held reference can go stale.
    /// </summary>
    public List<Vector2> points
    {
        get { return _points; }
    }

    public List<Segment2> segments
    {
        get { return _segments; }
    }

    public Transform parent
    {
        get { return _parent; }
    }
    #endregion

    #region POLYGON API

    /// <summary>
    /// Constract the polygon from given anchors.
    /// </summary>
    /// <param name="points">The polygon anchor points.</param>
    /// <param name="parent">The parent.</param>
    public void Init(Vector2[] points, Transform parent)
    {
        // Same build as the constructor. New lists replace the old ones rather than being cleared,
        // so references taken earlier from points or segments keep the old contents.
        _segments = new List<Segment2>(points.Length);
        _points = new List<Vector2>(points.Length);

        for (int i = 0; i < points.Length; i++)
        {
            _segments.Add(new Segment2(points[i], points.NextItem(i), i, points.NextIndex(i)));
            this.points.Add(points[i]);
        }

        _parent = parent;
    }

    /// <summary>
    /// List overload of Init, with the same result as the array version, including the replacement
    /// of points and segments by new lists.
    /// </summary>
    public void Init(List<Vector2> points, Transform parent)
    {
        _segments = new List<Segment2>(points.Count);
        _points = new List<Vector2>(points.Count);

        for (int i = 0; i < points.Count; i++)
        {
            segments.Add(new Segment2(points[i], points.NextItem(i), i, points.NextIndex(i)));
            this.points.Add(points[i]);
        }

        _parent = parent;
    }
  
    /// <summary>
    /// Rebuilds segments in place (same list object), one per point, each paired with the neighbour
    /// NextIndex gives. With zero points the list is left empty. Afterwards segment order matches
    /// point order until the next sorting lookup.
    /// </summary>
    public void UpdateSegments()
    {
        segments.Clear();

        for (int i = 0; i < points.Count; i++)
        {
            int j = points.NextIndex(i);
            Segment2 s = new Segment2(points[i], points[j], i, j); 
            segments.Add(s);
        }
    }
    /// <summary>
    /// In World space the position goes through InverseTransformPoint so the stored point is local;
    /// Self stores pos as given. index must lie in 0..points.Count-1.
    /// </summary>
    public void SetPoint(int index, Vector2 pos, Space space = Space.World)
    {
        points[index] = space == Space.World ? parent.InverseTransformPoint(pos) : pos;
        UpdateSegments();
    }
    /// <summary>
    /// Removes a point that on given index in bollowing list. 
    /// </summary>
    /// <param name="index">The point index (0 <= index <= self.points.Count - 1).</param>
    public void Remove(int index)
    {
        points.RemoveAt(index);
        // Every segment stores copies of its endpoint values and indices, so removing a point only
        // shows in segments after this rebuild.
        UpdateSegments();
    }
    /// <summary>
    /// Moves the parent so that the given world position becomes its origin, while the outline
    /// stays where it is in the world.
    /// </summary>
    public void SetPivot(Vector2 pivot)
    {
        // Pivot is now in local space. Subtracting it from every point makes it the new local
        // origin; for example, local pivot (2,0) turns point (3,1) into (1,1).
        pivot = parent.InverseTransformPoint(pivot);

        for (int i = 0; i < points.Count; i++)
            points[i] -= pivot;

        // TransformPoint runs before the assignment, so it uses the old transform and yields the
        // pivot's world position. Placing the parent there puts each shifted point back on its
        // former world position.
        parent.position = parent.TransformPoint(pivot);
        UpdateSegments();
    }
    /// <summary>
    /// Insert a point to the polygon in a given index. 
    /// </summary>
    /// <param name="point">The point to insert.</param>
    /// <param name="index">Index.</param>
    public void Insert(Vector2 point, int index, Space space = Space.World)
    {
        // World positions are converted to local. index may equal points.Count to append.
        // Inserting at a segment's index_b puts the point between that segment's two ends.
        points.Insert(index, space == Space.World ? parent.InverseTransformPoint(point) : point);
        UpdateSegments();
    }
    public void Insert(Vector2 point, int index,ref Segment2 seg, Space space = Space.World)
    {
        points.Insert(index, space == Space.World ? parent.InverseTransformPoint(point) : point);
        UpdateSegments();
        // After the rebuild, the old seg object is no longer in segments, so seg is replaced by
        // the new segment that starts at the same point a. If the point went in at seg.index_b,
        // that segment now ends at the inserted point. If no segment starts at a, List.Find
        // returns null.
        var a = seg.a;
        seg = segments.Find(s => s.a == a);
    }
    /// <summary>
    /// Sort points with given order
    /// </summary>
    /// <param name="center">Not used; points are sorted around the origin.</param>
    /// <param name="clockwise">If set to <c>true</c> points will be sorted by clockwise order.</param>
    public void Sort(Vector2 center,bool clockwise = true)
    {
        // Orders points ascending by the value InterfaceData.EulerToTarget returns for each point
        // against Vector2.zero; clockwise false simply reverses that order. Segments are rebuilt
        // afterwards because every neighbour may have changed.
        points.Sort((p1, p2) =>
        {
            float a1 = InterfaceData.EulerToTarget(p1, Vector2.zero); 
            float a2 = InterfaceData.EulerToTarget(p2, Vector2.zero); 
            return a1.CompareTo(a2);
        });
        if (!clockwise)
            points.Reverse();
        UpdateSegments();
    }
    #endregion
    #region COLLISION CHECKS AND RELATIVE OPERATIONS
    /// <summary>
    /// Checks if polygon contains point.
    /// </summary>
    /// <param name="point">The point.</param>
    /// <param name="space">The space.</param>
    public bool Contains(Vector2 point,Space space = Space.World)
    {
        // Single-point form of IsInside: a world point is converted once, then tested in local
        // space.
        if (space == Space.World)
            point = parent.InverseTransformPoint(point);

        return IsInside(point, Space.Self);
    }

	/// <summary>
	/// True only if every point is inside, so an empty list yields true. Each world point is
	/// converted on its own before the test.
	/// </summary>
	public bool Contains(List<Vector2> points,Space space = Space.World)
	{
        for (int i = 0; i < points.Count; i++)
        {
            Vector2 p = space == Space.World ? parent.InverseTransformPoint(points[i]) : points[i];
            if (!IsInside(p, Space.Self))
                return false;
        }
		return true;
	}
    /// <summary>
    /// Checks both endpoints of every segment, passing space through to IsInside. An empty list
    /// yields true.
    /// </summary>
    public bool Contains(List<Segment2> segs, Space space = Space.World)
	{
        for (int i = 0; i < segs.Count; i++)
        {
            if (!IsInside(segs[i].a, space) || !IsInside(segs[i].b, space))
                return false;
        }
        return true;
	}
    /// <summary>
    /// Slice the polygon on part of it by path of points
    /// </summary>
    /// <param name="piece">Piece.</param>
    /// <param name="slicePath">Slice path.</param>
    /// <param name="space">Not used; the slice path is always taken in world space.</param>
    public bool Slice(out Polygon2 piece, List<Vector2> slicePath, Space space = Space.Self,float minPieceSquare = 0)
    {
        // piece stays null on every false return. A path needs at least two points to form one
        // segment.
        piece = null;
        if (slicePath.Count < 2)
            return false;

        // Open path: n points give n-1 segments, with nothing joining the last point back to the
        // first.
        List<Segment2> sliceSegments =  GetLineSegments(slicePath);

        // Segment2.ToSelf maps the slice segments through parent, so the rest of the method works
        // in the polygon's local space whatever space is passed.
        Segment2.ToSelf(ref sliceSegments, parent);
       
        Vector2 intersectionPoint = Vector2.zero;
        List<Intersection> intersections = new List<Intersection>();
        // Collects up to two polygon crossings (entry a, exit b) and the path points that lie
        // between them.
        Intersection intersection = new Intersection();

        for (int i = 0; i < sliceSegments.Count; i++)
        {
            // Only the first completed intersection matters. Once intersections has an entry, the
            // remaining slice segments are skipped, and only intersections[0] is processed below.
            if (intersections.Count < 1)
            {
                Segment2 slice_seg = sliceSegments[i];

                bool a_outside = !IsInside(slice_seg.a, Space.Self);
                bool b_outside = !IsInside(slice_seg.b, Space.Self);

                // The first path segment is ignored when its start already lies inside the
                // outline.
                if (i == 0 && !a_outside)
                    continue;

               // When the segment touches the inside, polygon edges are sorted by how close they
               // come to slice_seg.a, so the loop below meets crossings in that order. This
               // reorders the shared segments list.
               if (!b_outside || !a_outside)
                {		
						segments.Sort((s1, s2) =>
						{
							return (s1.GetClosestPoint(slice_seg.a) - slice_seg.a).sqrMagnitude.CompareTo((s2.GetClosestPoint(slice_seg.a) - slice_seg.a).sqrMagnitude);			                 
						});
                }

				// Each crossing fills intersection.a, then b. As soon as both are set, the pair is
				// stored and a fresh Intersection starts.
				for (int j = 0; j < segments.Count; j++)
				{
					Segment2 s = segments[j];
					if (slice_seg.GetIntersection(s, out intersectionPoint))
					{
						intersection.AddPoint(s, slice_seg, intersectionPoint);
						if (intersection.done)
						{
							intersections.Add(intersection);
							intersection = new Intersection();
						}
					}
				}

				if (intersection.done)
				{
					if (a_outside && b_outside)
					{
						intersections.Add(intersection);
						intersection = new Intersection();
					}
					else if (b_outside)
					{ 
						intersections.Add(intersection);
						intersection = new Intersection();
					}
				}
				else if (!b_outside)
				{
					// A segment that ends inside the outline adds its end point to the cut path,
					// so the bends of the path between entry and exit are kept in order.
					intersection.slicePoints.Add(slice_seg.b);
				}
            }
        }

        // ProcessSlice modifies this polygon and returns the cut-off part, or null when either
        // part falls below minPieceSquare.
        if (intersections.Count > 0)
        {
            piece = ProcessSlice(intersections[0], minPieceSquare);
            return piece == null ? false : true;
        }
        return false;
    }
    /// <summary>
    /// True when every point of the other polygon, mapped through both parents, lies inside this
    /// one. An empty other polygon gives 0 == 0, so true.
    /// </summary>
    public bool IsPolygonInside(Polygon2 polygon)
    {
        return GetInsidePolygonPoints(polygon, Space.Self).Count == polygon.points.Count;
    }
    /// <summary>
    /// Determin if point is inside polygon bounds.
    /// </summary>
    /// <returns><c>true</c>, if point is inside, <c>false</c> otherwise.</returns>
    /// <param name="point">Target point.</param>
    /// <param name="space">default Space - Parent space.</param>
    public bool IsInside(Vector2 point,Space space = Space.World)
    {
        if (space == Space.World)
            point = parent.InverseTransformPoint(point);

        // The test always runs against the local points list, which is why world input is
        // converted first.
        return ColliderEditor.IsInside(point, points);
    }
    /// <summary>
    /// Finds the closest point.
    /// </summary>
    /// <returns><c>true</c>, if is closest point was founded, <c>false</c> otherwise.</returns>
    /// <param name="point">Target position.</param>
    /// <param name="delta">Delta - maximal distance between target point and closest total.</param>
    /// <param name="result">The result. - point in polygon bounds.</param>
    /// <param name="space">default Space is World.</param>
    public bool FindClosestPoint(Vector2 point, float delta, out Vector2 result, Space space = Space.World)
    {
        // Distance is measured in the given space, so delta is in world units for Space.World and
        // in local units for Space.Self.
        result = GetClosestPoint(point, space);
        return Vector2.Distance(point, result) <= delta;
    }
    /// <summary>
    /// Gets the intersection of a given segment.
    /// </summary>
    /// <param name="a">First point of target segment.</param>
    /// <param name="b">Second point of target segment.</param>
    /// <param name="intersection">Intersection.</param>
    /// <param name="space">default Space is Polygon.</param>
    public bool GetIntersection(Vector2 a, Vector2 b, out Vector2 intersection, Space space = Space.Self)
    {
        switch (space)
        {
            case Space.Self:      
               // Returns the first crossing in the current segments order, which earlier sorting
               // calls may have changed. It is not necessarily the crossing nearest a.
               for (int i = 0; i < segments.Count; i++)
               {
                   Segment2 s = segments[i];
                   if (s.GetIntersection(a, b, out intersection))
                        return true;                   
               }
				
			   intersection = Vector2.zero;
			   return false;
			case Space.World:
				// World mode tests a and b against world copies of the segments, instead of
				// converting a and b to local space.
				foreach(Segment2 s in GetWorldSegments())
				{
					if (s.GetIntersection(a, b, out intersection))
						return true;
				}
				intersection = Vector2.zero;
				return false;
			default:
				intersection = Vector2.zero;
				return false;
        }
    }
    /// <summary>
    /// Determines whether segment is intersecting the specified a b.
    /// </summary>
    /// <param name="a">First point of target segment.</param>
    /// <param name="b">Second point of target segment.</param>
    /// <param name="space">default Space is Polygon.</param>
    public bool IsIntersecting (Vector2 a, Vector2 b, Space space = Space.Self)
    {
        // Same walk as GetIntersection, but only reports whether any segment crosses a-b.
        Vector2 intersection = Vector2.zero;
        switch (space)
        {
            case Space.Self:
                for (int i = 0; i < segments.Count; i++)
                {
                    Segment2 s = segments[i];
                    if (s.GetIntersection(a, b, out intersection))
                        return true;
                }
                return false;
            case Space.World:
                foreach (Segment2 s in GetWorldSegments())
                {
                    if (s.GetIntersection(a, b, out intersection))
                        return true;
                }
                return false;          
            default:
                return false;
        }
    }
    /// <summary>
    /// Gets the intersection target segment.
    /// </summary>
    /// <param name="segment">Target segment.</param>
    /// <param name="intersection">Intersection.</param>
    public bool GetIntersection(Segment2 segment, out Vector2 intersection)
    {
        // The segment is taken in the polygon's local space. The first crossing in list order is
        // returned; with none, the result is Vector2.zero and false.
        for (int i = 0; i < segments.Count; i++)
        {
            Segment2 s = segments[i];
            if (s.GetIntersection(segment, out intersection))
                return true;
      
            
        }
        intersection = Vector2.zero;
        return false;
    }
    public bool GetPolygonIntersections(Polygon2 polygon,ref List<Vector2> intersections, Space space = Space.Self)
    {
   
        // Appends to intersections without clearing it, and the return value is
        // intersections.Count > 0, so a list that already holds items yields true. Pass an empty
        // list to learn whether the two outlines cross.
        Vector2 intersection = Vector2.zero;
        switch (space)
        {
            case Space.Self:
                for (int i = 0; i < segments.Count; i++)
                {
                    Segment2 mSeg = segments[i];
                    for (int j = 0; j < polygon.segments.Count; j++)
                    {
                        Segment2 oSeg = polygon.segments[j];
                        // Each endpoint of the other polygon goes from its local space to world
                        // through polygon.parent, then into this local space, so both outlines are
                        // compared in one frame.
                        if (mSeg.GetIntersection(parent.InverseTransformPoint(polygon.parent.TransformPoint(oSeg.a)),
                                                      parent.InverseTransformPoint(polygon.parent.TransformPoint(oSeg.b)), out intersection))
                        {
                            intersections.Add(intersection);  
                        }
                    }                                            
                }
			    return intersections.Count > 0;
            case Space.World:
                for (int i = 0; i < segments.Count; i++)
                {
                    Segment2 mSeg = segments[i];
                    for (int j = 0; j < polygon.segments.Count; j++)
                    {
                        Segment2 oSeg = polygon.segments[j];
                        if (mSeg.GetIntersection(parent.InverseTransformPoint(polygon.parent.TransformPoint(oSeg.a)),
                                                    parent.InverseTransformPoint(polygon.parent.TransformPoint(oSeg.b)), out intersection))
                        {
                            // Same local test as the Self case; only the stored point is converted
                            // back to world.
                            intersections.Add(parent.TransformPoint(intersection));
                        }
                    }
                }
			    return intersections.Count > 0;
            default:
			    return intersections.Count > 0;
        }

    }

    /// <summary>
    /// Tests every ordered pair of distinct segments, so each pair is checked twice, n·(n-1) tests
    /// in all. The first crossing found reports the outline as self-intersecting. Whether
    /// neighbours that share an endpoint count as crossing depends on Segment2.GetIntersection.
    /// </summary>
    public bool IsBroken()
    {
        for (int i = 0; i < segments.Count; i++)
        {
            Segment2 s = segments[i];
            for (int j = 0; j < segments.Count; j++)
            {
                if (i != j)
                {
                    Segment2 o = segments[j];
                    Vector2 intersection;
                    if (s.GetIntersection(o, out intersection))
                        return true;
                }
            }
        }
        return false;
    }
    #endregion
    #region FIND AND GET CLOSEST
    /// <summary>
    /// Gets the closest point index.
    /// </summary>
    /// <returns>The closest index.</returns>
    /// <param name="point">Point.</param>
    /// <param name="space">default Space is World.</param>
    public int GetClosestPointIndex(Vector2 point, Space space = Space.World)
    {
        if (space == Space.World)
            point = parent.InverseTransformPoint(point);

        // Sorting by the distance from each segment's start a finds the nearest vertex, because
        // each point starts exactly one segment. This reorders the shared segments list, and an
        // empty polygon throws when segments[0] is read.
        segments.Sort(( s1,  s2)=>
               {
                  return (point - s1.a).sqrMagnitude.CompareTo((point - s2.a).sqrMagnitude);        
               });
        // Maps the vertex back to its position in points by equality. If two points are equal, the
        // earlier index wins.
        return GetIndex(segments[0].a , Space.Self);

    }
    /// <summary>
    /// Gets the closest point within delta.
    /// </summary>
    /// <returns>The closest point or -1.</returns>
    /// <param name="point">Target position.</param>
    /// <param name="delta">Delta.</param>
    /// <param name="space">default Space is World.</param>
    public int GetClosestPointIndex(Vector2 point, float delta, Space space = Space.World)
    {
        if (space == Space.World)
            point = parent.InverseTransformPoint(point);

        segments.Sort((s1, s2) =>
        {
            return (point - s1.a).sqrMagnitude.CompareTo((point - s2.a).sqrMagnitude);
        });

        // delta is compared in local units, since point was converted above. Beyond it the result
        // is -1.
        if (Vector2.Distance(segments[0].a, point) <= delta)
            return GetIndex(segments[0].a, Space.Self);
                
        return -1;
    }	
    /// <summary>
    /// Gets the index of a given point.
    /// </summary>
    /// <returns>The index.</returns>
    /// <param name="point">Found point.</param>
    /// <param name="space">Space.</param>
    public int GetIndex(Vector2 point, Space space = Space.Self)
    {
		if (space == Space.World)
			point = parent.InverseTransformPoint(point);

        // Vector2 == in Unity treats only nearly identical vectors as equal, so a point that was
        // recomputed rather than read from points may not match and gives -1.
        for (int i = 0; i < points.Count; i++)
        {
            if (points[i] == point)
                return i;
        }
        return -1;
    }
    public int GetSegmentIndex(Vector2 point)
    {
        // Position in the current segments list of the first segment starting at point, or -1. The
        // position changes whenever a lookup re-sorts the list.
        return segments.FindIndex(i => i.a == point);
    }
    public int GetSegmentIndex(Segment2 seg)
    {
        // Matches by reference, so a Segment2 obtained before the last UpdateSegments is not found
        // and gives -1.
        return segments.FindIndex(i => ReferenceEquals(i, seg));
    }
    public int GetClosestSegmentIndex(Vector2 point, Space space = Space.World)
    {
        if (space == Space.World)
            point = parent.InverseTransformPoint(point);

        segments.Sort((s1, s2) =>
        {
            return (point - s1.a).sqrMagnitude.CompareTo((point - s2.a).sqrMagnitude);
        });
        // Returns index_a of the segment whose start is nearest, which is the index in points of
        // the nearest vertex, not the segment's position in the list.
        return segments[0].index_a;
    }
    #endregion
    #region GETTERS
    /// <summary>
    /// Gets the polygone square.
    /// </summary>
    /// <returns>The square.</returns>
    public float GetPolygonSquare()
    {
        // Same as GetSquare with Space.Self.
        return ColliderEditor.PolygonSquare(points);
    }
    /// <summary>
    /// Gets the square.
    /// </summary>
    /// <returns>The square.</returns>
    public float GetSquare(Space space = Space.Self)
    {
        // World mode measures the transformed points, so the parent's scale changes the result.
        // Self uses the stored local points.
        return space == Space.Self ? ColliderEditor.PolygonSquare(points) : ColliderEditor.PolygonSquare(GetPoints(Space.World));
    }
    /// <summary>
    /// Gets anchor point by index.
    /// </summary>
    /// <returns>The point.</returns>
    /// <param name="index">The Index.</param>
    /// <param name="space">default Space is Polygon.</param>
    public Vector2 GetPoint(int index, Space space = Space.Self)
    {
        return space == Space.Self ? points[index] : parent.TransformPoint(points[index]);
    }
    /// <summary>
    /// Gets the center of polygon.
    /// </summary>
    /// <returns>The center.</returns>
    /// <param name="space">default Space is Polygon.</param>
    public Vector2 GetCenter(Space space = Space.Self)
    {
        // The centroid is computed on local points; only World mode passes it through
        // TransformPoint.
        Vector3 c = ColliderEditor.GetCentroid(points);
        return space == Space.World ? parent.TransformPoint(c) : c;
    }
    /// <summary>
    /// Gets the closest point.
    /// </summary>
    /// <returns>The closest point.</returns>
    /// <param name="point">Target point.</param>
    /// <param name="space">default Space is World.</param>
    public Vector2 GetClosestPoint(Vector2 point, Space space = Space.World)
    {
        // GetClosestSegment does its own world-to-local conversion. The nearest point on that
        // segment is then found in local space and, for World, transformed back.
        Segment2 closest = space == Space.Self ?  GetClosestSegment(point,Space.Self) : GetClosestSegment(point, Space.World);
        return space == Space.Self ? closest.GetClosestPoint(point) : parent.TransformPoint(closest.GetClosestPoint(parent.InverseTransformPoint(point)));
    }
    /// <summary>
    /// Gets the points from polygon.
    /// </summary>
    /// <returns>The points.</returns>
    /// <param name="space">The space.</param>
    public Vector2[] GetPoints(Space space)
    {
        // Returns a new array, so changes to it do not affect the polygon.
        Vector2[] points = new Vector2[this.points.Count];
        for (int i = 0; i < this.points.Count; i++)
        {
            points[i] = space == Space.Self ? this.points[i] : parent.TransformPoint(this.points[i]);
        }
        return points;
    }	
    public List<Vector2> GetInsidePolygonPoints(Polygon2 polygon,Space space)
    {
        List<Vector2> points = new List<Vector2>(this.points.Count);
        for (int i = 0; i < polygon.points.Count; i++)
        {
            // Each point of the other polygon is taken to world through polygon.parent and tested
            // with IsInside in world space. Points inside are returned in this polygon's local
            // space for Self, or in world space otherwise.
            Vector3 p = polygon.parent.TransformPoint(polygon.points[i]);
            if (IsInside(p))
            {
                Vector2 point = space == Space.Self ? (Vector2)parent.transform.InverseTransformPoint(p) : (Vector2)p;
                points.Add(point);
            }
        }
        return points;
    }
    public List<Vector2> GetIntersectedPolygon(Polygon2 polygon, Space space)
    {
        List<Vector2> insides = GetInsidePolygonPoints(polygon, Space.Self);
        List<Vector2> result = new List<Vector2>(points.Count);
        List<Vector2> intersections = new List<Vector2>(points.Count);

        if (GetPolygonIntersections(polygon, ref intersections, Space.Self))
        {
            for (int i = 0; i < insides.Count; i++)
            {
               
            }
        }
        return result;
    }
    /// <summary>
    /// Lazy: each point is transformed only when enumeration reaches it, using the points and
    /// parent as they are at that moment.
    /// </summary>
    public IEnumerable<Vector2> GetWorldPoints()
    {
        for (int i = 0; i < points.Count; i++)
            yield return parent.TransformPoint(points[i]);
    }
    #endregion
    #region FIND AND GET
    /// <summary>
    /// Gets the intersected segment.
    /// </summary>
    /// <returns>The intersected segment.</returns>
    /// <param name="segment">Target segment.</param>
    /// <param name="intersection">Intersection.</param>
    /// <param name="exeption">exeption.</param>
    public Segment2 GetIntersectedSegment(Segment2 segment, out Vector2 intersection, Segment2 exeption = null)
    {
        for (int i = 0; i < segments.Count; i++)
        {
            var s = segments[i];
            // exeption is skipped by reference, which lets a caller find a further edge crossed
            // after one already known. The first other crossing in list order is returned, or null
            // with Vector2.zero.
            if (ReferenceEquals(s, exeption))
                continue;

            if (s.GetIntersection(segment, out intersection))
            {
                return s;
            }          
        }
        intersection = Vector2.zero;
        return null;
    }
    /// <summary>
    /// Finds the segment.
    /// </summary>
    /// <returns>The segment.</returns>
    /// <param name="a">The segment.</param>
    public Segment2 FindSegment(Segment2 a)
    {
        // Matches on the end point b only. The first segment ending where a ends is returned, or
        // null.
        return segments.Find(s => s.b == a.b);
    }
	/// <summary>
    /// Gets the closest segment.
    /// </summary>
    /// <returns>The closest segment.</returns>
    /// <param name="point">Target position.</param>
    /// <param name="space">default Space is World.</param>
    public Segment2 GetClosestSegment(Vector2 point, Space space = Space.World)
    {
        if (space == Space.World)
            point = parent.InverseTransformPoint(point);

        // Sorts by the distance from point to the closest point on each segment, so the nearest
        // edge comes first. The shared list keeps this order afterwards, and an empty polygon
        // throws on segments[0].
        segments.Sort(( s1, s2) =>
                      {
                          return (point - s1.GetClosestPoint(point)).sqrMagnitude.CompareTo((point - s2.GetClosestPoint(point)).sqrMagnitude);
                      });

        return segments[0];
    }
    #endregion
    #region SLICE PROCESS
    public Polygon2 ProcessSlice(Intersection intersection, float minSquare = 0)
    {
        // Splits this polygon along a completed Intersection. It inserts the entry and exit points
        // into the outline and builds the outlines on either side of the cut. The larger one stays
        // as this polygon; the smaller comes back as a new Polygon2 with the same parent.
        List<Vector2> fistSlice = new List<Vector2>(points.Count);
        List<Vector2> secondSlice = new List<Vector2>(points.Count);
        // Copy of the points taken before any insertion. It is restored when either part is too
        // small, so a rejected slice leaves the polygon unchanged.
        List<Vector2> unsliced = new List<Vector2>(points);

        IntersectedPoint a = intersection.a;
        IntersectedPoint b = intersection.b;

        if (ReferenceEquals(a.intersectedSegment, b.intersectedSegment))
        {
            // Both crossings lie on the same edge, so the edge nearest a gets its midpoint
            // inserted first. For example, edge (0,0)-(4,0) gets (2,0), which puts cut points on
            // either side of it on different edges.
            a.intersectedSegment = GetClosestSegment(a.point, Space.Self);

            Vector2 mid = Vector2.MoveTowards(a.intersectedSegment.a, a.intersectedSegment.b, 
                          Vector2.Distance(a.intersectedSegment.a, a.intersectedSegment.b) / 2);

            Insert(mid, a.intersectedSegment.index_b, Space.Self);           
        }

        // Each cut point is inserted at index_b of the edge nearest to it, between that edge's two
        // ends. b goes in first, and the nearest edge for a is looked up again afterwards, because
        // that insertion rebuilt the segments.
        b.intersectedSegment = GetClosestSegment(b.point, Space.Self);
        Insert(b.point,b.intersectedSegment.index_b, Space.Self);

        a.intersectedSegment = GetClosestSegment(a.point, Space.Self);
        Insert(a.point, a.intersectedSegment.index_b, Space.Self);

        fistSlice.Clear();
        secondSlice.Clear();

        // Both indices are found again by equality, because the insertions shifted the points.
        int index_a = GetIndex(a.point, Space.Self);
        int index_b = GetIndex(b.point, Space.Self);
        // slicePoints were gathered from entry toward exit. Reversed, they lead from b back to a,
        // so each part continues from b through the cut path to a.
        intersection.slicePoints.Reverse();
        // BetweenItems supplies the outline run for each side, with the flag true giving the run
        // for the first part. Each run is then closed with b, the reversed cut path and a.
        secondSlice.AddRange(points.BetweenItems(index_a,index_b));
        secondSlice.Add(b.point);
        secondSlice.AddRange(intersection.slicePoints);
        secondSlice.Add(a.point);

        fistSlice.AddRange(points.BetweenItems(index_a, index_b,true));
        fistSlice.Add(b.point);
        fistSlice.AddRange(intersection.slicePoints);
        fistSlice.Add(a.point);

        
        // The PolygonSquare value of each part decides both the minSquare check and which part
        // stays.
        float aSquare = ColliderEditor.PolygonSquare(fistSlice);
        float bSquare = ColliderEditor.PolygonSquare(secondSlice);

        // Restoring unsliced and rebuilding segments undoes the inserted points. Returning null
        // tells Slice the cut failed.
        if (aSquare < minSquare || bSquare < minSquare)
        {
            _points = unsliced;
            UpdateSegments();
            return null;
        }
        // The part with the larger value becomes this polygon and the other is returned. On a tie,
        // the second part is kept and the first is returned.
        if (aSquare > bSquare)
        {
            _points = new List<Vector2>(fistSlice);
            UpdateSegments();
            return new Polygon2(secondSlice.ToArray(), parent);
        }
        else
        {           
            _points = new List<Vector2>(secondSlice);
            UpdateSegments();
            return new Polygon2(fistSlice.ToArray(), parent);
        } 

    }
    /// <summary>
    /// Generate segment list by polugone points.
    /// </summary>
    /// <returns>The poly segments.</returns>
    public List<Segment2> GetPolySegments()
    {
        // Same rebuild as UpdateSegments, but it returns the live segments list itself.
        segments.Clear();

        for (int i = 0; i < points.Count; i++)
        {
            int j = points.NextIndex(i);
            Segment2 s = new Segment2(points[i], points[j], i, j);
            segments.Add(s);
        }
        return segments;
    }
    /// <summary>
    /// Generate a segment list by polygon points
    /// </summary>
    /// <returns>The line segments.</returns>
    public List<Segment2> GetLineSegments()
    {
        List<Segment2> segments = new List<Segment2>(points.Count);

        // Open chain: only n-1 segments, with no segment from the last point back to the first, so
        // fewer than two points give an empty list. A new list is returned and the segments field
        // is untouched.
        for (int i = 0; i < points.Count - 1; i++)
        {
            int j = points.NextIndex(i);
            Segment2 s = new Segment2(points[i], points[j], i, j);
            segments.Add(s);
        }

        return segments;
    }
    public static List<Segment2> GetLineSegments(List<Vector2> points)
    {
        // Static form used by Slice for the cut path, with the same open-chain rule.
        List<Segment2> segments = new List<Segment2>(points.Count);

        for (int i = 0; i < points.Count - 1; i++)
        {
            int j = points.NextIndex(i);
            Segment2 s = new Segment2(points[i], points[j], i, j);
            segments.Add(s);
        }

        return segments;
    }
    public static List<Segment2> GetPolySegments(Vector2[] points)
    {
        // Static closed form: one segment per point, as in UpdateSegments, but written into a new
        // list.
        List<Segment2> segments = new List<Segment2>(points.Length);

        for (int i = 0; i < points.Length; i++)
        {
            int j = points.NextIndex(i);
            Segment2 s = new Segment2(points[i], points[j], i, j);
            segments.Add(s);
        }

        return segments;
    }
    public static List<Segment2> GetLineSegments(Vector2[] points)
    {
        List<Segment2> segments = new List<Segment2>(points.Length);

        for (int i = 0; i < points.Length - 1; i++)
        {
            int j = points.NextIndex(i);
            Segment2 s = new Segment2(points[i], points[j], i, j);
            segments.Add(s);
        }

        return segments;
    }
    public List<Segment2> GetIntersectedSegments(Vector2 a, Vector2 b,ref List<Vector2> intersections, Space space = Space.World)
    {
        // Clears intersections, then fills it in step with the returned list: intersections[k] is
        // where result[k] crosses a-b, in the requested space.
        intersections.Clear();
        List<Segment2> result = new List<Segment2>();
        if (space == Space.World)
        {
            a = parent.InverseTransformPoint(a);
            b = parent.InverseTransformPoint(b);
        }
        for (int i = 0; i < segments.Count; i++)
        {
            Segment2 s = segments[i];
            // A segment is recorded at most once.
            if (!result.Contains(s))
            {
                Vector2 intersection = Vector2.zero;
                if (s.GetIntersection(a, b, out intersection))
                {
                    if (space == Space.World)
                        intersection = parent.TransformPoint(intersection);

                    intersections.Add(intersection);
                    result.Add(s);
                }
            }
        }   
        return result;    
    }
    public List<Segment2> GetIntersectedSegments(ref List<Segment2> segs, ref List<Vector2> intersections, Space space = Space.World)
    {
        // Each polygon segment is recorded at most once, with the point of the first segs entry it
        // crosses; intersections[k] belongs to result[k].
        intersections.Clear();
        List<Segment2> result = new List<Segment2>();
        // In World mode the caller's segs list is passed by ref to Segment2.ToSelf, so whatever
        // that conversion does also applies to the caller's list.
        if (space == Space.World)
            Segment2.ToSelf(ref segs, parent);

        for (int i = 0; i < segments.Count; i++)
        {
            for (int j = 0; j < segs.Count; j++)
            {
                Segment2 s = segments[i];
                if (!result.Contains(s))
                {
                    Segment2 t = segs[j];
                    Vector2 intersection = Vector2.zero;
                    if (s.GetIntersection(t, out intersection))
                    {
                        if (space == Space.World)
                            intersection = parent.TransformPoint(intersection);

                        intersections.Add(intersection);
                        result.Add(s);
                    }
                }
            }
        }
        return result; 
    }
    public IEnumerable<Segment2> GetWorldSegments()
    {
        // Lazy world copies. The new Segment2 objects keep index_a and index_b, so they map back
        // to points, but they do not match the stored segments by reference.
        for (int i = 0; i < segments.Count; i++)
        {         
            Segment2 s = segments[i];
            yield return  new Segment2(parent.TransformPoint(s.a), 
                                        parent.TransformPoint(s.b),s.index_a,s.index_b);
        }
    }
    public List<IntersectedPoint> GetIntersections(Vector2 a, Vector2 b, Space space = Space.World)
    {
        List<IntersectedPoint> result = new List<IntersectedPoint>(); 

        if (space == Space.World)
        {
            a = parent.InverseTransformPoint(a);
            b = parent.InverseTransformPoint(b);
        }

        for ( int i = 0; i < segments.Count; i++)
        {
             Segment2 s = segments[i];
             Vector2 intersection = Vector2.zero;
             if (s.GetIntersection(a, b, out intersection))
             {
                 if (space == Space.World)
                     intersection = parent.TransformPoint(intersection);

                 // Each crossing records the polygon edge, the cut segment and the point. The cut
                 // segment is built from a and b after conversion, so in World mode it holds local
                 // coordinates while point is in world space; its indices are fixed at 0 and 1.
                 result.Add(new IntersectedPoint(s, new Segment2(a, b,0,1), intersection));
             }
        }
        return result;  
    }
    public List<IntersectedPoint> GetIntersections(Segment2 segment, Space space = Space.World)
    {
        List<IntersectedPoint> result = new List<IntersectedPoint>(); 

        if (space == Space.World)
        {
            // A copy is converted with ToSelf, so the caller's segment stays as it was. The copy
            // is what ends up in each IntersectedPoint.
            segment = new Segment2(segment.a, segment.b, segment.index_a, segment.index_b);
            segment.ToSelf(parent);      
        }

        for ( int i = 0; i < segments.Count; i++)
        {
             Segment2 s = segments[i];
             Vector2 intersection = Vector2.zero;
             if (s.GetIntersection(segment.a, segment.b, out intersection))
             {
                 if (space == Space.World)
                     intersection = parent.TransformPoint(intersection);

                 result.Add(new IntersectedPoint(s, segment, intersection));
             }
        }
        return result;  
    }
    #endregion
    /// <summary>
    /// One crossing between a polygon edge and a cut segment; Intersection pairs two of these.
    /// </summary>
    public class IntersectedPoint
    {
        public IntersectedPoint(Segment2 intersectedSegment, Segment2 sliceSegment, Vector2 point)
        {
            this.point = point;
            this.intersectedSegment = intersectedSegment;
            this.sliceSegment = sliceSegment;
        }
        public Segment2 intersectedSegment { get; set; }
        public Segment2 sliceSegment { get; set; }
        public Vector2 point { get; set; }
        public bool inserted { get; set; }
    }

    /// <summary>
    /// Bundle of cut data. Both constructors start with an empty slicePoints list.
    /// </summary>
    public class SliceInstance
    {
        public List<Vector2> slicePoints;
        public Vector2 a, b;
        public Segment2 segment_a, segment_b;
        public bool complete;
      

        public SliceInstance(Segment2 seg_a, Vector2 a)
        {
            slicePoints = new List<Vector2>();
            this.a = a;
            this.segment_a = seg_a;
        }
        public SliceInstance()
        {
            slicePoints = new List<Vector2>();
        }
    }

    /// <summary>
    /// One cut through the polygon as Slice builds it: a is the first crossing, b the second, and
    /// slicePoints holds the path points between them.
    /// </summary>
    public class Intersection
    {
        public IntersectedPoint a;
        public IntersectedPoint b;
        public Intersection()
        {
            slicePoints = new List<Vector2>();
        }

        /// <summary>
        /// True once both crossings exist. Slice stores the Intersection at that moment.
        /// </summary>
        public bool done { get { return a != null && b != null; } }  
        public List<Vector2> slicePoints { get; set; }
        /// <summary>
        /// Fills a first, then b. A third call replaces b and leaves a unchanged.
        /// </summary>
        public void AddPoint(Segment2 intersectedSegment,Segment2 sliceSegment,Vector2 point)
        {
            if (a == null)
                a = new IntersectedPoint(intersectedSegment, sliceSegment, point);
            else 
                b = new IntersectedPoint(intersectedSegment, sliceSegment, point);

        }
    }
}
