// Stands in for the ObjectPool helper (object pooling): pools, reuses and recycles real instances of the startup prefabs.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
	[Serializable]
	public class StartupPool
	{
		public int size;
		public GameObject prefab;
	}

	public static ObjectPool instance;
	public StartupPool[] startupPools = new StartupPool[0];

	Dictionary<GameObject, List<GameObject>> pooledObjects = new Dictionary<GameObject, List<GameObject>>();
	Dictionary<GameObject, GameObject> spawnedObjects = new Dictionary<GameObject, GameObject>();

	void Awake()
	{
		instance = this;
		CreateStartupPools();
	}

	void CreateStartupPools()
	{
		foreach (StartupPool pool in startupPools)
		{
			List<GameObject> list = new List<GameObject>();
			pooledObjects[pool.prefab] = list;
			for (int i = 0; i < pool.size; i++)
			{
				GameObject copy = (GameObject)Instantiate(pool.prefab);
				copy.transform.parent = transform;
				copy.SetActive(false);
				list.Add(copy);
			}
		}
	}

	/// The startup prefab with this name; a spawned copy's name may end in "(Clone)".
	public static GameObject findPrefabByName(string name)
	{
		name = name.Replace("(Clone)", "").Trim();
		foreach (StartupPool pool in instance.startupPools)
		{
			if (pool.prefab.name == name)
				return pool.prefab;
		}
		return null;
	}

	public static GameObject findPrefabByName(GameObject obj)
	{
		return findPrefabByName(obj.name);
	}

	/// Reuses a recycled instance of a pooled prefab, or makes a new one; a prefab without a pool is only instantiated.
	public static GameObject Spawn(GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
	{
		GameObject spawned = null;
		List<GameObject> list;
		bool pooled = instance.pooledObjects.TryGetValue(prefab, out list);
		if (pooled)
		{
			while (!spawned && list.Count > 0)
			{
				spawned = list[list.Count - 1];
				list.RemoveAt(list.Count - 1);
			}
		}
		if (!spawned)
			spawned = (GameObject)Instantiate(prefab);
		if (pooled)
			instance.spawnedObjects[spawned] = prefab;
		Transform t = spawned.transform;
		t.parent = parent;
		t.localPosition = position;
		t.localRotation = rotation;
		spawned.SetActive(true);
		return spawned;
	}

	/// Puts a spawned instance back into its prefab's pool; an object that did not come from a pool is destroyed.
	public static void Recycle(GameObject obj)
	{
		GameObject prefab;
		if (instance.spawnedObjects.TryGetValue(obj, out prefab))
		{
			instance.spawnedObjects.Remove(obj);
			instance.pooledObjects[prefab].Add(obj);
			obj.transform.parent = instance.transform;
			obj.SetActive(false);
		}
		else
		{
			Destroy(obj);
		}
	}

	public static void RecycleAll()
	{
		foreach (GameObject spawned in new List<GameObject>(instance.spawnedObjects.Keys))
		{
			if (spawned)
				Recycle(spawned);
			else
				instance.spawnedObjects.Remove(spawned);
		}
	}
}

public static class ObjectPoolExtensions
{
	public static GameObject Spawn(this GameObject prefab)
	{
		return ObjectPool.Spawn(prefab, null, prefab.transform.localPosition, prefab.transform.localRotation);
	}

	public static GameObject Spawn(this GameObject prefab, Vector3 position)
	{
		return ObjectPool.Spawn(prefab, null, position, Quaternion.identity);
	}

	public static GameObject Spawn(this GameObject prefab, Vector3 position, Quaternion rotation)
	{
		return ObjectPool.Spawn(prefab, null, position, rotation);
	}

	public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 position)
	{
		return ObjectPool.Spawn(prefab, parent, position, Quaternion.identity);
	}

	public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
	{
		return ObjectPool.Spawn(prefab, parent, position, rotation);
	}

	public static void Recycle(this GameObject obj)
	{
		ObjectPool.Recycle(obj);
	}
}
