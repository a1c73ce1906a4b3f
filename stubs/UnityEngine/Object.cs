// Stand-in for Unity's Object: name, "destroyed counts as null", Instantiate (deep clone with reference remapping), Destroy, FindObject(s)OfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;

		// A component's name is its GameObject's name, as in Unity.
		public string name
		{
			get { var c = this as Component; return c != null && c.go != null ? c.go.name : _name; }
			set { var c = this as Component; if (c != null && c.go != null) c.go.name = value; else _name = value; }
		}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// ---- null semantics: a destroyed object equals null ----
		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object exists) { return !IsNull(exists); }
		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object other)
		{
			if (other == null) return destroyed;
			var o = other as Object;
			return o != null && this == o;
		}
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		// ---- Instantiate ----
		// GameObject: clones it with its children and components; a component: clones its GameObject and returns the
		// matching component of the clone; any other object (texture, ScriptableObject...): a copy of its fields.
		// The clone is a root, keeps the original's local position/rotation/scale and activeSelf, is named "<name>(Clone)",
		// and gets Awake/OnEnable at once when a scene is loaded.
		public static T Instantiate<T>(T original) where T : Object
		{
			return Instantiate(original, null);
		}

		// Same, then parented under `parent` keeping the clone's local values (as Unity's Instantiate(original, parent)).
		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			var cloner = new Cloner();
			GameObject source = original as GameObject ?? (original as Component)?.go;
			if (source == null)
			{
				var copy = (Object)cloner.NewInstance(original.GetType());
				cloner.map[original] = copy;
				cloner.CopyFields(original, copy, false);
				copy._name = original._name + "(Clone)";
				return (T)copy;
			}
			GameObject clone = cloner.CloneHierarchy(source);
			clone.name = source.name + "(Clone)";
			if (parent != null)
				clone.transform.Attach(parent);
			else if (Scene.current != null && Scene.current.loaded)
				Scene.current.AddRoot(clone);
			Scene.Refresh(clone);
			return (T)cloner.map[original];
		}

		// ---- Destroy ----
		// Destroy waits for the end of the current frame while a scene is loaded (as Unity), else it is immediate.
		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			if (Scene.current != null && Scene.current.loaded)
				Scene.QueueDestroy(obj);
			else
				DestroyImmediate(obj);
		}

		// GameObject: OnDisable then OnDestroy on it and its children, removed from its parent. Component: removed from its
		// GameObject (OnDisable/OnDestroy for scripts). Anything else is just marked destroyed.
		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			if (obj is GameObject go) Scene.DestroyGameObject(go);
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy the GameObject instead.");
			else if (obj is Component c) Scene.DestroyComponent(c);
			else obj.destroyed = true;
		}

		// ---- Find ----
		// Over the GameObjects of the loaded scene that are active in the hierarchy (enabled or not, for components),
		// in hierarchy order. T may be a base class or GameObject.
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (T found in Scene.ActiveObjects<T>())
				return found;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return new List<T>(Scene.ActiveObjects<T>()).ToArray();
		}

		// ---- cloning ----
		// Copies every instance field of the game's and the stand-ins' classes (public and private; [NonSerialized] ones
		// keep the clone's own initial value). Values: UnityEngine.Object references inside the copied hierarchy point at
		// the copies, others stay; arrays, List<T>, HashSet<T>, Dictionary<K,V>, [Serializable] classes and UnityEvents are deep-copied;
		// other classes are shared. Delegates are not copied (Unity does not serialize them), except inside a UnityEvent,
		// where listeners whose target is in the copied hierarchy are pointed at the copy (like persistent listeners).
		internal sealed class Cloner
		{
			internal readonly Dictionary<object, object> map = new Dictionary<object, object>(RefComparer.Instance);
			readonly List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();

			static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
			static readonly Dictionary<Type, bool> plainStructCache = new Dictionary<Type, bool>();

			internal GameObject CloneHierarchy(GameObject source)
			{
				GameObject root = Shell(source);
				foreach (var pair in pairs)
					CopyComponent(pair.Key, pair.Value);
				return root;
			}

			GameObject Shell(GameObject s)
			{
				var g = new GameObject(s.name, true);
				g.activeSelfField = s.activeSelfField;
				g.layer = s.layer;
				g.tag = s.tag;
				map[s] = g;
				foreach (Component sc in s.components)
				{
					var cc = (Component)NewComponent(sc.GetType(), g);
					g.components.Add(cc);
					map[sc] = cc;
					pairs.Add(new KeyValuePair<Component, Component>(sc, cc));
				}
				foreach (Transform child in s.transform.children)
				{
					GameObject cg = Shell(child.go);
					cg.transform.parentField = g.transform;
					g.transform.children.Add(cg.transform);
				}
				return g;
			}

			static object NewComponent(Type type, GameObject owner)
			{
				Component.constructingFor = owner;
				var c = (Component)Activator.CreateInstance(type, true);
				Component.constructingFor = null;
				c.go = owner;
				return c;
			}

			void CopyComponent(Component s, Component c)
			{
				if (s is Transform st)
				{
					var ct = (Transform)c;
					ct.lp = st.lp; ct.lr = st.lr; ct.ls = st.ls;
					if (st is RectTransform sr) ((RectTransform)ct).sizeDeltaField = sr.sizeDeltaField;
				}
				if (s is Behaviour sb) ((Behaviour)c).enabledField = sb.enabledField;
				CopyFields(s, c, false);
			}

			internal object NewInstance(Type type)
			{
				if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
					return Activator.CreateInstance(type, true);
				return FormatterServices.GetUninitializedObject(type);
			}

			internal void CopyFields(object s, object c, bool keepDelegates)
			{
				foreach (FieldInfo f in Fields(s.GetType()))
				{
					object v = f.GetValue(s);
					if (v is Delegate && !keepDelegates) continue;
					f.SetValue(c, Map(v, keepDelegates));
				}
			}

			object Map(object v, bool keepDelegates)
			{
				if (v == null) return null;
				if (v is Object o)
					return map.TryGetValue(o, out object mapped) ? mapped : o;
				Type t = v.GetType();
				if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
				if (v is Delegate d) return keepDelegates ? Retarget(d) : null;
				if (t.IsValueType)
				{
					if (IsPlainStruct(t)) return v;
					CopyFields(v, v, keepDelegates);   // v is already a boxed copy: remap its fields in place
					return v;
				}
				if (map.TryGetValue(v, out object done)) return done;
				if (v is Array a)
				{
					if (a.Rank != 1) return a.Clone();
					Type et = t.GetElementType();
					var na = Array.CreateInstance(et, a.Length);
					map[v] = na;
					if (et.IsPrimitive || et.IsEnum || (et.IsValueType && IsPlainStruct(et)))
						Array.Copy(a, na, a.Length);
					else
						for (int i = 0; i < a.Length; i++)
						{
							object e = a.GetValue(i);
							if (e is Delegate && !keepDelegates) continue;
							na.SetValue(Map(e, keepDelegates), i);
						}
					return na;
				}
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				{
					var nl = (IList)Activator.CreateInstance(t);
					map[v] = nl;
					foreach (object e in (IList)v)
					{
						if (e is Delegate && !keepDelegates) continue;
						nl.Add(Map(e, keepDelegates));
					}
					return nl;
				}
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
				{
					var nd = (IDictionary)Activator.CreateInstance(t);
					map[v] = nd;
					foreach (DictionaryEntry e in (IDictionary)v)
						nd[Map(e.Key, keepDelegates)] = Map(e.Value, keepDelegates);
					return nd;
				}
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(HashSet<>))
				{
					object ns = Activator.CreateInstance(t);
					map[v] = ns;
					MethodInfo add = t.GetMethod("Add");
					foreach (object e in (IEnumerable)v)
						add.Invoke(ns, new[] { Map(e, keepDelegates) });
					return ns;
				}
				bool isEvent = v is Events.UnityEventBase;
				if (t.IsSerializable || isEvent)
				{
					object n = NewInstance(t);
					map[v] = n;
					CopyFields(v, n, keepDelegates || isEvent);
					return n;
				}
				return v;
			}

			Delegate Retarget(Delegate d)
			{
				Delegate result = null;
				foreach (Delegate one in d.GetInvocationList())
				{
					Delegate next = one;
					if (one.Target is Object target && map.TryGetValue(target, out object copy))
						next = Delegate.CreateDelegate(one.GetType(), copy, one.Method);
					result = Delegate.Combine(result, next);
				}
				return result;
			}

			// Instance fields of the type and its bases, down to (not including) the engine's own Object/Component classes,
			// whose state is copied above by hand.
			static FieldInfo[] Fields(Type type)
			{
				lock (fieldCache)
				{
					if (fieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
					var list = new List<FieldInfo>();
					for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (!f.IsNotSerialized)
								list.Add(f);
					return fieldCache[type] = list.ToArray();
				}
			}

			static bool IsEngineBase(Type t)
			{
				return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
					|| t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(ValueType);
			}

			// A struct with no reference-typed fields (Vector3, Color...) can be copied as is.
			static bool IsPlainStruct(Type t)
			{
				lock (plainStructCache)
				{
					if (plainStructCache.TryGetValue(t, out bool plain)) return plain;
					plainStructCache[t] = true;   // guards recursion
					plain = true;
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						Type ft = f.FieldType;
						if (!(ft.IsPrimitive || ft.IsEnum || (ft.IsValueType && ft != t && IsPlainStruct(ft))))
						{ plain = false; break; }
					}
					return plainStructCache[t] = plain;
				}
			}
		}

		internal sealed class RefComparer : IEqualityComparer<object>
		{
			internal static readonly RefComparer Instance = new RefComparer();
			public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
			public int GetHashCode(object o) { return RuntimeHelpers.GetHashCode(o); }
		}
	}
}
