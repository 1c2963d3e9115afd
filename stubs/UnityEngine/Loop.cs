// Engine stand-in (Unity 4 API): the frame loop, messages, time, input, screen, application, resources,
// player prefs and the log. Written from the game's scripts and their comments; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The player loop the host drives: one Step is one frame of 0.02 s game time. Order: pending Starts;
	/// FixedUpdate and the physics step (only while timeScale > 0); mouse events; Update; due Invokes and
	/// coroutines; animators; OnGUI; end-of-frame coroutines; destroys; a pending LoadLevel.
	/// </summary>
	public static class EngineLoop
	{
		public const float fixedStep = 0.02f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<string> oneShots = new List<string>();
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
		static GameObject mouseTarget;
		static string pendingLevel;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Exceptions thrown by scripts: printed and kept, the frame goes on (as in the engine).</summary>
		public static readonly List<string> errors = new List<string>();
		/// <summary>Every Debug.Log, LoadLevel and OpenURL line, in order.</summary>
		public static readonly List<string> log = new List<string>();
		public static Action<string> output = Console.WriteLine;
		public static int frame;

		internal class Pending { public MonoBehaviour owner; public string method; public float due; }

		public static IEnumerable<GameObject> Objects { get { return objects.Where(o => o.activeInHierarchy); } }

		/// <summary>Clip names played with PlayOneShot since the last call.</summary>
		public static List<string> TakeOneShots() { var l = new List<string>(oneShots); oneShots.Clear(); return l; }

		internal static void Log(string line) { log.Add(line); output(line); }

		static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			// The most-derived class first, public or private, as the engine finds messages.
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				if (found != null) break;
			}
			return methods[(type, name)] = found;
		}

		internal static void Send(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = Method(mb.GetType(), name);
			if (m == null || mb.destroyed) return;
			try
			{
				object r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator routine) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Exception x = e.InnerException;
				string where = x.StackTrace == null ? "" : x.StackTrace.Split('\n')[0].Trim();
				errors.Add(mb.GetType().Name + "." + name + ": " + x.GetType().Name + ": " + x.Message + " " + where);
				output("ERROR " + errors[errors.Count - 1]);
			}
		}

		static void SendAll(GameObject go, string name, object arg)
		{
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb) Send(mb, name, arg);
		}

		internal static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken || !mb.gameObject.activeInHierarchy || mb.gameObject.isPrefab) return;
			mb.awoken = true;
			Send(mb, "Awake");
		}

		static List<MonoBehaviour> Live()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed) list.Add(mb);
			return list;
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 20; pass++)
			{
				List<MonoBehaviour> todo = Live().FindAll(mb => !mb.started);
				if (todo.Count == 0) return;
				foreach (MonoBehaviour mb in todo) Awake(mb);
				foreach (MonoBehaviour mb in todo)
					if (!mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) { mb.started = true; Send(mb, "Start"); }
			}
		}

		static void Broadcast(string name)
		{
			foreach (MonoBehaviour mb in Live())
				if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, name);
		}

		public static void Step()
		{
			// Every Step advances game time by exactly 0.02 s scaled by timeScale, and Update runs
			// once per FixedUpdate. Unity measures deltaTime from real frame time and may run
			// FixedUpdate zero or several times in a frame.
			Time.deltaTime = fixedStep * Time.timeScale;
			Time.time += Time.deltaTime;
			RunStarts();
			if (Time.timeScale > 0)
			{
				Broadcast("FixedUpdate");
				RunStarts();
				PhysicsStep();
			}
			MouseEvents();
			RunStarts();
			Broadcast("Update");
			foreach (Pending p in invokes.ToArray())
				if (Time.time >= p.due - 1e-4f)
				{
					invokes.Remove(p);
					if (p.owner) Send(p.owner, p.method);
				}
			foreach (Coroutine c in coroutines.ToArray()) if (!c.atEndOfFrame && Time.time >= c.wakeAt - 1e-4f) Advance(c);
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
				{
					var anim = go.GetComponent<Animator>();
					if (anim != null) anim.Advance();
					var au = go.GetComponent<AudioSource>();
					if (au != null) au.Advance(fixedStep);
				}
			GUI.BeginFrame();
			Broadcast("OnGUI");
			foreach (Coroutine c in coroutines.ToArray()) if (c.atEndOfFrame) Advance(c);
			DestroyPending();
			Input.EndFrame();
			frame++;
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				Clear();
				Application.loadedLevelName = level;
				Application.sceneLoader(level);
			}
		}

		internal static void Advance(Coroutine c)
		{
			coroutines.Remove(c);
			if (!c.owner || !c.owner.gameObject.activeInHierarchy) return;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception x) { errors.Add("coroutine: " + x.Message); output("ERROR coroutine: " + x); return; }
			if (!more) return;
			c.atEndOfFrame = c.routine.Current is WaitForEndOfFrame;
			// Any yield other than WaitForSeconds or WaitForEndOfFrame resumes on the next frame,
			// a yielded Coroutine included; Unity waits for a yielded Coroutine to finish.
			c.wakeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time + Time.deltaTime / 2;
			coroutines.Add(c);
		}

		static void DestroyPending()
		{
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				// Objects and components are only flagged and unlinked here, with no OnDisable or
				// OnDestroy message, unlike Unity, which sends OnDestroy to each destroyed script.
				if (o is GameObject go) Kill(go);
				else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
				else o.destroyed = true;
			}
		}

		static void Kill(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			if (go.transform.parent != null && !go.transform.parent.destroyed) go.transform.parent.children.Remove(go.transform);
			objects.Remove(go);
		}

		/// <summary>Ends the scene: every object destroyed, pending work dropped. Static fields stay.</summary>
		public static void Clear()
		{
			foreach (GameObject go in objects.ToArray()) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear();
			destroyQueue.Clear();
			invokes.Clear();
			coroutines.Clear();
			contacts.Clear();
			mouseTarget = null;
			GUI.Reset();
		}

		internal static void LoadLevel(string name) { pendingLevel = name; }

		static List<Collider2D> Colliders()
		{
			var list = new List<Collider2D>();
			foreach (GameObject go in objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider2D col && col.enabled && !col.destroyed) list.Add(col);
			return list;
		}

		static void PhysicsStep()
		{
			List<Collider2D> all = Colliders();
			var now = new HashSet<(Collider2D, Collider2D)>();
			var events = new List<(Collider2D, Collider2D, bool)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					// Any pair with a trigger on two different objects raises messages with no
					// Rigidbody2D, which Unity requires; solid contacts send nothing, and a pair
					// that stops overlapping gets no OnTriggerExit2D.
					if ((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
					now.Add((a, b));
					events.Add((a, b, contacts.Contains((a, b))));
				}
			contacts = now;
			foreach (var (a, b, stay) in events)
			{
				string msg = stay ? "OnTriggerStay2D" : "OnTriggerEnter2D";
				if (a && b) SendAll(a.gameObject, msg, b);
				if (a && b) SendAll(b.gameObject, msg, a);
			}
		}

		/// <summary>The topmost (smallest z) active, enabled collider under a screen point.</summary>
		public static Collider2D HitAt(Vector3 screen)
		{
			Camera cam = Camera.main;
			if (cam == null) return null;
			Vector2 p = cam.ScreenToWorldPoint(screen);
			Collider2D best = null;
			foreach (Collider2D c in Colliders())
				if (c.OverlapPoint(p) && (best == null || c.transform.position.z <= best.transform.position.z)) best = c;
			return best;
		}

		/// <summary>
		/// OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseUpAsButton, which Unity also sends,
		/// are never sent here.
		/// </summary>
		static void MouseEvents()
		{
			if (Input.GetMouseButtonDown(0))
			{
				Collider2D hit = HitAt(Input.mousePosition);
				mouseTarget = hit == null ? null : hit.gameObject;
				if (mouseTarget) SendAll(mouseTarget, "OnMouseDown", null);
			}
			else if (Input.GetMouseButton(0) && mouseTarget) SendAll(mouseTarget, "OnMouseDrag", null);
			if (Input.GetMouseButtonUp(0) && mouseTarget)
			{
				SendAll(mouseTarget, "OnMouseUp", null);
				mouseTarget = null;
			}
		}
	}

	public static class Time
	{
		public static float deltaTime = EngineLoop.fixedStep;
		public static float time;
		public static float timeScale = 1;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed size; Unity reports the real window or screen size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	/// <summary>Filled by the host from its input file; per-frame events last one frame.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
		static readonly bool[] buttons = new bool[3], downs = new bool[3], ups = new bool[3];
		static float scroll;
		static readonly List<Touch> touches = new List<Touch>();
		public static Vector3 mousePosition;
		/// <summary>Characters typed this frame, for the focused text field.</summary>
		public static string inputString = string.Empty;

		public static bool GetKey(KeyCode key) { return held.Contains(key) || pressed.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
		/// <summary>
		/// Only the scroll wheel axis is read and any other name gives 0, where Unity reads its
		/// configured axes, such as Horizontal from the keys.
		/// </summary>
		public static float GetAxis(string axis) { return axis == "Mouse ScrollWheel" ? scroll : 0; }
		public static bool GetMouseButton(int b) { return buttons[b]; }
		public static bool GetMouseButtonDown(int b) { return downs[b]; }
		public static bool GetMouseButtonUp(int b) { return ups[b]; }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int i) { return touches[i]; }

		public static void KeyDown(KeyCode k) { held.Add(k); pressed.Add(k); }
		public static void KeyUp(KeyCode k) { held.Remove(k); }
		public static void Press(KeyCode k) { pressed.Add(k); }
		public static void MouseDown(int b, float x, float y) { mousePosition = new Vector3(x, y, 0); buttons[b] = true; downs[b] = true; }
		public static void MouseUp(int b, float x, float y) { mousePosition = new Vector3(x, y, 0); buttons[b] = false; ups[b] = true; }
		public static void Scroll(float v) { scroll = v; }
		public static void Type(string text) { inputString += text; }
		public static void TouchEvent(TouchPhase phase, int finger, float x, float y)
		{
			int i = touches.FindIndex(t => t.fingerId == finger);
			// tapCount is always 1, where Unity counts quick repeated taps.
			var t = new Touch { fingerId = finger, position = new Vector2(x, y), phase = phase, tapCount = 1 };
			if (i < 0) touches.Add(t); else touches[i] = t;
		}

		/// <summary>Nothing held or touched, as at program start.</summary>
		public static void Reset()
		{
			held.Clear();
			touches.Clear();
			for (int b = 0; b < 3; b++) buttons[b] = false;
			EndFrame();
		}

		internal static void EndFrame()
		{
			pressed.Clear();
			for (int b = 0; b < 3; b++) downs[b] = ups[b] = false;
			scroll = 0;
			inputString = string.Empty;
			touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < touches.Count; i++) { Touch t = touches[i]; t.phase = TouchPhase.Stationary; touches[i] = t; }
		}
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
		public static string loadedLevelName = string.Empty;
		/// <summary>The host builds the named scene.</summary>
		public static Action<string> sceneLoader = name => { };

		/// <summary>GAME_DATA_PATH, else src/ of the checkout this program was built from.</summary>
		public static string dataPath
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (!string.IsNullOrEmpty(env)) return env;
				for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
					if (File.Exists(Path.Combine(d.FullName, "src", "Game.csproj"))) return Path.Combine(d.FullName, "src");
				return Path.Combine(Directory.GetCurrentDirectory(), "src");
			}
		}

		public static void LoadLevel(string name) { EngineLoop.Log("LoadLevel: " + name); EngineLoop.LoadLevel(name); }
		/// <summary>
		/// Only logged; Unity opens the address in the browser.
		/// </summary>
		public static void OpenURL(string url) { EngineLoop.Log("OpenURL: " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { EngineLoop.Log("Debug.Log: " + message); }
	}

	/// <summary>Files under dataPath/Resources: .txt as TextAsset, .png as Sprite or Texture2D; prefabs the host registers.</summary>
	public static class Resources
	{
		public static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

		static string File_(string path, string ext)
		{
			string f = Path.Combine(Application.dataPath, "Resources", path + ext);
			return File.Exists(f) ? f : null;
		}

		public static Object Load(string path)
		{
			if (prefabs.TryGetValue(path, out Object o)) return o;
			string txt = File_(path, ".txt");
			if (txt != null) return new TextAsset(Path.GetFileName(path), File.ReadAllText(txt));
			return Load<Sprite>(path);
		}

		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(Sprite) || typeof(T) == typeof(Texture2D) || typeof(T) == typeof(Texture))
			{
				string png = File_(path, ".png");
				if (png == null) return null;
				Texture2D tex = Texture2D.FromPng(File.ReadAllBytes(png), Path.GetFileName(path));
				if (typeof(T) != typeof(Sprite)) return tex as T;
				return new Sprite(tex.name, tex) as T;
			}
			return Load(path) as T;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Path.Combine(Application.dataPath, "Resources", path);
			if (!Directory.Exists(dir)) return new T[0];
			string ext = typeof(T) == typeof(TextAsset) ? ".txt" : ".png";
			return Directory.GetFiles(dir, "*" + ext).OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal)
				.Select(f => Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(f)))).ToArray();
		}
	}

	/// <summary>Kept in a small file (GAME_PREFS, else ~/.arena-prefs) so values survive a run.</summary>
	public static class PlayerPrefs
	{
		static string File_()
		{
			string env = Environment.GetEnvironmentVariable("GAME_PREFS");
			return !string.IsNullOrEmpty(env) ? env : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".arena-prefs");
		}

		static Dictionary<string, string> Read()
		{
			var d = new Dictionary<string, string>();
			if (File.Exists(File_()))
				foreach (string line in File.ReadAllLines(File_()))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0) d[line.Substring(0, tab)] = line.Substring(tab + 1);
				}
			return d;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Read().TryGetValue(key, out string v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			var d = Read();
			d[key] = value;
			// The whole file is rewritten on every SetString, while Unity keeps changes in memory
			// until PlayerPrefs.Save or quit.
			File.WriteAllLines(File_(), d.Select(p => p.Key + "\t" + p.Value));
		}
	}
}
