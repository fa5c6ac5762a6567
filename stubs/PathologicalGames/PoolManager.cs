// Stands in for the PathologicalGames object pools (PoolManager, SpawnPool). Only the members that
// src calls: pools made on a GameObject and looked up by name, spawning a prefab's copy (reused
// when one was despawned) and despawning it.

using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	public class SpawnPoolsDict
	{
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		public SpawnPool this[string poolName]
		{
			get { return pools[poolName]; }
		}

		public bool ContainsKey(string poolName)
		{
			return pools.ContainsKey(poolName);
		}

		// Adds a SpawnPool to owner; the copies it spawns sit under owner.
		public SpawnPool Create(string poolName, GameObject owner)
		{
			SpawnPool pool = owner.AddComponent<SpawnPool>();
			pool.poolName = poolName;
			pools[poolName] = pool;
			return pool;
		}

		// Removes the pool and destroys its component; false if there is no pool of that name.
		public bool Destroy(string poolName)
		{
			SpawnPool pool;
			if (!pools.TryGetValue(poolName, out pool))
				return false;
			pools.Remove(poolName);
			if (pool != null)
				Object.Destroy(pool);
			return true;
		}

		internal void Forget(SpawnPool pool)
		{
			SpawnPool registered;
			if (pool.poolName != null && pools.TryGetValue(pool.poolName, out registered) && registered == pool)
				pools.Remove(pool.poolName);
		}
	}

	public class SpawnPool : MonoBehaviour
	{
		public string poolName;

		readonly Dictionary<GameObject, Stack<Transform>> idle = new Dictionary<GameObject, Stack<Transform>>();
		readonly Dictionary<Transform, GameObject> spawned = new Dictionary<Transform, GameObject>();

		// An active copy of prefab under this pool: a despawned one if there is one, else a new one.
		public Transform Spawn(GameObject prefab)
		{
			Transform instance = null;
			Stack<Transform> stack;
			if (idle.TryGetValue(prefab, out stack))
			{
				while (instance == null && stack.Count > 0)
					instance = stack.Pop();
			}
			if (instance == null)
				instance = ((GameObject)Object.Instantiate(prefab)).transform;
			instance.parent = transform;
			instance.gameObject.SetActive(true);
			spawned[instance] = prefab;
			return instance;
		}

		public void Despawn(Transform instance)
		{
			Despawn(instance, transform);
		}

		// Deactivates a copy this pool spawned and keeps it under parent for reuse; others are left alone.
		public void Despawn(Transform instance, Transform parent)
		{
			GameObject prefab;
			if (instance == null || !spawned.TryGetValue(instance, out prefab))
				return;
			spawned.Remove(instance);
			instance.gameObject.SetActive(false);
			instance.parent = parent;
			Stack<Transform> stack;
			if (!idle.TryGetValue(prefab, out stack))
				idle[prefab] = stack = new Stack<Transform>();
			stack.Push(instance);
		}

		public void DespawnAll()
		{
			foreach (Transform instance in new List<Transform>(spawned.Keys))
				Despawn(instance);
		}

		void OnDestroy()
		{
			PoolManager.Pools.Forget(this);
		}
	}
}
