/*
 * Gives players and enemies their ordeal-mode buffs and passive skills, as a scene singleton.
 * Awake sets the instance and loads a buff prefab and a passive prefab from asset bundles; either
 * may stay null if loading fails, and the methods that use it then do nothing. Every public method
 * does nothing, or returns an empty list, outside GameMode.Ordeal. Each one walks the indices 0 to
 * SharedData.ordealData.Count − 1 and reads OrdealTableManager rows by index. It keeps rows whose
 * type and category match, then copies the prefab's template for that row's index onto the AI.
 */
using UnityEngine;
using System.Collections.Generic;

// 討伐バフ管理クラス
[AddComponentMenu("Script/Level/OrdealBuffManager")]
public class OrdealBuffManager : MonoBehaviour
{
	public static OrdealBuffManager instance = null;

	/// <summary>
	/// 共通BUFF情報管理
	/// </summary>
	private CommonBuff _commonbuff;

	/// <summary>
	/// 共通パッシブスキル情報管理
	/// </summary>
	private CommonPassive _commonPassive;

	private void Awake()
	{
		// Set before loading, so the instance is there even if the prefabs fail to load. OnDestroy
		// clears it.
		instance = this;

		GameObject obj = AssetBundleLoader.Load<GameObject>("common/ordeal_buff.prefab");
		if(null!=obj)
		{
			_commonbuff = obj.GetComponent<CommonBuff>();
		}

		obj = AssetBundleLoader.Load<GameObject>("common/ordeal_passive.prefab");
		if(null!=obj)
		{
			_commonPassive = obj.GetComponent<CommonPassive>();
		}
	}
	
	private void OnDestroy()
	{
		instance = null;
	}

	/// <summary>
	/// 最初だけ付与するBUFFをPLAYERに付与
	/// </summary>
	public void AddFirstBuffPlayer(AI ai)
	{
		if (SharedData.GetGameMode () != GameMode.Ordeal) return;

		// The rate read from the caller's debuff is also used on deck slots 0 and 1, whether or
		// not those AIs have the debuff.
		if (ai._buffManager.IsExist (BuffType.Debuff_MaxHp)) {
			float rate = ai._buffManager.GetBuffParam (BuffType.Debuff_MaxHp, 1);
			SetOrdalMaxHpDown (ai, rate);

			for (int i = 0; i < 2; i++) {
				AI setAi = LevelManager.instance.GetDeckPlayerAI (i);

				if( setAi == null ) continue;

				SetOrdalMaxHpDown (setAi, rate);
			}
		}
	}

	private void SetOrdalMaxHpDown( AI ai, float rate )
	{
		// A positive rate is a fraction of max HP, and zero or negative is a flat amount. With max
		// HP 1000, a rate of 0.2 removes 200 (leaving 800), and −150 removes 150 (leaving 850).
		int debuffValue = ( 0.0f < rate ) ? Mathf.RoundToInt( ai.status.maxhp * rate ) : Mathf.RoundToInt( rate * -1.0f );
		ai.status.maxhp -= debuffValue;
		// Clamped to 1 so the AI never starts with zero or negative max HP. HP is then refilled to
		// the new max.
		if( 0 >= ai.status.maxhp ) ai.status.maxhp = 1;
		ai.status.hp = ai.status.maxhp;
		ai.UpdateHP( ai.status.hp );
	}

	/// <summary>
	/// 常時かかるBUFFをPLAYERに付与
	/// </summary>
	public void AddBuffPlayer(AI ai)
	{
		if (SharedData.GetGameMode () != GameMode.Ordeal) return;
		if (null != _commonbuff)
		{
			for(int i=0;i<SharedData.ordealData.Count;++i)
			{
				OrdealData data = OrdealTableManager.Instance.GetData(i);
				if(data != null && data.type == OrdealData.TYPE.PLAYER
				   && data.category == OrdealData.CATEGORY.BUFF)
				{
					BuffData2 buffTemplate = _commonbuff.GetBuff(data.index);
					if(buffTemplate!=null)
					{
						// Each AI gets its own copy of the template, with itself as caster.
						BuffData newBuff = new BuffData(buffTemplate);
						newBuff.SetCaster( ai );
						ai._buffManager.AddBuff(newBuff);
					}
				}
			}
		}
	}

	/// <summary>
	/// 常時かかるBUFFをENEMYに付与
	/// </summary>
	public void AddBuffEnemy(AI ai)
	{
		if (SharedData.GetGameMode () != GameMode.Ordeal) return;
		if (null != _commonbuff)
		{
			for(int i=0;i<SharedData.ordealData.Count;++i)
			{
				OrdealData data = OrdealTableManager.Instance.GetData(i);
				if(data != null && data.type == OrdealData.TYPE.ENEMY
				   && data.category == OrdealData.CATEGORY.BUFF)
				{
					BuffData2 buffTemplate = _commonbuff.GetBuff(data.index);
					if(buffTemplate!=null)
					{
						BuffData newBuff = new BuffData(buffTemplate);
						newBuff.SetCaster( ai );
						ai._buffManager.AddBuff(newBuff);
					}
				}
			}
		}
	}

	/// <summary>
	/// 最初だけ付与するBUFF
	/// </summary>
	public void AddFirstBuffEnemy(AI ai)
	{
		if (SharedData.GetGameMode () != GameMode.Ordeal) return;
		if (null == ai || null == ai._buffManager) return;
		if (ai._buffManager.IsExist (BuffType.Buff_MaxHp)) {
			float rate = ai._buffManager.GetBuffParam (BuffType.Buff_MaxHp, 1);
			// Built from maxhpordeal rather than current max HP, so repeated calls don't stack.
			// With 5000, a rate of 0.1 gives 5500; a rate of −300 is added as is, giving 4700.
			int buffValue = (0.0f < rate) ? Mathf.RoundToInt (ai.status.maxhpordeal * rate) : Mathf.RoundToInt (rate);
			long maxhp = ai.status.maxhpordeal + buffValue;
			ai.status.maxhp = maxhp;

			if (0 >= ai.status.maxhp)
				ai.status.maxhp = 1;
			
			// Only UpdateHP receives the new value here. status.hp is not assigned.
			ai.UpdateHP (ai.status.maxhp);
		}
	}


	/// <summary>
	/// パッシブスキルの付与情報リストを渡す.
	/// </summary>
	/// <returns>パッシブスキルの付与情報リスト.</returns>
	/// <param name="type">Type.</param>
	public List<PassiveSkillData> GetPassiveSkill(OrdealData.TYPE type)
	{
		List<PassiveSkillData> passives = new List<PassiveSkillData> ();
		if (SharedData.GetGameMode () != GameMode.Ordeal) return passives;
		if (null == _commonPassive) return passives;

		for(int i=0;i<SharedData.ordealData.Count;++i)
		{
			OrdealData data = OrdealTableManager.Instance.GetData(i);
			if(data != null && data.type == type
			   && data.category == OrdealData.CATEGORY.PASSIVE)
			{
				// The passive for each matching row is added as returned, so the list grows by one
				// per row that passes the filter.
				passives.Add( _commonPassive.GetPassiveSkillData(data.index) );
			}
		}

		return passives;
	}
}
