// Stands in for the engine (UnityEngine): the player loop, Time and Application. Host is the small
// public API that the example and the tests use to do the engine's part: levels built in code,
// prefabs, frames, keys, the mouse and solid collisions (no physics solver runs here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now, levelStart;
		public static float time => (float)now;
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// This is read-only here and always equals Host.Step, whereas in Unity fixedDeltaTime can
		/// be set.
		/// </summary>
		public static float fixedDeltaTime => Host.Step;
		public static float timeScale = 1;
		public static float timeSinceLevelLoad => (float)(now - levelStart);
	}

	public static class Application
	{
		internal static int pendingLevel = -1;
		internal static bool quitRequested;
		public static int loadedLevel;
		public static int levelCount => Host.levels.Count;
		/// <summary>Pages opened, for the host to print.</summary>
		public static readonly List<string> openedURLs = new List<string>();
		/// <summary>Set once Quit has taken effect (OnApplicationQuit sent).</summary>
		public static bool quit;
		public static void LoadLevel(int index) => pendingLevel = index;
		/// <summary>
		/// This only records the address, whereas Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) => openedURLs.Add(url);
		/// <summary>
		/// This only raises a flag: Frame sends OnApplicationQuit at its end and the program goes
		/// on, whereas a built Unity player exits.
		/// </summary>
		public static void Quit() => quitRequested = true;
	}

	public static class Host
	{
		public const float Step = 0.02f;
		/// <summary>The builders of the levels, by index: each makes its scene's objects.</summary>
		public static readonly List<Action> levels = new List<Action>();
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static int prefabDepth;
		static GameObject mouseTarget;

		internal static IEnumerable<GameObject> Live() => scene.ToList().Where(g => g.active && !g.destroyed);

		/// <summary>Clears the scene, time, input and settings for a new run.</summary>
		public static void Reset()
		{
			foreach (var g in scene) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
			scene.Clear(); destroys.Clear(); coroutines.Clear(); toStart.Clear(); touching.Clear(); levels.Clear();
			Time.now = Time.levelStart = 0; Time.timeScale = 1; Time.deltaTime = 0;
			Application.pendingLevel = -1; Application.loadedLevel = 0; Application.quit = Application.quitRequested = false; Application.openedURLs.Clear();
			Physics.gravity = new Vector3(0, -9.81f, 0); Physics.ignored.Clear();
			Input.Clear(); mouseTarget = null; GUI.Clear(); PlayerPrefs.DeleteAll();
			Screen.width = 1024; Screen.height = 768; Screen.showCursor = true;
			SystemInfo.graphicsMemorySize = 256; SystemInfo.graphicsDeviceVendor = ""; AudioSource.playedAtPoint.Clear(); AudioListener.volume = 1;
		}

		/// <summary>Makes a prefab: the objects that build creates stay outside the scene.</summary>
		public static GameObject Prefab(Func<GameObject> build)
		{
			prefabDepth++;
			try { return build(); } finally { prefabDepth--; }
		}

		internal static void Enter(GameObject g)
		{
			if (prefabDepth > 0) return;
			g.inScene = true;
			scene.Add(g);
		}

		internal static void Awake(Component c)
		{
			if (!(c is MonoBehaviour b)) return;
			Call(b, "Awake", null);
			toStart.Add(b);
		}

		internal static Object Instantiate(Object original, Vector3? position, Quaternion rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var copies = new List<GameObject>();
			foreach (var g in src.Tree())
			{
				prefabDepth++;
				var copy = new GameObject(g.name) { active = g.active, tag = g.tag, layer = g.layer };
				prefabDepth--;
				map[g] = copy;
				map[g.transform] = copy.transform;
				foreach (var c in g.components.Skip(1))
				{
					var cc = (Component)Activator.CreateInstance(c.GetType());
					cc.gameObject = copy;
					copy.components.Add(cc);
					map[c] = cc;
				}
				copies.Add(copy);
			}
			foreach (var pair in map.Where(p => p.Key is Component).ToList())
			{
				var c = (Component)pair.Value;
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if ((f.IsPublic || t.Assembly == typeof(Host).Assembly) && !f.IsInitOnly && !f.IsNotSerialized)
							f.SetValue(c, CopyValue(f.GetValue(pair.Key), map));
				c.Copied();
			}
			foreach (var g in src.Tree().Skip(1))
				((GameObject)map[g]).transform.SetParentRaw(((Transform)map[g.transform.parentTransform]));
			var root = copies[0];
			root.name = src.name + "(Clone)";
			root.active = true;
			root.transform.parentTransform = null;
			root.transform.position = position ?? src.transform.position;
			root.transform.rotation = position.HasValue ? rotation : src.transform.rotation;
			foreach (var g in copies) Enter(g);
			foreach (var g in copies) foreach (var c in g.components.ToList()) Awake(c);
			return map[original];
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is Array a)
			{
				var copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map), i);
				return copy;
			}
			if (v != null && !(v is string) && v.GetType().IsClass && v.GetType().IsSerializable && v.GetType().Namespace == null)
				return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
			return v;
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject g)
			{
				foreach (var child in g.transform.children.ToList()) DestroyNow(child.gameObject);
				g.transform.parent?.children.Remove(g.transform);
				foreach (var c in g.components) c.destroyed = true;
				scene.Remove(g);
			}
			else if (obj is Component c) c.gameObject.components.Remove(c);
			obj.destroyed = true;
		}

		static MethodInfo[] Methods(Type t, string name)
		{
			if (!methods.TryGetValue((t, name), out var found))
				methods[(t, name)] = found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && m.DeclaringType != typeof(object)).ToArray();
			return found;
		}

		/// <summary>Calls the message on one behaviour if it has it; a handler that returns IEnumerator runs as a coroutine.</summary>
		internal static void Call(MonoBehaviour b, string name, object arg)
		{
			var ms = Methods(b.GetType(), name);
			var m = ms.FirstOrDefault(x => x.GetParameters().Length == 1 && (arg == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)));
			if (m == null || arg == null) m = ms.FirstOrDefault(x => x.GetParameters().Length == 0) ?? m;
			if (m == null) return;
			object result;
			try { result = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
			if (result is IEnumerator routine) b.StartCoroutine(routine);
		}

		/// <summary>Sends a message to every behaviour of the object, enabled or not.</summary>
		public static void Send(GameObject g, string name, object arg = null)
		{
			foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
				if (!b.destroyed) Call(b, name, arg);
		}

		static void Broadcast(string name, object arg = null)
		{
			foreach (var g in Live()) Send(g, name, arg);
		}

		static void Dispatch(string name)
		{
			foreach (var g in Live())
				foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
					if (b.enabled && b.started && !b.destroyed && g.active) Call(b, name, null);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			Advance(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			if (!c.owner || !c.owner.gameObject || !c.routine.MoveNext()) { c.done = true; return; }
			object y = c.routine.Current;
			c.until = y is WaitForSeconds w ? Time.now + w.seconds - 1e-5 : -1;
			c.fixedStep = y is WaitForFixedUpdate;
			c.waitFor = y as Coroutine;
		}

		static void Resume(bool fixedStep)
		{
			foreach (var c in coroutines.ToList())
			{
				if (c.done || c.fixedStep != fixedStep) continue;
				if (c.waitFor != null && !c.waitFor.done) continue;
				if (c.until >= 0 && Time.now < c.until) continue;
				Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		/// <summary>Plays one frame of Step seconds (scaled by Time.timeScale).</summary>
		public static void Frame()
		{
			// Every frame lasts exactly Step times timeScale, whereas in Unity deltaTime is the
			// measured length of the last frame.
			Time.deltaTime = Step * Time.timeScale;
			Time.now += Time.deltaTime;
			foreach (var b in toStart.ToList())
			{
				if (b.destroyed) { toStart.Remove(b); continue; }
				if (!b.enabled || !b.gameObject.active) continue;
				toStart.Remove(b);
				b.started = true;
				Call(b, "Start", null);
			}
			// FixedUpdate runs exactly once per frame here, with the frame's deltaTime. Unity
			// instead runs it as many times as needed, possibly none, to keep steps of
			// fixedDeltaTime.
			Dispatch("FixedUpdate");
			Physics.Simulate(Time.deltaTime);
			Triggers();
			Resume(true);
			Mouse();
			Dispatch("Update");
			Resume(false);
			Dispatch("LateUpdate");
			Visibility();
			GUI.Clear();
			Dispatch("OnGUI");
			Input.EndFrame();
			foreach (var d in destroys.ToList())
				if (d.at <= Time.now + 1e-5) { destroys.Remove(d); DestroyNow(d.obj); }
			if (Application.pendingLevel >= 0) Load();
			if (Application.quitRequested && !Application.quit) { Broadcast("OnApplicationQuit"); Application.quit = true; }
		}

		/// <summary>Plays frames for the given seconds of unscaled frame time.</summary>
		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / Step); i++) Frame();
		}

		static void Load()
		{
			int level = Application.pendingLevel;
			Application.pendingLevel = -1;
			foreach (var g in scene.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(g);
			touching.Clear();
			mouseTarget = null;
			Application.loadedLevel = level;
			Time.levelStart = Time.now;
			levels[level]();
			Broadcast("OnLevelWasLoaded", level);
		}

		/// <summary>A renderer whose position comes into or leaves the main camera's view tells its object.</summary>
		static void Visibility()
		{
			Camera cam = Camera.main;
			foreach (var r in Live().SelectMany(g => g.components.OfType<Renderer>()).ToList())
			{
				Vector3 v = cam ? cam.WorldToViewportPoint(r.transform.position) : Vector3.zero;
				// Visibility is judged by the renderer's position alone and by the main camera
				// only. Unity uses the renderer's bounds and counts any camera, so a large object
				// whose centre is off screen stays invisible here.
				bool seen = r.enabled && v.z > 0 && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
				if (seen == r.visible) continue;
				r.visible = seen;
				Send(r.gameObject, seen ? "OnBecameVisible" : "OnBecameInvisible");
			}
		}

		static void Triggers()
		{
			var colliders = Live().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if ((a.isTrigger || b.isTrigger) && (a.attachedRigidbody || b.attachedRigidbody) && a.attachedRigidbody != b.attachedRigidbody && a.Overlaps(b))
						now.Add((a, b));
				}
			foreach (var (a, b) in now)
			{
				string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
				Send(a.gameObject, message, b);
				Send(b.gameObject, message, a);
			}
			foreach (var (a, b) in touching.Where(p => !now.Contains(p) && p.Item1 && p.Item2 && p.Item1.gameObject.active && p.Item2.gameObject.active).ToList())
			{
				Send(a.gameObject, "OnTriggerExit", b);
				Send(b.gameObject, "OnTriggerExit", a);
			}
			touching = now;
		}

		/// <summary>
		/// A solid collision between two objects, which the host decides on: both get the message
		/// (OnCollisionEnter, OnCollisionStay or OnCollisionExit). normal points from b toward a;
		/// point defaults to a's position. Nothing is sent for a pair that IgnoreCollision parted.
		/// </summary>
		public static void Collide(GameObject a, GameObject b, Vector3 normal, string message = "OnCollisionEnter", Vector3? point = null)
		{
			if (Physics.GetIgnoreCollision(a.collider, b.collider)) return;
			Vector3 p = point ?? a.transform.position;
			Send(a, message, new Collision(b, a, normal, p));
			Send(b, message, new Collision(a, b, -normal, p));
		}

		public static void Press(string key) { Input.held.Add(key); Input.down.Add(key); }
		public static void Release(string key) => Input.held.Remove(key);
		/// <summary>Presses the mouse button at x, y in pixels from the bottom left.</summary>
		public static void MouseDown(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); Input.mouseHeld = Input.mouseDown = true; }
		public static void MouseMove(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);
		public static void MouseUp() { Input.mouseHeld = false; Input.mouseUp = true; }
		/// <summary>Types characters into the text field that has the focus.</summary>
		public static void Type(string text) => Input.typed += text;

		static void Mouse()
		{
			if (Input.mouseDown)
			{
				Vector3 m = Input.mousePosition;
				var texture = Live().SelectMany(g => g.components.OfType<GUITexture>()).Where(t => t.enabled && t.HitTest(m))
					.OrderByDescending(t => t.transform.position.z).FirstOrDefault();
				RaycastHit hit;
				mouseTarget = texture ? texture.gameObject
					: Camera.main && Physics.Raycast(Camera.main.ScreenPointToRay(m), out hit, Mathf.Infinity, ~(1 << 2)) ? hit.collider.gameObject : null;
				if (mouseTarget) Send(mouseTarget, "OnMouseDown");
			}
			else if (Input.mouseHeld && mouseTarget) Send(mouseTarget, "OnMouseDrag");
			if (Input.mouseUp && mouseTarget) { Send(mouseTarget, "OnMouseUp"); mouseTarget = null; }
		}
	}
}
