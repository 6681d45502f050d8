// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and behaviours.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object {
		static int ids;
		internal readonly int id = ++ids;
		internal string _name;
		internal bool destroyed;
		public string name {
			get { return this is Component c ? c.gameObject._name : _name; }
			set { if (this is Component c) c.gameObject._name = value; else _name = value; }
		}
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { bool x = a, y = b; return x && y ? ReferenceEquals(a, b) : x == y; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return id; }
		public static Object Instantiate(Object original) { return PlayerLoop.Instantiate(original); }
		public static void Destroy(Object o) { if (o) PlayerLoop.destroys.Add(o); }
		public static void DestroyImmediate(Object o) { PlayerLoop.DestroyNow(o); }
		public static void DontDestroyOnLoad(Object o) {
			Transform t = o is Component c ? c.transform : ((GameObject)o).transform;
			while (t.parent != null) t = t.parent;
			t.gameObject.keep = true;
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> comps = new List<Component>();
		internal bool active = true, keep, template;
		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene) {
			_name = name;
			transform = new Transform { gameObject = this };
			comps.Add(transform);
			if (inScene) PlayerLoop.roots.Add(this);
		}

		public static GameObject Find(string name) {
			// A name containing slashes is compared whole here, while Unity's Find also reads it
			// as a path through the hierarchy.
			foreach (GameObject g in PlayerLoop.Objects()) if (g._name == name && g.activeInHierarchy) return g;
			return null;
		}
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent != null ? transform.parent.gameObject.activeInHierarchy : !template); } }
		/// <summary>
		/// This only runs Awake, through Wake. Unity would also send OnEnable or OnDisable to the
		/// object's behaviours, and this stub never calls them.
		/// </summary>
		public void SetActive(bool value) {
			active = value;
			PlayerLoop.Wake(this);
		}

		public T GetComponent<T>() {
			foreach (Component c in comps) if (c is T t) return t;
			return default(T);
		}
		public Component GetComponent(Type type) { return comps.Find(type.IsInstanceOfType); }
		public T[] GetComponents<T>() {
			List<T> l = new List<T>();
			foreach (Component c in comps) if (c is T t) l.Add(t);
			return l.ToArray();
		}
		public T GetComponentInChildren<T>() {
			T[] a = GetComponentsInChildren<T>();
			return a.Length > 0 ? a[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			List<T> l = new List<T>();
			Collect(l, includeInactive);
			return l.ToArray();
		}
		void Collect<T>(List<T> l, bool inactive) {
			if (!inactive && !activeInHierarchy) return;
			foreach (Component c in comps) if (c is T t) l.Add(t);
			foreach (Transform ch in transform.children) ch.gameObject.Collect(l, inactive);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			comps.Add(c);
			PlayerLoop.Wake(this);
			return c;
		}
		public Component AddComponent(string className) {
			Type t = PlayerLoop.FindType(className);
			if (t != null) return AddComponent(t);
			Debug.LogError("AddComponent: no class named " + className);
			return null;
		}

		public void SendMessage(string methodName, SendMessageOptions options) { PlayerLoop.Send(this, methodName, false, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { PlayerLoop.Send(this, methodName, true, value, options); }
	}

	public class Component : Object {
		internal bool awoken, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component {
		/// <summary>
		/// This is a plain flag here. Unity also sends OnEnable or OnDisable when it changes on an
		/// active object.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour { }
}
