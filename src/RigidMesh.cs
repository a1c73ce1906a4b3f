/*
 * Cuts a 2D physics mesh in two along a line. Load builds the snippet pool and list, and Initilize
 * caches components and builds a pool of copies of this object. Slice splits the collider path and
 * the mesh, gives the far piece to a pooled copy and shares the pool with it. When snippets are
 * placed, one lands on each side of the cut, and children beyond the line move to the copy.
 */
using UnityEngine;
using System.Collections.Generic;

public class RigidMesh : DynamicSolidMesh
{
	[SerializeField]
	DynamicObject snippet;
	
	[HideInInspector]
	public List<DynamicObject> spawnedSnippets;

	Pool<DynamicObject> snippetPool;
	Pool<RigidMesh> pool;

	public DynamicPolygon polygon {get; private set;}
	
	
	[SerializeField] int
		maxSnippetCount = 5;

	Collider2D collider2d;
	[SerializeField]
	bool
		useSnippet;


	public override void Load ()
	{
		base.Load ();
		if (snippet != null)
			snippetPool = new Pool<DynamicObject> (snippet.gameObject, 6);
		// Slice with placeSnippet reads spawnedSnippets on this object and on the copy, so both
		// need useSnippet set.
		if (useSnippet)
			spawnedSnippets = new List<DynamicObject> (6);
	}
	
	Transform _cachedTransform;
	public Transform cachedTransform
	{
		get{
			return _cachedTransform;
		}
	}
	
	public override void Initilize ()
	{
		if (initialized)
			return;
		base.Initilize();
		_cachedTransform = transform;
		polygon = gameObject.AddComponentIfNull<DynamicPolygon>();
		collider2d = GetComponent<Collider2D>();
		polygon.Init();
		polygon.Load();
		pool = new Pool<RigidMesh> (gameObject, poolSize);
	}


	public bool isVisible {get; private set;}
	public void SetVisible(bool visible)
	{
		// Renderer and collider switch together, so a hidden piece neither draws nor collides;
		// passing the current state does nothing.
		if (visible != isVisible)
		{
			isVisible = visible;
			meshRenderer.enabled = visible;
			collider2d.enabled = visible;
		}
	}

