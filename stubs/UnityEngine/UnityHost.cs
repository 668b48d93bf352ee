// Stand-in host API for the Unity engine (not Unity's API; Unity can't run here): the frame loop the host drives, lifecycle, invokes, coroutines, destroy, prefabs, scenes, input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class UnityHost
	{
		public static float FrameTime = 1f / 60f;
		static TextWriter _out;
		public static TextWriter Out { get => _out ?? Console.Out; set => _out = value; }
		public static Func<string, bool> SceneBuilder;
		public static string PrefsPath;
		public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "UnityHost");
		public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static List<string> OpenedUrls = new List<string>();
		public static bool QuitCalled;
		public static int ScreenWidth = 1080, ScreenHeight = 1920;

		/// A stand-in's one-line note (scene loaded, URL opened, sound played, ad shown ...).
		public static void Note(string line) => Out.WriteLine(line);
		public static IEnumerable<GameObject> AllObjects => objects.Where(o => !o.destroyed).ToArray();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> deferredList = new List<MonoBehaviour>();
		internal static readonly List<(MonoBehaviour target, string method, double time)> invokes = new List<(MonoBehaviour, string, double)>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, double time)> pendingDestroy = new List<(Object, double)>();
		static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();
		internal static int assetDepth, deferDepth;
		internal static bool inFrame, endOfFramePhase;
		internal static int frameCount;
		internal static double time;
		internal static string activeScene = "", pendingScene;

		// ---- host driving ----
		public static void Reset()
		{
			foreach (var go in objects) { go.destroyed = true; foreach (var c in go.comps) c.destroyed = true; }
			foreach (var a in assets.Values) a.destroyed = true;
			objects.Clear(); behaviours.Clear(); deferredList.Clear(); invokes.Clear(); coroutines.Clear(); pendingDestroy.Clear();
			prefabs.Clear(); assets.Clear(); OpenedUrls.Clear(); keysNext.Clear(); keysDown.Clear(); taps.Clear();
			assetDepth = deferDepth = frameCount = 0; time = 0; inFrame = endOfFramePhase = false;
			SceneBuilder = null; QuitCalled = false; activeScene = ""; pendingScene = null; lastTapEnd = 0;
			Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			AdServices.Reset();
			PlayerPrefs.Load();
		}

		public static void Run(float seconds)
		{
			int n = (int)Math.Ceiling(seconds / FrameTime - 1e-3);
			for (int i = 0; i < n; i++) Step();
		}

		/// One frame: Start pending, Update, invokes due, coroutines, LateUpdate, end-of-frame waiters, destroy pending, scene load pending.
		public static void Step()
		{
			frameCount++;
			time += FrameTime;
			keysDown.Clear(); keysDown.AddRange(keysNext); keysNext.Clear();
			inFrame = true;
			try
			{
				foreach (var m in behaviours.ToArray())
					if (!m.destroyed && m.awoken && !m.started && m.isActiveAndEnabled)
					{
						m.started = true;
						if (Call(m, "Start") is IEnumerator e) StartCoroutine(m, e, null);
					}
				foreach (var m in behaviours.ToArray())
					if (!m.destroyed && m.started && m.isActiveAndEnabled) Call(m, "Update");
				foreach (var inv in invokes.ToArray())
				{
					if (inv.time > time + 1e-5 || !invokes.Remove(inv) || inv.target.destroyed) continue;
					var mi = Method(inv.target.GetType(), inv.method, null);
					if (mi == null) Debug.LogError($"Trying to Invoke method: {inv.target.GetType().Name}.{inv.method} couldn't be called.");
					else Call(inv.target, mi, null);
				}
				foreach (var c in coroutines.ToArray())
					if (!c.done && !c.atEndOfFrame && c.frame <= frameCount && c.time <= time + 1e-5 && (c.waitFor == null || c.waitFor.done)) Resume(c);
				foreach (var m in behaviours.ToArray())
					if (!m.destroyed && m.started && m.isActiveAndEnabled) Call(m, "LateUpdate");
				endOfFramePhase = true;
				foreach (var c in coroutines.ToArray())
					if (!c.done && c.atEndOfFrame && c.frame <= frameCount) Resume(c);
			}
			finally { inFrame = endOfFramePhase = false; }
			while (pendingDestroy.Any(p => p.time <= time + 1e-5))
			{
				var due = pendingDestroy.Where(p => p.time <= time + 1e-5).ToArray();
				pendingDestroy.RemoveAll(p => p.time <= time + 1e-5);
				foreach (var p in due) DestroyNow(p.obj);
			}
			coroutines.RemoveAll(c => c.done);
			if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadScene(s); }
		}

		// ---- input ----
		internal static readonly List<KeyCode> keysNext = new List<KeyCode>(), keysDown = new List<KeyCode>();
		internal static readonly List<(int frame, Touch touch)> taps = new List<(int, Touch)>();
		static int lastTapEnd;
		public static void PressKey(KeyCode k) => keysNext.Add(k);
		/// A touch: Began the next frame (after any earlier tap), Ended the frame after.
		public static void Tap(Vector2 screenPos)
		{
			int f = Math.Max(frameCount + 1, lastTapEnd + 1);
			lastTapEnd = f + 1;
			taps.Add((f, new Touch { position = screenPos, phase = TouchPhase.Began }));
			taps.Add((f + 1, new Touch { position = screenPos, phase = TouchPhase.Ended }));
		}
		internal static Touch[] Touches()
		{
			taps.RemoveAll(t => t.frame < frameCount);
			return taps.Where(t => t.frame == frameCount).Select(t => t.touch).ToArray();
		}

		// ---- prefabs and scenes ----
		public static void RegisterPrefab(string path, Func<GameObject> build) { prefabs[path] = build; assets.Remove(path); }
		internal static GameObject LoadPrefab(string path)
		{
			if (assets.TryGetValue(path, out var a)) return a;
			if (!prefabs.TryGetValue(path, out var build)) return null;
			assetDepth++;
			try { a = build(); } finally { assetDepth--; }
			a.factory = build;
			return assets[path] = a;
		}

		internal static void LoadScene(string name)
		{
			if (inFrame) { pendingScene = name; return; }
			foreach (var go in objects.Where(o => !o.destroyed && o.transform.parent == null && !o.keepOnLoad).ToArray()) DestroyNow(go);
			activeScene = name;
			Note("LoadScene " + name);
			bool built = Deferred(() => SceneBuilder != null && SceneBuilder(name));
			if (!built) Note("(no builder for " + name + ": empty scene)");
		}

		static T Deferred<T>(Func<T> f)
		{
			deferDepth++;
			T r;
			try { r = f(); }
			finally { deferDepth--; }
			if (deferDepth == 0)
				while (deferredList.Count > 0)
				{
					var list = deferredList.ToArray();
					deferredList.Clear();
					foreach (var m in list) m.deferred = false;
					foreach (var m in list) Wake(m);
				}
			return r;
		}

		/// A prefab's live copy: its factory builds it again (only host-registered prefabs are instantiated).
		internal static Object Instantiate(Object original, Transform parent, bool place, Vector3 pos, Quaternion rot)
		{
			if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src?.factory == null) throw new NotSupportedException("Only prefabs registered with UnityHost.RegisterPrefab can be instantiated: " + original.name);
			Object result = null;
			Deferred(() =>
			{
				// The copy is made by running the registered build function again, so it matches
				// the prefab as first built and keeps none of the later changes to the original.
				// Unity's Instantiate copies the original's current state and can copy any object,
				// not only registered prefabs.
				GameObject copy = src.factory();
				result = original is GameObject ? copy : copy.comps.FirstOrDefault(c => c.GetType() == original.GetType());
				copy.name = src.name + "(Clone)";
				copy.transform.SetParent(parent, false);
				if (place) { copy.transform.position = pos; copy.transform.rotation = rot; }
				return 0;
			});
			return result;
		}

		// ---- lifecycle ----
		static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();
		/// The method of that name (any visibility, in the class or its bases) taking no parameter, or one that takes arg.
		internal static MethodInfo Method(Type type, string name, object arg)
		{
			var key = (type, name, arg?.GetType());
			if (methods.TryGetValue(key, out var mi)) return mi;
			var all = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				all.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
			mi = (arg != null ? all.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) : null)
				?? all.FirstOrDefault(m => m.GetParameters().Length == 0)
				?? (arg == null ? all.FirstOrDefault(m => m.GetParameters().Length == 1 && !m.GetParameters()[0].ParameterType.IsValueType) : null);
			return methods[key] = mi;
		}
		/// <summary>
		/// An exception from a game method passes straight out through Step. That frame's remaining
		/// calls, its destroys and its scene load then do not run. Unity instead logs an exception
		/// from Update or another message and goes on with the other scripts.
		/// </summary>
		internal static object Call(MonoBehaviour m, MethodInfo mi, object[] args) => mi.Invoke(m, BindingFlags.DoNotWrapExceptions, null, args, null);
		static object Call(MonoBehaviour m, string lifecycle)
		{
			var mi = Method(m.GetType(), lifecycle, null);
			return mi != null && mi.GetParameters().Length == 0 ? Call(m, mi, null) : null;
		}

		internal static void Added(MonoBehaviour m)
		{
			if (m.go.isAsset) return;
			behaviours.Add(m);
			if (deferDepth > 0) { m.deferred = true; deferredList.Add(m); }
			else Wake(m);
		}
		static void Wake(MonoBehaviour m)
		{
			if (m.destroyed || !m.go.activeInHierarchy) return;
			if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
			if (m.isActiveAndEnabled && !m.destroyed) Call(m, "OnEnable");
		}

		internal static IEnumerable<GameObject> Subtree(Transform t) =>
			new[] { t.gameObject }.Concat(t.children.ToArray().SelectMany(c => Subtree(c)));

		/// Runs a change of active state or parent, then Awake/OnEnable or OnDisable for the behaviours whose state changed.
		internal static void ChangeActive(Transform root, Action change)
		{
			var before = Subtree(root).Where(g => !g.isAsset).SelectMany(g => g.comps.OfType<MonoBehaviour>().Select(m => (m, g.activeInHierarchy))).ToArray();
			change();
			foreach (var (m, was) in before)
			{
				if (m.destroyed || m.deferred || m.go.activeInHierarchy == was) continue;
				if (!was) Wake(m);
				else
				{
					StopCoroutines(c => c.owner == m);
					if (m.awoken) Call(m, "OnDisable");
				}
			}
		}

		// ---- destroy ----
		internal static void Destroy(Object obj, float t)
		{
			if (!Object.Alive(obj)) return;
			// With no frame running and no delay, the object is destroyed at once. Otherwise it
			// waits until the end of the first Step whose time has reached its due time. Unity
			// always delays destruction until after the current Update loop.
			if (!inFrame && t <= 0) DestroyNow(obj);
			else pendingDestroy.Add((obj, time + t));
		}
		static readonly HashSet<Object> dying = new HashSet<Object>();
		internal static void DestroyNow(Object obj)
		{
			if (!Object.Alive(obj) || !dying.Add(obj)) return;
			try { Kill(obj); } finally { dying.Remove(obj); }
		}
		static void Kill(Object obj)
		{
			if (obj is GameObject go)
			{
				var all = Subtree(go.transform).ToArray();
				var ms = all.SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToArray();
				foreach (var m in ms) if (!m.destroyed && m.awoken && m.isActiveAndEnabled) Call(m, "OnDisable");
				foreach (var m in ms) if (!m.destroyed && m.awoken) Call(m, "OnDestroy");
				go.transform.parent?.children.Remove(go.transform);
				foreach (var g in all) { g.destroyed = true; foreach (var c in g.comps) Forget(c); objects.Remove(g); }
			}
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (obj is Component c)
			{
				if (c is MonoBehaviour m && m.awoken)
				{
					if (m.isActiveAndEnabled) Call(m, "OnDisable");
					Call(m, "OnDestroy");
				}
				c.go.comps.Remove(c);
				Forget(c);
			}
			else obj.destroyed = true;
		}
		static void Forget(Component c)
		{
			c.destroyed = true;
			if (!(c is MonoBehaviour m)) return;
			behaviours.Remove(m);
			invokes.RemoveAll(i => i.target == m);
			StopCoroutines(x => x.owner == m);
		}

		internal static IEnumerable<Object> Find(Type type) =>
			objects.Where(g => !g.destroyed && g.activeInHierarchy)
				.SelectMany(g => new Object[] { g }.Concat(g.comps)).Where(o => !o.destroyed && type.IsInstanceOfType(o));

		// ---- invokes and coroutines ----
		internal static void AddInvoke(MonoBehaviour m, string method, float delay) => invokes.Add((m, method, time + delay));

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string byName)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, byName = byName };
			c.stack.Push(routine);
			coroutines.Add(c);
			Resume(c);
			return c;
		}
		internal static void StopCoroutines(Predicate<Coroutine> which)
		{
			foreach (var c in coroutines) if (which(c)) c.done = true;
		}
		/// Steps the coroutine until it yields something to wait for or ends.
		static void Resume(Coroutine c)
		{
			c.atEndOfFrame = false; c.waitFor = null; c.time = 0; c.frame = 0;
			while (!c.done)
			{
				var e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch { c.done = true; throw; }
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count > 0) continue;
					c.done = true;
					foreach (var w in coroutines.Where(w => w.waitFor == c && !w.done).ToArray()) Resume(w);
					return;
				}
				switch (e.Current)
				{
					case IEnumerator inner: c.stack.Push(inner); continue;
					case WaitForSeconds w: c.frame = frameCount + 1; c.time = time + w.seconds; return;
					case WaitForEndOfFrame _: c.atEndOfFrame = true; c.frame = inFrame && !endOfFramePhase ? frameCount : frameCount + 1; return;
					case Coroutine other: c.waitFor = other; c.frame = frameCount + 1; return;
					default: c.frame = frameCount + 1; return;
				}
			}
		}
	}
}
