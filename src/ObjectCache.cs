using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Fixed ring of pre-instantiated copies of prefab, all created inactive. Initialize must run
/// before GetNextObjectInCache, and cacheSize must be above zero, because the index wraps with "%
/// cacheSize".
/// </summary>
[System.Serializable]
public class ObjectCache
{
	public GameObject prefab;
	GameObject[] objects;
	private int cacheIndex;
	public int cacheSize = 10; // enough to cache 10 of each object type

	public void Initialize()
	{
		objects = new GameObject[cacheSize];
		for ( int i = 0; i < cacheSize; ++i )
		{			
			objects[i] = UnityEngine.Object.Instantiate(prefab) as GameObject;
			objects[i].SetActive(false);
			// Instantiate names copies "<prefab>(Clone)", so the slot index is appended, e.g.
			// "Spark(Clone)3".
			objects[i].name = objects[i].name + i;
		}
	}

	public GameObject GetNextObjectInCache()
	{
		GameObject go = null;
		
		// find next inactive object cycling through all cached objects
		// if no inactive objects, recycle the oldest active object
		for ( int i = 0; i < cacheSize; ++i )
		{
			go = objects[cacheIndex];
			if (!go.activeSelf)
				break;
			cacheIndex = (cacheIndex + 1) % cacheSize;
		}
		
		// If the loop found nothing inactive, it ends on the slot where it started, which is the
		// one after the last handed out, so the oldest is reused. It is deactivated first so the
		// caller's SetActive(true) starts it fresh.
		if (go.activeSelf)
		{
			Spawner.Destroy(go);
		}
		
		// Step past the returned slot so the next search starts at the following one.
		cacheIndex = (cacheIndex + 1) % cacheSize;
		return go;
	}
}

/// <summary>
/// simple class that caches instantiated objects for later use
/// </summary>
[AddComponentMenu("Script/Util/Spawner")]
public class Spawner : MonoBehaviour
{
	static Spawner spawner;
	public ObjectCache[] caches;
	Hashtable activeCachedObjects;

	void Awake()
	{
		// Only one Spawner is reachable at a time; a later Awake replaces it. OnDestroy clears it
		// so Spawn falls back to plain Instantiate.
		spawner = this;

		int cacheSizeSum = 0;
		for ( int i = 0; i < caches.Length; ++i )
		{
			caches[i].Initialize();
			cacheSizeSum += caches[i].cacheSize;
		}

		// Capacity is the total of all cache slots, the most objects that can ever be recorded.
		activeCachedObjects = new Hashtable( cacheSizeSum );
	}

	void OnDestroy()
	{
		spawner = null;
	}

	/// <summary>
	/// gets an instance of the passed in GameObject at the provided position. Recycles an already instantiated
	/// value if one is available.
	/// </summary>
	/// <returns>The instance.</returns>
	/// <param name="prefab">Prefab.</param>
	/// <param name="position">Position.</param>
	public static GameObject Spawn( GameObject prefab, Vector3 position, Quaternion rotation )
	{
		if (null == prefab)
		{
			return null;
		}

		ObjectCache cache = null;
		if (spawner)
		{
			for ( int i = 0; i < spawner.caches.Length; ++i )
			{
				// There is no break, so if two caches share a prefab the last one wins.
				if (spawner.caches[i].prefab == prefab)
				{
					cache = spawner.caches[i];
				}
			}
		}
			
		if (cache == null)
			return UnityEngine.Object.Instantiate(prefab, position, rotation) as GameObject;

		GameObject go = cache.GetNextObjectInCache();
		go.transform.position = position;
		go.transform.rotation = rotation;
		go.SetActive(true);
		// Keys are never removed, only set to false. ContainsKey in Destroy therefore stays true
		// for every object a cache ever handed out.
		spawner.activeCachedObjects[go] = true;
		return go;
	}

	public static void Destroy(GameObject objectToDestroy)
	{
		// Objects that never came from a cache, or any object once the spawner is gone, are really
		// destroyed instead of deactivated.
		if (spawner && spawner.activeCachedObjects.ContainsKey(objectToDestroy))
		{
			objectToDestroy.SetActive(false);
			spawner.activeCachedObjects[objectToDestroy] = false;
		}
		else
		{
			UnityEngine.Object.Destroy(objectToDestroy);
		}
	}
}
