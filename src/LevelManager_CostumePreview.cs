/*
 * Runs a costume preview level in which the listed monsters are locked and the player can try
 * skills, with the scene reset after each use. OnLoadLevelComplete prepares the level, masks every
 * monster, gives each skill the preview cooldown and lowers graphics quality until OnEndGame
 * restores it. OnUseSkill arms a flag that Update checks each frame. Once the skill manager
 * reports a skill in use, CheckSkillUsing writes cooldown entries and schedules InitSkillPreview,
 * which waits one cooldown and then resets the player, monsters, shadows and projectiles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelManager_CostumePreview : LevelManager {
	/// <summary>
	/// Set by OnUseSkill and cleared once CheckSkillUsing sees the skill running, so each use
	/// schedules a single reset.
	/// </summary>
	bool	bCheckSkill_= false;
	int		oriQuality;
    /// <summary>
    /// Same constant the reset coroutine waits for, and SummonShadow derives shadow lifetime from
    /// it.
    /// </summary>
    float	skillCoolTime_ = CommonConst.CostumePreviewSkillCoolTime;
    /// <summary>
    /// Passed whole to CooltimeManager, and entries are appended on each detected skill use.
    /// </summary>
    List<SkillTimeData> timeTable_ = new List<SkillTimeData>();

	public LevelManager_CostumePreview()
    {
	}

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnLoadLevelComplete() {
        GameObject player = LevelLoader.instance.myPlayer;

        SetMyPlayerAI(player.GetComponent<Unit>().AI);
        AttachAudioListener(true);
        DisableLights();
        LevelRoundData.instance.CreateCache();
        LevelRoundData.instance.StartMobRegen();
        PlayBGM();
        SetEnvironment();
        LevelUIManager.instance.FadeIn();
        InitSetting();
        updateEnabled_ = true;
        isOpenDoor	   = false;

		// Saved before forcing quality to 0 so OnEndGame can write it back.
		oriQuality				 = Monster.TManager<GameConfig>.Instance.quality;
		Monster.TManager<GameConfig>.Instance.quality = 0;
    }

    void InitSetting() {
        _monsterAIList = LevelRoundData.instance.GetMobAIList();
        
        for (int idx = 0; idx < _monsterAIList.Count; ++idx)
        {
            _monsterAIList[idx].AddMask((int)(AI.Mask.ActionLock | AI.Mask.HitLock | AI.Mask.MoveLock));
        }

        SkillManager	skillMng = GetMyPlayerAI()._skillManager;
        for( int i=0; i<skillMng.SkillList.Count; ++i )
        {
        	// Every skill, including index 0, gets the preview cooldown here.
        	skillMng.SkillList[i].coolTime = CommonConst.CostumePreviewSkillCoolTime;
        }
    }

	public override void OnUseSkill() {
		bCheckSkill_	= true;		
        // The lock stays on the player until InitSkillPreview removes it after the wait.
        GetMyPlayerAI().AddMask((int)(AI.Mask.SysAttackLock));
	}

	protected override void OnEndGame() {
		Monster.TManager<GameConfig>.Instance.quality = oriQuality;
	}

	protected override void Update() {
        if (!updateEnabled_)
        {
            return;
        }

        if (LevelUIManager.IsFading())
        {
            return;
        }

        if (CheckEscapeMessage())
        {
            return;
        }

        // Only reached when updates are enabled, no fade is running and no escape message was
        // handled this frame.
        CheckSkillUsing();
    }

	void CheckSkillUsing() {
		// Waiting for IsUsingSkill starts the reset timer when the skill actually begins, not when
		// it was requested.
		if( bCheckSkill_ && GetMyPlayerAI()._skillManager.IsUsingSkill() ) {
			bCheckSkill_ = false;

			SkillManager	skillMng		= GetMyPlayerAI()._skillManager;
			// Starts at 1, so the skill at index 0 gets no cooldown entry, and SetMySkillCooltime
			// is called once per added entry with the whole table.
			for( int i=1; i<skillMng.SkillList.Count; ++i ) {
                SkillTimeData temp = new SkillTimeData();
                temp.skillIndex = i;
                temp.remainTime = CommonConst.CostumePreviewSkillCoolTime;
                timeTable_.Add(temp);
                CooltimeManager.instance.SetMySkillCooltime(GetMyPlayerAI().csn, timeTable_);
			}

			// Stopping by name first restarts the wait, so a reset pending from an earlier use
			// does not fire early.
			StopCoroutine("InitSkillPreview");
			StartCoroutine("InitSkillPreview");
		}
	}

	IEnumerator InitSkillPreview() {
		// The wait equals the remainTime written into the cooldown table, so the reset lands as
		// those cooldowns run out.
		yield return new WaitForSeconds(CommonConst.CostumePreviewSkillCoolTime);
        
		LevelUIManager.instance.FadeIn(1f);

        AI myPlayerAI = GetMyPlayerAI();
		if(null != myPlayerAI)  {
			myPlayerAI.RemoveMask((int)(AI.Mask.SysAttackLock));
			myPlayerAI.InitCharacter();
			myPlayerAI._buffManager.ClearAllBuff(true);		// 모든 버프 제거

			// Falls back to "wait" when LoadClip reports no idle clip.
			bool	bflag	= myPlayerAI._aniCtrl.LoadClip("idle");
			if(bflag) {
				myPlayerAI._aniCtrl.Play("idle", false, false);
			}
			else {
				myPlayerAI._aniCtrl.Play("wait", false, false);
			}
			
			myPlayerAI._aniCtrl.StopAllEffects();		//이펙트 중지
			
			Monster.TManager<Monster.ChaseBuffTriggerManager>.Instance.DisableTrigger(myPlayerAI);
			
			// Only rotation is restored from the start point, and the player's position is left as
			// is.
			GameObject myRegenPoint		= LevelManager.instance.GetStartPoint(false);
			if(null != myRegenPoint) {
				myPlayerAI.cachedRootTransform.rotation	= myRegenPoint.transform.rotation;
			}
		}

		for(int i=0; i<_monsterAIList.Count; ++i) {
			// Monster i is paired with regen point i by index, so both lists must line up.
			Transform		mobRegenPointTM	= LevelRoundData.instance.GetRegenPoint(i).transform;
			AI				monsterAI		= _monsterAIList[i];
			
			if(null != monsterAI) {
				monsterAI.StopNavMeshAgent();

				monsterAI._buffManager.ClearAllBuff(true);		// 모든 버프 제거
				
				monsterAI._aniCtrl.Play("idle", false, false);
				
				monsterAI.cachedRootTransform.position	 = mobRegenPointTM.position;
				monsterAI.cachedRootTransform.rotation	 = mobRegenPointTM.rotation;
			}
		}

        // A null shadow list is skipped.
        List<GameObject> shadowList = LevelManager.instance.GetOwnShadow(GetMyPlayerAI().csn);

		if (shadowList != null)
		{
	        for (int idx = 0; idx < shadowList.Count; ++idx)
	        {
	            shadowList[idx].SetActive(false);
	        }
		}

		ClearProjectile();
	}

	void ClearProjectile() {
		// Passing true includes inactive projectiles, so those are destroyed too.
		Projectile[]	objList		 = GlobalReferencingMonoBehaviour_Destroyable<EffectRootObject>.Instance.GetComponentsInChildren<Projectile>(true);
		for(int i=0; objList.Length > i; i++) {
			Destroy(objList[i].gameObject);
		}
	}

    public override void SummonShadow(float summonTime, float summonPosAngle, AI sourceAI, int passiveIndex)
    {
        // Ignores the requested summonTime: with a cooldown of 5 s a shadow lasts 4 s, ending
        // before InitSkillPreview hides shadows.
        base.SummonShadow(skillCoolTime_ - 1.0f ,summonPosAngle, sourceAI, passiveIndex);
    }

	public override void SetBossAnimation(int character, int regenPoint, float scale)
	{
	}

    protected override bool EscapeMessage()
    {
        LevelManager.instance.ExitGame();
        return true;
	}
}
