// Host side of the engine stand-in (no Unity counterpart): world reset, scenes, prefabs, the frame loop, messages, input feed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation { internal MonoBehaviour owner; internal string name; internal float due; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> behaviours = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly List<Component> pending = new List<Component>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static int defer;
		internal static string sceneName = "";
		static string nextScene;
		static AsyncOperation nextOp;

		public static string DataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "data");
		public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
		const float FrameStep = 1f / 30f;
		public static bool ThrowExceptions;
		public static bool QuitRequested;
		public static Action<string> OnSceneLoaded;

		public static void Reset()
		{
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear(); loaded.Clear();
			prefabs.Clear(); scenes.Clear(); sceneOrder.Clear(); pending.Clear();
			defer = 0; sceneName = ""; nextScene = null; nextOp = null; QuitRequested = false;
			Time.Reset(); Input.Reset(); PlayerPrefs.data = null; Advertisements.Advertisement.ready = null;
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
			if (!sceneOrder.Contains(name)) sceneOrder.Add(name);
		}

		// A GameObject prefab, or any other asset (e.g. a Sprite) Resources.Load(path) should return.
		public static void RegisterPrefab(string path, Object prefab)
		{
			if (prefab is GameObject) MarkAsset((GameObject)prefab);
			prefabs[path] = prefab;
		}

		// An asset object: no messages, not found by Find; children parented to it become assets too.
		public static GameObject CreatePrefab(string name)
		{
			GameObject g = new GameObject(name);
			g.asset = true;
			return g;
		}

		public static void LoadScene(string name) { if (CanLoad(name)) Switch(name); }

		static void Frame()
		{
			Time.Advance(FrameStep);
			Input.Advance();
			Starts();
			// FixedUpdate runs exactly once per frame, with the same step as Update, while Unity
			// runs it zero or more times per frame on its own fixed timestep.
			Phase("FixedUpdate");
			Physics2D.Step(Time.deltaTime);
			Starts();
			Phase("Update");
			RunInvokes();
			RunCoroutines();
			Phase("LateUpdate");
			while (doomed.Count > 0)
			{
				Object[] batch = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
			behaviours.RemoveAll(c => c.destroyed);
			if (nextScene != null)
			{
				string s = nextScene;
				AsyncOperation op = nextOp;
				nextScene = null; nextOp = null;
				Switch(s);
				if (op != null) op.doneFrame = Time.frameCount;
			}
		}

		public static void RunSeconds(float seconds)
		{
			int n = (int)Math.Ceiling(seconds / FrameStep - 1e-4);
			for (int i = 0; i < n; i++) Frame();
		}

		public static void Tap(Vector2 screenPoint) { Input.taps.Enqueue(screenPoint); }
		public static void PressKey(KeyCode key) { Input.keyQueue.Add(key); }

		// ---- scenes
		static bool CanLoad(string name)
		{
			if (name != null && scenes.ContainsKey(name)) return true;
			Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			return false;
		}

		internal static void RequestScene(string name, AsyncOperation op)
		{
			if (!CanLoad(name)) return;
			nextScene = name;
			nextOp = op;
		}

		static void Switch(string name)
		{
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && !g.asset && !g.keep && g.transform.m_parent == null) DestroyNow(g);
			bool first = sceneName == "";
			sceneName = name;
			defer++;
			try { scenes[name](); }
			finally { EndDefer(); }
			int index = sceneOrder.IndexOf(name);
			if (!first)
				foreach (Component c in behaviours.ToArray())
					if (!c.destroyed && c.m_go.activeInHierarchy) Send(c, "OnLevelWasLoaded", index);
			if (OnSceneLoaded != null) OnSceneLoaded(name);
		}

		// ---- object life cycle
		internal static void MarkAsset(GameObject g)
		{
			g.asset = true;
			foreach (Transform t in g.transform.children) MarkAsset(t.gameObject);
		}

		internal static void ActiveChanged(GameObject g, bool was)
		{
			bool now = g.activeInHierarchy;
			if (now != was) Flip(g, now);
		}

		static void Flip(GameObject g, bool now)
		{
			foreach (Component c in g.components.ToArray()) if (now) Activate(c); else Deactivate(c);
			foreach (Transform t in g.transform.children.ToArray()) if (t.gameObject.m_active) Flip(t.gameObject, now);
		}

		internal static void Activate(Component c) { if (defer > 0) pending.Add(c); else Wake(c); }

		internal static void EndDefer()
		{
			if (--defer > 0) return;
			while (pending.Count > 0)
			{
				Component[] batch = pending.ToArray();
				pending.Clear();
				foreach (Component c in batch) Wake(c);
			}
		}

		static void Wake(Component c)
		{
			if (c.destroyed || c is Transform || !c.m_go.activeInHierarchy) return;
			if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
			if (!c.onEnabled && c.On && !c.destroyed && c.m_go.activeInHierarchy) { c.onEnabled = true; Send(c, "OnEnable"); }
		}

		static void Deactivate(Component c)
		{
			if (c.onEnabled) { c.onEnabled = false; Send(c, "OnDisable"); }
			if (c is MonoBehaviour) StopAll((MonoBehaviour)c);
		}

		internal static void StopAll(MonoBehaviour b) { foreach (Coroutine r in coroutines) if (r.owner == b) r.done = true; }

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject g = o as GameObject;
			Component c = o as Component;
			if (g != null)
			{
				List<GameObject> tree = new List<GameObject>();
				Gather(g, tree);
				foreach (GameObject x in tree) foreach (Component k in x.components.ToArray()) Deactivate(k);
				foreach (GameObject x in tree) foreach (Component k in x.components.ToArray()) if (k.awoken) Send(k, "OnDestroy");
				if (g.transform.m_parent != null) g.transform.m_parent.children.Remove(g.transform);
				foreach (GameObject x in tree)
				{
					x.destroyed = true;
					foreach (Component k in x.components) k.destroyed = true;
				}
				objects.RemoveAll(x => x.destroyed);
			}
			else if (c != null)
			{
				// Destroying a Transform is silently ignored here; Unity logs an error instead.
				if (c is Transform) return;
				Deactivate(c);
				if (c.awoken) Send(c, "OnDestroy");
				c.destroyed = true;
				c.m_go.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void Gather(GameObject g, List<GameObject> tree)
		{
			tree.Add(g);
			foreach (Transform t in g.transform.children) Gather(t.gameObject, tree);
		}

		// ---- frame phases
		static void Starts()
		{
			foreach (Component b in behaviours.ToArray())
			{
				if (b.started || !b.awoken || b.destroyed || !b.On || !b.m_go.activeInHierarchy) continue;
				b.started = true;
				MethodInfo m = Method(b.GetType(), "Start", 0);
				IEnumerator e = m == null ? null : Call(b, m, null) as IEnumerator;
				if (e != null && b is MonoBehaviour) StartRoutine((MonoBehaviour)b, e, null);
			}
		}

		static void Phase(string message)
		{
			foreach (Component b in behaviours.ToArray())
				if (b.started && !b.destroyed && b.On && b.m_go.activeInHierarchy) Send(b, message);
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (!i.owner.destroyed && Time.time + 1e-5f < i.due) continue;
				invokes.Remove(i);
				if (i.owner.destroyed) continue;
				MethodInfo m = Method(i.owner.GetType(), i.name, 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
				else Call(i.owner, m, null);
			}
		}

		// ---- coroutines: the first step runs at once; yield null and WaitForSeconds resume after Update,
		// AsyncOperation and nested coroutines when they are done.
		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.m_go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			bool more = false;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { c.done = true; Report(e); }
			if (!more || c.done)
			{
				// a coroutine waiting on this one goes on at once, as in Unity
				c.done = true;
				foreach (Coroutine p in coroutines.ToArray()) if (!p.done && p.wait == c) Step(p);
				return;
			}
			object yielded = c.routine.Current;
			c.frame = Time.frameCount;
			if (yielded is WaitForSeconds) c.until = Time.time + ((WaitForSeconds)yielded).seconds;
			if (yielded is IEnumerator) yielded = StartRoutine(c.owner, (IEnumerator)yielded, null);
			c.wait = yielded;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && c.owner.destroyed) c.done = true;
				if (!c.done && Ready(c)) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static bool Ready(Coroutine c)
		{
			object wait = c.wait;
			if (c.frame >= Time.frameCount) return false;
			if (wait is WaitForSeconds) return Time.time + 1e-5f >= c.until;
			if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
			if (wait is Coroutine) return ((Coroutine)wait).done;
			return true;
		}

		// ---- messages: found by name on any access level, inherited too
		internal static MethodInfo Method(Type t, string name, int argc)
		{
			MethodInfo m;
			if (methods.TryGetValue((t, name, argc), out m)) return m;
			for (Type k = t; k != null && m == null; k = k.BaseType)
				foreach (MethodInfo x in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length == argc) { m = x; break; }
			methods[(t, name, argc)] = m;
			return m;
		}

		internal static object Send(Component c, string name)
		{
			MethodInfo m = Method(c.GetType(), name, 0);
			return m == null ? null : Call(c, m, null);
		}

		internal static void Send(Component c, string name, object arg)
		{
			MethodInfo m = Method(c.GetType(), name, 1);
			if (m != null) Call(c, m, new object[] { arg });
		}

		// SendMessage: a message no component takes is an error when required, as in Unity.
		internal static void Message(GameObject g, string name, object value, bool hasArg, bool required)
		{
			bool got = false;
			if (g.activeInHierarchy)
				foreach (Component c in g.components.ToArray())
				{
					Type t = c.GetType();
					MethodInfo m = hasArg ? Method(t, name, 1) ?? Method(t, name, 0) : Method(t, name, 0);
					if (m == null && !hasArg && Method(t, name, 1) != null)
					{
						got = true;
						Debug.LogError("Failed to call function " + name + " of class " + t.Name + "\nCalling function " + name + " with no parameters but the function requires 1.");
					}
					if (m == null) continue;
					got = true;
					Call(c, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
				}
			if (!got && required) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// Runs game code; an exception is printed (Unity logs it and keeps running) unless ThrowExceptions.
		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { Report(e); return null; }
		}

		internal static void Report(Exception e)
		{
			if (ThrowExceptions) ExceptionDispatchInfo.Capture(e).Throw();
			MethodBase at = e.TargetSite;
			foreach (StackFrame f in new StackTrace(e, false).GetFrames())
			{
				MethodBase x = f.GetMethod();
				if (x == null || x.DeclaringType == null) continue;
				Assembly a = x.DeclaringType.Assembly;
				if (a != typeof(Object).Assembly && a != typeof(object).Assembly && !a.GetName().Name.StartsWith("System")) { at = x; break; }
			}
			string where = "";
			if (at != null && at.DeclaringType != null)
			{
				Type t = at.DeclaringType;
				string n = at.Name;
				if (t.Name.StartsWith("<") && t.DeclaringType != null) { n = t.Name.Substring(1, Math.Max(0, t.Name.IndexOf('>') - 1)); t = t.DeclaringType; }
				where = " at " + t.Name + "." + (n.Length > 0 ? n : at.Name);
			}
			Console.WriteLine("[Exception] " + e.GetType().Name + ": " + e.Message + where);
		}
	}
}