	public bool Slice(Vector2 a, Vector2 b, float sliceForce, bool placeSnippet = true)
	{
		if (placeSnippet)
			if (spawnedSnippets.Count == maxSnippetCount || snippet == null)
				return false;

		Polygon3 p3 = new Polygon3(alphaBounds, transform);
		List<Polygon3.IntersectedPoint> intersections = p3.GetIntersections(a,b);
		// Fewer than two crossings means no cut; the first two crossings give the cut's ends,
		// midpoint and length.
		if (intersections.Count > 1)
		{
			if (placeSnippet)
			{
				for (int i = 0; i < spawnedSnippets.Count; i++) {
					var cur = spawnedSnippets[i];
					var left = (Vector2)transform.TransformPoint(cur.transform.localPosition + new Vector3(cur.transform.localScale.x/2, 0));
					var right = (Vector2)transform.TransformPoint(cur.transform.localPosition - new Vector3(cur.transform.localScale.x/2, 0));

					// A cut is refused if it crosses a snippet's width segment, or if its midpoint
					// falls within 0.3 of that snippet's x scale from the snippet's center, e.g.
					// within 0.3 units for a snippet of width 1.
					if (ColliderEditor.FindSegmentIntersection(left, right, a, b) != Vector2.zero || 
					    Vector2.Distance(ColliderEditor.Middle(intersections[0].point, intersections[1].point) , cur.transform.position) < 0.3f * cur.transform.localScale.x)
						return false;
				}
			}
			List<Vector2> points = new List<Vector2>(new Vector2[]{a,b});
			Polygon2 poly2;

			Polygon2 poly = new Polygon2 (polygon.polygonCollider.points, transform);

			if ( poly.Slice(out poly2, points) ) {
				Polygon3[] polys = SliceMesh(a,b);
				if ( polys == null)
					return false;


				DeparentAll();
				// The copy starts at this pose with this velocity and spin, so both pieces keep
				// the motion.
				RigidMesh r = pool.Pick(transform.position, transform.rotation, null);
				Rigidbody2D body = polygon.body;
				r.polygon.body.velocity = body.velocity;
				r.polygon.body.angularVelocity = body.angularVelocity;
				ParentBack();
				
				
				r.polygon.polygonCollider.SetPath (0, poly2.points.ToArray ());
				polygon.polygonCollider.SetPath (0, poly.points.ToArray ());
				
				float dc = Vector2.Distance( polys[0].GetCenter(Space.Self), poly.GetCenter(Space.Self));
				float d = Vector2.Distance(polys[1].GetCenter(Space.Self), poly.GetCenter(Space.Self));
				// The sign of so marks which side of line a-b this object's center lies on; it
				// decides which children move and which way each piece is pushed.
				float so = ColliderEditor.Cross3(a, b, polygon.GetCenter());
				
				if (placeSnippet)
				{
					DynamicObject snippet2 = snippetPool.Pick();
					DynamicObject snippet3 = snippetPool.Pick();
					
					snippet3.gameObject.SetActive(true);
					
					snippet2.transform.SetParent(transform);
					
					
					snippet2.gameObject.SetActive(true);
					
					Vector3 middle = ColliderEditor.Middle(intersections[0].point, intersections[1].point);
					snippet2.transform.position = middle;
					snippet3.transform.position = middle;
					float eu = InterfaceData.EulerToTarget(a, b);
					snippet2.transform.eulerAngles = new Vector3(0, 0, eu);
					snippet3.transform.eulerAngles = new Vector3(0, 0, eu + 180f);
					float scl = Vector2.Distance(intersections[0].point, intersections[1].point);
					snippet2.transform.localScale = new Vector3(scl, scl, 1);
					snippet3.transform.localScale = new Vector3(scl, scl, 1);
					snippet2.transform.SetLocalZ(-0.001f);
					
					snippet3.transform.SetParent(r.transform);
					r.spawnedSnippets.Add(snippet3);
					spawnedSnippets.Add(snippet2);
					snippet3.transform.SetLocalZ(-0.001f);
					
					r.polygon.children.Add(snippet3);
					polygon.children.Add(snippet2);

					for (int i = 0; i < polygon.children.Count; i++) 
					{
						DynamicObject obj = polygon.children[i];
						float so2 =  ColliderEditor.Cross3(a, b, obj.transform.position);

						// Only strictly opposite signs move a child, so a child on the line stays;
						// i-- revisits the index that Remove shifted into.
						if ((so < 0 && so2 > 0) || (so > 0 && so2 < 0))
						{
							obj.transform.SetParent(r.transform);
							r.spawnedSnippets.Add(obj);
							r.polygon.children.Add(obj);
							polygon.children.Remove(obj);
							spawnedSnippets.Remove(obj);
							i--;
						}
					}
				}

				r.transform.SetLocalZ(0.1f);
				
				// The mesh half nearer the kept collider's center stays here: with dc 0.2 and d
				// 1.5, this object takes polys[0] and the copy takes polys[1].
				if (dc < d)
				{
					SetVerticesAndTriangulate(polys[0].points.ToArray());
					r.SetVerticesAndTriangulate(polys[1].points.ToArray());
				}
				else
				{
					SetVerticesAndTriangulate(polys[1].points.ToArray());
					r.SetVerticesAndTriangulate(polys[0].points.ToArray());
				}

				Vector2 perp = (a-b).Perpendicular ();
				// Equal, opposite pushes perpendicular to the cut drive the pieces apart.
				r.polygon.body.AddForce( perp * (so > 0 ? sliceForce : -sliceForce) );
				
				body.AddForce (perp * (so > 0 ? -sliceForce : sliceForce));
				
				r.pool = pool;

				return true;


			}
			return false;

		}
		return false;
	}


	public static RigidMesh Create(string name)
	{
		GameObject obj = new GameObject(name);

		RigidMesh mesh = obj.AddComponent<RigidMesh>();
		// Auto mass lets Unity derive the body's mass from its colliders' area and density.
		mesh.GetComponent<Rigidbody2D>().useAutoMass = true;

		return mesh;
	}
}
