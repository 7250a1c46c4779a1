// Stand-in for UnityEngine.GameObject: a named, tagged object holding components in a hierarchy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keptOnLoad;
		internal readonly bool isPrefab;
		internal List<Type> prefabComponents;
		bool _activeSelf = true;

		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool prefab)
		{
			this.name = name;
			isPrefab = prefab;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (!prefab) Host.Register(this);
		}

		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !_activeSelf) return false;
				return transform.parent == null || transform.parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			List<GameObject> tree = new List<GameObject>();
			Collect(transform, tree);
			List<GameObject> wasActive = tree.FindAll(g => g.activeInHierarchy);
			_activeSelf = value;
			foreach (GameObject g in tree)
			{
				bool now = g.activeInHierarchy;
				if (now == wasActive.Contains(g)) continue;
				if (now) Host.Activated(g);
				else Host.Deactivated(g);
			}
		}

		static void Collect(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			foreach (Transform child in t.children) Collect(child, list);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(string className)
		{
			return AddComponent(Host.FindType(className));
		}

		// Adds the [RequireComponent] types first; a component added at run time is woken at once.
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type t in new Type[] { req.m_Type0, req.m_Type1 })
				{
					if (t != null && GetComponent(t) == null) AddComponent(t);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (!isPrefab && !Host.building && activeInHierarchy) Host.Wake(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && c is T) return (T)(object)c;
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
			{
				if (!c.destroyed && c is T) list.Add((T)(object)c);
			}
			return list.ToArray();
		}

		// This object and its active children.
		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			AddInChildren(transform, list);
			return list.ToArray();
		}

		static void AddInChildren<T>(Transform t, List<T> list)
		{
			if (!t.gameObject.activeInHierarchy) return;
			list.AddRange(t.gameObject.GetComponents<T>());
			foreach (Transform child in t.children) AddInChildren(child, list);
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		// Calls the method of that name, public or not, on every component that has it.
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour)) continue;
				MethodInfo m = Host.FindMethod(c.GetType(), methodName);
				if (m == null) continue;
				received = true;
				Host.Call(c, m, value);
			}
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Host.objects)
			{
				// Matches the whole name only, where Unity's Find also accepts a path such as
				// parent/child.
				if (go.name == name && go.activeInHierarchy) return go;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Host.objects)
			{
				// A tag that is not defined just finds nothing here, unlike Unity, which throws
				// for it.
				if (go.tag == tag && go.activeInHierarchy) return go;
			}
			return null;
		}
	}
}
