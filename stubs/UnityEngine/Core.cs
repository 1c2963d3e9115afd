// Engine stand-in (Unity 4 API): objects, GameObjects, components, transforms and scripts.
// Written from the game's scripts; not Unity's code. Destroy is deferred to the end of the frame and a
// destroyed object compares equal to null, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = string.Empty;

		public string name
		{
			get { return this is Component c && c.gameObject != null ? c.gameObject.name : objectName; }
			set { if (this is Component c && c.gameObject != null) c.gameObject.name = value; else objectName = value; }
		}

		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public override bool Equals(object o) { return o is Object u ? this == u : o == null && Dead(this); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		public static void Destroy(Object obj) { if (!Dead(obj)) EngineLoop.destroyQueue.Add(obj); }

		public static Object Instantiate(Object original) { return Instantiate(original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Instantiate(original, (Transform t) => { t.position = position; t.rotation = rotation; });
		}

		/// <summary>Deep copy of the GameObject tree, field values included; references into the copied tree point at the copies.</summary>
		static Object Instantiate(Object original, Action<Transform> place)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			if (place != null) place(copy.transform);
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			foreach (var pair in map)
				if (pair.Value is MonoBehaviour mb) EngineLoop.Awake(mb);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name, false);
			go.tag = source.tag;
			go.activeSelf_ = source.activeSelf;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			go.transform.localRotation = source.transform.localRotation;
			if (parent != null) go.transform.SetParentLocal(parent);
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType());
				go.Attach(nc);
				if (c is Behaviour b) ((Behaviour)nc).enabled = b.enabled;
				map[c] = nc;
			}
			foreach (Transform child in source.transform.children)
				CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			// Unity also clones private fields marked SerializeField, but this copy skips every
			// non-public field of a script.
			bool script = from is MonoBehaviour && from.GetType().Assembly != typeof(Object).Assembly;
			for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Scripts keep only their Inspector (public) fields; the stand-in's own components keep all.
					if (script && !f.IsPublic) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return o != null && map.TryGetValue(o, out Object n) ? n : v;
			if (v is Array a && a.GetType().GetElementType().IsSubclassOf(typeof(Object)))
			{
				var na = (Array)a.Clone();
				for (int i = 0; i < na.Length; i++) na.SetValue(Remap(na.GetValue(i), map), i);
				return na;
			}
			if (v is Array arr) return arr.Clone();
			return v;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf_ = true;
		internal bool isPrefab;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool prefab)
		{
			this.name = name;
			isPrefab = prefab;
			transform = new Transform();
			Attach(transform);
			if (!isPrefab) EngineLoop.objects.Add(this);
		}

		/// <summary>For the host: an object kept out of the scene, to be instantiated like a prefab.</summary>
		public static GameObject Prefab(string name) { return new GameObject(name, true); }

		internal void Attach(Component c) { c.gameObject = this; components.Add(c); }

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelf_; } }
		public bool activeInHierarchy
		{
			get { return activeSelf_ && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value) { activeSelf_ = value; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			Attach(c);
			if (c is MonoBehaviour mb && !isPrefab) EngineLoop.Awake(mb);
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() where T : class
		{
			return components.FindAll(c => !c.destroyed && c is T).ConvertAll(c => c as T).ToArray();
		}
		public T GetComponentInChildren<T>() where T : class
		{
			if (!activeInHierarchy && !isPrefab) return null;
			T own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in transform.children)
			{
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return null;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		/// <summary>Active objects only.</summary>
		public static GameObject Find(string name)
		{
			// Only whole names match here, while Unity's Find also takes a slash-separated path
			// through the hierarchy.
			foreach (GameObject go in EngineLoop.objects) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array here, while Unity throws for it.
			return EngineLoop.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider2D collider2D { get { return gameObject.collider2D; } }
		public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }
	}

	/// <summary>World position = parent's position + parent's scale x local position; rotation is kept but moves nothing.</summary>
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parent_;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return parent_; }
			set { Vector3 world = position; SetParentLocal(value); position = world; }
		}

		internal void SetParentLocal(Transform value)
		{
			if (parent_ != null) parent_.children.Remove(this);
			parent_ = value;
			if (value != null) value.children.Add(this);
			if (value != null && value.gameObject.isPrefab) MarkPrefab(this);
		}

		static void MarkPrefab(Transform t)
		{
			t.gameObject.isPrefab = true;
			EngineLoop.objects.Remove(t.gameObject);
			foreach (Transform c in t.children) MarkPrefab(c);
		}

		public Vector3 lossyScale { get { return parent_ == null ? localScale : Vector3.Scale(parent_.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parent_ == null ? localPosition : parent_.position + Vector3.Scale(parent_.lossyScale, localPosition); }
			set
			{
				if (parent_ == null) { localPosition = value; return; }
				Vector3 s = parent_.lossyScale, d = value - parent_.position;
				localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}

		/// <summary>
		/// The local rotation is returned as the world rotation here, so a parent's rotation is
		/// ignored, unlike Unity.
		/// </summary>
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		/// <summary>
		/// These are local angles too, while Unity's eulerAngles are world angles.
		/// </summary>
		public Vector3 eulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value.x, value.y, value.z); } }

		public int childCount { get { return children.Count; } }
		/// <summary>Inactive children too.</summary>
		public Transform Find(string name)
		{
			// A name with slashes is not followed as a path here, unlike Unity's Transform.Find.
			foreach (Transform t in children) if (t.gameObject.name == name && !t.destroyed) return t;
			return null;
		}
		public Transform FindChild(string name) { return Find(name); }
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time)
		{
			EngineLoop.invokes.Add(new EngineLoop.Pending { owner = this, method = methodName, due = Time.time + time });
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this, routine = routine };
			EngineLoop.Advance(c);
			return c;
		}

	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float wakeAt;
		internal bool atEndOfFrame;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
