// Stand-in for Unity's Mesh: vertex arrays (copied in and out, as Unity does), triangles, bounds worked out from the vertices, and normals from the triangles.
using System;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0];
		Vector3[] _normals = new Vector3[0];
		Vector2[] _uv = new Vector2[0];
		int[] _triangles = new int[0];
		BoneWeight[] _boneWeights = new BoneWeight[0];
		Matrix4x4[] _bindposes = new Matrix4x4[0];
		Bounds _bounds;

		public Vector3[] vertices { get { return Copy(_vertices); } set { _vertices = Copy(value); } }
		public Vector3[] normals { get { return Copy(_normals); } set { _normals = Copy(value); } }
		public Vector2[] uv { get { return Copy(_uv); } set { _uv = Copy(value); } }
		public BoneWeight[] boneWeights { get { return Copy(_boneWeights); } set { _boneWeights = Copy(value); } }
		public Matrix4x4[] bindposes { get { return Copy(_bindposes); } set { _bindposes = Copy(value); } }

		// Setting the triangles recalculates the bounds, as in Unity.
		public int[] triangles
		{
			get { return Copy(_triangles); }
			set
			{
				_triangles = Copy(value);
				RecalculateBounds();
			}
		}

		public Bounds bounds { get { return _bounds; } set { _bounds = value; } }

		public int vertexCount { get { return _vertices.Length; } }

		public void Clear()
		{
			_vertices = new Vector3[0];
			_normals = new Vector3[0];
			_uv = new Vector2[0];
			_triangles = new int[0];
			_boneWeights = new BoneWeight[0];
			_bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			var b = new Bounds();
			if (_vertices.Length > 0)
			{
				Vector3 min = _vertices[0], max = _vertices[0];
				foreach (Vector3 v in _vertices)
				{
					min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
					max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
				}
				b.center = new Vector3((min.x + max.x) / 2f, (min.y + max.y) / 2f, (min.z + max.z) / 2f);
				b.size = new Vector3(max.x - min.x, max.y - min.y, max.z - min.z);
			}
			_bounds = b;
		}

		// Each vertex gets the normalized sum of the normals of the triangles that use it.
		public void RecalculateNormals()
		{
			var sums = new Vector3[_vertices.Length];
			for (int i = 0; i + 2 < _triangles.Length; i += 3)
			{
				int a = _triangles[i], b = _triangles[i + 1], c = _triangles[i + 2];
				if (a >= sums.Length || b >= sums.Length || c >= sums.Length)
					continue;
				Vector3 face = Vector3.Cross(_vertices[b] - _vertices[a], _vertices[c] - _vertices[a]);
				sums[a] = sums[a] + face;
				sums[b] = sums[b] + face;
				sums[c] = sums[c] + face;
			}
			for (int i = 0; i < sums.Length; i++)
				sums[i] = sums[i].magnitude > 0f ? sums[i].normalized : new Vector3(0f, 0f, -1f);
			_normals = sums;
		}

		// A separate mesh with the same data (MeshFilter.mesh and BakeMesh use it).
		internal void CopyTo(Mesh target)
		{
			target._vertices = Copy(_vertices);
			target._normals = Copy(_normals);
			target._uv = Copy(_uv);
			target._triangles = Copy(_triangles);
			target._boneWeights = Copy(_boneWeights);
			target._bindposes = Copy(_bindposes);
			target._bounds = _bounds;
		}

		static T[] Copy<T>(T[] source)
		{
			return source == null ? new T[0] : (T[])source.Clone();
		}
	}
}
