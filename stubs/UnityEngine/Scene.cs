// Stand-in for a loaded Unity scene and the player loop: Awake/OnEnable/Start, the per-frame messages, coroutines, Invoke timers, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// Scene.Load(roots) takes the root objects built beforehand (they get no messages until then), calls Awake then
	// OnEnable on each script of each active object in hierarchy order, and makes the scene current. After that, new
	// objects, AddComponent, Instantiate and SetActive(true) give Awake/OnEnable at once. Objects outside the loaded
	// scene (not passed to Load, e.g. prefabs) and inactive ones get no messages and are not found by Find*.
	// Script messages are private or public methods found by name; exceptions in them are logged and the loop goes on.
	public sealed class Scene
	{
		const float FrameTime = 1f / 60f;
		const int MaxFixedSteps = 50;

		public static Scene current { get; private set; }

		internal readonly List<GameObject> roots = new List<GameObject>();
		internal bool loaded;
		readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();   // scripts that got Awake, in that order

		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Timer> timers = new List<Timer>();
		static readonly List<Object> destroyQueue = new List<Object>();

		Scene() { }

		public static Scene Load(params GameObject[] roots)
		{
			if (current != null) current.Unload();
			var scene = new Scene();
			current = scene;
			foreach (GameObject root in roots)
				if (root != null && !scene.roots.Contains(root))
				{
					if (root.transform.parentField != null)
						throw new ArgumentException("Scene.Load takes root objects; '" + root.name + "' has a parent.");
					SetScene(root, scene);
					scene.roots.Add(root);
				}
			scene.loaded = true;
			foreach (GameObject root in scene.roots.ToArray())
				Refresh(root);
			return scene;
		}

		public GameObject[] GetRootGameObjects() { return roots.ToArray(); }

		// One frame of 1/60 s: Time; Start for new scripts; FixedUpdate + Physics2D.Simulate per fixed step due; Start
		// again; Update; coroutines; Invoke timers; LateUpdate; pending Destroy; WaitForEndOfFrame coroutines; Input.EndFrame.
		public void Frame()
		{
			if (!loaded || current != this)
				throw new InvalidOperationException("Frame() on a scene that is not loaded");
			Time.Advance(FrameTime);
			RunStarts();
			int steps = 0;
			while (Time.preciseFixedTime + Time.fixedDeltaTime <= Time.preciseTime + 1e-6)
			{
				if (++steps > MaxFixedSteps) { Time.preciseFixedTime = Time.preciseTime; break; }
				float step = Time.fixedDeltaTime;
				Time.preciseFixedTime += step;
				Time.inFixedStep = true;
				try
				{
					Broadcast("FixedUpdate");
					Physics2D.Simulate(step);
				}
				finally { Time.inFixedStep = false; }
			}
			RunStarts();
			Broadcast("Update");
			RunCoroutines(false);
			RunInvokes();
			Broadcast("LateUpdate");
			ProcessDestroyQueue();
			RunCoroutines(true);
			ProcessDestroyQueue();
			behaviours.RemoveAll(mb => mb.destroyed);
			Input.EndFrame();
		}

		// Frames at 60 per second for that many seconds (of unscaled time: a paused game still runs frames).
		public void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames && loaded; i++)
				Frame();
		}

		public void Pause(bool paused) { SendToAll("OnApplicationPause", paused); }
		public void Quit() { SendToAll("OnApplicationQuit", null); }

		// Destroys every object of the scene (OnDisable, OnDestroy); Scene.current becomes null.
		public void Unload()
		{
			if (!loaded) return;
			foreach (GameObject root in roots.ToArray())
				DestroyGameObject(root);
			ProcessDestroyQueue();
			loaded = false;
			roots.Clear();
			behaviours.Clear();
			coroutines.RemoveAll(c => c.done || c.owner.destroyed);
			timers.RemoveAll(t => t.cancelled || t.owner.destroyed);
			if (current == this) current = null;
		}

		// ---- scene membership and activation ----
		internal void AddRoot(GameObject go)
		{
			SetScene(go, this);
			if (!roots.Contains(go)) roots.Add(go);
		}

		internal static void SetScene(GameObject go, Scene scene)
		{
			go.scene = scene;
			foreach (Transform child in go.transform.children)
				SetScene(child.go, scene);
		}

		// Running: in the loaded scene, active in the hierarchy, not being destroyed.
		static bool IsLive(GameObject go)
		{
			return !go.destroyed && !go.dying && go.scene != null && go.scene.loaded && go.scene == current && go.activeInHierarchy;
		}

		// Brings the scripts of the object and its children in line with their state (Awake, OnEnable, OnDisable).
		internal static void Refresh(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb) Reconcile(mb);
			foreach (Transform child in go.transform.children.ToArray())
				Refresh(child.go);
		}

		internal static void Reconcile(MonoBehaviour mb)
		{
			if (mb.destroyed) return;
			GameObject go = mb.go;
			if (!mb.awoken && IsLive(go))
			{
				mb.awoken = true;
				go.scene.behaviours.Add(mb);
				Call(mb, "Awake");
				if (mb.destroyed) return;
			}
			bool wanted = mb.awoken && mb.enabledField && IsLive(go);
			if (wanted && !mb.onEnableCalled)
			{
				mb.onEnableCalled = true;
				Call(mb, "OnEnable");
			}
			else if (!wanted && mb.onEnableCalled)
			{
				mb.onEnableCalled = false;
				Call(mb, "OnDisable");
			}
			if (go.dying || !go.activeInHierarchy)
				StopCoroutines(mb, null);
		}

		// Objects (GameObjects and components) active in the hierarchy of the loaded scene, in hierarchy order.
		internal static List<T> ActiveObjects<T>() where T : class
		{
			var list = new List<T>();
			Scene s = current;
			if (s != null && s.loaded)
				foreach (GameObject root in s.roots.ToArray())
					CollectActive(root, list);
			return list;
		}

		static void CollectActive<T>(GameObject go, List<T> list) where T : class
		{
			if (!go.activeSelfField || go.destroyed || go.dying) return;
			if (go is T g) list.Add(g);
			foreach (Component c in go.components)
				if (c is T t) list.Add(t);
			foreach (Transform child in go.transform.children)
				CollectActive(child.go, list);
		}

		// ---- destroy ----
		internal static void QueueDestroy(Object obj)
		{
			if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
		}

		static void ProcessDestroyQueue()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object obj in batch)
					Object.DestroyImmediate(obj);
			}
		}

		internal static void DestroyGameObject(GameObject go)
		{
			if (go.destroyed || go.dying) return;
			SetDying(go);
			Refresh(go);          // OnDisable, coroutines stopped
			Transform t = go.transform;
			if (t.parentField != null) t.parentField.children.Remove(t);
			else if (go.scene != null) go.scene.roots.Remove(go);
			CallOnDestroy(go);
		}

		static void SetDying(GameObject go)
		{
			go.dying = true;
			foreach (Transform child in go.transform.children)
				SetDying(child.go);
		}

		static void CallOnDestroy(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb)
				{
					if (mb.awoken) Call(mb, "OnDestroy");
					CancelInvokes(mb, null);
					StopCoroutines(mb, null);
				}
				c.destroyed = true;
			}
			go.destroyed = true;
			foreach (Transform child in go.transform.children.ToArray())
				CallOnDestroy(child.go);
		}

		internal static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.onEnableCalled)
				{
					mb.onEnableCalled = false;
					Call(mb, "OnDisable");
				}
				StopCoroutines(mb, null);
				if (mb.awoken) Call(mb, "OnDestroy");
				CancelInvokes(mb, null);
			}
			c.go.components.Remove(c);
			c.destroyed = true;
		}

		// ---- per-frame messages ----
		void RunStarts()
		{
			for (int pass = 0; pass < 100; pass++)
			{
				List<MonoBehaviour> due = behaviours.FindAll(mb => !mb.started && mb.onEnableCalled && !mb.destroyed);
				if (due.Count == 0) return;
				foreach (MonoBehaviour mb in due)
					if (!mb.started && mb.onEnableCalled && !mb.destroyed)
					{
						mb.started = true;
						Call(mb, "Start");
					}
			}
		}

		void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && mb.onEnableCalled && !mb.destroyed)
					Call(mb, message);
		}

		void SendToAll(string message, object arg)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.go.activeInHierarchy)
				{
					if (arg == null) Call(mb, message);
					else SendTo(mb, message, arg);   // OnApplicationPause(bool) may be declared without its parameter
				}
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == owner && (routine == null || c.routine == routine))
					c.done = true;
		}

		// Runs the routine (innermost nested one first) to its next yield and records what it waits for.
		static void Step(Coroutine c)
		{
			c.lastStepFrame = Time.frameCount;
			c.resumeAt = double.NegativeInfinity;
			c.atEndOfFrame = false;
			c.waitingFor = null;
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					LogException(e);
					c.done = true;
					return;
				}
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;      // the outer routine goes on at once
				}
				object yielded = top.Current;
				if (yielded is IEnumerator nested) { c.stack.Push(nested); continue; }   // also CustomYieldInstruction
				if (yielded is WaitForSeconds wait) c.resumeAt = Time.preciseTime + wait.seconds;
				else if (yielded is WaitForEndOfFrame) c.atEndOfFrame = true;
				else if (yielded is Coroutine other) c.waitingFor = other;
				return;            // null or anything else: the next frame
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				GameObject go = c.owner.go;
				if (c.owner.destroyed || go.dying || !go.activeInHierarchy) { c.done = true; continue; }
				if (endOfFrame != c.atEndOfFrame) continue;
				if (!endOfFrame)
				{
					if (c.lastStepFrame == Time.frameCount) continue;
					if (c.waitingFor != null && !c.waitingFor.done) continue;
					if (Time.preciseTime < c.resumeAt - 1e-6) continue;
				}
				Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- Invoke ----
		sealed class Timer
		{
			internal MonoBehaviour owner;
			internal string method;
			internal double at;
			internal float repeat;
			internal bool cancelled;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			timers.Add(new Timer { owner = owner, method = method, at = Time.preciseTime + delay, repeat = repeat });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			foreach (Timer t in timers)
				if (t.owner == owner && (method == null || t.method == method))
					t.cancelled = true;
		}

		static void RunInvokes()
		{
			foreach (Timer t in timers.ToArray())
			{
				if (t.cancelled) continue;
				if (t.owner.destroyed) { t.cancelled = true; continue; }
				if (Time.preciseTime + 1e-6 < t.at) continue;
				if (t.repeat > 0f) t.at += t.repeat;
				else t.cancelled = true;
				if (!Call(t.owner, t.method))
				{
					Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
					t.cancelled = true;
				}
			}
			timers.RemoveAll(t => t.cancelled);
		}

		// ---- calling script methods by name ----
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		// The most derived method of that name taking `parameters` arguments, private or public, declared below the engine classes.
		static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			if (!methodCache.TryGetValue(type, out Dictionary<string, MethodInfo> byName))
				methodCache[type] = byName = new Dictionary<string, MethodInfo>();
			string key = name + "/" + parameters;
			if (byName.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameters)
					{ found = m; break; }
			return byName[key] = found;
		}

		// Calls the message if the object has it (an IEnumerator result on a script runs as a coroutine). False if absent.
		internal static bool Call(object target, string name, params object[] args)
		{
			MethodInfo m = FindMethod(target.GetType(), name, args.Length);
			if (m == null) return false;
			Invoke(target, m, args);
			return true;
		}

		// SendMessage: the method with one parameter (given `value`) or none.
		internal static void SendTo(MonoBehaviour mb, string name, object value)
		{
			MethodInfo one = FindMethod(mb.GetType(), name, 1), none = FindMethod(mb.GetType(), name, 0);
			if (one != null && (value != null || none == null)) Invoke(mb, one, new[] { value });
			else if (none != null) Invoke(mb, none, new object[0]);
		}

		static void Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(target, args);
				if (result is IEnumerator routine && target is MonoBehaviour mb && !mb.destroyed && mb.go.activeInHierarchy)
					StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { LogException(e); }
		}

		static void LogException(Exception e) { Debug.LogError(e.ToString()); }
	}
}
