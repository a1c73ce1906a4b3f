// Stand-in for Unity's GameObject: components (a Transform first), active state with OnEnable/OnDisable, layer, tag, Find, SendMessage.
// UI objects: `new GameObject(name, typeof(RectTransform))`, or `new GameObject(name)` then AddComponent<RectTransform>(),
// which replaces the plain Transform (keeping parent, children and local values).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal Scene scene;      // the scene this object belongs to (null: not loaded yet, or a prefab kept out of the scene)
		internal bool dying;       // being destroyed: gets no more messages

		// After a scene is loaded, a new object is a root of it (AddComponent then gives Awake/OnEnable at once);
		// before Load it belongs to no scene until it is passed to Scene.Load (or parented under such an object).
		public GameObject(string name) : this(name, false)
		{
			if (Scene.current != null && Scene.current.loaded)
				Scene.current.AddRoot(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		// Bare object for cloning: no Transform and no scene.
		internal GameObject(string name, bool withoutTransform)
		{
			this.name = name;
			if (!withoutTransform)
			{
				var t = new Transform();
				t.go = this;
				components.Add(t);
			}
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";
		public bool CompareTag(string tag) { return this.tag == tag; }

		public bool activeSelf { get { return activeSelfField; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentField)
					if (!t.go.activeSelfField) return false;
				return true;
			}
		}

		// Turns the object on or off; children follow (OnEnable/OnDisable, Awake on first activation in a loaded scene).
		// Turning off stops the coroutines of its scripts and its children's.
		public void SetActive(bool value)
		{
			if (destroyed || activeSelfField == value) return;
			activeSelfField = value;
			Scene.Refresh(this);
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (destroyed) throw new InvalidOperationException("AddComponent on destroyed GameObject '" + name + "'");
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform) && !(transform is RectTransform))
					ReplaceTransform(new RectTransform());
				return transform;
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in new[] { req.m_Type0, req.m_Type1 })
					if (need != null && GetComponentOfType(need) == null)
						AddComponent(need);
			Component.constructingFor = this;
			var c = (Component)Activator.CreateInstance(type, true);
			Component.constructingFor = null;
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour mb)
			{
				EmptyCollections(mb);
				Scene.Reconcile(mb);
			}
			return c;
		}

		// As Unity does for a new script: its serialized array and list fields that hold nothing get an empty one.
		static void EmptyCollections(MonoBehaviour mb)
		{
			for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (JsonUtility.IsSerializedField(f) && f.GetValue(mb) == null && JsonUtility.IsSerializedCollection(f.FieldType))
						f.SetValue(mb, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
		}

		void ReplaceTransform(Transform next)
		{
			Transform old = transform;
			next.go = this;
			next.lp = old.lp; next.lr = old.lr; next.ls = old.ls;
			next.parentField = old.parentField;
			if (old.parentField != null)
				old.parentField.children[old.parentField.children.IndexOf(old)] = next;
			next.children.AddRange(old.children);
			foreach (Transform child in next.children)
				child.parentField = next;
			old.children.Clear();
			old.destroyed = true;
			components[0] = next;
		}

		internal Component GetComponentOfType(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T found) return found;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components)
				if (c is T found) list.Add(found);
			return list.ToArray();
		}

		// Self first, then children depth first; without includeInactive only objects active in the hierarchy count.
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(list, includeInactive, true);
			return list.Count > 0 ? list[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(list, includeInactive, false);
			return list.ToArray();
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			Collect(results, includeInactive, false);
		}

		void Collect<T>(List<T> list, bool includeInactive, bool firstOnly)
		{
			if (!includeInactive && !activeInHierarchy) return;
			CollectBelow(list, includeInactive, firstOnly);
		}

		bool CollectBelow<T>(List<T> list, bool includeInactive, bool firstOnly)
		{
			if (!includeInactive && !activeSelfField) return false;
			foreach (Component c in components)
				if (c is T found)
				{
					list.Add(found);
					if (firstOnly) return true;
				}
			foreach (Transform child in transform.children.ToArray())
				if (child.go.CollectBelow(list, includeInactive, firstOnly) && firstOnly) return true;
			return false;
		}

		// Self, then parents (objects active in the hierarchy only).
		public T GetComponentInParent<T>()
		{
			if (!activeInHierarchy) return default(T);
			for (Transform t = transform; t != null; t = t.parentField)
				foreach (Component c in t.go.components)
					if (c is T found) return found;
			return default(T);
		}

		// Calls methodName (private or public, no parameter or one taking `value`) on every enabled script of this
		// object, if it is active in the hierarchy. Scripts without the method are skipped silently.
		public void SendMessage(string methodName, object value = null)
		{
			if (destroyed || !activeInHierarchy) return;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && mb.enabledField && !mb.destroyed)
					Scene.SendTo(mb, methodName, value);
		}

		// ---- find ----
		// The first object with that name (or "a/b" path from a root) that is active in the loaded scene.
		public static GameObject Find(string name)
		{
			Scene s = Scene.current;
			if (s == null || !s.loaded || name == null) return null;
			int slash = name.IndexOf('/');
			if (slash >= 0)
			{
				string first = name.Substring(0, slash), rest = name.Substring(slash + 1);
				foreach (GameObject root in s.roots)
					if (root.activeSelfField && !root.destroyed && root.name == first)
					{
						Transform t = root.transform.Find(rest);
						if (t != null && t.go.activeInHierarchy) return t.go;
					}
				return null;
			}
			foreach (GameObject go in Scene.ActiveObjects<GameObject>())
				if (go.name == name) return go;
			return null;
		}

		// An object named after the shape, with a MeshFilter (blank mesh), a MeshRenderer and, where the stand-ins have one,
		// the matching 3D collider (Sphere: SphereCollider, Capsule: CapsuleCollider).
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			var go = new GameObject(type.ToString());
			var mesh = new Mesh();
			mesh.name = type.ToString();
			go.AddComponent<MeshFilter>().sharedMesh = mesh;
			go.AddComponent<MeshRenderer>();
			if (type == PrimitiveType.Sphere) go.AddComponent<SphereCollider>();
			else if (type == PrimitiveType.Capsule) go.AddComponent<CapsuleCollider>();
			return go;
		}
	}
}
