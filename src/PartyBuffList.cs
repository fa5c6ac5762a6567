/*
 * Fills the attached UICustomGrid with the party buff entries from CharacterDataManager. While
 * checkBox is checked, only valid buffs are listed; otherwise every buff is. Enabling, OnActivate
 * and the party-changed event only set update_, so the next Update rebuilds the grid once, however
 * many triggers arrived in that frame.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// パーティバフ一覧の一覧.
/// [NOTE]
/// InitStatusを作るの面倒だからLoopDynamicの機能はスルーすることにします.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/manage/PartyBuffList")]
public class PartyBuffList : MonoBehaviour , Monster.IEventListener {
	/// <summary>
	/// プレハブへのリンク.
	/// </summary>
	public GameObject		prefab;
	public UICustomCheckbox checkBox;
	bool update_ = false;

	void OnEnable()
	{
		update_	= true;
	}

	void Start()
	{
		Monster.EventManager.AddEventListener(GlobalEvents.UI_PARTY_CHANGED,this,"onChanged",true);
	}

	void OnDestroy()
	{
		Monster.EventManager.RemoveEventListener(this);
	}

	void Update()
	{
		if( update_ == true )
		{
			UpdateUI();
			update_ = false;
		}
	}

	void UpdateUI()
	{
		// The grid is emptied first, so every rebuild starts from nothing.
		GetComponent<UICustomGrid>().ClearImmediate();
		List<object> list = new List<object>();
		var dataList	= CharacterDataManager.GetPartyBuffDataList();
		foreach( var data in dataList )
		{
			if( checkBox.isChecked == true )
			{
				if( data.IsValidPartyBuff() == true )
				{
					list.Add(data);
				}
			}
			else
			{
				list.Add(data);
			}
		}
		GetComponent<UICustomGrid>().SetDataList(prefab,list);
	}

	void OnActivate(bool isActive)
	{
		update_	= true;
	}

	void onChanged()
	{
		// A party change schedules a rebuild only while the checkbox is checked; unchecked, the
		// grid keeps its entries.
		if( checkBox.isChecked == true )
		{
			update_	= true;
		}
	}

};
