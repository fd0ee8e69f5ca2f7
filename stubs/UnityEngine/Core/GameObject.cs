// Stands in for UnityEngine.GameObject: components, active state, tags, layers, Find (a missing name gets a blank placeholder).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool m_active = true, asset, keep;
		readonly Transform m_transform;
		/// <summary>
		/// A plain field that takes any string, where Unity rejects a tag not defined in the
		/// project.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is accepted, where Unity allows only layers 0 to 31.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			Attach(m_transform);
			Engine.objects.Add(this);
		}
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		internal bool ActiveChain { get { return m_active && (m_transform.m_parent == null || m_transform.m_parent.gameObject.ActiveChain); } }
		public bool activeInHierarchy { get { return !asset && ActiveChain; } }

		public void SetActive(bool value)
		{
			if (m_active == value) return;
			bool was = activeInHierarchy;
			m_active = value;
			Engine.ActiveChanged(this, was);
		}

		internal void Attach(Component c)
		{
			c.m_go = this;
			components.Add(c);
			if (!(c is Transform)) Engine.behaviours.Add(c);
			if (activeInHierarchy) Engine.Activate(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (c.GetType().Name == type) return c;
			return null;
		}
		public T GetComponentInChildren<T>()
		{
			T[] r = GetComponentsInChildren<T>();
			return r.Length > 0 ? r[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { List<T> r = new List<T>(); Collect(r); return r.ToArray(); }
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; t != null; t = t.m_parent)
			{
				if (!t.gameObject.ActiveChain) continue;
				Component c = t.gameObject.GetComponent(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return default(T);
		}

		// The active objects' components of type T, this object's first, then its children's.
		void Collect<T>(List<T> r)
		{
			if (!ActiveChain) return;
			foreach (Component c in components) if (c is T) r.Add((T)(object)c);
			foreach (Transform t in m_transform.children) t.gameObject.Collect(r);
		}

		public void SendMessage(string methodName) { Engine.Message(this, methodName, null, false, true); }

		// Unity 4 shortcuts
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// An unmatched tag just gives null, even one never defined; Unity throws for a tag
			// that is not defined.
			foreach (GameObject g in Engine.objects) if (g.tag == tag && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> r = new List<GameObject>();
			foreach (GameObject g in Engine.objects) if (g.tag == tag && g.activeInHierarchy) r.Add(g);
			return r.ToArray();
		}

		// Finds an active object by name or path ("a/b", "/root/b"). A name the scene doesn't hold at all
		// gets a blank placeholder at that path; a name held only by inactive objects gives null as in Unity.
		public static GameObject Find(string name)
		{
			GameObject g = Lookup(name, true);
			if (g != null || Lookup(name, false) != null) return g;
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			GameObject root = null;
			foreach (GameObject o in Engine.objects) if (!o.asset && o.name == first && o.m_transform.m_parent == null) { root = o; break; }
			if (root == null) root = new GameObject(first);
			return slash < 0 ? root : root.m_transform.Make(path.Substring(slash + 1)).gameObject;
		}

		static GameObject Lookup(string name, bool activeOnly)
		{
			bool rootOnly = name.StartsWith("/");
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject g in Engine.objects)
			{
				if (g.asset || g.name != first || (rootOnly && g.m_transform.m_parent != null) || (activeOnly && !g.activeInHierarchy)) continue;
				if (slash < 0) return g;
				Transform t = g.m_transform.Lookup(path.Substring(slash + 1));
				if (t != null && (!activeOnly || t.gameObject.activeInHierarchy)) return t.gameObject;
			}
			return null;
		}
	}
}
