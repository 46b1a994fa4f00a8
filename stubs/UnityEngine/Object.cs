// Stand-in for the Unity engine: objects, game objects, components and the transform tree.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool isNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return isNull(a) || isNull(b) ? isNull(a) && isNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !isNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }

		/// <summary>Components of the given type on active objects, as a real array of that type.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineHost.liveObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return result;
		}

		/// <summary>Copies a game object with its components and children.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only game objects can be copied here, and any other object throws on this cast,
			// while Unity can also copy a component, cloning its game object and returning the
			// copied component.
			GameObject source = (GameObject)original;
			GameObject copy = EngineHost.cloneTree(source, null);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		/// <summary>Destroys a game object with its children, at once.</summary>
		public static void Destroy(Object obj)
		{
			// The object is destroyed at once, and a component passed here throws on the cast,
			// while Unity defers destruction to the end of the frame and can destroy a single
			// component.
			GameObject go = (GameObject)obj;
			go.transform.parent = null;
			EngineHost.destroyTree(go);
		}
	}

	public sealed class GameObject : Object
	{
		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws for a tag that is not defined
		/// in its tag list.
		/// </summary>
		public string tag = "Untagged";
		bool _activeSelf = true;
		internal List<Component> components = new List<Component>();
		readonly Transform _transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			_transform.gameObject = this;
			components.Add(_transform);
			EngineHost.register(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy { get { return _activeSelf && !destroyed && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			_activeSelf = value;
			if (!was && activeInHierarchy) EngineHost.awakeTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy) EngineHost.awake(c);
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (c.GetType().Name == type) return c;
			return null;
		}

		public T GetComponentInChildren<T>() where T : class
		{
			if (!activeInHierarchy) return null;
			T own = GetComponent<T>();
			if (own != null) return own;
			for (int i = 0; i < _transform.childCount; i++)
			{
				T found = _transform.GetChild(i).gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return null;
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		/// <summary>The first active object with this name.</summary>
		public static GameObject Find(string name)
		{
			// Only names are compared, so a path with slashes finds nothing here, unlike Unity,
			// which follows the path down the hierarchy.
			foreach (GameObject go in EngineHost.liveObjects())
				if (go.activeInHierarchy && go.name == name) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in EngineHost.liveObjects())
				if (go.activeInHierarchy && go.tag == tag) found.Add(go);
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
		{
			List<T> found = new List<T>();
			if (!includeInactive && !gameObject.activeInHierarchy) return found.ToArray();
			foreach (Component c in gameObject.components)
				if (c is T) found.Add(c as T);
			foreach (Transform t in transform.children)
				found.AddRange(t.GetComponentsInChildren<T>(includeInactive));
			return found.ToArray();
		}

		public Animation animation { get { return gameObject.animation; } }
		public Camera camera { get { return gameObject.camera; } }
		public Collider collider { get { return gameObject.collider; } }
		public Light light { get { return gameObject.light; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }
		public Renderer renderer { get { return gameObject.renderer; } }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		/// <summary>
		/// Only the flag changes here; Unity also calls OnEnable or OnDisable.
		/// </summary>
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
	}

	public class Coroutine
	{
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal string methodName;
		internal object waitFor;
		internal float waitUntil;
		internal int resumeFrame;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.startCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			System.Reflection.MethodInfo m = EngineHost.findMessage(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			return EngineHost.startCoroutine(this, (IEnumerator)m.Invoke(this, args), methodName);
		}
		public void StopCoroutine(string methodName) { EngineHost.stopCoroutines(this, methodName); }
	}

	public enum Space { World, Self }

	public class Transform : Component
	{
		Vector3 _position;
		Quaternion _rotation = Quaternion.identity;
		Transform _parent;
		internal List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return _parent; }
			set
			{
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>Children move along with their parent.</summary>
		public Vector3 position
		{
			get { return _position; }
			set
			{
				Vector3 delta = value - _position;
				_position = value;
				foreach (Transform c in children) c.position = c.position + delta;
			}
		}
		/// <summary>
		/// Setting the rotation here leaves children unrotated and unmoved, while Unity turns them
		/// along with their parent.
		/// </summary>
		public Quaternion rotation { get { return _rotation; } set { _rotation = value; } }

		/// <summary>A child by name.</summary>
		public Transform Find(string name)
		{
			// Searches direct children only, by exact name; Unity also follows slash-separated
			// paths.
			foreach (Transform c in children)
				if (c.name == name) return c;
			return null;
		}
		public Transform FindChild(string name) { return Find(name); }

		public void Rotate(float x, float y, float z) { Rotate(x, y, z, Space.Self); }
		public void Rotate(float x, float y, float z, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(x, y, z);
			_rotation = relativeTo == Space.Self ? _rotation * q : q * _rotation;
		}
		public void Rotate(Vector3 axis, float angle) { _rotation = _rotation * Quaternion.AngleAxis(angle, axis); }
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 target) { _rotation = Quaternion.LookRotation(target - _position); }
	}
}
