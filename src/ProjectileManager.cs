/*
 * Spawns projectile objects for a unit from the configured list, looking up the entry by animation
 * name. Each Create variant stops when the hitter, the entry, its prefab or a needed target is
 * missing. Otherwise it places a new empty GameObject at an anchor plus a rotated offset with
 * random jitter, parents it, adds a Projectile component and calls Init, then adds a BuffTrigger
 * for trigger entries. Entries with a delay go through DelayedCreate. RunDelayedCreate runs it,
 * uses the Transform it yields to adjust placement before Init, and can run a callback after Init.
 * Cache preloads the prefabs of every entry.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Entries are shared: changes that Create makes to an entry, such as time or posPath, persist for
/// later spawns of it.
/// </summary>
[AddComponentMenu("Script/Skill/ProjectileManager")]
public class ProjectileManager : MonoBehaviour {
	/// <summary>
	/// Entries searched by FindData; ProjectileDataList returns this same list.
	/// </summary>
	public List<ProjectileData> projectileDataList;
	public List<ProjectileData> ProjectileDataList{
		get{ return projectileDataList;}
	}
	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Runs after Init, so projectile.data and normalHitData are already set. Only trigger entries
	/// get a BuffTrigger. casterChase binds it to the hitter's AI and registers it with
	/// ChaseBuffTriggerManager. targetChase does the same with the hitter's current target, and
	/// when there is none the component is added without Init. Otherwise it is bound to the
	/// projectile's own transform.
	/// </summary>
	void projectileSetting(GameObject projectileObj, Projectile projectile)
	{
		if(null == projectileObj ) {
			Debug.LogError("projectile Object is null");
			return;
		}
		ProjectileData projData = projectile.data;
		if(projData == null) {
			Debug.LogError("projData is null");
			return;
		}
		HitData hitData = projectile.normalHitData;

		if(hitData == null) {
			Debug.LogError("hitData is null");
			return;
		}

		if(projData.trigger)
		{
			BuffTrigger trigger = projectileObj.AddComponent<BuffTrigger>();
			if(null != trigger)
			{
				if( projData.casterChase )
				{
					trigger.Init(hitData, projData, hitData.ai.cachedRootTransform, hitData.ai, projectile);
					Monster.ChaseBuffTriggerManager.Instance.AddTrigger(hitData.ai, trigger);
				}
				else if( projData.targetChase )
				{
					if( null != hitData.ai._targetAI )
					{
						trigger.Init(hitData, projData, hitData.ai._targetAI.cachedRootTransform, hitData.ai._targetAI, projectile );
						Monster.ChaseBuffTriggerManager.Instance.AddTrigger(hitData.ai._targetAI, trigger);
					}
				}
				else
				{
					trigger.Init(hitData, projData, projectileObj.transform, null, null);
				}
			}
		}
	}

	/// <summary>
	/// DelayHit entries get the Projectile_DelayHit subclass; every other type gets the base
	/// Projectile.
	/// </summary>
	private Projectile AddComponentProjectile( GameObject obj, ProjectileType type )
	{
		switch( type )
		{
		case ProjectileType.DelayHit:
			return obj.AddComponent<Projectile_DelayHit>();
		default:
			return obj.AddComponent<Projectile>();
		}
	}

	/// <summary>
	/// Anchored at the hitter. A staticDestroyTime above zero overrides the destroy time, and
	/// SetCasterSide also moves the object to the caster's layer after Init; in the delayed branch
	/// this is done through the afterInit callback.
	/// </summary>
	public void Create(string aniName, HitData normalHitData, HitData criticalHitData, float criticalRate, float beyondCriticalRate, GameObject hitter, GameObject target, float staticDestroyTime=0)
	{
		if (null == hitter) {
			return;
		}
		
		var d = FindData (aniName);
		// Reading d.prefab here also starts its lazy load; its name is later used as the spawned
		// object's name.
		if (null == d || null == d.prefab || ( d.needTarget && null == target ) ) {
			return ;
		}

		// This writes to the shared entry, so the shortened time also stays for later spawns.
		if( SharedData.GetGameMode( -1 ) == GameMode.Preview && d.time > CommonConst.CostumePreviewSkillCoolTime )
		{
			d.time = CommonConst.CostumePreviewSkillCoolTime - 0.5f;
		}

		// The hit data takes this entry only when it has none, so a projData set earlier is kept.
		if (normalHitData != null && normalHitData.projData == null) {
			normalHitData.projData = d;
		}
		if ( criticalHitData != null && criticalHitData.projData == null) {
			criticalHitData.projData = d;
		}
		
		if( d.delay <= 0 )
		{
			GameObject obj = new GameObject(d.prefab.name);
			Transform tm = obj.transform;
			
			// Jitter from -rPos to +rPos on each axis, drawn again for each spawn.
			Vector3 randomPos = new Vector3(UnityEngine.Random.Range(-1 *d.rPos.x, d.rPos.x), UnityEngine.Random.Range(-1 * d.rPos.y, d.rPos.y), UnityEngine.Random.Range(-1 * d.rPos.z, d.rPos.z));			

            // Needs a Unit component on the hitter. fixedPos is also passed to Init, whatever the
            // branch.
            AI hitterAI = hitter.GetComponent<Unit>().AI;
            Vector3 fixedPos = hitterAI._skillManager.fixedTargetPos;
			if( d.targetPosition )
			{
				if(d.savedPosition)
				{
					// Example: with pos (0,0,2), zero jitter and a hitter facing +x, the object
					// lands 2 units along +x from the saved position.
					tm.localPosition = fixedPos + hitter.transform.rotation * (d.pos + randomPos);
				}
				else 
				{
					tm.localPosition = target.transform.position + hitter.transform.rotation * (d.pos + randomPos);
				}
			}
			else
			{
				tm.localPosition = hitter.transform.position + hitter.transform.rotation * (d.pos + randomPos);
			}
			// Position and rotation are set while the object has no parent, so they are world
			// values, and assigning the parent afterwards keeps that world pose.
			tm.localRotation = hitter.transform.rotation;	
			tm.parent = GetParentProjectile(d, hitter);
			Projectile projectileScript = AddComponentProjectile(obj, d.type);
			if(null != projectileScript)
			{				
				projectileScript.Init(d, normalHitData, criticalHitData, criticalRate, beyondCriticalRate, hitter, target, fixedPos);
				projectileSetting(obj, projectileScript);
			}

			SetCasterSide(projectileScript, normalHitData, staticDestroyTime);
		}
		else
		{
			StartCoroutine(RunDelayedCreate(DelayedCreate(d, normalHitData, criticalHitData, criticalRate, beyondCriticalRate, hitter, target), null, delegate(Projectile p) {
				SetCasterSide(p, normalHitData, staticDestroyTime);
			}));
		}
	}
	
	/// <summary>
	/// Anchored at an explicit pos instead of the hitter, optionally facing the target as seen from
	/// pos. This variant skips the Preview time clamp and SetCasterSide.
	/// </summary>
	public void Create(string aniName, HitData normalHitData, HitData criticalHitData, float criticalRate, float beyondCriticalRate, GameObject hitter, GameObject target, Vector3 pos, bool lookTarget)
	{
		if (null == hitter) {
			return;
		}
		
		var d = FindData (aniName);
		if (null == d || null == d.prefab || ( d.needTarget && null == target ) ) {
			return ;
		}

		if( d.delay <= 0 )
		{
			GameObject obj = new GameObject(d.prefab.name);
			Transform tm = obj.transform;
			
			Vector3 randomPos = new Vector3(UnityEngine.Random.Range(-1 *d.rPos.x, d.rPos.x), UnityEngine.Random.Range(-1 * d.rPos.y, d.rPos.y), UnityEngine.Random.Range(-1 * d.rPos.z, d.rPos.z));			
			
			AI hitterAI = hitter.GetComponent<Unit>().AI;
			Vector3 fixedPos = hitterAI._skillManager.fixedTargetPos;
			if( d.targetPosition )
			{
				if(d.savedPosition)
				{
					tm.localPosition = fixedPos + hitter.transform.rotation * (d.pos + randomPos);
				}
				else 
				{
					tm.localPosition = target.transform.position + hitter.transform.rotation * (d.pos + randomPos);
				}
			}
			else
			{
				tm.localPosition = pos + hitter.transform.rotation * (d.pos + randomPos);
			}

			if(lookTarget)
			{
				// The direction is measured from pos, not from the spawned object's offset
				// position.
				Vector3 dir = target.transform.position - pos;
				tm.localRotation = Quaternion.LookRotation(dir.normalized);
			}
			else
			{
				tm.localRotation = hitter.transform.rotation;	
			}

            tm.parent = GetParentProjectile(d, hitter);
			Projectile projectileScript = AddComponentProjectile(obj, d.type);
			if(null != projectileScript)
			{				
				projectileScript.Init(d, normalHitData, criticalHitData, criticalRate, beyondCriticalRate, hitter, target, fixedPos);
				projectileSetting(obj, projectileScript);
			}
		}
		else
		{
			// DelayedCreate places the object relative to the hitter, and beforeInit shifts it by
			// pos minus the hitter's position at that moment. Example: hitter at (5,0,0) and pos
			// (8,0,0) moves it +3 on x before Init.
			StartCoroutine(RunDelayedCreate(DelayedCreate(d, normalHitData, criticalHitData, criticalRate, beyondCriticalRate, hitter, target), delegate(Transform t) {
				if( !d.targetPosition )
				{
					t.position += pos - hitter.transform.position;
				}
				if(lookTarget)
				{
					t.rotation = Quaternion.LookRotation((target.transform.position - pos).normalized);
				}
			}, null));
		}
	}

	/// <summary>
	/// 지정된 TargetPosition 을 따라가는 일직선 이펙트 
	/// </summary>
	/// <param name="aniName">Ani name.</param>
	/// <param name="normalHitData">Normal hit data.</param>
	/// <param name="criticalHitData">Critical hit data.</param>
	/// <param name="criticalRate">Critical rate.</param>
	/// <param name="beyondCriticalRate">Beyond critical rate.</param>
	/// <param name="hitter">Hitter.</param>
	/// <param name="target">Target.</param>
	/// <param name="pos">Position.</param>
	public void CreateLinePath(string aniName, HitData normalHitData, HitData criticalHitData, float criticalRate, float beyondCriticalRate, GameObject hitter, GameObject target, List<Vector3> pos)
	{
		// Line variant: the caller's waypoints become the entry's posPath before Init, in both the
		// immediate and the delayed branch.
		if (null == hitter) {
			return;
		}
		
		var d = FindData (aniName);
		if (null == d || null == d.prefab || (d.needTarget && null == target) ) {
			return ;
		}
		
		if( d.delay <= 0 )
		{
			GameObject obj = new GameObject(d.prefab.name);
			Transform tm = obj.transform;

			Vector3 randomPos = new Vector3(UnityEngine.Random.Range(-1 *d.rPos.x, d.rPos.x), UnityEngine.Random.Range(-1 * d.rPos.y, d.rPos.y), UnityEngine.Random.Range(-1 * d.rPos.z, d.rPos.z));			
			
			AI hitterAI = hitter.GetComponent<Unit>().AI;
			Vector3 fixedPos = hitterAI._skillManager.fixedTargetPos;
			if( d.targetPosition )
			{
				if(d.savedPosition)
				{
					tm.localPosition = fixedPos + hitter.transform.rotation * (d.pos + randomPos);
				}
				else 
				{
					tm.localPosition = target.transform.position + hitter.transform.rotation * (d.pos + randomPos);
				}
			}
			else
			{
				// pos[0] is read here, before the null check below, so when targetPosition is off
				// pos must hold at least one point.
				tm.localPosition = pos[0] + hitter.transform.rotation * (d.pos + randomPos);

			}
			tm.localRotation = hitter.transform.rotation;	
            tm.parent = GetParentProjectile(d, hitter);

			// Replacing the shared list means any later spawn of this entry sees this path until
			// the next call.
			d.posPath.Clear();
			if (null != pos) {
				d.posPath.AddRange (pos);
			}

			Projectile projectileScript = AddComponentProjectile(obj, d.type);
			if(null != projectileScript)
			{				
				projectileScript.Init(d, normalHitData, criticalHitData, criticalRate, beyondCriticalRate, hitter, target, fixedPos);
				projectileSetting(obj, projectileScript);
			}
		}
		else
		{
			d.posPath.Clear();
			if (null != pos) {
				d.posPath.AddRange (pos);
			}
			StartCoroutine(RunDelayedCreate(DelayedCreate(d, normalHitData, criticalHitData, criticalRate, beyondCriticalRate, hitter, target), null, null));
		}
	}

	/// <summary>
	/// fixedPos is read before the wait, so later changes to the skill manager's value do not
	/// affect this spawn. After the wait, hitter and target are checked again, since a destroyed
	/// object compares equal to null in Unity.
	/// </summary>
	IEnumerator DelayedCreate(ProjectileData data, HitData normalHitData, HitData criticalHitData, float criticalRate, float beyondCriticalRate, GameObject hitter, GameObject target)
	{
		Vector3 fixedPos = Vector3.zero;
		if (null != hitter) {			
			AI hitterAI = hitter.GetComponent<Unit> ().AI;
			fixedPos = hitterAI._skillManager.fixedTargetPos;
		}

		yield return new WaitForSeconds(data.delay);
		if (null == hitter || ( data.needTarget && null == target )) {
			yield break;
		}
		
		GameObject projectileObj = new GameObject(data.prefab.name);
		Transform tm = projectileObj.transform;
		
		Vector3 randomPos = new Vector3(UnityEngine.Random.Range(-1 * data.rPos.x, data.rPos.x), UnityEngine.Random.Range(-1 * data.rPos.y, data.rPos.y), UnityEngine.Random.Range(-1 * data.rPos.z, data.rPos.z));
		
		if( data.targetPosition )
		{
			if (data.savedPosition) {
				tm.localPosition = fixedPos + hitter.transform.rotation * (data.pos + randomPos);
			} else {
				tm.localPosition = target.transform.position + hitter.transform.rotation * (data.pos + randomPos);
			}
		}
		else
		{
			tm.localPosition = hitter.transform.position + hitter.transform.rotation * (data.pos + randomPos);
		}
		tm.localRotation = hitter.transform.rotation;

		tm.parent = GetParentProjectile(data, hitter);
		// The spawned transform is handed to RunDelayedCreate before Init.
		yield return tm;
		
		// Runs on the MoveNext that follows the Transform yield, so changes made by beforeInit are
		// in place before Init.
		Projectile projectileScript = AddComponentProjectile(projectileObj, data.type);
		if(null != projectileScript)
		{				
			projectileScript.Init(data, normalHitData, criticalHitData, criticalRate, beyondCriticalRate, hitter, target, fixedPos);
			projectileSetting(projectileObj, projectileScript);
		}
	}

	/// <summary>
	/// Applies the destroy time and the caster's side layer to a created projectile, after its Init.
	/// </summary>
	private void SetCasterSide(Projectile projectileScript, HitData normalHitData, float staticDestroyTime)
	{
		// Zero or less keeps the destroy time already set.
		if(staticDestroyTime > 0 )
		{
			projectileScript.SetDestroyTime(staticDestroyTime);
		}

		// The character check comes first, and no layer change is made when the object is already
		// on the wanted layer.
		if( normalHitData != null && normalHitData.ai != null )
		{
			if( normalHitData.ai.IsCharacter() && projectileScript.gameObject.layer != LayerMask.NameToLayer("Character") )
			{
				CommonUtil.ChangeLayer(projectileScript.gameObject, LayerMask.NameToLayer("Character"));
			}
			else if( normalHitData.ai.IsMob() && projectileScript.gameObject.layer != LayerMask.NameToLayer("Monster") )
			{
				CommonUtil.ChangeLayer(projectileScript.gameObject, LayerMask.NameToLayer("Monster"));
			}
		}
	}

	/// <summary>
	/// Steps the inner routine by hand. A yielded Transform is taken here and passed to beforeInit
	/// in the same frame, while any other value, such as the WaitForSeconds, is passed on to Unity.
	/// After the routine ends, afterInit gets the Projectile on that Transform, and no callback
	/// runs if the routine stopped before yielding one.
	/// </summary>
	private IEnumerator RunDelayedCreate(IEnumerator routine, Action<Transform> beforeInit, Action<Projectile> afterInit)
	{
		Transform created = null;
		while (routine.MoveNext()) {
			if (routine.Current is Transform) {
				created = (Transform)routine.Current;
				if (null != beforeInit) {
					beforeInit(created);
				}
			} else {
				yield return routine.Current;
			}
		}
		if (null != created && null != afterInit) {
			afterInit(created.GetComponent<Projectile>());
		}
	}

	/// <summary>
	/// Linear search; returns the first entry with an equal name, or null when none matches.
	/// </summary>
	public ProjectileData FindData ( string aniName )
	{
		for ( int i = 0; i < ProjectileDataList.Count; ++ i ) {
			if(ProjectileDataList[i].aniName != aniName)
				continue;
			return ProjectileDataList[i];
		}
		return null;
	}

	/// <summary>
	/// Preloads the prefabs of every entry so later spawns do not load them on first use.
	/// </summary>
	public void Cache ()
	{
		foreach(ProjectileData e in ProjectileDataList) {
			e.Load();
		}
	}

    /// <summary>
    /// Caster-chasing entries without ignoreRotate are parented to the hitter and move with it; all
    /// others go under EffectRootObject.
    /// </summary>
    private Transform GetParentProjectile(ProjectileData data, GameObject hitter)
    {
        if(data != null && data.casterChase && !data.ignoreRotate)
        {
            return hitter.transform;
        } 
    
        return EffectRootObject.Instance.transform;
    }
}
