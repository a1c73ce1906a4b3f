// Stand-in for Unity's Physics2D: the physics step (bodies move, newly touching colliders get OnCollisionEnter2D/OnTriggerEnter2D),
// gravity, the layer collision switches, and shape queries (RaycastAll, OverlapCircleNonAlloc). No collision response, no joints.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Physics2D
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		// Acceleration of bodies with gravityScale 1 (Unity's default).
		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

		static readonly bool[,] ignoredLayers = new bool[32, 32];
		static Scene contactScene;
		static HashSet<Pair> touching = new HashSet<Pair>();

		// Layers that do not collide with each other (the layer collision matrix). The layer "Ignore" collides with nothing anyway.
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			ignoredLayers[layer1, layer2] = ignore;
			ignoredLayers[layer2, layer1] = ignore;
		}

		// One physics step of `step` seconds over the loaded scene (Scene calls it after each FixedUpdate): each simulated
		// body integrates forces, gravity, drag and velocity (or goes to its MovePosition target) and writes its transform;
		// then colliders of different bodies that now overlap and did not at the previous step get the enter message.
		public static void Simulate(float step)
		{
			if (step <= 0f) return;
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
				body.Step(step);
			DetectContacts();
		}

		sealed class Entry
		{
			internal Collider2D collider;
			internal Rigidbody2D body;
			internal Shape shape;
			internal int layer;
		}

		sealed class Contact
		{
			internal Entry a, b;
			internal Vector2 point, normal;   // normal from b to a
			internal Collision2D forA, forB;
		}

		static void DetectContacts()
		{
			Scene scene = Scene.current;
			if (scene != contactScene)
			{
				touching.Clear();
				contactScene = scene;
			}
			// Colliders on the layer named "Ignore" never get contacts here. Unity gives no layer
			// name such a rule and goes only by the collision matrix.
			int ignoreLayer = LayerMask.NameToLayer("Ignore");
			var entries = new List<Entry>();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
			{
				if (!c.enabled || c.gameObject.layer == ignoreLayer) continue;
				Rigidbody2D body = c.attachedRigidbody;
				if (body != null && !body.simulated) continue;
				entries.Add(new Entry { collider = c, body = body, shape = c.WorldShape(), layer = c.gameObject.layer & 31 });
			}
			entries.Sort((p, q) => p.shape.minX.CompareTo(q.shape.minX));
			HashSet<Pair> joined = JoinedBodies();

			var now = new HashSet<Pair>();
			var news = new List<Contact>();
			for (int i = 0; i < entries.Count; i++)
			{
				Entry a = entries[i];
				for (int j = i + 1; j < entries.Count && entries[j].shape.minX <= a.shape.maxX; j++)
				{
					Entry b = entries[j];
					if (b.shape.minY > a.shape.maxY || b.shape.maxY < a.shape.minY) continue;
					if (!MayTouch(a, b, joined)) continue;
					Vector2 point, normal;
					if (!Touch(a.shape, b.shape, out point, out normal)) continue;
					var key = new Pair(a.collider, b.collider);
					now.Add(key);
					if (!touching.Contains(key))
						news.Add(new Contact { a = a, b = b, point = point, normal = normal });
				}
			}
			// Pairs that stay in contact get no stay message, and pairs that part get no exit
			// message. Unity sends OnCollisionStay2D/Exit2D and OnTriggerStay2D/Exit2D.
			touching = now;

			// Every message of the step is worked out before any script runs.
			foreach (Contact c in news)
				if (!c.a.collider.isTrigger && !c.b.collider.isTrigger)
				{
					Vector2 va = Velocity(c.a), vb = Velocity(c.b);
					c.forA = new Collision2D(c.b.collider, c.b.body, vb - va, c.point, c.normal);
					c.forB = new Collision2D(c.a.collider, c.a.body, va - vb, c.point, -c.normal);
				}
			foreach (Contact c in news)
			{
				if (c.forA == null)
				{
					Send(c.a, "OnTriggerEnter2D", c.b.collider);
					Send(c.b, "OnTriggerEnter2D", c.a.collider);
				}
				else
				{
					Send(c.a, "OnCollisionEnter2D", c.forA);
					Send(c.b, "OnCollisionEnter2D", c.forB);
				}
			}
		}

		// Different bodies (static colliders count as one "world" body), at least one dynamic body (any body for triggers),
		// layers that collide, and not two bodies held by a joint that has enableCollision off.
		static bool MayTouch(Entry a, Entry b, HashSet<Pair> joined)
		{
			if (a.body == b.body) return false;
			if (ignoredLayers[a.layer, b.layer]) return false;
			if (a.collider.isTrigger || b.collider.isTrigger)
			{
				if (a.body == null && b.body == null) return false;
			}
			else if (!IsDynamic(a.body) && !IsDynamic(b.body)) return false;
			return a.body == null || b.body == null || !joined.Contains(new Pair(a.body, b.body));
		}

		static bool IsDynamic(Rigidbody2D body) { return body != null && !body.isKinematic; }

		static Vector2 Velocity(Entry e) { return e.body != null ? e.body.WorldVelocity() : Vector2.zero; }

		// Body pairs connected by an enabled joint with enableCollision off.
		static HashSet<Pair> JoinedBodies()
		{
			var set = new HashSet<Pair>();
			foreach (Joint2D joint in Object.FindObjectsOfType<Joint2D>())
			{
				if (!joint.enabled || joint.enableCollision || joint.connectedBody == null) continue;
				Rigidbody2D own = joint.GetComponent<Rigidbody2D>();
				if (own != null) set.Add(new Pair(own, joint.connectedBody));
			}
			return set;
		}

		// To the collider's object, and to its body's object when that is another one (as Unity does for compound bodies).
		static void Send(Entry e, string message, object arg)
		{
			if (e.collider == null) return;
			e.collider.gameObject.SendMessage(message, arg);
			if (e.body != null && e.body.gameObject != e.collider.gameObject)
				e.body.gameObject.SendMessage(message, arg);
		}

		// ---- queries ----

		// Every collider the segment from origin along direction (up to distance) passes through, nearest first.
		// A collider the segment starts in is hit at the origin.
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit2D>();
			Vector2 dir = direction.normalized;
			if (dir.sqrMagnitude == 0f) return hits.ToArray();
			foreach (Collider2D c in QueryColliders(layerMask))
			{
				float t;
				if (Raycast(c.WorldShape(), origin, dir, distance, out t))
					hits.Add(new RaycastHit2D(c, t));
			}
			hits.Sort((p, q) => p.distance.CompareTo(q.distance));
			return hits.ToArray();
		}

		// Puts the colliders that overlap the circle into results (as many as fit) and returns how many it put.
		public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = DefaultRaycastLayers)
		{
			int count = 0;
			Shape circle = Shape.Circle(point, radius);
			foreach (Collider2D c in QueryColliders(layerMask))
			{
				if (count >= results.Length) break;
				Vector2 p, n;
				if (Touch(c.WorldShape(), circle, out p, out n))
					results[count++] = c;
			}
			return count;
		}

		// Enabled colliders of the loaded scene (triggers too) on the layers of the mask, not on bodies taken out of the simulation.
		static IEnumerable<Collider2D> QueryColliders(int layerMask)
		{
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
			{
				if (!c.enabled || (layerMask & (1 << (c.gameObject.layer & 31))) == 0) continue;
				Rigidbody2D body = c.attachedRigidbody;
				if (body != null && !body.simulated) continue;
				yield return c;
			}
		}

		// ---- shapes ----

		// A collider's outline in world space: a circle, closed polygons, or an open chain of segments.
		internal sealed class Shape
		{
			internal bool isCircle, isChain;
			internal Vector2 center;
			internal float radius;
			internal List<Vector2[]> paths;
			internal float minX, minY, maxX, maxY;

			internal Vector2 middle { get { return isCircle ? center : new Vector2((minX + maxX) / 2f, (minY + maxY) / 2f); } }

			internal static Shape Circle(Vector2 center, float radius)
			{
				return new Shape { isCircle = true, center = center, radius = radius,
					minX = center.x - radius, maxX = center.x + radius, minY = center.y - radius, maxY = center.y + radius };
			}

			internal static Shape Polygons(List<Vector2[]> paths) { return Outline(paths, false); }
			internal static Shape Chain(Vector2[] points) { return Outline(new List<Vector2[]> { points }, true); }

			static Shape Outline(List<Vector2[]> paths, bool chain)
			{
				var s = new Shape { isChain = chain, paths = paths,
					minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue };
				foreach (Vector2[] path in paths)
					foreach (Vector2 p in path)
					{
						s.minX = Math.Min(s.minX, p.x); s.maxX = Math.Max(s.maxX, p.x);
						s.minY = Math.Min(s.minY, p.y); s.maxY = Math.Max(s.maxY, p.y);
					}
				return s;
			}

			// The segments of the outline (closed for polygons), worked out once.
			Segment[] edges;

			internal Segment[] Edges()
			{
				if (edges != null) return edges;
				var list = new List<Segment>();
				if (!isCircle)
					foreach (Vector2[] path in paths)
					{
						int n = path.Length;
						int count = isChain ? n - 1 : (n > 1 ? n : 0);
						int outside = isChain ? 0 : SignedArea(path) > 0f ? 1 : -1;
						for (int i = 0; i < count; i++)
							list.Add(new Segment { a = path[i], b = path[(i + 1) % n], outside = outside });
					}
				return edges = list.ToArray();
			}

			internal bool Contains(Vector2 p)
			{
				if (isCircle) return (p - center).sqrMagnitude < radius * radius;
				if (isChain) return false;
				foreach (Vector2[] path in paths)
					if (path.Length > 2 && InPolygon(p, path)) return true;
				return false;
			}
		}

		internal struct Segment
		{
			internal Vector2 a, b;
			internal int outside;   // polygon side: 1 the outside is right of a->b (counter-clockwise outline), -1 left; 0 a chain

			// The side facing out of the polygon; for a chain, the side facing `toward`.
			internal Vector2 Normal(Vector2 toward)
			{
				Vector2 d = b - a;
				Vector2 n = new Vector2(d.y, -d.x).normalized;
				if (outside != 0) return outside > 0 ? n : -n;
				return Vector2.Dot(n, toward - a) >= 0f ? n : -n;
			}
		}

		// Whether two shapes overlap; if so, a contact point (the middle of the overlap) and the normal from b's surface toward a.
		internal static bool Touch(Shape a, Shape b, out Vector2 point, out Vector2 normal)
		{
			point = normal = Vector2.zero;
			if (a.isCircle && b.isCircle)
			{
				Vector2 d = a.center - b.center;
				float dist = d.magnitude;
				if (dist >= a.radius + b.radius) return false;
				normal = dist > 1e-6f ? d / dist : Vector2.up;
				point = ((b.center + normal * b.radius) + (a.center - normal * a.radius)) / 2f;
				return true;
			}
			if (a.isCircle) return CircleTouch(a, b, out point, out normal, false);
			if (b.isCircle) return CircleTouch(b, a, out point, out normal, true);
			if (a.isChain && b.isChain) return false;   // edges do not collide with edges (as Unity)

			Vector2 sum = Vector2.zero;
			int count = 0;
			foreach (Segment ea in a.Edges())
				foreach (Segment eb in b.Edges())
				{
					Vector2 p;
					if (Cross(ea.a, ea.b, eb.a, eb.b, out p)) { sum += p; count++; }
				}
			foreach (Vector2[] path in a.paths)
				foreach (Vector2 v in path)
					if (b.Contains(v)) { sum += v; count++; }
			foreach (Vector2[] path in b.paths)
				foreach (Vector2 v in path)
					if (a.Contains(v)) { sum += v; count++; }
			if (count == 0) return false;
			point = sum / count;
			normal = SurfaceNormal(b, point, a.middle);
			return true;
		}

		// circle against an outline; `flip`: the circle is shape b (the normal then points from the circle to the outline).
		static bool CircleTouch(Shape circle, Shape other, out Vector2 point, out Vector2 normal, bool flip)
		{
			point = normal = Vector2.zero;
			Vector2 c = circle.center;
			bool inside = other.Contains(c);
			Vector2 closest = c;
			float best = float.MaxValue;
			Segment nearest = default(Segment);
			foreach (Segment e in other.Edges())
			{
				Vector2 q = ClosestOnSegment(c, e.a, e.b);
				float d = (q - c).sqrMagnitude;
				if (d < best) { best = d; closest = q; nearest = e; }
			}
			if (best == float.MaxValue) return false;
			if (!inside && best >= circle.radius * circle.radius) return false;
			// normal from the outline toward the circle: out of the outline through its nearest side
			Vector2 n = inside ? closest - c : c - closest;
			n = n.sqrMagnitude > 1e-12f ? n.normalized : nearest.Normal(c);
			point = closest;
			normal = flip ? -n : n;
			return true;
		}

		// The outward normal of b at point p, facing toward `toward` (a's middle) where b has no inside.
		static Vector2 SurfaceNormal(Shape b, Vector2 p, Vector2 toward)
		{
			float best = float.MaxValue;
			Vector2 n = Vector2.zero;
			foreach (Segment e in b.Edges())
			{
				float d = (ClosestOnSegment(p, e.a, e.b) - p).sqrMagnitude;
				if (d < best) { best = d; n = e.Normal(toward); }
			}
			if (n.sqrMagnitude > 0f) return n;
			n = (toward - b.middle).normalized;
			return n.sqrMagnitude > 0f ? n : Vector2.up;
		}

		static bool Raycast(Shape s, Vector2 origin, Vector2 dir, float maxDistance, out float t)
		{
			t = 0f;
			if (s.Contains(origin)) return true;
			if (s.isCircle)
			{
				Vector2 m = origin - s.center;
				float b = Vector2.Dot(m, dir), c = m.sqrMagnitude - s.radius * s.radius;
				float disc = b * b - c;
				if ((c > 0f && b > 0f) || disc < 0f) return false;
				t = Math.Max(0f, -b - (float)Math.Sqrt(disc));
				return t <= maxDistance;
			}
			bool hit = false;
			t = float.MaxValue;
			foreach (Segment e in s.Edges())
			{
				Vector2 edge = e.b - e.a;
				float denom = CrossZ(dir, edge);
				if (Math.Abs(denom) < 1e-12f) continue;
				Vector2 w = e.a - origin;
				float along = CrossZ(w, edge) / denom, u = CrossZ(w, dir) / denom;
				if (along < 0f || along > maxDistance || u < 0f || u > 1f || along >= t) continue;
				t = along;
				hit = true;
			}
			return hit;
		}

		// ---- plane geometry ----

		internal static float SignedArea(Vector2[] path)
		{
			float area = 0f;
			for (int i = 0, n = path.Length; i < n; i++)
				area += CrossZ(path[i], path[(i + 1) % n]);
			return area / 2f;
		}

		static float CrossZ(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }

		static bool InPolygon(Vector2 p, Vector2[] poly)
		{
			bool inside = false;
			for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
				if ((poly[i].y > p.y) != (poly[j].y > p.y)
					&& p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
					inside = !inside;
			return inside;
		}

		static Vector2 ClosestOnSegment(Vector2 p, Vector2 a, Vector2 b)
		{
			Vector2 ab = b - a;
			float len = ab.sqrMagnitude;
			if (len == 0f) return a;
			float t = Mathf.Clamp01(Vector2.Dot(p - a, ab) / len);
			return a + ab * t;
		}

		// Where segments ab and cd cross (parallel ones do not).
		static bool Cross(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out Vector2 point)
		{
			point = Vector2.zero;
			Vector2 r = b - a, s = d - c;
			float denom = CrossZ(r, s);
			if (Math.Abs(denom) < 1e-12f) return false;
			Vector2 w = c - a;
			float t = CrossZ(w, s) / denom, u = CrossZ(w, r) / denom;
			if (t < 0f || t > 1f || u < 0f || u > 1f) return false;
			point = a + r * t;
			return true;
		}

		// An unordered pair of objects, compared by reference.
		struct Pair : IEquatable<Pair>
		{
			readonly object a, b;

			public Pair(object a, object b) { this.a = a; this.b = b; }

			public bool Equals(Pair o)
			{
				return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
			}

			public override bool Equals(object obj) { return obj is Pair p && Equals(p); }
			public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b); }
		}
	}
}
