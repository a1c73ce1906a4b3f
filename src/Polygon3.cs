/*
 * Keeps a polygon as a ring of points in the local space of a parent Transform, with a matching
 * list of Segment3 edges that UpdateSegments rebuilds from the points after each structural edit.
 * Public methods take World or Self positions and convert them through parent before testing
 * containment, finding nearest points or segments, or finding crossings with lines, segment lists
 * or other polygons. Slicing turns a path or line into an Intersection pair of boundary crossings.
 * ProcessSlice then inserts the crossing points, splits the ring along the cut, keeps the larger
 * part in this polygon and returns the smaller part as a new Polygon3. Several queries sort the
 * shared segments list in place, so its order follows the last query rather than the point order,
 * while each segment's index_a and index_b still refer into points.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[System.Serializable]
public class Polygon3 {
  /// <summary>
  /// One crossing between a polygon edge and a slicing segment: the crossing point plus both
  /// segments that produced it.
  /// </summary>
  public class IntersectedPoint {
    public IntersectedPoint(Segment3 intersectedSegment, Segment3 sliceSegment, Vector3 point) {
      this.point = point;
      this.intersectedSegment = intersectedSegment;
      this.sliceSegment = sliceSegment;
    }
		public Segment3 intersectedSegment { get; set; }
    public Segment3 sliceSegment { get; set; }
    public Vector3 point { get; set; }

    public bool inserted { get; set; }
	}

  /// <summary>
  /// Holds a slice start a on segment_a and the path points gathered after it; neither constructor
  /// sets b, segment_b or complete, so callers fill those in.
  /// </summary>
  public class SliceInstance  {
		public List<Vector3> slicePoints;
    public Vector3 a;
    public Vector3 b;

		public Segment3 segment_a;
		public Segment3 segment_b;

    public bool complete;

    public SliceInstance(Segment3 seg_a, Vector3 a) {
      this.slicePoints = new List<Vector3>();
      this.a = a;
      this.segment_a = seg_a;
    }

		public SliceInstance() {
			this.slicePoints = new List<Vector3>();
		}
	}

  /// <summary>
  /// A pair of boundary crossings (a, then b) plus the path points that lie between them inside the
  /// polygon, which become the extra vertices along the cut.
  /// </summary>
  public class Intersection {
    public IntersectedPoint a;
    public IntersectedPoint b;

		public List<Vector3> slicePoints { get; set; }

    public Intersection() {
			this.slicePoints = new List<Vector3>();
		}

		public bool done {
			get {
				return ((a != null) && (b != null));
			}
		}

		/// <summary>
		/// The first call fills a and every later call fills b, so a third call replaces b while a
		/// stays the first crossing.
		/// </summary>
		public void AddPoint(Segment3 intersectedSegment, Segment3 sliceSegment, Vector3 point) {
      if (this.a == null) {
        this.a = new IntersectedPoint(intersectedSegment, sliceSegment, point);
      } else {
        this.b = new IntersectedPoint(intersectedSegment, sliceSegment, point);
      }
		}
	}

  /// <summary>
  /// Builds one Segment3 per input point, paired with the point that NextItem and NextIndex give
  /// for i, and copies the points, which are taken to be already in parent's local space.
  /// </summary>
  public Polygon3(Vector3[] points, Transform parent) {
    _segments = new List<Segment3>(points.Length);
    _points = new List<Vector3>(points.Length);

    for (int i = 0; i < points.Length; i++) {
      _segments.Add(new Segment3(points[i], points.NextItem(i), i, points.NextIndex(i)));
      this.points.Add(points[i]);
    }

    _parent = parent;
  }
  /// <summary>
  /// Vertices in parent's local space; segments is derived from this list and has to be rebuilt
  /// whenever it changes.
  /// </summary>
  [SerializeField] List<Vector3> _points;
  [SerializeField] List<Segment3> _segments;
  [SerializeField] Transform _parent;

  public List<Vector3> points {
    get { return _points; }
  }

	public List<Segment3> segments {
		get { return _segments; }
	}

	public Transform parent {
		get { return _parent; }
	}

  /// <summary>
  /// Reinitialises an existing instance the same way the constructor does, replacing both lists
  /// with new ones rather than clearing them.
  /// </summary>
  public void Init(List<Vector3> points, Transform parent) {
    _segments = new List<Segment3>(points.Count);
    _points = new List<Vector3>(points.Count);

    for (int i = 0; i < points.Count; i++) {
      segments.Add(new Segment3(points[i], points.NextItem(i), i, points.NextIndex(i)));
      this.points.Add(points[i]);
    }

    _parent = parent;
  }

  /// <summary>
  /// Rebuilds segments from points so that segment i runs from point i to point NextIndex(i); every
  /// editing method below calls this after changing points.
  /// </summary>
  public void UpdateSegments() {
    segments.Clear();

    for (int i = 0; i < points.Count; i++) {
      int nextIndex = points.NextIndex(i);

			Segment3 seg = new Segment3(points[i], points[nextIndex], i, nextIndex);
			segments.Add(seg);
    }
  }

	/// <summary>
	/// A World position is converted into parent's local space before it is stored; a Self position
	/// is stored as given.
	/// </summary>
	public void SetPoint(int index, Vector3 pos, Space space = Space.World) {
		points[index] = (space == Space.World) ? parent.InverseTransformPoint(pos) : pos;
		UpdateSegments();
	}

  public void Remove(int index) {
    points.RemoveAt(index);
    UpdateSegments();
  }

  /// <summary>
  /// Moves the local origin to pivot without moving the shape in the world. For example, with a
  /// local pivot of (2,1), point (3,1) becomes (1,0) and parent moves to the world position of
  /// (2,1), so TransformPoint gives the same world point as before.
  /// </summary>
  public void SetPivot(Vector3 pivot) {
    pivot = parent.InverseTransformPoint(pivot);
    for (int i = 0; i < points.Count; i++) {
      points[i] -= pivot;
    }

    parent.position = parent.TransformPoint(pivot);
    UpdateSegments();
  }

	public void Insert(Vector3 point, int index, Space space = Space.World) {
    points.Insert(index, (space == Space.World) ? parent.InverseTransformPoint(point) : point);
    UpdateSegments();
	}

  /// <summary>
  /// After the rebuild, seg is replaced by the new segment that starts at the old seg.a, which is
  /// the first half of the segment that was split when the point was inserted there.
  /// </summary>
  public void Insert(Vector3 point, int index, ref Segment3 seg, Space space = Space.World) {
    points.Insert(index, (space == Space.World) ? parent.InverseTransformPoint(point) : point);
    UpdateSegments();
    Vector3 seg_a = seg.a;
    seg = segments.Find(s => s.a == seg_a);
  }

	/// <summary>
	/// Orders points by the value InterfaceData.EulerToTarget gives for each point against the
	/// center converted into local space; clockwise = false simply reverses that order.
	/// </summary>
	public void Sort(Vector3 center, bool clockwise = true) {
    points.Sort((p1, p2) => {
			Vector3 c = parent.InverseTransformPoint(center);
			float a1 = InterfaceData.EulerToTarget(p1, c);
			float a2 = InterfaceData.EulerToTarget(p2, c);
			return a1.CompareTo(a2);
		});

		if (!clockwise) {
		  points.Reverse();
		}
    UpdateSegments();
	}

	/// <summary>
	/// Appends without calling UpdateSegments, so segments does not include the new point until
	/// another method rebuilds them.
	/// </summary>
	public void Add(Vector3 point, Space space = Space.World) {
    if (space == Space.World) {
      point = parent.InverseTransformPoint(point);
    }
		points.Add(point);
	}

	public bool Contains(Vector3 point, Space space = Space.World) {
    if (space == Space.World) {
      point = parent.InverseTransformPoint(point);
    }
		return IsInside(point, Space.Self);
	}

  /// <summary>
  /// Every point has to be inside; an empty list returns true.
  /// </summary>
  public bool Contains(List<Vector3> points, Space space = Space.World) {
    for (int i = 0; i < points.Count; i++) {
      Vector3 p = (space == Space.World) ? parent.InverseTransformPoint(points[i]) : points[i];
      if (!IsInside(p, Space.Self)) {
        return false;
      }
    }
    return true;
  }

  public bool Contains(List<Segment3> segs, Space space = Space.World) {
    for (int i = 0; i < segs.Count; i++) {
      if (!IsInside(segs[i].a, space) || !IsInside(segs[i].b, space)) {
        return false;
      }
    }

    return true;
  }

  // space is not used: the slice path is always taken in world space, as in Polygon2.Slice.
  public bool Slice(out Polygon3 piece, List<Vector3> slicePath, Space space = Space.Self, float minPieceSquare = 0) {
    // Turns the path into local-space line segments and walks them until one crossing pair is
    // complete. Crossings are collected into lastIntersection, and path ends that lie inside are
    // collected between the two crossings. The first complete pair goes to ProcessSlice with
    // minPieceSquare; it returns false for a path of fewer than two points or when no pair forms.
    piece = null;
    if (slicePath.Count < 2) {
      return false;
    }
    var intersections = new List<Intersection>();

    List<Segment3> lineSegments = GetLineSegments(slicePath);
    Segment3.ToSelf(lineSegments, parent);
    Vector3 intersection;

    Intersection lastIntersection = new Intersection();

    // The check at the top ends the walk on the path segment after the one that completed the
    // first pair.
    for (int i = 0; i < lineSegments.Count; i++) {
      if (intersections.Count > 0){
        break;
      }

      Segment3 slice_seg = lineSegments[i];

      bool slice_seg_a_outside = !IsInside(slice_seg.a, Space.Self);
      bool slice_seg_b_outside = !IsInside(slice_seg.b, Space.Self);

      // Skip segment if first point of slice is inside of polygon
      if ((i == 0) && (!slice_seg_a_outside)) {
        continue;
      }

      // When one end lies inside, polygon edges are tried in order of their distance from the
      // segment's start, so the crossing nearer that start is recorded first.
      if (!slice_seg_b_outside || !slice_seg_a_outside) {
        segments.Sort((s1, s2) => {
          return (s1.GetClosestPoint(slice_seg.a) - slice_seg.a).sqrMagnitude.CompareTo((s2.GetClosestPoint(slice_seg.a) - slice_seg.a).sqrMagnitude);
        });
      }

      for (int j = 0; j < segments.Count; j++) {
        var poly_seg = segments[j];

        if (slice_seg.GetIntersection(poly_seg, out intersection)) {
          // Crossings carry over between path segments, so a pair can start on one path segment
          // and finish on a later one.
          lastIntersection.AddPoint(poly_seg, slice_seg, intersection);

          if (lastIntersection.done) {
            intersections.Add(lastIntersection);
            lastIntersection = new Intersection();
          }
        }
      }

      if (lastIntersection.done) {
        if (slice_seg_a_outside && slice_seg_b_outside) {
          intersections.Add(lastIntersection);
          lastIntersection = new Intersection();
        } else if (slice_seg_b_outside) {
          intersections.Add(lastIntersection);
          lastIntersection = new Intersection();
        }

        continue;
      } else {
        // While the pair is still open and this path segment ends inside, its end becomes an
        // interior vertex of the cut.
        if (!slice_seg_b_outside) {
          lastIntersection.slicePoints.Add(slice_seg.b);
        }
      }
    }  

    // Only the first collected pair is applied; piece is null when ProcessSlice rejects the split.
    if (intersections.Count > 0) {
     piece = ProcessSlice(intersections[0], minPieceSquare);
      return piece != null;
    }

    return false;  
  }

  /// <summary>
  /// Straight cut from a to b, given in world space. Both ends must be outside the polygon, and the
  /// first two crossings in the current segment order form the pair; the result reports whether a
  /// pair was found.
  /// </summary>
  public bool Slice(out Polygon3 piece, Vector3 a, Vector3 b) {
    piece = null;
    Segment3 sliceSeg = new Segment3(a, b);
    sliceSeg.ToSelf(parent);
    Vector3 intersection;

    Intersection lastIntersection = new Intersection();
    bool slice_seg_a_outside = !IsInside(sliceSeg.a, Space.Self);
    bool slice_seg_b_outside = !IsInside(sliceSeg.b, Space.Self);

    if (!slice_seg_b_outside || !slice_seg_a_outside) {
      return false;
    }

    for (int i = 0; i < segments.Count; i++) {
      Segment3 seg = segments[i];

      if (sliceSeg.GetIntersection(seg, out intersection)) {
        lastIntersection.AddPoint(seg, sliceSeg, intersection);

        if (lastIntersection.done) {
          break;
        }
      }
    }

    if (lastIntersection.done) {
      piece = ProcessSlice(lastIntersection, 0);
    }

    return lastIntersection.done;
  }

  /// <summary>
  /// True when every vertex of polygon, taken through world space, is inside this polygon.
  /// </summary>
  public bool IsPolygonInside(Polygon3 polygon) {
    return GetInsidePolygonPoints(polygon, Space.Self).Count == polygon.points.Count;
  }

	public bool IsInside(Vector3 point, Space space = Space.World) {
    point = (space == Space.World) ? parent.InverseTransformPoint(point) : point;
    return ColliderEditor.IsInside(point, points);
	}

  /// <summary>
  /// In World space both point and result are world positions. The distance uses only x and y
  /// because the vectors convert to Vector2.
  /// </summary>
  public bool FindClosestPoint(Vector3 point, float delta, out Vector3 result, Space space = Space.World) {
    result = GetClosestPoint(point, space);
    return Vector2.Distance(point, result) <= delta;
  }

  /// <summary>
  /// Returns the first crossing found in the current order of segments, not the one nearest to a.
  /// </summary>
  public bool GetIntersection(Vector3 a, Vector3 b, out Vector3 intersection, Space space = Space.Self) {

    switch (space) {
      case Space.Self:
        for (int i = 0; i < segments.Count; i++) {
          var pseg = segments[i];

          if (pseg.GetIntersection(a, b, out intersection)) {
            return true;
          }
        }

        intersection = Vector3.zero;
        return false;

      case Space.World:
        foreach (var pseg in GetWorldSegments()) {
          if (pseg.GetIntersection(a, b, out intersection)) {
            return true;
          }
        }

        intersection = Vector3.zero;
        return false;
    }

    intersection = Vector3.zero;
    return false;
  }

	public bool IsIntersecting(Vector3 a, Vector3 b, Space space = Space.Self) {
    Vector3 intersection = Vector3.zero;
    switch (space) {
      case Space.Self:
        for (int i = 0; i < segments.Count; i++) {
          var pseg = segments[i];

          if (pseg.GetIntersection(a, b, out intersection)) {
            return true;
          }
        }

        return false;

      case Space.World:
        foreach (var pseg in GetWorldSegments()) {
          if (pseg.GetIntersection(a, b, out intersection)) {
            return true;
          }
        }

        return false;
    }

    return false;
	}

  public bool GetIntersection(Segment3 segment, out Vector3 intersection) {
    for (int i = 0; i < segments.Count; i++) {
      var pseg = segments[i];

      if (pseg.GetIntersection(segment, out intersection)) {
        return true;
      }
    }

    intersection = Vector3.zero;
    return false;
  }

  /// <summary>
  /// Converts each edge of polygon from its own local space through world space into this polygon's
  /// local space. Results are appended to the caller's list, which is not cleared, and true means
  /// that list holds anything.
  /// </summary>
  public bool GetPolygonIntersections(Polygon3 polygon, ref List<Vector3> intersections, Space space = Space.Self) {
    Vector3 intersection = Vector3.zero;

    switch (space) {
      case (Space.Self):
        for (int i = 0; i < this.segments.Count; i++) {
          var slice_seg = this.segments[i];

          for (int j = 0; j < polygon.segments.Count; j++) {
            var poly_seg = polygon.segments[j];

            if (slice_seg.GetIntersection(
              this.parent.InverseTransformPoint(polygon.parent.TransformPoint(poly_seg.a)), 
              this.parent.InverseTransformPoint(polygon.parent.TransformPoint(poly_seg.b)), 
              out intersection)) 
            {
              intersections.Add(intersection);
            }
          }
        }

        return intersections.Count > 0;
  
      case (Space.World):
        for (int i = 0; i < this.segments.Count; i++) {
          var slice_seg = this.segments[i];

          for (int j = 0; j < polygon.segments.Count; j++) {
            var poly_seg = polygon.segments[j];

            if (slice_seg.GetIntersection(
              this.parent.InverseTransformPoint(polygon.parent.TransformPoint(poly_seg.a)),
              this.parent.InverseTransformPoint(polygon.parent.TransformPoint(poly_seg.b)),
              out intersection)) 
            {
              // For World, each crossing is found in local space and then transformed back to
              // world space.
              intersections.Add(this.parent.TransformPoint(intersection));
            }
          }
        }

        return intersections.Count > 0;
    }

    return intersections.Count > 0;
  }

	/// <summary>
	/// Tests every ordered pair of distinct segments, so each pair is checked twice; any crossing
	/// that Segment3.GetIntersection reports counts as broken.
	/// </summary>
	public bool IsBroken() {
    for (int i = 0; i < segments.Count; i++) {
      var mainSeg = segments[i];
      for (int j = 0; j < segments.Count; j++) {
        if (i != j) {
          var seg = segments[j];
          Vector3 intersection;
          if (mainSeg.GetIntersection(seg, out intersection)) {
            return true;
          }
        }
      }
    }

    return false;
	}

  /// <summary>
  /// Sorts segments in place by the distance from point to each segment's start, then returns that
  /// start's position in points.
  /// </summary>
  public int GetClosestPointIndex(Vector3 point, Space space = Space.World) {
    if (space == Space.World) {
      point = parent.InverseTransformPoint(point);
    }

    segments.Sort((s1, s2) => {
      return (point - s1.a).sqrMagnitude.CompareTo((point - s2.a).sqrMagnitude);
    });

    return GetIndex(segments[0].a, Space.Self);
  }

  public int GetClosestPointIndex(Vector3 point, float delta, Space space = Space.World) {
    if (space == Space.World) {
      point = parent.InverseTransformPoint(point);
    }

    segments.Sort((s1, s2) => {
      return (point - s1.a).sqrMagnitude.CompareTo((point - s2.a).sqrMagnitude);
    });

    // Returns -1 when the nearest vertex is farther than delta, measured in x and y only.
    return Vector2.Distance(segments[0].a, point) <= delta ? GetIndex(segments[0].a, Space.Self) : -1;
  }

  /// <summary>
  /// Uses Vector3 ==, which in Unity is an approximate comparison, and returns the first match or
  /// -1.
  /// </summary>
  public int GetIndex(Vector3 point, Space space = Space.Self) {
    if (space == Space.World) {
      point = parent.InverseTransformPoint(point);
    }

    for (int i = 0; i < points.Count; i++) {
      if (points[i] == point) {
        return i;
      }
    }

    return -1;
  }

  public int GetSegmentIndex(Vector3 point) {
    return segments.FindIndex(i => i.a == point);
  }

	public int GetSegmentIndex(Segment3 seg) {
		return segments.FindIndex(i => i == seg);
	}

  /// <summary>
  /// Returns index_a of the segment whose start is nearest, which is a point index rather than the
  /// segment's position in the freshly sorted list.
  /// </summary>
  public int GetClosestSegmentIndex(Vector3 point, Space space = Space.World) {
		if (space == Space.World) {
	    point = parent.InverseTransformPoint(point);
		}

	  segments.Sort((s1, s2) => {
	     return (point - s1.a).sqrMagnitude.CompareTo((point - s2.a).sqrMagnitude);
	   });

		return segments[0].index_a;
  }

  public float GetPolygonSquare() {
    return ColliderEditor.PolygonSquare(points);
  }

	/// <summary>
	/// World computes the area from world-space points, so parent's scale changes the result.
	/// </summary>
	public float GetSquare(Space space = Space.Self) {
		return (space == Space.Self) ? ColliderEditor.PolygonSquare(points) : ColliderEditor.PolygonSquare(GetPoints(Space.World));
	}

  public Vector3 GetPoint(int index, Space space = Space.Self) {
    return (space == Space.Self) ? points[index] : parent.TransformPoint(points[index]);
  }

	public Vector3 GetCenter(Space space = Space.Self) {
    Vector3 centroid = ColliderEditor.GetCentroid(points);
    return ((space == Space.World) ? parent.TransformPoint(centroid) : centroid);
  }

	/// <summary>
	/// In World space, the nearest segment and the nearest point on it are found in local space and
	/// the result is transformed back to world space.
	/// </summary>
	public Vector3 GetClosestPoint(Vector3 point, Space space = Space.World) {
		Segment3 seg = (space == Space.Self) ? GetClosestSegment(point, Space.Self) : GetClosestSegment(point, Space.World);
    return (space == Space.Self) ? seg.GetClosestPoint(point) : parent.TransformPoint(seg.GetClosestPoint(parent.InverseTransformPoint(point)));
	}

  public Vector3[] GetPoints(Space space) {
    Vector3[] points = new Vector3[this.points.Count];
    for (int i = 0; i < points.Length; i++) {
      points[i] = (space == Space.Self) ? this.points[i] : parent.TransformPoint(this.points[i]);
    }

    return points;
  }

  /// <summary>
  /// Returns polygon's vertices that lie inside this polygon, in this polygon's local space for
  /// Self or in world space otherwise.
  /// </summary>
  public List<Vector3> GetInsidePolygonPoints(Polygon3 polygon, Space space) {
    var result = new List<Vector3>(points.Count);
    for (int i = 0; i < polygon.points.Count; i++) {
      var p = polygon.parent.TransformPoint(polygon.points[i]);
      if (IsInside(p, Space.World)) {
        var _p = (space == Space.Self) ? parent.transform.InverseTransformPoint(p) : p;
        result.Add(_p);
      }
    }

    return result;
  }

  public List<Vector3> GetIntersectedPolygon(Polygon3 polygon, Space space) {
    var polySegPoints = GetInsidePolygonPoints(polygon, Space.Self);
    var result = new List<Vector3>(points.Count);
    var intersections = new List<Vector3>(points.Count);

    if (GetPolygonIntersections(polygon, ref intersections, Space.Self)) {
      for (int i = 0; i < polySegPoints.Count; i++) {
        
      }
    }

    return result;
  }

  /// <summary>
  /// Lazy: points are read and transformed while the caller enumerates, so later edits show up.
  /// </summary>
  public IEnumerable<Vector3> GetWorldPoints() {
    for (int i = 0; i < points.Count; i++) {
      yield return parent.TransformPoint(points[i]);
    }
  }
	
  /// <summary>
  /// Returns the first crossed segment other than exeption, or null with a zero intersection.
  /// </summary>
  public Segment3 GetIntersectedSegment(Segment3 segment, out Vector3 intersection, Segment3 exeption = null) {
    for (int i = 0; i < segments.Count; i++) {
      var seg = segments[i];

			if (seg == exeption) {
				continue;
			}

      if (seg.GetIntersection(segment, out intersection)) {
        return seg;
      }
    }
   
    intersection = Vector3.zero;
    return null;
  }

  /// <summary>
  /// Matches by end point b only.
  /// </summary>
  public Segment3 FindSegment(Segment3 a) {
    return segments.Find(s => s.b == a.b);
  }

  /// <summary>
  /// Sorts the shared segments list by true distance from point to each segment and returns the
  /// nearest one; with no segments the index access throws.
  /// </summary>
  public Segment3 GetClosestSegment(Vector3 point, Space space = Space.World) {
    if (space == Space.World) {
      point = parent.InverseTransformPoint(point);
    }

    segments.Sort((s1, s2) => {
      Vector3 p1 = s1.GetClosestPoint(point);
      Vector3 p2 = s2.GetClosestPoint(point);

      float m1 = (p1 - point).sqrMagnitude;
      float m2 = (p2 - point).sqrMagnitude;

      return m1.CompareTo(m2);
    });


    return segments[0];
  }

	/// <summary>
	/// Applies a crossing pair to this polygon. It inserts both crossing points into the ring,
	/// builds the two halves and compares their areas. If either half is below minSquare, the
	/// original points are restored and null is returned. Otherwise this polygon keeps the larger
	/// half and the smaller half is returned as a new Polygon3 with the same parent.
	/// </summary>
	public Polygon3 ProcessSlice(Intersection intersection, float minSquare = 0) {
    var poly_a  = new List<Vector3>(points.Count);
    var poly_b  = new List<Vector3>(points.Count);
    // Copy of the original vertices, taken before any insertion, so a rejected split can be
    // undone.
    var unsliced = new List<Vector3>(points);

    var int_1 = intersection.a;
    var int_2 = intersection.b;

    // When both crossings lie on one edge, that edge is first split at its midpoint before the
    // crossing points are inserted.
    if (int_1.intersectedSegment == int_2.intersectedSegment) {
      int_1.intersectedSegment = GetClosestSegment(int_1.point, Space.Self);
      Vector3 middle = Vector3.MoveTowards(int_1.intersectedSegment.a, int_1.intersectedSegment.b, Vector2.Distance(int_1.intersectedSegment.a, int_1.intersectedSegment.b) / 2);
      // Inserting at index_b puts the point between a and b. For a segment 3→4 it lands at index 4
      // and pushes the old point 4 to 5; for the closing segment (n-1)→0 it goes to index 0, which
      // is still between them around the ring.
      Insert(middle, int_1.intersectedSegment.index_b, Space.Self);
    }

    // Every Insert rebuilds segments and shifts indices, so int_1's edge is looked up again only
    // after int_2 has been inserted.
    int_2.intersectedSegment = GetClosestSegment(int_2.point, Space.Self);
    Insert(int_2.point, int_2.intersectedSegment.index_b, Space.Self);

    int_1.intersectedSegment = GetClosestSegment(int_1.point, Space.Self);
    Insert(int_1.point, int_1.intersectedSegment.index_b, Space.Self);

    poly_a.Clear();
    poly_b.Clear();

    int index_A = GetIndex(int_1.point);
    int index_B = GetIndex(int_2.point);

    // The slice points were gathered going from the first crossing toward the second; reversing
    // them makes them run from int_2 back to int_1, the order in which they follow int_2 in each
    // half.
    intersection.slicePoints.Reverse();

    // Each half is the ring points that BetweenItems returns for the two indices (plain for
    // poly_b, with the flag for poly_a), closed by int_2, the cut points and int_1.
    poly_b.AddRange(points.BetweenItems(index_A, index_B));
    poly_b.Add(int_2.point);
    poly_b.AddRange(intersection.slicePoints);
    poly_b.Add(int_1.point);

    poly_a.AddRange(points.BetweenItems(index_A, index_B, true));
    poly_a.Add(int_2.point);
    poly_a.AddRange(intersection.slicePoints);
    poly_a.Add(int_1.point);

    float squareA = ColliderEditor.PolygonSquare(poly_a);
    float squareB = ColliderEditor.PolygonSquare(poly_b);

    // For example, with minSquare 0.5 and halves of area 3 and 0.2, the split is rejected and the
    // original ring comes back.
    if ((squareA < minSquare) || (squareB < minSquare)) {
      _points = unsliced;
      UpdateSegments();
      return null;
    }

		if (squareA > squareB) {
			_points = new List<Vector3>(poly_a);
			UpdateSegments();
			return new Polygon3(poly_b.ToArray(), parent);
		} else {
			_points = new List<Vector3>(poly_b);
			UpdateSegments();
			return new Polygon3(poly_a.ToArray(), parent);
		}
	}

  /// <summary>
  /// Rebuilds this polygon's own segments as a closed ring and returns that shared list itself, not
  /// a copy.
  /// </summary>
  public List<Segment3> GetPolySegments() {
    segments.Clear();
    for (int i = 0; i < points.Count; i++) {
      int nextIndex = points.NextIndex(i, 0);
      Segment3 seg = new Segment3(points[i], points[nextIndex], i, nextIndex);
      segments.Add(seg);
    }

    return segments;
  }

  /// <summary>
  /// Open chain: n points give n - 1 segments in a new list, and the last point is not joined back
  /// to the first; this polygon's segments are left unchanged.
  /// </summary>
  public List<Segment3> GetLineSegments() {
    var segments = new List<Segment3>(points.Count);
    for (int i = 0; i < points.Count - 1; i++) {
      int nextIndex = points.NextIndex(i, 0);
      var seg = new Segment3(points[i], points[nextIndex], i, nextIndex);
      segments.Add(seg);
    }

    return segments;
  }

  /// <summary>
  /// Open chain over the given points; a list of fewer than two points gives no segments.
  /// </summary>
  public static List<Segment3> GetLineSegments(List<Vector3> points) {
    var segs = new List<Segment3>(points.Count);

    for (int i = 0; i < points.Count - 1; i++) {
      int nextIndex = points.NextIndex(i, 0);
      Segment3 seg = new Segment3(points[i], points[nextIndex], i, nextIndex);
      
      segs.Add(seg);
    }

    return segs;
  }

  /// <summary>
  /// Closed ring over the given points, with one segment per point.
  /// </summary>
  public static List<Segment3> GetPolySegments(Vector3[] points) {
    var segs = new List<Segment3>(points.Length);

    for (int i = 0; i < points.Length; i++) {
      int nextIndex = points.NextIndex(i, 0);
      Segment3 seg = new Segment3(points[i], points[nextIndex], i, nextIndex);
      
      segs.Add(seg);
    }

    return segs;
  }

  public static List<Segment3> GetLineSegments(Vector3[] points) {
    var segs = new List<Segment3>(points.Length);

    for (int i = 0; i < points.Length - 1; i++) {
      int nextIndex = points.NextIndex(i, 0);
      Segment3 seg = new Segment3(points[i], points[nextIndex], i, nextIndex);
      
      segs.Add(seg);
    }

    return segs;
  }

  /// <summary>
  /// Clears the caller's intersections and fills it in step with the returned segments, so entry k
  /// is where segment k was crossed. Each polygon edge appears at most once.
  /// </summary>
  public List<Segment3> GetIntersectedSegments(Vector3 a, Vector3 b, ref List<Vector3> intersections, Space space = Space.World) {
    intersections.Clear();
    List<Segment3> intersectedSegments = new List<Segment3>();

    if (space == Space.World) {
      a = parent.InverseTransformPoint(a);
      b = parent.InverseTransformPoint(b);
    }

    for (int i = 0; i < segments.Count; i++) {
      Segment3 pSeg = segments[i];

      if (!intersectedSegments.Contains(pSeg)) {
        Vector3 intr = Vector3.zero;
        if (pSeg.GetIntersection(a, b, out intr)) {
          if (space == Space.World) {
            intr = parent.TransformPoint(intr);
          }

          intersections.Add(intr);
          intersectedSegments.Add(pSeg);
        }
      }
    }

    return intersectedSegments;
  }

  /// <summary>
  /// Each polygon edge is recorded once, at its first crossing with any segment in segs, which
  /// keeps intersections index-aligned with the returned list.
  /// </summary>
  public List<Segment3> GetIntersectedSegments(ref List<Segment3> segs, ref List<Vector3> intersections, Space space = Space.World) {
    intersections.Clear();
    List<Segment3> intersectedSegments = new List<Segment3>();

    if (space == Space.World) {
      Segment3.ToSelf(segs, parent);
    }

    for (int i = 0; i < segments.Count; i++) {
      for (int j = 0; j < segs.Count; j++) {
        Segment3 pSeg = segments[i];

        if (!intersectedSegments.Contains(pSeg)) {
          Segment3 mSeg = segs[j];
          Vector3 intr = Vector3.zero;

          if (pSeg.GetIntersection(mSeg, out intr)) {
            if (space == Space.World) {
              intr = parent.TransformPoint(intr);
            }

            intersections.Add(intr);
            intersectedSegments.Add(pSeg);
          }
        }
      }
    }

    return intersectedSegments;
  }

  /// <summary>
  /// Yields new world-space copies that keep each segment's index_a and index_b.
  /// </summary>
  public IEnumerable<Segment3> GetWorldSegments() {
    for (int i = 0; i < segments.Count; i++) {
      var s = segments[i];
      yield return new Segment3(parent.TransformPoint(s.a), parent.TransformPoint(s.b), s.index_a, s.index_b);
    }
  }

  /// <summary>
  /// Reports every edge crossed by a to b. Each result carries a new local-space Segment3(a, b, 0,
  /// 1) as its slicing segment and a point in the requested space.
  /// </summary>
  public List<IntersectedPoint> GetIntersections(Vector3 a, Vector3 b, Space space = Space.World) {
    var result = new List<IntersectedPoint>();

    if (space == Space.World) {
      a = parent.InverseTransformPoint(a);
      b = parent.InverseTransformPoint(b);
    }

    for (int i = 0; i < segments.Count; i++) {
      Segment3 seg = segments[i];
      Vector3 interesection = Vector3.zero;

      if (seg.GetIntersection(a, b, out interesection)) {
        interesection = (space == Space.World) ? parent.TransformPoint(interesection) : interesection;
        result.Add(new IntersectedPoint(seg, new Segment3(a, b, 0, 1), interesection));
      }
    }

    return result;
  }

  public List<IntersectedPoint> GetIntersections(Segment3 segment, Space space = Space.World) {
    var result = new List<IntersectedPoint>();

    if (space == Space.World) {
      // A new Segment3 is converted instead of the argument, so the caller's segment object stays
      // in world space.
      segment = new Segment3(segment.a, segment.b, segment.index_a, segment.index_b);
      segment.ToSelf(parent);
    }

    for (int i = 0; i < segments.Count; i++) {
      Segment3 seg = segments[i];
      Vector3 interesection = Vector3.zero;

      if (seg.GetIntersection(segment.a, segment.b, out interesection)) {
        interesection = (space == Space.World) ? parent.TransformPoint(interesection) : interesection;
        result.Add(new IntersectedPoint(seg, segment, interesection));
      }
    }

    return result;
  }
}
