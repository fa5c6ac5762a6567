/*
 * Serves three inspector tables by index: shared buffs, cutscenes and passive skills. It also
 * defines the Behavior base that decides when a passive fires. Set binds the skill data, passive
 * slot and owner, then calls OnSet. CheckActiveSkill runs CheckPassiveUsable, a chain where the
 * first failing check stops evaluation. Only when every check passes does it ask the owner's skill
 * manager to use the passive. Subclasses override individual checks or the OnSet and SendEvent
 * hooks.
 */
using UnityEngine;
using PassiveBehavior;

[AddComponentMenu("Script/Skill/CommonBuff")]
public class CommonBuff : MonoBehaviour
{
	public BuffData2[] buffList; 

	public BuffData2 GetBuff(int i)
	{
		// An index past the end logs and returns null. A valid index returns the array's own
		// instance, not a copy.
		if(i < buffList.Length)
		{
			return buffList[i];
		}
		Debug.PULog(string.Format("CommonBuff 없습니다. = Index:{0}",i));
		return null;
	}
}
[AddComponentMenu("Script/Skill/CommonCutscene")]
public class CommonCutscene : MonoBehaviour {
    public CutSceneData[] cutSceneList;

    public CutSceneData GetCutSceneData(int index)
    {
        if (index < cutSceneList.Length)
        {
            // Returns a clone, so callers get a CutSceneData object separate from the table entry.
            return cutSceneList[index].Clone() as CutSceneData;
        }

        Debug.LogError("invalid index in CommonCutscene::GetCutSceneData");
        return null;
    }
}
[AddComponentMenu("Script/Skill/CommonPassive")]
public class CommonPassive : MonoBehaviour
{
	public PassiveSkillData[] passiveSkillList; 

	public PassiveSkillData GetPassiveSkillData(int index)
	{
		if( index < passiveSkillList.Length )
		{
			// Copies through CopyTo into a new object, so callers can change the result without
			// altering the table entry.
			PassiveSkillData _dst = new PassiveSkillData();
			if( null != _dst )
				passiveSkillList[index].CopyTo( ref _dst );
			return _dst;
		}

		Debug.LogError( "invalid index in CommonPassive::GetPassiveSkillData" );
		return null;
	}
}

namespace PassiveBehavior
{
	public abstract class Behavior
	{
		protected AI 			ai_;
		protected PassiveSkillData 	data_;
		protected int 			passiveIndex_;

		public AI ai
		{
			get
			{
				return ai_; 
			}
			set
			{
				ai_ = value;
			}
		}

		/// <summary>
		/// Must run before any check, because every check reads ai_, data_ or passiveIndex_. OnSet
		/// runs once these are in place.
		/// </summary>
		public void Set(PassiveSkillData _data, int _passiveIndex, AI _ai)
		{
			data_ = _data;
			passiveIndex_ = _passiveIndex;
			ai = _ai;

			OnSet();
		}

		public virtual void OnSet()
		{
		}

		public virtual void CheckActiveSkill(AI targetAI , HitData hittedData , params object[] _params)
		{
			// 패시비를 사용할 조건이 맞으면 발동한다.(골드 저장, 버프 못받게 하는 버프 등)
			if( CheckPassiveUsable() )
				ActiveSkill( targetAI , hittedData ) ;
		}
		/// <summary>
		/// Does not run the usability checks itself. It returns the skill manager's result, or
		/// false when no owner is set.
		/// </summary>
		public virtual bool ActiveSkill(AI targetAI = null , HitData hittedData = null)
		{
			bool b = false ;
			if(null != this.ai)
			{
				b = ai_._skillManager.UsePassiveSkill( data_ ,passiveIndex_, targetAI , hittedData );
			}
			return b;
		}

		public virtual void SendEvent(params object[] _params) 
		{
		}

		/// <summary>
		/// Cheaper, deterministic checks come first. The use-rate roll draws a random number only
		/// once the earlier checks have passed.
		/// </summary>
		protected virtual bool CheckPassiveUsable()
		{
			if( ai.IsReviveState() )
				return false;

			if( false == CheckPassiveUsable_Basic() )
				return false;

			if( false == CheckPassiveUsable_Cooltime() )
				return false;

			if( false == CheckPassiveUsable_Debuff() )
				return false;
			
			if( false == CheckPassiveUsable_Condition() ) 
				return false;
			
			if( false == CheckPassiveUsable_UseRate() )
				return false;

			if( false == CheckLockLeaderSkill() )
				return false;

			if( false == CheckLockPassive() )
				return false;

			if( false == CheckOrdealBuff() )
				return false;

			// 위에 다 체크해도 발동 할 수 있으면 true
			return true;
		}

