// Stands in for UnityEngine.Resources and TextAsset: files under Engine.ResourcesPath, prefabs the host registered, else blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal string m_text = "";
		public string text { get { return m_text; } }
		public override string ToString() { return m_text; }
	}

	public static class Resources
	{
		static readonly string[] textTypes = { ".xml", ".json", ".txt" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type type)
		{
			Object o;
			Object prefab;
			string key = path + "|" + (type == typeof(Object) ? typeof(GameObject) : type).FullName;
			if (Engine.loaded.TryGetValue(key, out o) && o) return o;
			o = type.IsAssignableFrom(typeof(TextAsset)) ? FromFile(path) : null;
			if (o == null && Engine.prefabs.TryGetValue(path, out prefab))
				return type.IsInstanceOfType(prefab) ? prefab : prefab is GameObject ? ((GameObject)prefab).GetComponent(type) : null;
			// A path with neither a text file nor a registered prefab gets a blank placeholder
			// here, which is cached as well, unlike Unity, which returns null.
			if (o == null) o = Placeholder(path, type);
			Engine.loaded[key] = o;
			return o;
		}

		static TextAsset FromFile(string path)
		{
			string file = Path.Combine(Engine.ResourcesPath, path);
			if (!File.Exists(file))
			{
				file = null;
				string dir = Path.GetDirectoryName(Path.Combine(Engine.ResourcesPath, path));
				if (Directory.Exists(dir))
					foreach (string f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
						if (Array.IndexOf(textTypes, Path.GetExtension(f).ToLowerInvariant()) >= 0) { file = f; break; }
			}
			if (file == null) return null;
			return new TextAsset { name = Path.GetFileNameWithoutExtension(file), m_text = File.ReadAllText(file) };
		}

		// A blank asset named after the path: a GameObject (holding T when T is a component) or a new T.
		static Object Placeholder(string path, Type type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject g = Engine.CreatePrefab(name);
				return type == typeof(Object) || type == typeof(GameObject) ? g : g.AddComponent(type);
			}
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		// The registered prefabs and assets under the folder (and its subfolders).
		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> r = new List<T>();
			string folder = path.TrimEnd('/') + "/";
			List<string> keys = new List<string>(Engine.prefabs.Keys);
			keys.Sort(StringComparer.Ordinal);
			foreach (string k in keys)
				if (k.StartsWith(folder))
				{
					T o = Load(k, typeof(T)) as T;
					if (o != null) r.Add(o);
				}
			return r.ToArray();
		}

		/// <summary>
		/// Loads at once and is finished on return, unlike Unity, which loads in the background.
		/// </summary>
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest { m_asset = Load(path, typeof(T)) }; }
		/// <summary>
		/// Frees nothing here, unlike Unity.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}
