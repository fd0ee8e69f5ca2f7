// Stands in for UnityEngine.PlayerPrefs (the strings PlayerPrefsSerializer keeps): key/value pairs in the file playerprefs.txt in Engine.DataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> data;
		static string from;

		static string FilePath { get { return Path.Combine(Engine.DataPath, "playerprefs.txt"); } }

		// Each line: base64(key) base64(value).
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
						if (p.Length == 2) data[Unpack(p[0])] = Unpack(p[1]);
					}
				return data;
			}
		}

		static string Pack(string s) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(s)); }
		static string Unpack(string s) { return Encoding.UTF8.GetString(Convert.FromBase64String(s)); }

		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static string GetString(string key) { string v; return Data.TryGetValue(key, out v) ? v : ""; }

		// Every change is written at once, so nothing is lost when the host stops.
		public static void SetString(string key, string value)
		{
			Data[key] = value ?? "";
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Data) lines.Add(Pack(kv.Key) + " " + Pack(kv.Value));
			Directory.CreateDirectory(Engine.DataPath);
			File.WriteAllLines(FilePath, lines);
		}
	}
}