		protected virtual bool CheckPassiveUsable_Basic()
		{
			// 1. 죽은 상태이거나
			// 2. Play 시에는 지연된 skillMesseage를 전송하지 않는다.
			// 3. 스킬을 가지고 있지 않은 경우
			// false를 반환
			if(null != ai_)
			{
				// Dead owners, record playback and a slot with no passive skill all block firing.
				// A transform skill is also blocked while the owner is already transformed.
				if( ai_.CheckMask(AIMask.DIE) || SharedData.recordMode == RecordMode.Play || false == ai_._skillManager.IsPassiveSkillExist(passiveIndex_) )
					return false;
				
				if( ai_.CheckMask(AIMask.TRANSFORMED) && data_.IsTransformSkill() )
					return false;

				return true;
			}
			return false;
		}

		protected virtual bool CheckPassiveUsable_Debuff()
		{
			if(null != ai_)
			{
				if( ai_._buffManager.IsExistEquipPassiveLock() && data_.bEquipmentPassive == true)
				{
					return false;
				}
				return true;
			}
			return false;
		}

		protected virtual bool CheckPassiveUsable_Cooltime()
		{
			// 이미 Passive 스킬이 cooltime이면 발동 하지 않는다.
			PassiveSkillData.PassiveTimeData passiveTimeData = ai_._skillManager.GetPassiveTimeData( passiveIndex_ );
			// Any time data for this slot means its cooldown is running. Only null allows firing.
			return null == passiveTimeData ? true : false;
		}

		protected virtual bool CheckPassiveUsable_Condition()
		{
			return true;
		}

		protected virtual bool CheckPassiveUsable_UseRate()
		{
			// 생성확률이 1보다 작을 경우에만 계산한다.
			if(data_.useRate < 1.0f)
			{
				// Random.Range with ints excludes the max, so the roll is 1 to 100. For example,
				// useRate 0.3 gives threshold 30 and passes on 30 of the 100 possible rolls. Rates
				// of 1 or more skip the roll.
				return UnityEngine.Random.Range(1,101) <= System.Convert.ToInt32(data_.useRate * 100);
			}
			return true;
		}

		protected virtual bool CheckLockLeaderSkill()
		{
			if( data_.isLeaderSkill
				&& ai_.IsLockLeaderSkill() )
				return false;
			return true;
		}

		protected bool CheckLockPassive()
		{
			// 등록된 스킬이면 못터트린다. (광란)
			if( SharedData.GetGameMode() == GameMode.Ordeal && ai_ != null && ai_.IsLockPassive( data_ ) )
				return false;

			return true;
		}

		protected bool CheckOrdealBuff()
		{
			// 해당 버프상황이면 못터트린다.
			if( SharedData.GetGameMode() == GameMode.Ordeal && data_ != null && data_.IsOrdealSkill )
			{
				if( ai_ != null &&
				    (
				     ai_._buffManager.IsExist(BuffType.Cleanse)
				     || ai_._buffManager.IsExist(BuffType.Cleanse_Legendary)
				     || ai_._buffManager.IsExist(BuffType.Heal_Cleanse)
				     || ai_._buffManager.IsExist(BuffType.Heal2_Cleanse)
				     || ai_._buffManager.IsExist(BuffType.Cleanse_Ani)
				     || ai_._buffManager.IsExist(BuffType.Transform_Ready)
				     || ai_._buffManager.IsExist(BuffType.Wisdom)
				     || ai_._buffManager.IsExist(BuffType.Amuse)
				     || ai_._buffManager.IsExist(BuffType.Dodge100)
				     || ai_._buffManager.IsExist(BuffType.Dragon_Armor)
				     || ai_._buffManager.IsExist(BuffType.Cleanliness)
				     || ai_._buffManager.IsExist(BuffType.Cleanse_P)
				     || ai_._buffManager.IsExist(BuffType.Cleanse_Pet)
				     || ai_._buffManager.IsExist(BuffType.Cleanse_E)
				     || ai_._buffManager.IsExist(BuffType.Super_Cleanse)
				     || ai_._buffManager.IsExist(BuffType.Bless)
				     || ai_._buffManager.IsExist(BuffType.Mystery)
				     || ai_._buffManager.IsExistInvincible()
				     || ai_._buffManager.IsSuperBarrier(data_, passiveIndex_)
				     || ai_._buffManager.IsExist(BuffType.savetime)
				     || ai_._buffManager.IsExist(BuffType.evasion)
				     || ai_._buffManager.IsExist(BuffType.salvation)
				     )
				    )
					return false;
			}
			return true;
		}
	}
}
