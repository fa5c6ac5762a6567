/*
 * Drives a skill projectile from spawn to removal. Init rolls randomized motion values from
 * ProjectileData, spawns the flight, hit, destroy and return effect objects, and works out a
 * lifetime; Update then runs a four-state machine each frame. In state None one mover (stationary,
 * straight, waypoint path, guided, snake or target chase) moves the projectile, and range checks
 * call OnHit. OnHit picks critical or normal hit data, may bounce to another target or turn back
 * toward the caster, and switches to Hit. UpdateHit waits out the hit delay, sends the hit through
 * the caster's AI and shows the hit effect, then returns to None or goes on to Destroy and
 * Destroyed. Init must run before the first Update, since nearly every step reads data_, hitter_
 * and transform_.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Monster;

[AddComponentMenu("Script/Skill/Projectile")]
public class Projectile : MonoBehaviour
{
	/// <summary>
	/// Stage read by Update. None moves and checks for hits, Hit waits out remainTime and then
	/// applies the hit, Destroy waits out remainTime for end effects, and Destroyed removes the
	/// GameObject.
	/// </summary>
	protected enum Proj_State
	{
		None,
		Hit,
		Destroy,
		Destroyed
	}

	public bool maxHitDestroy = true;

	protected bool isCritical_;

	protected bool isBeyondCritical_;

	/// <summary>
	/// Percentages compared in OnHit against an integer roll from 1 to 100, so 0 never succeeds and
	/// 100 always does.
	/// </summary>
	protected float criticalRate_;

	protected float beyondCriticalRate_;

	/// <summary>
	/// Hit data for the pending hit. It points at criticalHitData_ or normalHitData_, and falls
	/// back to the normal one when the critical one is null.
	/// </summary>
	protected HitData hitData_;

	protected HitData normalHitData_;

	protected HitData criticalHitData_;

	/// <summary>
	/// Starts as the caster. When a link effect is configured, each hit draws that effect from this
	/// object to the new target and then moves it on to that target.
	/// </summary>
	protected GameObject prevTarget_;

	protected GameObject hitter_;

	protected GameObject target_;

	/// <summary>
	/// Target that UpdateHit switches target_ to after a hit is delivered. OnHit sets it on bounces
	/// and on turning back, and EnableReturnObj sets it to the caster.
	/// </summary>
	protected GameObject nextTarget_;

	/// <summary>
	/// Ground point being aimed at. It is the target's position at Init, or with savedPosition the
	/// fixed position plus an offset rotated toward the target.
	/// </summary>
	protected Vector3 targetPosition_;

	protected ProjectileData data_;

	protected float targetHeight_;

	protected GameObject projObj_;

	protected GameObject normalHitObj_;

	protected GameObject criticalHitObj_;

	protected GameObject destroyObj_;

	protected GameObject returnObj_;

	protected AudioSource startAudioSource_;

	protected AudioSource hitAudioSource_;

	protected AudioSource endAudioSource_;

	/// <summary>
	/// Current stage of the state machine that Update dispatches on.
	/// </summary>
	protected Proj_State state;

	/// <summary>
	/// Shared countdown for the Hit and Destroy states. It gets hitDelay on the first hit and 3
	/// seconds while hit or end effects play, and EnableReturnObj adds the return time to it.
	/// </summary>
	protected float remainTime;

	/// <summary>
	/// Seconds since launch or since the last bounce, feeding the height arc and the side curve.
	/// GetFinalPosition adds the frame time to it, and the Guided and Snake movers add it as well.
	/// </summary>
	protected float pastTime;

	/// <summary>
	/// Lifetime countdown. When it reaches zero, UpdateDestroyTime forces a hit or a destroy.
	/// </summary>
	protected float _destroyTime;

	/// <summary>
	/// Cooldown between hits. Every hit test requires it to be at or below zero, and UpdateHit
	/// refills it from hitData_.hitInterval.
	/// </summary>
	protected float hitIntervalTime;

	/// <summary>
	/// Seconds the projectile holds still before it moves. With stayHit it can still hit during
	/// this time.
	/// </summary>
	protected float stayTime;

	/// <summary>
	/// Scratch coefficient shared by the vertical arc and the side curve in GetFinalPosition.
	/// </summary>
	private float gravity;

	/// <summary>
	/// Unadjusted path position that the movers step. GetFinalPosition adds height and side offset
	/// only to the value put on the transform, so the offsets do not pile up from frame to frame.
	/// </summary>
	protected Vector3 realPosition;

	protected Vector3 initialPosition;

	/// <summary>
	/// Launch right axis, along which the xVelocity side curve is applied.
	/// </summary>
	protected Vector3 initialRightVector;

	protected float speed;

	protected float accel;

	protected float jerk;

	protected float maxAccel;

	/// <summary>
	/// Limits for accel and speed. Init uses the data value only if it is larger than the rolled
	/// value; otherwise the limit equals the rolled value.
	/// </summary>
	protected float maxSpeed;

	/// <summary>
	/// Seconds to pause after a bounce, hitting anything in range meanwhile.
	/// </summary>
	protected float hitStayTime;

	protected bool hitDestroy = true;

	/// <summary>
	/// Copied from data on a turn back to the caster. It lets OnHit destroy the projectile once it
	/// is back on the caster.
	/// </summary>
	protected bool selfHitDestroy;

	/// <summary>
	/// Hits counted against hitData_.maxHitCount; it only advances when that maximum is nonzero.
	/// </summary>
	protected int hitCount;

	/// <summary>
	/// Height above the target's ground position that the flight aims for, chosen from
	/// targetDestPos in Init.
	/// </summary>
	protected float addY;

	protected float xVelocity;

	protected float yVelocity;

	/// <summary>
	/// Launch height.
	/// </summary>
	protected float fixedY;

	protected bool bStraight;

	protected bool bUseMultiHit;

	protected float angle;

	protected float relativeAngle;

	protected Transform transform_;

	/// <summary>
	/// Index of the next waypoint in data_.posPath.
	/// </summary>
	protected int pathIdx;

	/// <summary>
	/// Units already hit by a straight single-hit projectile. IsInRangeStraight skips these, so
	/// each unit is struck once per flight.
	/// </summary>
	protected List<AI> checkList = new List<AI>();

	/// <summary>
	/// Set on the first hit only, so hitDelay applies once. While a hit is pending it also freezes
	/// the lifetime if that hit will destroy the projectile.
	/// </summary>
	protected bool isHit;

	/// <summary>
	/// Seconds before the projectile becomes visible and starts updating.
	/// </summary>
	protected float createDelay;

	/// <summary>
	/// Seconds left in the return flight when data.r_time is positive.
	/// </summary>
	protected float return_remainTime;

	/// <summary>
	/// Point where the return object starts flying back to the caster.
	/// </summary>
	protected Vector3 return_position;

	/// <summary>
	/// While positive, a guided projectile neither steers toward its target nor hits it.
	/// </summary>
	private float guidedRetargetDelaytime;

	public HitData normalHitData => normalHitData_;

	public ProjectileData data => data_;

	public float DestroyTime => _destroyTime;

	/// <summary>
	/// Clears per-flight values so a reused component starts over; Init calls it first. Targets,
	/// data, hit data, effect objects, audio sources and isCritical_ are left unchanged.
	/// </summary>
	protected void Reset()
	{
		state = Proj_State.None;
		remainTime = 0f;
		pastTime = 0f;
		_destroyTime = 0f;
		hitIntervalTime = 0f;
		stayTime = 0f;
		gravity = 0f;
		speed = 0f;
		accel = 0f;
		jerk = 0f;
		maxAccel = 0f;
		maxSpeed = 0f;
		hitStayTime = 0f;
		addY = 0f;
		xVelocity = 0f;
		yVelocity = 0f;
		targetHeight_ = 0f;
		fixedY = 0f;
		hitDestroy = true;
		hitCount = 0;
		bStraight = false;
		angle = 0f;
		relativeAngle = 0f;
		isHit = false;
		createDelay = 0f;
		checkList.Clear();
		pathIdx = 0;
		prevTarget_ = null;
	}

	private void Start()
	{
		// The event invokes SetStageAnimationStart by its name string, so renaming that method
		// breaks the hookup.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.SET_STAGE_ANIMATION_START, base.gameObject, "SetStageAnimationStart");
	}

	/// <summary>
	/// Projectiles that are not triggers go straight to Destroyed when a stage animation starts.
	/// They are removed on the next Update unless a create delay is still counting.
	/// </summary>
	private void SetStageAnimationStart()
	{
		if (!data.trigger)
		{
			state = Proj_State.Destroyed;
		}
	}

	/// <summary>
	/// While the object is disabled Update does not run. So a stationary, rotating projectile whose
	/// chased caster or target is dead or inactive is removed here at once. Nothing happens during
	/// a fade or when no LevelUIManager exists, and casterChase takes precedence over targetChase.
	/// </summary>
	protected void OnDisable()
	{
		if (LevelUIManager.instance == null)
		{
			return;
		}
		if (LevelUIManager.instance.CheckFade())
		{
			return;
		}
		if (data != null && !data.ignoreRotate && data_.speed == 0f)
		{
			AI chasedAI = null;
			if (data.casterChase)
			{
				chasedAI = hitter_.GetComponent<Unit>().AI;
			}
			else if (data.targetChase)
			{
				chasedAI = target_.GetComponent<Unit>().AI;
			}
			if (null != chasedAI && (chasedAI.IsDead() || !chasedAI.cachedRootGameObject.activeInHierarchy))
			{
				UpdateDestroyed();
			}
		}
	}

	/// <summary>
	/// Despawns the owned flight, hit and destroy effect objects through Spawner and unregisters
	/// the stage-animation listener. The IsCreated check avoids reaching for an EventManager that
	/// does not exist.
	/// </summary>
	private void OnDestroy()
	{
		if (null != projObj_)
		{
			Spawner.Destroy(projObj_);
		}
		if (null != normalHitObj_)
		{
			Spawner.Destroy(normalHitObj_);
		}
		if (null != criticalHitObj_)
		{
			Spawner.Destroy(criticalHitObj_);
		}
		if (null != destroyObj_)
		{
			Spawner.Destroy(destroyObj_);
		}
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.SET_STAGE_ANIMATION_START, base.gameObject);
		}
	}

	/// <summary>
	/// Spawns the flight visual as a child. Unless quality is HIGH and the effect check passes,
	/// every NcParticleSystem child object is destroyed, leaving a lighter visual. With a create
	/// delay the visual starts hidden until IsCreateDelayTime shows it.
	/// </summary>
	public void CreateProjectObject()
	{
		if (null != data_.prefab)
		{
			projObj_ = CreateObject(data_.prefab);
			if (TManager<GameConfig>.Instance.quality != GameConfig.Quality.HIGH || !this.IsShowCurrentSkillEffectPlayWithCheat())
			{
				NcParticleSystem[] particleSystems = projObj_.GetComponentsInChildren<NcParticleSystem>(includeInactive: true);
				for (int i = 0; i < particleSystems.Length; i++)
				{
					UnityEngine.Object.Destroy(particleSystems[i].gameObject);
				}
			}
		}
		if (createDelay > 0f)
		{
			projObj_.SetActive(value: false);
		}
	}

	/// <summary>
	/// Pre-spawns the normal and critical hit effects hidden, for UpdateHit to show. Unlike the
	/// other effects, these are skipped entirely unless quality is HIGH. hitGround effects are
	/// instantiated unparented at the origin because UpdateHit places them on the ground; the rest
	/// ride along as children.
	/// </summary>
	public void CreateHitObject()
	{
		if (TManager<GameConfig>.Instance.quality != GameConfig.Quality.HIGH || !this.IsShowCurrentSkillEffectPlayWithCheat())
		{
			return;
		}
		GameObject hitPrefab = data_.hitPrefab;
		if (null != hitPrefab)
		{
			if (data_.hitGround)
			{
				normalHitObj_ = UnityEngine.Object.Instantiate(hitPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			}
			else
			{
				normalHitObj_ = CreateObject(hitPrefab);
			}
			normalHitObj_.SetActive(value: false);
		}
		hitPrefab = data_.criHitPrefab;
		if (null != hitPrefab)
		{
			if (data_.hitGround)
			{
				criticalHitObj_ = UnityEngine.Object.Instantiate(hitPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			}
			else
			{
				criticalHitObj_ = CreateObject(hitPrefab);
			}
			criticalHitObj_.SetActive(value: false);
		}
	}

	/// <summary>
	/// Pre-spawns the end effect hidden, for EnableDestroyObj to show when the lifetime runs out;
	/// the same quality stripping applies.
	/// </summary>
	public void CreateDestroyObject()
	{
		if (!(null != data_.destroyPrefab))
		{
			return;
		}
		destroyObj_ = CreateObject(data_.destroyPrefab);
		if (TManager<GameConfig>.Instance.quality != GameConfig.Quality.HIGH || !this.IsShowCurrentSkillEffectPlayWithCheat())
		{
			NcParticleSystem[] particleSystems = destroyObj_.GetComponentsInChildren<NcParticleSystem>(includeInactive: true);
			for (int i = 0; i < particleSystems.Length; i++)
			{
				UnityEngine.Object.Destroy(particleSystems[i].gameObject);
			}
		}
		destroyObj_.SetActive(value: false);
	}

	/// <summary>
	/// Pre-spawns the return effect hidden. EnableReturnObj shows it and UpdateReturnObjPosition
	/// flies it back to the caster.
	/// </summary>
	public void CreateReturnObject()
	{
		if (!(null != data_.returnPrefab))
		{
			return;
		}
		returnObj_ = CreateObject(data_.returnPrefab);
		if (TManager<GameConfig>.Instance.quality != GameConfig.Quality.HIGH || !this.IsShowCurrentSkillEffectPlayWithCheat())
		{
			NcParticleSystem[] particleSystems = returnObj_.GetComponentsInChildren<NcParticleSystem>(includeInactive: true);
			for (int i = 0; i < particleSystems.Length; i++)
			{
				UnityEngine.Object.Destroy(particleSystems[i].gameObject);
			}
		}
		returnObj_.SetActive(value: false);
	}

	/// <summary>
	/// Each axis is drawn uniformly within plus or minus that axis of rDestPosOffset. For example,
	/// (1, 0, 2) gives x in [-1, 1], y 0 and z in [-2, 2].
	/// </summary>
	public Vector3 GetRandomDestPos()
	{
		return new Vector3(UnityEngine.Random.Range(-1f * data_.rDestPosOffset.x, data_.rDestPosOffset.x), UnityEngine.Random.Range(-1f * data_.rDestPosOffset.y, data_.rDestPosOffset.y), UnityEngine.Random.Range(-1f * data_.rDestPosOffset.z, data_.rDestPosOffset.z));
	}

	public virtual void Init(ProjectileData data, HitData normalHitData, HitData criticalHitData, float criticalRate, float beyondCriticalRate, GameObject hitter, GameObject target, Vector3 fixedPos)
	{
		// Reset runs first so a reused component drops its previous flight state before the new
		// values are set.
		Reset();
		transform_ = base.transform;
		data_ = data;
		stayTime = data.stayTime;
		criticalRate_ = criticalRate;
		beyondCriticalRate_ = beyondCriticalRate;
		normalHitData_ = normalHitData;
		criticalHitData_ = criticalHitData;
		// This writes to the ProjectileData object that was passed in, so the change is seen by
		// anything else holding that object.
		if (data.targetChase && !SharedData.IsPvPMode())
		{
			data.targetChase = false;
		}
		// Reset does not clear isCritical_, so on a reused component this uses the previous roll.
		// OnHit rolls again before every hit.
		if (isCritical_)
		{
			hitData_ = criticalHitData_;
		}
		else
		{
			hitData_ = normalHitData_;
		}
		if (hitData_ == null)
		{
			hitData_ = normalHitData_;
		}
		prevTarget_ = hitter;
		hitter_ = hitter;
		target_ = target;
		// Each motion value is its base plus a uniform spread. For example, speed 10 with rSpeed 2
		// gives 8 to 12.
		speed = data.speed + UnityEngine.Random.Range(0f - data.rSpeed, data.rSpeed);
		accel = data.acceleration + UnityEngine.Random.Range(0f - data.rAccel, data.rAccel);
		jerk = data.jerk + UnityEngine.Random.Range(0f - data.rJerk, data.rJerk);
		xVelocity = data_.xVelocity + UnityEngine.Random.Range(0f - data.rXVelocity, data.rXVelocity);
		yVelocity = data_.yVelocity + UnityEngine.Random.Range(0f - data.rYVelocity, data.rYVelocity);
		hitDestroy = data.hitDestroy;
		bStraight = data.straight;
		bUseMultiHit = data.useMultiHit;
		angle = data.angle;
		relativeAngle = data.relativeAngle;
		isHit = false;
		createDelay = data.createDelay;
		if (angle != 0f)
		{
			transform_.eulerAngles = new Vector3(0f, angle, 0f);
		}
		if (relativeAngle != 0f)
		{
			Vector3 eulerAngles = transform_.eulerAngles;
			eulerAngles += new Vector3(0f, relativeAngle, 0f);
			transform_.eulerAngles = eulerAngles;
		}
		// A data limit only counts when it is larger than the rolled value. For example, speed 4
		// with maxSpeed 6 gives limit 6, while speed 10 with maxSpeed 6 gives limit 10.
		maxAccel = ((!(data.maxAccel > accel)) ? accel : data.maxAccel);
		maxSpeed = ((!(data.maxSpeed > speed)) ? speed : data.maxSpeed);
		// A stationary projectile aimed at a position uses the hit data's multi-target range as
		// its hit range; this also writes into data_.
		if (data.targetPosition && data.speed == 0f)
		{
			data_.range = hitData_.multiTargetRange;
		}
		// Only the local target changes here, for the height and aim point. target_ keeps the
		// target that was passed in.
		if (data_.targetType == TargetType.Player)
		{
			target = hitter_;
		}
		if (null != target)
		{
			targetHeight_ = LevelLoader.GetHeight(target);
			targetPosition_ = target.transform.position;
		}
		// The aim becomes fixedPos plus destPosOffset and a random offset, rotated so that +z
		// points from the caster toward the target.
		if (data.savedPosition)
		{
			targetPosition_ = fixedPos;
			targetPosition_ += Quaternion.LookRotation(target.transform.position - hitter_.transform.position) * (data.destPosOffset + GetRandomDestPos());
		}
		// Both hit data objects carry the final aim point, so whichever one is picked on a hit
		// sees the same position.
		if (normalHitData_ != null)
		{
			normalHitData_.fixedTargetPos = targetPosition_;
		}
		if (criticalHitData_ != null)
		{
			criticalHitData_.fixedTargetPos = targetPosition_;
		}
		CreateProjectObject();
		CreateHitObject();
		CreateDestroyObject();
		CreateReturnObject();
		if (!string.IsNullOrEmpty(data_.startSoundName))
		{
			startAudioSource_ = base.gameObject.AddComponent<AudioSource>();
			AudioManager.PlaySFX(startAudioSource_, data_.startSoundName);
		}
		if (!string.IsNullOrEmpty(data_.hitSoundName))
		{
			hitAudioSource_ = base.gameObject.AddComponent<AudioSource>();
		}
		if (!string.IsNullOrEmpty(data.endSoundName))
		{
			endAudioSource_ = base.gameObject.AddComponent<AudioSource>();
		}
		// The transform must already be at the launch point, because the start, the path position
		// and the launch height all come from it.
		Vector3 startPosition = (realPosition = (initialPosition = transform_.position));
		fixedY = initialPosition.y;
		initialRightVector = transform_.right.normalized;
		remainTime = 0f;
		pastTime = 0f;
		// A waypoint path lives for data time, or for 1000 seconds when that time is zero.
		if (data_.posPath.Count != 0)
		{
			if (data_.time == 0f)
			{
				_destroyTime = 1000f;
			}
			else
			{
				_destroyTime = data_.time;
			}
		}
		else if (data_.time == 0f)
		{
			// With no set time, the lifetime comes from distance and speed. For example, skill
			// range 8, target 5 away and speed 4 give 8 / 4 × 1.5 = 3 s. Adding accel 2 with
			// maxSpeed 6 adds 6 / 2 = 3 s, for 6 s in total.
			AI hitterAI = hitter_.GetComponent<Unit>().AI;
			float travelDistance = hitterAI._skillManager.GetSkillRange(hitData_.skillIndex);
			if ((initialPosition - targetPosition_).magnitude > travelDistance)
			{
				travelDistance = (initialPosition - targetPosition_).magnitude;
			}
			float travelSpeed = Mathf.Min(speed, maxSpeed);
			// A zero or negative speed is treated as 0.1 so the division stays finite, which gives
			// a long lifetime.
			if (travelSpeed <= 0f)
			{
				travelSpeed = 0.1f;
			}
			_destroyTime = travelDistance / travelSpeed * 1.5f;
			if (accel != 0f)
			{
				_destroyTime += Mathf.Abs(Mathf.Max(speed, maxSpeed) / accel);
			}
			if (data.jerk != 0f)
			{
				_destroyTime += Mathf.Abs(Mathf.Max(accel, maxAccel) / data.jerk);
			}
		}
		else
		{
			_destroyTime = data_.time;
		}
		// Aim height on the target. Default is half the height, Bottom is 0, Top is the full
		// height and RandomPos is anywhere between; other values keep the 0 from Reset. For
		// example, height 2 under Default gives 1, then plus or minus rDestPos.
		if (data_.targetDestPos == ProjectileDestPosition.Default)
		{
			addY = targetHeight_ * 0.5f;
		}
		else if (data_.targetDestPos == ProjectileDestPosition.Bottom)
		{
			addY = 0f;
		}
		else if (data_.targetDestPos == ProjectileDestPosition.Top)
		{
			addY = targetHeight_;
		}
		else if (data_.targetDestPos == ProjectileDestPosition.RandomPos)
		{
			addY = UnityEngine.Random.Range(0f, targetHeight_);
		}
		addY += UnityEngine.Random.Range(0f - data_.rDestPos, data_.rDestPos);
		// lookTarget faces the aim point, height included, at launch.
		if (data_.lookTarget && target_ != null)
		{
			Vector3 lookDirection = targetPosition_;
			lookDirection.y += addY;
			lookDirection -= initialPosition;
			transform_.rotation = Quaternion.LookRotation(lookDirection.normalized);
		}
		guidedRetargetDelaytime = 0f;
	}

	/// <summary>
	/// Spawns the prefab through Spawner, marks any NcAutoDestruct with isDestroy, and parents it
	/// at the projectile's local origin. The prefab's rotation is copied as the local rotation,
	/// along with its scale. It needs transform_ to be set first.
	/// </summary>
	private GameObject CreateObject(GameObject prefab)
	{
		GameObject spawnedObj = Spawner.Spawn(prefab, Vector3.zero, Quaternion.identity);
		NcAutoDestruct autoDestruct = spawnedObj.GetComponent<NcAutoDestruct>();
		if (null != autoDestruct)
		{
			autoDestruct.isDestroy = true;
		}
		spawnedObj.transform.parent = transform_;
		spawnedObj.transform.localPosition = Vector3.zero;
		spawnedObj.transform.localRotation = prefab.transform.rotation;
		spawnedObj.transform.localScale = prefab.transform.localScale;
		return spawnedObj;
	}

	private void Update()
	{
		// During the create delay nothing runs, not even the lifetime countdown.
		if (IsCreateDelayTime())
		{
			return;
		}
		UpdateDestroyTime();
		UpdateReturnObjPosition();
		// The lifetime and the return object are updated before dispatch, so a lifetime that
		// expires this frame already changes which state handler runs.
		switch (state)
		{
		case Proj_State.None:
			UpdatePosition();
			break;
		case Proj_State.Hit:
			UpdateHit();
			break;
		case Proj_State.Destroy:
			UpdateDestroy();
			break;
		case Proj_State.Destroyed:
			UpdateDestroyed();
			break;
		}
	}

	/// <summary>
	/// Counts the delay down. On the frame it reaches zero the visual is shown and false is
	/// returned, so the projectile acts that same frame.
	/// </summary>
	protected virtual bool IsCreateDelayTime()
	{
		if (createDelay > 0f)
		{
			createDelay -= Time.deltaTime;
			if (createDelay <= 0f)
			{
				if (null != projObj_)
				{
					projObj_.SetActive(value: true);
				}
			}
			else
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Lifetime is frozen while a pending hit will destroy the projectile, and during fades or
	/// stage animations. On expiry, a time-zero, non-straight projectile still flying with
	/// nonnegative data speed counts as arriving and hits; any other projectile goes to Destroy.
	/// Either way the end effect is shown.
	/// </summary>
	protected virtual bool UpdateDestroyTime()
	{
		if (state != Proj_State.Hit || !isHit || !hitDestroy)
		{
			if (_destroyTime > 0f)
			{
				if (LevelUIManager.IsFading() || StageAnimationUI.IsPlaying())
				{
					return false;
				}
				_destroyTime -= Time.deltaTime;
				if (_destroyTime <= 0f)
				{
					if (data_.time == 0f && data_.speed >= 0f && state == Proj_State.None && !bStraight)
					{
						OnHit();
					}
					else
					{
						state = Proj_State.Destroy;
					}
					EnableDestroyObj();
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Zeroes the lifetime so UpdateDestroyTime stops counting, and makes the caster the next
	/// target. If a return object exists it is shown and remainTime is extended by r_time.
	/// UpdateDestroy also waits while it is active, so the object outlives the return flight.
	/// </summary>
	protected virtual bool EnableReturnObj()
	{
		_destroyTime = 0f;
		return_remainTime = data.r_time;
		return_position = transform_.position;
		nextTarget_ = hitter_;
		if ((bool)returnObj_)
		{
			returnObj_.SetActive(value: true);
			Debug.LogError(Time.fixedTime);
			remainTime += return_remainTime;
		}
		return true;
	}

	/// <summary>
	/// Only acts while the destroy effect exists and the flight visual is still shown; because it
	/// hides that visual, a second call does nothing. hitGround effects snap to the ground and face
	/// away from the caster horizontally. remainTime of 3 s keeps the object alive while the effect
	/// plays.
	/// </summary>
	protected virtual bool EnableDestroyObj()
	{
		if ((bool)destroyObj_ && projObj_.activeSelf)
		{
			projObj_.SetActive(value: false);
			if (data_.hitGround)
			{
				destroyObj_.transform.position = projObj_.transform.parent.transform.position;
				destroyObj_.transform.localRotation = projObj_.transform.parent.transform.localRotation;
				destroyObj_.transform.position = LevelManager.instance.GetGroundPosition(destroyObj_.transform.position);
				Vector3 lookDirection = destroyObj_.transform.position - hitter_.GetComponent<Unit>().AI.GetPosition();
				lookDirection.y = 0f;
				destroyObj_.transform.localRotation = Quaternion.LookRotation(lookDirection);
			}
			destroyObj_.SetActive(value: true);
			if (null != endAudioSource_)
			{
				AudioManager.PlaySFX(endAudioSource_, data_.endSoundName);
			}
			remainTime = 3f;
		}
		return true;
	}

	/// <summary>
	/// Time to travel one and a half hit ranges, plus 0.02 s. For example, range 2 and speed 10
	/// give 0.32 s. A range of zero or less counts as 1, and a non-positive speed gives 1 s.
	/// </summary>
	private void SetGuidedRetargetDelayTime()
	{
		float hitRange = ((data.range > 0f) ? data.range : 1f);
		if (speed > 0f)
		{
			guidedRetargetDelaytime = hitRange * 1.5f / speed + 0.02f;
		}
		else
		{
			guidedRetargetDelaytime = 1f;
		}
	}

	protected virtual void UpdatePosition()
	{
		float deltaTime = Time.deltaTime;
		// The hit cooldown runs down every frame, even while staying or pausing.
		hitIntervalTime -= deltaTime;
		if (UpdatePosition_Process_StayTime(deltaTime) && UpdatePosition_Process_HitStayTime(deltaTime))
		{
			UpdatePosition_ComputeSpeed(deltaTime);
			// The mover is the first match in this order: stationary, straight, path, guided,
			// snake, then target chase. With no target left the projectile is destroyed. The
			// stationary test uses the data speed, not the rolled one.
			if (data_.speed == 0f)
			{
				if (!UpdatePosition_Process_SpeedZero())
				{
					return;
				}
			}
			else if (bStraight)
			{
				UpdatePosition_Process_Straight(deltaTime);
			}
			else if (data_.posPath.Count != 0)
			{
				if (!UpdatePosition_Process_posPath(deltaTime))
				{
					return;
				}
			}
			else if (data.moveType == MoveType.Guided)
			{
				if (!UpdatePosition_Guided(deltaTime))
				{
					return;
				}
			}
			else if (data.moveType == MoveType.Snake)
			{
				if (!UpdatePosition_Snake(deltaTime))
				{
					return;
				}
			}
			else if (null != target_)
			{
				UpdatePotision_Process_Target(deltaTime);
			}
			else
			{
				state = Proj_State.Destroyed;
			}
		}
	}

	/// <summary>
	/// Returns false while staying, which holds the projectile in place; with stayHit it can still
	/// hit whatever is in range.
	/// </summary>
	protected virtual bool UpdatePosition_Process_StayTime(float dt)
	{
		if (stayTime > 0f)
		{
			stayTime -= dt;
			if (data_.stayHit && hitIntervalTime <= 0f && IsInRange(data_.range))
			{
				OnHit();
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// The pause after a bounce: the projectile does not move but hits anything in range once the
	/// cooldown allows.
	/// </summary>
	protected virtual bool UpdatePosition_Process_HitStayTime(float dt)
	{
		if (hitStayTime > 0f)
		{
			hitStayTime -= dt;
			if (hitIntervalTime <= 0f && IsInRange(data_.range))
			{
				OnHit();
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Jerk changes accel, limited in the direction given by the sign of data_.jerk, and a limit of
	/// zero means none. Speed then follows accel, limited by maxSpeed above when speeding up or
	/// below when slowing down, and not at all when maxSpeed is 0 or less. For example, speed 4,
	/// accel 2 and limit 6 reach 6 after 1 s and stay there.
	/// </summary>
	protected virtual void UpdatePosition_ComputeSpeed(float dt)
	{
		if (jerk != 0f)
		{
			accel += jerk * dt;
			if (maxAccel != 0f)
			{
				if (data_.jerk > 0f && accel > maxAccel)
				{
					accel = maxAccel;
				}
				else if (data_.jerk < 0f && accel < maxAccel)
				{
					accel = maxAccel;
				}
			}
		}
		if (!(accel != 0f))
		{
			return;
		}
		speed += accel * dt;
		if (!(maxSpeed > 0f))
		{
			return;
		}
		if (accel > 0f)
		{
			if (speed > maxSpeed)
			{
				speed = maxSpeed;
			}
		}
		else if (accel < 0f && speed < maxSpeed)
		{
			speed = maxSpeed;
		}
	}

	/// <summary>
	/// A stationary projectile hits anything in range unless it chases a target. A trigger follows
	/// its caster or target's position when ignoreRotate is set, and goes to Destroy once that unit
	/// is dead or inactive. A false return ends this frame's update.
	/// </summary>
	protected virtual bool UpdatePosition_Process_SpeedZero()
	{
		if (!data_.targetChase && hitIntervalTime <= 0f && IsInRange(data_.range))
		{
			OnHit();
		}
		if (data.trigger)
		{
			GameObject chaseTarget = null;
			if (data_.casterChase)
			{
				chaseTarget = hitter_;
			}
			else if (data_.targetChase)
			{
				chaseTarget = target_;
			}
			if (null == chaseTarget)
			{
				return false;
			}
			if (data_.ignoreRotate)
			{
				transform_.position = chaseTarget.transform.position;
			}
			AI chaseTargetAI = chaseTarget.GetComponent<Unit>().AI;
			if (null != chaseTargetAI && (chaseTargetAI.IsDead() || !chaseTargetAI.cachedRootGameObject.activeInHierarchy))
			{
				state = Proj_State.Destroy;
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Steps along the current forward direction. A single-hit projectile strikes each unit once
	/// through checkList; a multi-hit one strikes anything in range whenever the cooldown allows.
	/// </summary>
	protected virtual bool UpdatePosition_Process_Straight(float dt)
	{
		Vector3 current = realPosition;
		Vector3 target = realPosition + transform_.forward;
		realPosition = Vector3.MoveTowards(current, target, speed * dt);
		Vector3 finalPosition = GetFinalPosition(realPosition);
		transform_.position = finalPosition;
		if (!bUseMultiHit)
		{
			if (IsInRangeStraight(data_.range))
			{
				OnHit();
			}
		}
		else if (hitIntervalTime <= 0f && IsInRange(data_.range))
		{
			OnHit();
		}
		return true;
	}

	/// <summary>
	/// Waypoints are world positions. The index advances once the position before this frame's step
	/// is within 1 unit of the waypoint. After the last waypoint the projectile is destroyed, and
	/// this mover skips the height arc.
	/// </summary>
	protected virtual bool UpdatePosition_Process_posPath(float dt)
	{
		if (data_.posPath.Count == pathIdx)
		{
			state = Proj_State.Destroyed;
			return false;
		}
		Vector3 position = base.transform.position;
		Vector3 waypoint = data_.posPath[pathIdx];
		Vector3 v = Vector3.MoveTowards(position, waypoint, speed * dt);
		transform_.position = v;
		float distance = Vector3.Distance(position, waypoint);
		if (distance < 1f)
		{
			pathIdx++;
		}
		if (IsInRange(data_.range) && hitIntervalTime <= 0f)
		{
			OnHit();
		}
		return true;
	}

	protected virtual bool UpdatePosition_Guided(float dt)
	{
		float moveDistance = speed * dt;
		// On the first frame only, the heading turns by xVelocity / speed × 90 degrees. For
		// example, xVelocity 5 and speed 10 give 45 degrees.
		if (pastTime <= 0f && hitCount <= 0 && xVelocity != 0f)
		{
			float f = xVelocity / speed * 90f;
			transform_.rotation *= Quaternion.AngleAxis(f, Vector3.up);
		}
		guidedRetargetDelaytime -= dt;
		// Steering turns at moveTypeParam plus pastTime × 360 degrees per second, so it tightens
		// over time, and each frame is capped at MathConst.PI_2 radians. The step is shortened to
		// the remaining flat distance, and this frame moves along the old heading; the new heading
		// applies next frame.
		if (guidedRetargetDelaytime <= 0f && null != target_ && target_.activeSelf)
		{
			Vector3 targetPosition = target_.transform.position;
			targetPosition.y = 0f;
			Vector3 position = transform_.position;
			position.y = 0f;
			float targetDistance = Vector3.Distance(targetPosition, position);
			moveDistance = ((targetDistance < moveDistance) ? targetDistance : moveDistance);
			float max_radians_delta = Mathf.Min(MathConst.PI_2, (float)Math.PI / 180f * (data.moveTypeParam + pastTime * 360f) * dt);
			Vector3 toTarget = targetPosition - position;
			Vector3 forward = transform_.forward;
			forward.y = 0f;
			Vector3 newForward = Vector3.RotateTowards(forward, toTarget, max_radians_delta, moveDistance);
			newForward.y = 0f;
			transform_.rotation = Quaternion.LookRotation(newForward);
			realPosition = transform_.position + forward * moveDistance;
		}
		else
		{
			Vector3 forward2 = transform_.forward;
			forward2.y = 0f;
			realPosition = transform_.position + transform_.forward * moveDistance;
		}
		pastTime += dt;
		realPosition = GetFinalPosition(realPosition);
		transform_.position = realPosition;
		if (null != target_ && target_.activeSelf)
		{
			Unit targetUnit = target_.GetComponent<Unit>();
			if (null != targetUnit)
			{
				AI targetAI = targetUnit.AI;
				if (null != targetAI)
				{
					float targetRadius = 0f;
					// The hit radius comes from the nav obstacle for units with an owner AI and
					// from the nav agent otherwise. Hits wait until the retarget delay has
					// elapsed.
					if ((bool)targetAI.GetOwnerAI())
					{
						if (null != targetAI._navObstacle)
						{
							targetRadius = targetAI._navObstacle.radius;
						}
					}
					else if (null != targetAI._navAgent)
					{
						targetRadius = targetAI._navAgent.radius;
					}
					if (guidedRetargetDelaytime <= 0f && CheckHit(target_.transform.position, realPosition, targetRadius))
					{
						OnHit();
					}
				}
			}
		}
		return true;
	}

	protected virtual bool UpdatePosition_Snake(float dt)
	{
		float value = speed * dt;
		float headingWeight = 1f;
		// Same first-frame turn as the guided mover.
		if (pastTime <= 0f && hitCount <= 0 && xVelocity != 0f)
		{
			float f = xVelocity / speed * 90f;
			transform_.rotation *= Quaternion.AngleAxis(f, Vector3.up);
		}
		Vector3 forward = transform_.forward;
		forward.y = 0f;
		Vector3 heading = Vector3.Normalize(forward);
		Vector3 targetDirection = heading;
		if (null != target_ && target_.activeSelf)
		{
			pastTime += dt;
			// The heading weight starts at speed × 0.1 and drops by 3 per unit of pastTime. For
			// example, speed 20 gives 2, so the projectile first keeps its heading; the weight
			// reaches 0 at pastTime 0.67, and from then on it flies straight at the target.
			headingWeight = Mathf.Max(speed * 0.1f - pastTime * 3f, 0f);
			targetDirection = Vector3.Normalize(target_.transform.position - transform_.position);
		}
		else
		{
			headingWeight = 1f;
		}
		heading.y = 0f;
		targetDirection.y = 0f;
		Vector3 weightedHeading = heading * Mathf.Max(0f, headingWeight);
		Vector3 weightedTargetDirection = targetDirection * Mathf.Max(0f, 1f - headingWeight);
		Vector3 forward2 = weightedHeading + weightedTargetDirection;
		transform_.rotation = QuaternionWrapper.LookRotation(Vector3.Normalize(forward2));
		weightedHeading += transform_.position;
		forward2 += transform_.position;
		realPosition = Vector3.MoveTowards(realPosition, forward2, value);
		realPosition = GetFinalPosition(realPosition);
		transform_.position = realPosition;
		if (null != target_ && target_.activeSelf)
		{
			Unit targetUnit = target_.GetComponent<Unit>();
			if (null != targetUnit)
			{
				AI targetAI = targetUnit.AI;
				if (null != targetAI)
				{
					float targetRadius = 0f;
					if ((bool)targetAI.GetOwnerAI())
					{
						if (null != targetAI._navObstacle)
						{
							targetRadius = targetAI._navObstacle.radius;
						}
					}
					else if (null != targetAI._navAgent)
					{
						targetRadius = targetAI._navAgent.radius;
					}
					if (CheckHit(target_.transform.position, realPosition, targetRadius))
					{
						OnHit();
					}
				}
			}
		}
		else if (data_.targetType == TargetType.EnemyToEnemy)
		{
			GameObject reTarget = GetReTarget(data_.retargetRange);
			if (reTarget != null)
			{
				initialPosition = transform_.position;
				hitStayTime = data_.hitStayTime;
				nextTarget_ = reTarget;
				targetHeight_ = LevelLoader.GetHeight(target_);
				pastTime = 0f;
			}
			else
			{
				state = Proj_State.Destroyed;
			}
		}
		return true;
	}

	protected virtual bool UpdatePotision_Process_Target(float dt)
	{
		Vector3 current = realPosition;
		Vector3 position = target_.transform.position;
		Vector3 previousPosition = transform_.position;
		// Chases at its own current height. With savedPosition it heads for the saved point
		// instead of the moving target.
		if (data_.savedPosition)
		{
			position = targetPosition_;
		}
		position.y = current.y;
		realPosition = Vector3.MoveTowards(current, position, speed * dt);
		Vector3 finalPosition = GetFinalPosition(realPosition);
		transform_.position = finalPosition;
		// The hit is tested from the position before this frame's step; without a hit, the
		// projectile turns to face its movement.
		if (CheckHit(position, current, 0f))
		{
			OnHit();
		}
		else
		{
			Vector3 moveDirection = finalPosition - previousPosition;
			if (Vector3.zero != moveDirection)
			{
				transform_.rotation = Quaternion.LookRotation(moveDirection);
			}
		}
		return true;
	}

	/// <summary>
	/// Turns a flat path point into the displayed position by adding height and a side offset.
	/// travelTime is the flat distance from launch to the target divided by speed, and it is
	/// recomputed every frame as the target moves. Without upward velocity, height blends from
	/// launch height to aim height by the share of distance covered; for example, start 0 and aim 2
	/// give 1 halfway.
	/// </summary>
	protected Vector3 GetFinalPosition(Vector3 p)
	{
		Vector3 startPosition = initialPosition;
		Vector3 targetPosition;
		if (null != target_)
		{
			targetPosition = target_.transform.position;
		}
		else
		{
			targetPosition = p;
		}
		if (data_.savedPosition)
		{
			targetPosition = targetPosition_;
		}
		float targetY = targetPosition.y + addY;
		startPosition.y = (targetPosition.y = 0f);
		float travelTime = (targetPosition - startPosition).magnitude / speed;
		pastTime += Time.deltaTime;
		float finalY;
		if (data_.yVelocity <= 0f)
		{
			if (data_.targetDestPos == ProjectileDestPosition.Fix)
			{
				finalY = fixedY;
			}
			// With no travel time, such as a target on the launch point or a negative speed, the
			// point snaps to the aim height.
			if (travelTime <= 0f)
			{
				finalY = targetY;
			}
			else
			{
				Vector3 flatPosition = p;
				flatPosition.y = 0f;
				float t = 1f - (flatPosition - targetPosition).magnitude / (startPosition - targetPosition).magnitude;
				finalY = Mathf.Lerp(initialPosition.y, targetY, t);
			}
		}
		else
		{
			float y = initialPosition.y;
			// Solves for the gravity that lands the arc at the target height at time travelTime, from
			// y(t) = y0 + v·t − g·t². For example, y0 0, target height 1, yVelocity 5 and travelTime 2
			// give g = (10 − 1) / 4 = 2.25, and y(2) = 10 − 9 = 1.
			gravity = (yVelocity * travelTime - (targetY - y)) / (travelTime * travelTime);
			if (data_.targetDestPos == ProjectileDestPosition.Fix)
			{
				finalY = initialPosition.y;
			}
			else
			{
				finalY = initialPosition.y + (yVelocity * pastTime - gravity * pastTime * pastTime);
			}
		}
		p.y = finalY;
		// Snake and Guided movers skip the side curve, since they use xVelocity for their
		// first-frame turn instead.
		if (!IsSkip_XVelocityFinalRoutine() && !Mathf.Approximately(xVelocity, 0f))
		{
			// This side curve is xVelocity·t − (xVelocity/T)·t², with T = travelTime. It starts and ends
			// at zero offset and peaks at xVelocity·T/4 at T/2. For example, xVelocity 2 and T 2
			// give an offset of 1 at t = 1 and 0 at t = 2.
			gravity = xVelocity / travelTime;
			float sideOffset = xVelocity * pastTime - gravity * pastTime * pastTime;
			// The offset is clamped so it never crosses to the other side after travelTime. For
			// example, xVelocity 2 and T 2 at t 3 give 6 − 9 = −3, which becomes 0.
			if (sideOffset * xVelocity < 0f)
			{
				sideOffset = 0f;
			}
			Vector3 b = initialRightVector * sideOffset;
			p += b;
		}
		return p;
	}

	private bool IsSkip_XVelocityFinalRoutine()
	{
		if (data.moveType == MoveType.Snake || data.moveType == MoveType.Guided)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only tested off cooldown. selfHitCheck uses the range search around the projectile instead.
	/// Otherwise the squared flat distance is compared with 0.1 plus the radius; for example,
	/// radius 0.5 hits within about 0.77 units.
	/// </summary>
	protected bool CheckHit(Vector3 targetPosition, Vector3 projectilePosition, float targetRadius)
	{
		if (hitIntervalTime <= 0f)
		{
			if (data_.selfHitCheck && IsInRange(data_.range))
			{
				return true;
			}
			Vector3 projectilePoint = projectilePosition;
			Vector3 targetPoint = targetPosition;
			targetPoint.y = projectilePoint.y;
			float sqrMagnitude = (targetPoint - projectilePoint).sqrMagnitude;
			if (sqrMagnitude < 0.1f + targetRadius)
			{
				return true;
			}
		}
		return false;
	}

	protected void OnHit()
	{
		if (data_ == null)
		{
			return;
		}
		if (data_.isNoHit)
		{
			return;
		}
		// Piercing projectiles never end on a hit. Otherwise, when a maximum is set, reaching it
		// lets maxHitDestroy decide, and calls past it return without hitting. For example, with
		// maxHitCount 3 the third hit decides and the fourth call does nothing.
		if (data_.targetType == TargetType.StraightPiercing)
		{
			hitDestroy = false;
		}
		else if (hitData_ != null && hitData_.maxHitCount != 0 && hitData_.maxHitCount <= ++hitCount && data_.targetType != TargetType.StraightPiercing)
		{
			if (data_.maxHitDestroy)
			{
				hitDestroy = true;
			}
			else
			{
				hitDestroy = false;
			}
			if (hitData_.maxHitCount < hitCount)
			{
				return;
			}
		}
		// After hitting someone other than the caster, these types turn back toward the caster
		// with a pause. EnemyPiercing negates every motion value so it flies backward;
		// EnemyToPlayer mirrors the side curve and restarts the arc.
		if (data_.targetType == TargetType.EnemyToPlayer || data_.targetType == TargetType.EnemyPiercing)
		{
			if (target_ != hitter_)
			{
				initialPosition = transform_.position;
				nextTarget_ = hitter_;
				targetHeight_ = LevelLoader.GetHeight(target_);
				hitStayTime = data_.hitStayTime;
				if (data_.targetType == TargetType.EnemyPiercing)
				{
					accel *= -1f;
					speed *= -1f;
					jerk *= -1f;
					maxAccel *= -1f;
					maxSpeed *= -1f;
				}
				else
				{
					xVelocity *= -1f;
					pastTime = 0f;
				}
				selfHitDestroy = data_.selfHitDestroy;
			}
		}
		else if (data_.targetType == TargetType.EnemyToEnemy)
		{
			GameObject reTarget = GetReTarget(data_.retargetRange);
			if (reTarget != null)
			{
				initialPosition = transform_.position;
				hitStayTime = data_.hitStayTime;
				nextTarget_ = reTarget;
				targetHeight_ = LevelLoader.GetHeight(target_);
				pastTime = 0f;
			}
			else
			{
				hitDestroy = true;
			}
		}
		if (data.returnUpdateType == ProjectileReturnType.MoveToHitter)
		{
			EnableReturnObj();
		}
		// Integer rolls from 1 to 100 inclusive. For example, rate 25 succeeds on rolls 1 to 25,
		// which is 25 percent.
		isCritical_ = UnityEngine.Random.Range(1, 101) <= criticalRate_;
		isBeyondCritical_ = UnityEngine.Random.Range(1, 101) <= beyondCriticalRate_;
		if (isCritical_)
		{
			hitData_ = criticalHitData_;
		}
		else
		{
			hitData_ = normalHitData_;
		}
		if (hitData_ == null)
		{
			hitData_ = normalHitData_;
		}
		hitData_.isBeyondCritical = isBeyondCritical_;
		state = Proj_State.Hit;
		// A returning projectile ends once it is within 0.1 flat units of the caster, which is
		// 0.01 squared.
		if (selfHitDestroy && target_ == hitter_)
		{
			Vector3 position = transform_.position;
			Vector3 casterPosition = target_.transform.position;
			position.y = (casterPosition.y = 0f);
			if ((position - casterPosition).sqrMagnitude < 0.01f)
			{
				hitDestroy = true;
			}
		}
		if (hitDestroy && projObj_ != null)
		{
			projObj_.SetActive(value: false);
		}
		// Only the first hit waits hitDelay; later hits use whatever remainTime holds.
		if (!isHit)
		{
			remainTime = data_.hitDelay;
			isHit = true;
		}
		// Draws the link effect from the previous target to this one, then chains onward from this
		// target.
		if (!string.IsNullOrEmpty(data_.linkEffectName))
		{
			if (prevTarget_ != null && null != prevTarget_.GetComponent<Unit>())
			{
				AI prevTargetAI = prevTarget_.GetComponent<Unit>().AI;
				if (null != prevTargetAI)
				{
					prevTargetAI._aniCtrl.SendEffectSignal(data_.linkEffectName, target_.transform, 0f);
				}
			}
			prevTarget_ = target_;
		}
	}

	private void _SendHitList(ref AI a_ai)
	{
		a_ai._skillManager.SendHitList();
	}

	/// <summary>
	/// Runs once remainTime runs out. It goes back to flying or on to Destroy, starts the cooldown
	/// and sends the hit through the caster's AI. The cooldown is in frames at 30 per second, so 15
	/// gives 0.5 s.
	/// </summary>
	protected void UpdateHit()
	{
		remainTime -= Time.deltaTime;
		if (!(remainTime <= 0f))
		{
			return;
		}
		if (data == null)
		{
			return;
		}
		if (projObj_ == null)
		{
			return;
		}
		if (hitData_ == null)
		{
			return;
		}
		if (!hitDestroy)
		{
			state = Proj_State.None;
		}
		else
		{
			projObj_.SetActive(value: false);
			state = Proj_State.Destroy;
		}
		if (hitData_.hitInterval > 0)
		{
			hitIntervalTime = 0f;
			hitIntervalTime += (float)hitData_.hitInterval / 30f;
		}
		if (null == hitter_)
		{
			Debug.LogError("hitter_ is Null");
			return;
		}
		AI hitterAI = null;
		if (null != hitter_ && (bool)hitter_.GetComponent<Unit>())
		{
			hitterAI = hitter_.GetComponent<Unit>().AI;
		}
		if (hitterAI != null)
		{
			// The hit centres on the projectile for self-hit checks and stationary area hits.
			// Otherwise it goes to the current target, and with no target to an area around the
			// projectile.
			if (data_.selfHitCheck)
			{
				hitterAI.SendHitMessage(hitData_, base.gameObject);
			}
			else if (data_.speed == 0f && hitData_.multiTargetRange > 0f)
			{
				hitterAI.SendHitMessage(hitData_, base.gameObject);
			}
			else if (target_ != null)
			{
				hitterAI.SendHitMessage(hitData_, target_);
			}
			else if (hitData_.multiTargetRange > 0f)
			{
				hitterAI.SendHitMessage(hitData_, base.gameObject);
			}
			if (isCritical_)
			{
				hitterAI._aniCtrl.SendEffectSignal("atk_critical", 0f);
				hitterAI._aniCtrl.SendSoundSignal("atk_critical");
			}
			_SendHitList(ref hitterAI);
		}
		GameObject hitEffect = (isCritical_ ? criticalHitObj_ : normalHitObj_);
		if (hitEffect != null)
		{
			if (data_.hitGround)
			{
				hitEffect.transform.position = projObj_.transform.parent.transform.position;
				hitEffect.transform.localRotation = projObj_.transform.parent.transform.localRotation;
				hitEffect.transform.position = LevelManager.instance.GetGroundPosition(hitEffect.transform.position);
				Vector3 lookDirection = hitEffect.transform.position - hitter_.GetComponent<Unit>().AI.GetPosition();
				lookDirection.y = 0f;
				hitEffect.transform.localRotation = Quaternion.LookRotation(lookDirection);
			}
			hitEffect.SetActive(value: true);
			// General movers reset their rotation after a hit effect. Destroying non-straight
			// projectiles get 3 s in Destroy so the effect can play.
			if (!bStraight && data.moveType == MoveType.General)
			{
				transform_.rotation = Quaternion.identity;
			}
			if (hitDestroy && !bStraight)
			{
				remainTime = 3f;
			}
		}
		// The switch to the bounce or return target happens only after the hit is delivered, so
		// the hit goes to the unit just struck.
		if (nextTarget_ != null)
		{
			target_ = nextTarget_;
		}
		AudioManager.PlaySFX(hitAudioSource_, data_.hitSoundName);
	}

	/// <summary>
	/// Waits out remainTime and stays while the return object is still flying, then hands off to
	/// Destroyed.
	/// </summary>
	protected void UpdateDestroy()
	{
		remainTime -= Time.deltaTime;
		if (remainTime <= 0f)
		{
			if ((bool)returnObj_ && returnObj_.activeInHierarchy)
			{
				return;
			}
			state = Proj_State.Destroyed;
		}
	}

	/// <summary>
	/// Flies the return effect from the hand-off point to the caster's position, kept at hand-off
	/// height. With r_time, after 0.25 s of a 1 s return it is a quarter of the way there;
	/// otherwise it moves at r_speed. It hides within about 0.32 flat units, judged by its position
	/// before this frame's move.
	/// </summary>
	protected void UpdateReturnObjPosition()
	{
		if (!(null != returnObj_) || !(null != hitter_) || !returnObj_.activeInHierarchy || data.returnUpdateType != ProjectileReturnType.MoveToHitter)
		{
			return;
		}
		Vector3 handOffPosition = return_position;
		Vector3 position = hitter_.transform.position;
		Vector3 returnObjPosition = returnObj_.transform.position;
		position.y = handOffPosition.y;
		if (data.r_time > 0f)
		{
			return_remainTime -= Time.deltaTime;
			realPosition = Vector3.Lerp(position, handOffPosition, return_remainTime / data.r_time);
		}
		else
		{
			realPosition = Vector3.MoveTowards(realPosition, position, data.r_speed * Time.deltaTime);
		}
		returnObj_.transform.position = realPosition;
		returnObj_.transform.rotation = Quaternion.LookRotation(realPosition - returnObjPosition);
		if ((returnObjPosition - position).sqrMagnitude < 0.1f)
		{
			returnObj_.SetActive(value: false);
		}
	}

	/// <summary>
	/// Chasing triggers first remove their BuffTrigger from the chase manager, so the trigger does
	/// not outlive the projectile.
	/// </summary>
	protected void UpdateDestroyed()
	{
		if (data_.trigger && (data_.casterChase || data_.targetChase))
		{
			BuffTrigger buffTrigger = GetComponent<BuffTrigger>();
			if ((bool)buffTrigger && TManager<ChaseBuffTriggerManager>.IsCreate())
			{
				TManager<ChaseBuffTriggerManager>.Instance.RemoveTrigger(buffTrigger.chaseAI);
			}
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Flat-distance search over the caster's target list, redirecting each entry through
	/// CheckInsteadOfMe. For each unit, the nearest of itself and its attached units wins, and a
	/// unit with ignore_targeting only contributes attachments. The first unit in list order that
	/// is in range returns true; single-target hits also make it target_.
	/// </summary>
	public bool IsInRange(float range)
	{
		if (null == hitter_)
		{
			return false;
		}
		AI hitterAI = hitter_.GetComponent<Unit>().AI;
		if (null == hitterAI)
		{
			return false;
		}
		List<AI> targetAIList = LevelManager.instance.GetTargetAIList(hitterAI, hitData_.targetHitType);
		if (targetAIList == null)
		{
			return false;
		}
		for (int i = 0; i < targetAIList.Count; i++)
		{
			AI targetAI = targetAIList[i];
			targetAI = targetAI.CheckInsteadOfMe();
			if (!targetAI.IsDead())
			{
				Vector3 position = GetPosition();
				Vector3 targetPosition = targetAI.GetPosition();
				AI nearestAI = targetAI;
				float nearestSqrDistance = float.PositiveInfinity;
				position.y = (targetPosition.y = 0f);
				float sqrDistance = (position - targetPosition).sqrMagnitude;
				if (!targetAI.ignore_targeting)
				{
					nearestSqrDistance = sqrDistance;
				}
				if (targetAI.attachInfoList != null)
				{
					for (int j = 0; j < targetAI.attachInfoList.Length; j++)
					{
						AI attachedAI = targetAI.attachInfoList[j].ai;
						if (null != attachedAI && !attachedAI.ignore_targeting)
						{
							targetPosition = targetAI.attachInfoList[j].ai.GetPosition();
							sqrDistance = (position - targetPosition).sqrMagnitude;
							if (sqrDistance <= nearestSqrDistance)
							{
								nearestSqrDistance = sqrDistance;
								nearestAI = targetAI.attachInfoList[j].ai;
							}
						}
					}
				}
				if (nearestSqrDistance <= range * range)
				{
					if (hitData_.multiTargetRange <= 0f)
					{
						target_ = nearestAI.gameObject;
					}
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the first unit, or attached unit, in range that this flight has not struck yet, and
	/// records it.
	/// </summary>
	public bool IsInRangeStraight(float range)
	{
		if (null == hitter_)
		{
			return false;
		}
		AI hitterAI = hitter_.GetComponent<Unit>().AI;
		if (null == hitterAI)
		{
			return false;
		}
		List<AI> targetAIList = LevelManager.instance.GetTargetAIList(hitterAI, hitData_.targetHitType);
		if (targetAIList == null)
		{
			return false;
		}
		for (int i = 0; i < targetAIList.Count; i++)
		{
			AI targetAI = targetAIList[i];
			targetAI = targetAI.CheckInsteadOfMe();
			if (StrightHitVerification(range, targetAI))
			{
				if (checkList.Contains(targetAI))
				{
					continue;
				}
				checkList.Add(targetAI);
				return true;
			}
			if (targetAI.attachInfoList == null)
			{
				continue;
			}
			int attachCount = targetAI.attachInfoList.Length;
			for (int j = 0; j < attachCount; j++)
			{
				AI ai = targetAI.attachInfoList[j].ai;
				if (StrightHitVerification(range, ai))
				{
					if (checkList.Contains(ai))
					{
						continue;
					}
					checkList.Add(ai);
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Flat distance against the squared range; the unit must be alive and targetable, and
	/// single-target hits make it target_.
	/// </summary>
	private bool StrightHitVerification(float range, AI ai)
	{
		if (!ai.IsDead() && !ai.ignore_targeting)
		{
			Vector3 position = GetPosition();
			Vector3 targetPosition = ai.GetPosition();
			position.y = (targetPosition.y = 0f);
			float sqrMagnitude = (position - targetPosition).sqrMagnitude;
			if (sqrMagnitude <= range * range)
			{
				if (hitData_.multiTargetRange <= 0f)
				{
					target_ = ai.gameObject;
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Only guided projectiles may pick their current target again when retargeting.
	/// </summary>
	private bool IsReTargetIncludeCurrentTarget()
	{
		if (data != null)
		{
			return data.moveType == MoveType.Guided;
		}
		return false;
	}

	/// <summary>
	/// Picks a random unit, or the nearest one, within range using full 3D distance, checking
	/// attached units too. A guided projectile that picks its current target again gets a retarget
	/// delay. If nothing is found, a live current target is kept.
	/// </summary>
	private GameObject GetReTarget(float range)
	{
		if (null == hitter_)
		{
			return null;
		}
		AI hitterAI = hitter_.GetComponent<Unit>().AI;
		if (null == hitterAI)
		{
			return null;
		}
		List<AI> targetAIList = LevelManager.instance.GetTargetAIList(hitterAI, hitData_.targetHitType);
		GameObject result = null;
		float nearestSqrDistance = float.PositiveInfinity;
		if (targetAIList == null)
		{
			return null;
		}
		float sqrRange = range * range;
		if (data_.randomReTarget)
		{
			List<AI> list = new List<AI>();
			for (int i = 0; i < targetAIList.Count; i++)
			{
				AI targetAI = targetAIList[i];
				if (!(null == targetAI))
				{
					targetAI = targetAI.CheckInsteadOfMe();
					if (!targetAI.IsDead())
					{
						if (ReTargetHitVerification(targetAI, sqrRange))
						{
							list.Add(targetAI);
						}
						if (targetAI.attachInfoList != null)
						{
							for (int j = 0; j < targetAI.attachInfoList.Length; j++)
							{
								AI ai = targetAI.attachInfoList[j].ai;
								if (ReTargetHitVerification(ai, sqrRange))
								{
									list.Add(ai);
								}
							}
						}
					}
				}
			}
			if (list.Count <= 0)
			{
				return null;
			}
			result = list[UnityEngine.Random.Range(0, list.Count)].cachedRootGameObject;
		}
		else
		{
			for (int k = 0; k < targetAIList.Count; k++)
			{
				AI targetAI = targetAIList[k];
				if (!(null == targetAI))
				{
					targetAI = targetAI.CheckInsteadOfMe();
					if (!targetAI.IsDead())
					{
						float dist = 0f;
						if (ReTargetHitVerification(targetAI, sqrRange, ref dist) && nearestSqrDistance > dist)
						{
							result = targetAI.cachedRootGameObject;
							nearestSqrDistance = dist;
						}
						if (targetAI.attachInfoList != null)
						{
							for (int l = 0; l < targetAI.attachInfoList.Length; l++)
							{
								AI attachedAI = targetAI.attachInfoList[l].ai;
								if (ReTargetHitVerification(attachedAI, sqrRange, ref dist) && nearestSqrDistance > dist)
								{
									result = attachedAI.cachedRootGameObject;
									nearestSqrDistance = dist;
								}
							}
						}
					}
				}
			}
		}
		if (data.moveType == MoveType.Guided && result == target_)
		{
			SetGuidedRetargetDelayTime();
		}
		if (result == null && null != target_ && target_.activeSelf)
		{
			AI currentTargetAI = null;
			Unit targetUnit = target_.GetComponent<Unit>();
			if (null != targetUnit)
			{
				currentTargetAI = targetUnit.AI;
			}
			if (null != currentTargetAI && !currentTargetAI.IsDead())
			{
				result = target_;
			}
		}
		return result;
	}

	/// <summary>
	/// The range passed in is already squared. The current target is excluded unless retargeting
	/// allows it. On success, dist receives the squared distance.
	/// </summary>
	private bool ReTargetHitVerification(AI ai, float sqrtRange, ref float dist)
	{
		dist = float.PositiveInfinity;
		if (!IsReTargetIncludeCurrentTarget() && ai.cachedRootGameObject == target_)
		{
			return false;
		}
		if (!ai.IsDead() && !ai.IsNoCounter() && !ai.ignore_targeting)
		{
			float sqrMagnitude = (GetPosition() - ai.GetPosition()).sqrMagnitude;
			if (sqrMagnitude <= sqrtRange)
			{
				dist = sqrMagnitude;
				return true;
			}
		}
		return false;
	}

	private bool ReTargetHitVerification(AI ai, float sqrtRange)
	{
		float dist = float.PositiveInfinity;
		return ReTargetHitVerification(ai, sqrtRange, ref dist);
	}

	private Vector3 GetPosition()
	{
		return transform_.position;
	}

	/// <summary>
	/// Overrides the remaining lifetime; zero or below stops the countdown.
	/// </summary>
	public void SetDestroyTime(float destroyTime)
	{
		_destroyTime = destroyTime;
	}

	private bool IsShowCurrentSkillEffectPlayWithCheat()
	{
		return true;
	}
}
