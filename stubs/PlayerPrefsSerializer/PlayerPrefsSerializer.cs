// Stands in for the PlayerPrefsSerializer helper: keeps a serializable object in PlayerPrefs as BinaryFormatter bytes in Base64.
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class PlayerPrefsSerializer<T>
{
	public static void Save(string key, T value)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			new BinaryFormatter().Serialize(stream, value);
			PlayerPrefs.SetString(key, Convert.ToBase64String(stream.ToArray()));
		}
	}

	/// A missing key gives default(T).
	public static T Load(string key)
	{
		if (!PlayerPrefs.HasKey(key))
			return default(T);
		using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(PlayerPrefs.GetString(key))))
		{
			return (T)new BinaryFormatter().Deserialize(stream);
		}
	}
}
