// Stands in for UnityEngine.PlayerPrefs: typed key/value pairs kept in the file playerprefs.txt in Engine.DataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> data;
		static string from;

		static string FilePath { get { return Path.Combine(Engine.DataPath, "playerprefs.txt"); } }

		// Each line: base64(key) type base64(value); type is i, f or s.
		static Dictionary<string, string> Data
		{
			get
			{
				if (data != null && from == FilePath) return data;
				data = new Dictionary<string, string>();
				from = FilePath;
				if (File.Exists(from))
					foreach (string line in File.ReadAllLines(from))
					{
						string[] p = line.Split(' ');
						if (p.Length == 3) data[Unpack(p[0])] = p[1] + Unpack(p[2]);
					}
				return data;
			}
		}

		static string Pack(string s) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(s)); }
		static string Unpack(string s) { return Encoding.UTF8.GetString(Convert.FromBase64String(s)); }

		static string Get(string key, char type)
		{
			string v;
			return Data.TryGetValue(key, out v) && v[0] == type ? v.Substring(1) : null;
		}
		static void Set(string key, char type, string value) { Data[key] = type + value; Save(); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }
		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }

		// Every change is written at once, so nothing is lost when the host stops.
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Data) lines.Add(Pack(kv.Key) + " " + kv.Value[0] + " " + Pack(kv.Value.Substring(1)));
			Directory.CreateDirectory(Engine.DataPath);
			File.WriteAllLines(FilePath, lines);
		}
	}
}
