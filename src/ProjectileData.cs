/*
 * Holds the settings of one projectile kind, which ProjectileManager finds by aniName, and loads
 * its effect prefabs on demand. Each effect has a serialized path string and a cached GameObject.
 * Setting a path property to a new value clears its cache, and reading the prefab property loads
 * "effect_new/" plus the path the first time it is needed. Load fills most of the caches ahead of
 * time. CopyTo copies every setting, the waypoint list and the cached prefabs into another
 * instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq.Expressions;
using Monster;
/// <summary>
/// Unity serializes only the public fields here; the private prefab caches are filled at run time
/// by the getters, by Load or by CopyTo.
/// </summary>
[Serializable]
public class ProjectileData : ICopyTo
{
    /// <summary>
    /// Lookup key: FindData returns the first entry whose aniName matches, so any later entry with
    /// the same name is never found.
    /// </summary>
    public string aniName;
    public string prefabPath_;
    /// <summary>
    /// Cache for prefabPath_; it is filled by the prefab getter, by Load or by CopyTo, and it is
    /// not serialized.
    /// </summary>
    GameObject prefab_;
    public string hitPrefabPath_;
    GameObject hitPrefab_;
    public string criHitPrefabPath_;
    GameObject criHitPrefab_;
    public string destroyPrefabPath_;
    GameObject destroyPrefab_;
    public string returnPrefabPath_;
    GameObject returnPrefab_;
    public ProjectileType type;
    [UseServer]
    public float speed = 10;
    /// <summary>
    /// Spawn offset, rotated by the hitter's rotation and added to the spawn anchor, which is the
    /// hitter, the target or the saved position.
    /// </summary>
    public Vector3 pos;
    /// <summary>
    /// Half-extent of a random jitter on each axis, added to pos; with rPos (1, 0, 2) the x offset
    /// is drawn from -1..1, y is 0 and z is drawn from -2..2.
    /// </summary>
    public Vector3 rPos;
    public Vector3 destPosOffset;
    public Vector3 rDestPosOffset;
    /// <summary>
    /// When set, the manager adds a BuffTrigger to the spawned object, and needTarget becomes false
    /// so a null target is accepted.
    /// </summary>
    public bool trigger = false;
    /// <summary>
    /// The trigger follows the caster, and unless ignoreRotate is set the projectile is also
    /// parented to the hitter's transform.
    /// </summary>
    public bool casterChase = false;
    public bool targetChase = false;
    public bool ignoreRotate = false;
    [UseServer]
    public float rSpeed = 10;
    [UseServer]
    public float acceleration = 0;
    [UseServer]
    public float rAccel = 0;
    [UseServer]
    public float jerk = 0;
    [UseServer]
    public float rJerk = 0;
    [UseServer]
    public float maxSpeed;
    [UseServer]
    public float maxAccel = 0;
    [UseServer]
    public float range = 0;
    [UseServer]
    public float xVelocity = 0;
    [UseServer]
    public float rXVelocity = 0;
    [UseServer]
    public float yVelocity = 0;
    [UseServer]
    public float rYVelocity = 0;
    /// <summary>
    /// Above zero, creation waits this many seconds in a coroutine; zero or less spawns at once.
    /// </summary>
    [UseServer]
    public float delay = 0;
    [UseServer]
    public float hitDelay = 0;
    [UseServer]
    public float createDelay = 0;
    [Tooltip("이동 타입\n 1.Normal : 기본적인 이동 방식\n 2.Guided : 유도탄처럼 이동하는 형태\n  XVelocity와 speed가 같으면 90도 angle로 동작)\n 3.Snake : Guide와 유사, Speed에 따라 직선거리가 길게 유지됨")]
    public MoveType moveType;
    [Tooltip("moveType에 옵션으로 쓰이는 값\n Guided일때:초당 회전할수있는 각도(Degree)\n")]
    public float moveTypeParam = 0;
    /// <summary>
    /// Anchors the spawn at the target, or at the saved position, instead of at the hitter.
    /// </summary>
    [UseServer]
    public bool targetPosition = false;
    public bool maxHitDestroy = true;
    [UseServer]
    public bool hitDestroy = true;
    [UseServer]
    public bool selfHitDestroy = false;
    /// <summary>
    /// In Preview game mode, a value above the costume preview cool time is set to half a second
    /// below it; the change is written into the shared entry.
    /// </summary>
    [UseServer]
    public float time = 0;
    [UseServer]
    public float stayTime = 0;
    [UseServer]
    public bool stayHit = false;
    [UseServer]
    public ProjectileDestPosition targetDestPos;
    /// <summary>
    /// Used together with targetPosition: the anchor becomes the hitter skill manager's
    /// fixedTargetPos instead of the target's current position.
    /// </summary>
    public bool savedPosition = false;
    [UseServer]
    public float rDestPos = 0;
    public ProjectileReturnType returnUpdateType;
    [Tooltip("DestroyPrefab 이 움직이는 속도\nReturn Time이 지정되어 있으면 이 값은 무시된다. (d_speed)")]
    public float r_speed = 10;
    [Tooltip("DestroyPrefab 이 움직이는 시간을 기반으로 속도가 정해진다. (d_time)")]
    public float r_time = 0;
    public string startSoundName = null;
    public string hitSoundName = null;
    public string endSoundName = null;
    [UseServer]
    public bool hitGround = false;
    [UseServer]
    public TargetType targetType;
    [UseServer]
    public float retargetRange = 0;
    [UseServer]
    public bool randomReTarget = false;
    [UseServer]
    public string linkEffectName = null;
    [UseServer]
    public bool selfHitCheck = false;
    [UseServer]
    public float hitStayTime = 0;
    [UseServer]
    public bool lookTarget = false;
    [UseServer]
    public bool straight = false;
    [UseServer]
    public bool useMultiHit = false;
    /// <summary>
    /// Waypoints: CreateLinePath replaces them in the shared entry before each spawn, and
    /// Projectile_DelayHit walks them in order.
    /// </summary>
    public List<Vector3> posPath = new List<Vector3>();
    [UseServer]
    public float angle;
    public float relativeAngle;
    public bool isNoHit;
    /// <summary>
    /// Assigning a different path drops the cached prefab so the next read loads the new asset;
    /// assigning the same path keeps the cache.
    /// </summary>
    public string prefabPath
    {
        get
        {
            return prefabPath_;
        }
        set
        {
            if (prefabPath_ != value)
            {
                prefabPath_ = value;
                prefab = null;
            }
        }
    }
	public GameObject prefab {
		get {
			// Unity's overloaded null test makes a destroyed cached object read as null, so it is
			// loaded again. A null or empty path gives null, and if the load gives null the next
			// read tries again.
			if (prefab_ != null) {
				return prefab_;
			}
			if (!string.IsNullOrEmpty(prefabPath)) {
				prefab_ = AssetBundleLoader.Load<GameObject>("effect_new/" + prefabPath);
			}
			return prefab_;
		}
		set {
			prefab_ = value;
		}
	}

    /// <summary>
    /// Same cache-reset rule as prefabPath, for the hit effect.
    /// </summary>
    public string hitPrefabPath
    {
        get
        {
            return hitPrefabPath_;
        }
        set
        {
            if (hitPrefabPath_ != value)
            {
                hitPrefabPath_ = value;
                hitPrefab = null;
            }
        }
    }
	public GameObject hitPrefab {
		get {
			if (hitPrefab_ != null) {
				return hitPrefab_;
			}
			if (!string.IsNullOrEmpty(hitPrefabPath)) {
				hitPrefab_ = AssetBundleLoader.Load<GameObject>("effect_new/" + hitPrefabPath);
			}
			return hitPrefab_;
		}
		set {
			hitPrefab_ = value;
		}
	}

    /// <summary>
    /// Same cache-reset rule, for the critical-hit effect.
    /// </summary>
    public string criHitPrefabPath
    {
        get
        {
            return criHitPrefabPath_;
        }
        set
        {
            if (criHitPrefabPath_ != value)
            {
                criHitPrefabPath_ = value;
                criHitPrefab = null;
            }
        }
    }
	public GameObject criHitPrefab {
		get {
			if (criHitPrefab_ != null) {
				return criHitPrefab_;
			}
			if (!string.IsNullOrEmpty(criHitPrefabPath)) {
				criHitPrefab_ = AssetBundleLoader.Load<GameObject>("effect_new/" + criHitPrefabPath);
			}
			return criHitPrefab_;
		}
		set {
			criHitPrefab_ = value;
		}
	}

    /// <summary>
    /// Same cache-reset rule, for the destroy effect, which Load does not preload.
    /// </summary>
    public string destroyPrefabPath
    {
        get
        {
            return destroyPrefabPath_;
        }
        set
        {
            if (destroyPrefabPath_ != value)
            {
                destroyPrefabPath_ = value;
                destroyPrefab = null;
            }
        }
    }
	public GameObject destroyPrefab {
		get {
			if (destroyPrefab_ != null) {
				return destroyPrefab_;
			}
			if (!string.IsNullOrEmpty(destroyPrefabPath)) {
				destroyPrefab_ = AssetBundleLoader.Load<GameObject>("effect_new/" + destroyPrefabPath);
			}
			return destroyPrefab_;
		}
		set {
			destroyPrefab_ = value;
		}
	}

	public string returnPrefabPath {
		get {
			return returnPrefabPath_;
		}
		set {
			if (returnPrefabPath_ != value) {
				returnPrefabPath_ = value;
				returnPrefab = null;
			}
		}
	}
	public GameObject returnPrefab {
		get {
			if (returnPrefab_ != null) {
				return returnPrefab_;
			}
			if (!string.IsNullOrEmpty(returnPrefabPath)) {
				returnPrefab_ = AssetBundleLoader.Load<GameObject>("effect_new/" + returnPrefabPath);
			}
			return returnPrefab_;
		}
		set {
			returnPrefab_ = value;
		}
	}

	/// <summary>
	/// The manager drops a create request with a null target only when this is true, that is, for
	/// entries that are neither trigger nor straight.
	/// </summary>
	public bool needTarget{
		get{
			return !trigger && !straight;
		}
	}

	/// <summary>
	/// Fills the prefab, hit, critical-hit and return caches where they are empty and have a path;
	/// the destroy prefab is left to its lazy getter.
	/// </summary>
	public void Load()
	{
		if (null == prefab_ && !string.IsNullOrEmpty (prefabPath)) {
			prefab_ = AssetBundleLoader.Load<GameObject> ("effect_new/" + prefabPath);
		}
		if (null == hitPrefab_ && !string.IsNullOrEmpty (hitPrefabPath)) {
            hitPrefab_ = AssetBundleLoader.Load<GameObject> ("effect_new/" + hitPrefabPath);
		}
		if (null == criHitPrefab_ && !string.IsNullOrEmpty (criHitPrefabPath)) {
			criHitPrefab_ = AssetBundleLoader.Load<GameObject> ("effect_new/" + criHitPrefabPath);
		}
		if (null == returnPrefab_ && !string.IsNullOrEmpty (returnPrefabPath)) {
			returnPrefab_ = AssetBundleLoader.Load<GameObject> ("effect_new/" + returnPrefabPath);
		}
	}

    /// <summary>
    /// 플러그인에서 오브젝트의 값 복사를 하기위한 함수
    /// </summary>    
    public void CopyTo(ref object projectileData)
    {
        // A destination of any other type, or a null one, is ignored without error.
        ProjectileData data = projectileData as ProjectileData;
        if (data != null)
        {
            CopyTo(ref data);
        }
    }

	/// <summary>
	/// Precondition: the destination and its posPath must not be null. All settings are copied by
	/// value.
	/// </summary>
	public void CopyTo(ref ProjectileData projectileData)
	{
		projectileData.aniName = aniName;
		projectileData.type = type;
		projectileData.pos = pos;
		projectileData.rPos = rPos;
		projectileData.destPosOffset = destPosOffset;
		projectileData.rDestPosOffset = rDestPosOffset;
		projectileData.trigger = trigger;
		projectileData.casterChase = casterChase;
		projectileData.targetChase = targetChase;
		projectileData.ignoreRotate = ignoreRotate;
		projectileData.speed = speed;
		projectileData.rSpeed = rSpeed;
		projectileData.acceleration = acceleration;
		projectileData.rAccel = rAccel;
		projectileData.jerk = jerk;
		projectileData.rJerk = rJerk;
		projectileData.maxSpeed = maxSpeed;
		projectileData.maxAccel = maxAccel;
		projectileData.range = range;
		projectileData.xVelocity = xVelocity;
		projectileData.rXVelocity = rXVelocity;
		projectileData.yVelocity = yVelocity;
		projectileData.rYVelocity = rYVelocity;
		projectileData.delay = delay;
		projectileData.hitDelay = hitDelay;
		projectileData.createDelay = createDelay;
		projectileData.moveType = moveType;
		projectileData.moveTypeParam = moveTypeParam;
		projectileData.targetPosition = targetPosition;
		projectileData.maxHitDestroy = maxHitDestroy;
		projectileData.hitDestroy = hitDestroy;
		projectileData.selfHitDestroy = selfHitDestroy;
		projectileData.time = time;
		projectileData.stayTime = stayTime;
		projectileData.stayHit = stayHit;
		projectileData.targetDestPos = targetDestPos;
		projectileData.savedPosition = savedPosition;
		projectileData.rDestPos = rDestPos;
		projectileData.returnUpdateType = returnUpdateType;
		projectileData.r_speed = r_speed;
		projectileData.r_time = r_time;
		projectileData.startSoundName = startSoundName;
		projectileData.hitSoundName = hitSoundName;
		projectileData.endSoundName = endSoundName;
		projectileData.hitGround = hitGround;
		projectileData.targetType = targetType;
		projectileData.retargetRange = retargetRange;
		projectileData.randomReTarget = randomReTarget;
		projectileData.linkEffectName = linkEffectName;
		projectileData.selfHitCheck = selfHitCheck;
		projectileData.hitStayTime = hitStayTime;
		projectileData.lookTarget = lookTarget;
		projectileData.straight = straight;
		projectileData.useMultiHit = useMultiHit;
        projectileData.angle = angle;
        projectileData.relativeAngle = relativeAngle;

		// Clearing and then adding keeps the destination's own list, so later edits to either path
		// do not change the other.
		projectileData.posPath.Clear ();
		if (null != posPath) {
			projectileData.posPath.AddRange (posPath);
		}

		projectileData.isNoHit = isNoHit;
		// prefabs
		projectileData.prefabPath_ = prefabPath_;
		// The path fields are written directly, not through the setters, because the setters would
		// clear these caches; the cached prefabs are shared, so nothing is loaded again.
		projectileData.prefab_ = prefab_;
		projectileData.hitPrefabPath_ = hitPrefabPath_;
		projectileData.hitPrefab_ = hitPrefab_;
		projectileData.criHitPrefabPath_ = criHitPrefabPath_;
		projectileData.criHitPrefab_ = criHitPrefab_;
		projectileData.destroyPrefabPath_ = destroyPrefabPath_;
		projectileData.destroyPrefab_ = destroyPrefab_;
		projectileData.returnPrefabPath_ = returnPrefabPath_;
		projectileData.returnPrefab_ = returnPrefab_;
		
	}
}
