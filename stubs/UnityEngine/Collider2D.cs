// Stand-in for Unity's 2D colliders (Collider2D, Box, Circle, Polygon, Edge): shape settings, and the world shape that Physics2D tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		Vector2 m_Offset;
		bool m_IsTrigger;
		PhysicsMaterial2D m_Material;

		public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
		public PhysicsMaterial2D sharedMaterial { get { return m_Material; } set { m_Material = value; } }

		// The body this collider moves with: a Rigidbody2D on its object or the nearest parent with one.
		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
					if (body != null) return body;
				}
				return null;
			}
		}

		// The world axis-aligned box around the shape (z: the object's z, no depth).
		public Bounds bounds
		{
			get
			{
				Physics2D.Shape s = WorldShape();
				var b = new Bounds();
				b.SetMinMax(new Vector3(s.minX, s.minY, transform.position.z), new Vector3(s.maxX, s.maxY, transform.position.z));
				return b;
			}
		}

		// The shape in world space (the base collider has none: a point at the object).
		internal virtual Physics2D.Shape WorldShape()
		{
			return Physics2D.Shape.Circle(transform.TransformPoint(m_Offset), 0f);
		}

		// Area in world units, for Rigidbody2D.useAutoMass.
		internal virtual float WorldArea() { return 0f; }

		internal Vector2 WorldPoint(Matrix4x4 m, Vector2 local) { return m.MultiplyPoint3x4(local + m_Offset); }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		Vector2 m_Size = new Vector2(1f, 1f);

		public Vector2 size { get { return m_Size; } set { m_Size = value; } }

		internal override Physics2D.Shape WorldShape()
		{
			Matrix4x4 m = transform.localToWorldMatrix;
			float hx = m_Size.x / 2f, hy = m_Size.y / 2f;
			var corners = new[] { WorldPoint(m, new Vector2(-hx, -hy)), WorldPoint(m, new Vector2(hx, -hy)),
				WorldPoint(m, new Vector2(hx, hy)), WorldPoint(m, new Vector2(-hx, hy)) };
			return Physics2D.Shape.Polygons(new List<Vector2[]> { corners });
		}

		internal override float WorldArea()
		{
			Vector3 s = transform.lossyScale;
			return Math.Abs(m_Size.x * s.x * m_Size.y * s.y);
		}
	}

	public sealed class CircleCollider2D : Collider2D
	{
		float m_Radius = 0.5f;

		public float radius { get { return m_Radius; } set { m_Radius = value; } }

		// Scaled by the larger of the x and y scales, as Unity.
		float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return m_Radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			}
		}

		internal override Physics2D.Shape WorldShape()
		{
			return Physics2D.Shape.Circle(WorldPoint(transform.localToWorldMatrix, Vector2.zero), WorldRadius);
		}

		internal override float WorldArea() { float r = WorldRadius; return (float)Math.PI * r * r; }
	}

	// One or more closed outlines (paths); `points` is path 0.
	public sealed class PolygonCollider2D : Collider2D
	{
		// A new polygon collider is a regular pentagon of radius 0.5 (Unity takes a sprite's outline or a default shape).
		List<Vector2[]> m_Paths = new List<Vector2[]> { Pentagon() };

		// Path 0; setting it makes it the only path.
		public Vector2[] points
		{
			get { return m_Paths.Count > 0 ? (Vector2[])m_Paths[0].Clone() : new Vector2[0]; }
			set
			{
				m_Paths.Clear();
				m_Paths.Add(value == null ? new Vector2[0] : (Vector2[])value.Clone());
			}
		}

		// Sets one path; paths up to `index` are added as needed.
		public void SetPath(int index, Vector2[] points)
		{
			if (index < 0) throw new ArgumentOutOfRangeException("index");
			while (m_Paths.Count <= index) m_Paths.Add(new Vector2[0]);
			m_Paths[index] = points == null ? new Vector2[0] : (Vector2[])points.Clone();
		}

		internal override Physics2D.Shape WorldShape()
		{
			Matrix4x4 m = transform.localToWorldMatrix;
			var paths = new List<Vector2[]>();
			foreach (Vector2[] path in m_Paths)
			{
				if (path.Length == 0) continue;
				var world = new Vector2[path.Length];
				for (int i = 0; i < path.Length; i++) world[i] = WorldPoint(m, path[i]);
				paths.Add(world);
			}
			if (paths.Count == 0) return base.WorldShape();
			return Physics2D.Shape.Polygons(paths);
		}

		internal override float WorldArea()
		{
			float area = 0f;
			foreach (Vector2[] path in WorldShape().paths ?? new List<Vector2[]>())
				area += Math.Abs(Physics2D.SignedArea(path));
			return area;
		}

		static Vector2[] Pentagon()
		{
			var p = new Vector2[5];
			for (int i = 0; i < 5; i++)
			{
				double a = Math.PI / 2 + i * 2 * Math.PI / 5;
				p[i] = new Vector2(0.5f * (float)Math.Cos(a), 0.5f * (float)Math.Sin(a));
			}
			return p;
		}
	}

	// An open chain of line segments; it has no inside.
	public sealed class EdgeCollider2D : Collider2D
	{
		Vector2[] m_Points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

		public Vector2[] points
		{
			get { return (Vector2[])m_Points.Clone(); }
			set { m_Points = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
		}

		internal override Physics2D.Shape WorldShape()
		{
			if (m_Points.Length == 0) return base.WorldShape();
			Matrix4x4 m = transform.localToWorldMatrix;
			var world = new Vector2[m_Points.Length];
			for (int i = 0; i < m_Points.Length; i++) world[i] = WorldPoint(m, m_Points[i]);
			return Physics2D.Shape.Chain(world);
		}
	}
}
