// Stand-in for Unity's Transform: parent/children, local values (position, rotation, scale) and the world values derived from them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 lp;                          // localPosition
		internal Quaternion lr = Quaternion.identity; // localRotation
		internal Vector3 ls = Vector3.one;             // localScale
		internal Transform parentField;
		internal readonly List<Transform> children = new List<Transform>();

		// ---- local values ----
		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

		// ---- world values ----
		public Vector3 position
		{
			get { return parentField == null ? lp : parentField.TransformPoint(lp); }
			set { lp = parentField == null ? value : parentField.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentField == null ? lr : parentField.rotation * lr; }
			set { lr = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		// Product of the scales up the hierarchy (exact when parents are not rotated against their scale, as in Unity).
		public Vector3 lossyScale { get { return parentField == null ? ls : Scale(parentField.lossyScale, ls); } }

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 v = lp + lr * Scale(ls, position);
			return parentField == null ? v : parentField.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 v = parentField == null ? position : parentField.InverseTransformPoint(position);
			return Unscale(Quaternion.Inverse(lr) * (v - lp), ls);
		}

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(lp, lr, ls);
				return parentField == null ? local : parentField.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		// ---- hierarchy ----
		public Transform parent { get { return parentField; } set { SetParent(value, true); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform parent) { SetParent(parent, true); }

		// worldPositionStays: keep world position, rotation and (as far as possible) scale; else keep the local values.
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, parentField)) return;
			for (Transform t = parent; t != null; t = t.parentField)
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("Cannot make '" + name + "' a child of itself or of its own child.");
					return;
				}
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			Attach(parent);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				ls = parentField == null ? ws : Unscale(ws, parentField.lossyScale);
			}
			Scene.Refresh(go);
		}

		// Moves under `parent` (null: a root of the object's scene) keeping the local values; the object joins the
		// parent's scene. Does not send messages (callers refresh).
		internal void Attach(Transform parent)
		{
			if (parentField != null) parentField.children.Remove(this);
			else if (go.scene != null) go.scene.roots.Remove(go);
			parentField = parent;
			if (parent != null)
			{
				parent.children.Add(this);
				Scene.SetScene(go, parent.go.scene);
			}
			else if (go.scene != null)
				go.scene.roots.Add(go);
		}

		// ---- sibling order (among the parent's children, or the scene's roots) ----
		IList Siblings
		{
			get
			{
				if (parentField != null) return parentField.children;
				return go.scene != null ? (IList)go.scene.roots : null;
			}
		}

		object SiblingEntry { get { return parentField != null ? (object)this : go; } }

		public int GetSiblingIndex() { IList s = Siblings; return s == null ? 0 : s.IndexOf(SiblingEntry); }

		public void SetSiblingIndex(int index)
		{
			IList s = Siblings;
			if (s == null) return;
			object me = SiblingEntry;
			s.Remove(me);
			s.Insert(Math.Max(0, Math.Min(index, s.Count)), me);
		}

		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		// ---- find ----
		// A child by name, or a path "a/b/c" (each part a direct child by name); inactive children count.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.go.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t.parentField)
				if (ReferenceEquals(t, parent)) return true;
			return false;
		}

		// foreach over the direct children (a snapshot, so the loop may reparent them).
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		// ---- per-axis scale helpers (a zero scale gives 0, not infinity) ----
		static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
		static Vector3 Unscale(Vector3 a, Vector3 s) { return new Vector3(Div(a.x, s.x), Div(a.y, s.y), Div(a.z, s.z)); }
	}
}
