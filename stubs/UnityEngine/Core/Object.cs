// Stands in for UnityEngine.Object: fake null for destroyed objects, Instantiate (deep clone), Destroy, Find*.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value; } }

		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { bool an = Dead(a), bn = Dead(b); return an || bn ? an && bn : (object)a == (object)b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public override bool Equals(object o) { return (object)this == o || (o == null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { if ((object)obj != null) Engine.doomed.Add(obj); }
		public static void DestroyObject(Object obj) { Destroy(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			// Any object is marked, with no warning for one that is not a root, unlike Unity; a
			// scene switch looks only at roots, so on a child this has no effect.
			GameObject g = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (g != null) g.keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject g in Engine.objects)
			{
				if (!g.activeInHierarchy || g.destroyed) continue;
				if (type.IsInstanceOfType(g)) return g;
				foreach (Component c in g.components) if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] all = FindObjectsOfType(typeof(T));
			T[] r = new T[all.Length];
			for (int i = 0; i < r.Length; i++) r[i] = (T)all[i];
			return r;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> r = new List<Object>();
			foreach (GameObject g in Engine.objects)
			{
				if (!g.activeInHierarchy || g.destroyed) continue;
				if (type.IsInstanceOfType(g)) r.Add(g);
				foreach (Component c in g.components) if (type.IsInstanceOfType(c)) r.Add(c);
			}
			// As in Unity, an array of the requested type.
			Object[] a = (Object[])Array.CreateInstance(type, r.Count);
			r.CopyTo(a);
			return a;
		}

		// ---- Instantiate: clones a GameObject with its children and components; references into the
		// original hierarchy are remapped to the clone. Awake/OnEnable wait until the clone is complete.
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original) { return Clone(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }

		static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (go == null)
			{
				Object o = (Object)original.MemberwiseClone();
				o.name = original.name + "(Clone)";
				return o;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			Engine.defer++;
			try
			{
				GameObject copy = CopyTree(go, null, map);
				copy.name = go.name + "(Clone)";
				copy.transform.localPosition = place ? position : go.transform.position;
				copy.transform.localRotation = place ? rotation : go.transform.rotation;
				foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
				{
					if (kv.Key is Transform || !(kv.Key is Component)) continue;
					if (kv.Key is Behaviour) ((Behaviour)kv.Value).m_enabled = ((Behaviour)kv.Key).m_enabled;
					CopyFields(kv.Key, kv.Value, map, 0);
				}
			}
			finally { Engine.EndDefer(); }
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(src.name);
			g.tag = src.tag;
			g.layer = src.layer;
			g.m_active = src.m_active;
			map[src] = g;
			map[src.transform] = g.transform;
			Transform t = g.transform;
			t.m_pos = src.transform.m_pos; t.m_rot = src.transform.m_rot; t.m_scale = src.transform.m_scale;
			if (parent != null) { t.m_parent = parent; parent.children.Add(t); }
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				map[c] = n;
				g.Attach(n);
			}
			foreach (Transform child in src.transform.children) CopyTree(child.gameObject, t, map);
			return g;
		}

		// Engine stand-in components copy every field; the game's scripts copy what Unity serializes
		// (public or [SerializeField] fields of serializable types); other fields keep their initial values.
		static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				bool all = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!all && (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Serializable(f.FieldType, 0))) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
				}
			}
		}

		static bool Serializable(Type t, int depth)
		{
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && depth == 0 && Serializable(t.GetElementType(), 1);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return depth == 0 && Serializable(t.GetGenericArguments()[0], 1);
			return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !IsSystemType(t) && !t.IsAbstract;
		}

		static bool IsSystemType(Type t) { return (t.Namespace ?? "").StartsWith("System"); }

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			object m;
			if (v == null) return null;
			if (v is Object) return map.TryGetValue(v, out m) ? m : v;
			Type t = v.GetType();
			if (v is string || t.IsValueType || v is Delegate || depth > 7) return v;
			if (v is Array && t.GetArrayRank() == 1)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return a;
			}
			if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || t.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
			{
				if (v is IList)
				{
					IList l = (IList)Activator.CreateInstance(t);
					foreach (object x in (IList)v) l.Add(CopyValue(x, map, depth + 1));
					return l;
				}
				IDictionary d = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in (IDictionary)v) d[e.Key] = CopyValue(e.Value, map, depth + 1);
				return d;
			}
			if (t.IsSerializable && !IsSystemType(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object r = Activator.CreateInstance(t, true);
				CopyFields(v, r, map, depth + 1);
				return r;
			}
			return v;
		}
	}
}
