/*
 * Keeps a pool of instances per prefab so objects can be reused instead of recreated. The static
 * methods forward to the singleton and do nothing when it is absent, and each pool is found by the
 * prefab's hash code. A PrefabCache holds an active list of handed-out objects and an inactive
 * list of parked ones; parked objects are disabled and parented under the pool at the origin. The
 * expected order is Create, then Get with Collect or Reset, and finally Clear to destroy every
 * instance and drop the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using Monster;

public class PrefabPool : TManager<PrefabPool> {

	private Dictionary<int, PrefabCache> cacheTable_ = new Dictionary<int, PrefabCache>();

	protected override void OnAwake()
	{
	}

	public static void Create( GameObject prefab, int poolSize )
	{
		if( PrefabPool.Instance == null ) return;

		PrefabPool.Instance.CreatePool( prefab, poolSize );
	}

	public static GameObject Get( GameObject prefab )
	{
		if( PrefabPool.Instance == null ) return null;

		return PrefabPool.Instance.GetObject( prefab );
	}

	public static void Reset( GameObject prefab )
	{
		if( PrefabPool.Instance == null ) return;

		PrefabPool.Instance.ResetCache( prefab );
	}

	public static void Collect( GameObject prefab, GameObject collectedObj )
	{
		if( PrefabPool.Instance == null ) return;

		PrefabPool.Instance.CollectObject( prefab, collectedObj );
	}

	public static void Clear( GameObject prefab )
	{
		if( PrefabPool.Instance == null ) return;

		PrefabPool.Instance.ClearCache( prefab );
	}


	void CreatePool( GameObject prefab, int poolSize )
	{
		PrefabCache cache = GetCache( prefab );
		// An existing pool is kept as it is, so a second Create with another size has no effect.
		if( cache != null ) return;

		cache = new PrefabCache( prefab, poolSize );

		cacheTable_.Add( prefab.GetHashCode(), cache );
	}

	PrefabCache GetCache( GameObject prefab )
	{
		int refId = prefab.GetHashCode();
		if( cacheTable_.ContainsKey( refId ) )
		{
			return cacheTable_[refId];
		}

		return null;
	}

	GameObject GetObject( GameObject prefab )
	{
		PrefabCache cache = GetCache( prefab );
		if( cache == null ) return null;

		return cache.Get();
	}

	void ResetCache( GameObject prefab )
	{
		PrefabCache cache = GetCache( prefab );
		if( cache == null ) return;

		cache.Reset();
	}

	void CollectObject( GameObject prefab, GameObject collectedObj )
	{
		PrefabCache cache = GetCache( prefab );
		if( cache == null ) return;

		cache.Collect( collectedObj );
	}

	void ClearCache( GameObject prefab )
	{
		PrefabCache cache = GetCache( prefab );
		if( cache == null ) return;

		cache.Clear();

		cacheTable_.Remove( prefab.GetHashCode() );
	}

	class PrefabCache
	{
		GameObject	prefab_;

		List<GameObject> activatedPool_ = new List<GameObject>();
		List<GameObject> deactivatedPool_ = new List<GameObject>();

		public PrefabCache( GameObject prefab, int poolSize )
		{
			prefab_ = prefab;

			int cur = 0;
			// Pre-instantiates poolSize copies straight into the inactive list.
			while( cur < poolSize )
			{
				GameObject cached = Object.Instantiate( prefab_ ) as GameObject;

				ResetObject( cached );

				cur ++;
			}
		}

		public int activeCount{ get{ return activatedPool_.Count; } }
		public int deactiveCount{ get{ return deactivatedPool_.Count; } }
		public int totalCount{ get{ return activeCount + deactiveCount; } }


		public void Reset()
		{
			// Returns every handed-out object to the inactive list.
			for( int i = 0; i < activatedPool_.Count; i++)
			{
				ResetObject( activatedPool_[i] );
			}

			activatedPool_.Clear();
		}

		public void Collect( GameObject obj )
		{
			// The object is added to the inactive list even when it was not found among the active
			// ones, unless it is already in the inactive list.
			if( deactivatedPool_.Contains( obj ) ) return;

			activatedPool_.Remove( obj );

			ResetObject( obj );
		}

		void ResetObject( GameObject obj )
		{
			// Parks an object: it is disabled and moved under the pool's transform at zero
			// position and rotation.
			obj.SetActive( false );

			obj.transform.parent = PrefabPool.Instance.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localRotation = Quaternion.identity;

			deactivatedPool_.Add( obj );
		}

		public GameObject Get()
		{
			GameObject result = null;

			// Objects come from the front of the inactive list, or from a new instance when that
			// list is empty; reused objects come back still disabled, so the caller enables them.
			if( deactivatedPool_.Count == 0 )
			{
				result =  Object.Instantiate( prefab_ ) as GameObject;
			}
			else
			{
				result = deactivatedPool_[0];
				deactivatedPool_.RemoveAt(0);
			}

			activatedPool_.Add( result );

			return result;
		}

		public void Clear()
		{
			// Active objects are included, so instances still in use are destroyed too.
			deactivatedPool_.AddRange( activatedPool_ );

			for( int i = 0; i < deactivatedPool_.Count; i++)
			{
				Object.Destroy( deactivatedPool_[i] );
			}

			deactivatedPool_.Clear();
			activatedPool_.Clear();
		}
	}
}
