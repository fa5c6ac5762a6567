/*
 * Builds the grid of characters that can be reselected: it filters the player's character list,
 * sorts it by level in the chosen direction and fills the grid with slot data that carry the click
 * listener. The list is rebuilt on each enable and cleared on disable.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

[AddComponentMenu("Script/UI/newLobby/CharReselect/ReselectCharList")]
public class ReselectCharList : MonoBehaviour {
	public GameObject _prefabMyCharSlot;
	public UICustomGrid grid_;
	public UIScrollView dragPanel_ = null;
	/// <summary>
	/// Copied into each slot's data on rebuild, so a change takes effect only at the next
	/// UpdateList.
	/// </summary>
	public CharacterSlotBase.OnClickListener slotClickListener = null;

	/// <summary>
	/// Picks which comparator UpdateList uses; the two button handlers set it and rebuild.
	/// </summary>
	private bool bSortGreater = true;

	#region Enable/Disable
	void OnDisable()
	{
		grid_.Clear();
	}
	
	void OnEnable()
	{
		UpdateList();
	}
	#endregion

	#region UpdateList
	private void UpdateList()
	{
		// Keeps a character only if its grade is at least ReselectCharacterGrade and it is not in
		// use, in a support deck, in a team PvP deck, beyond, training or locked.
		List<CharacterData> list = FriendManager.instance.myData.character_list.FindAll(
			arg => {
				if ( arg.grade < CommonConst.ReselectCharacterGrade )
					return false;
				if ( CommonUtil.IsUsingCharacter( arg ) ||  // 장착 진영 체크
					CommonUtil.IsUsingDeckCharacter( arg ) ||  // 서포트 진영의 장착 체크
					SharedData.IsInTeamPvP( arg.csn ) ) // 팀전 덱인지 체크
					return false;
				if ( arg.isBeyondCharacter )
					return false;
				if(arg.isTrainingCharacter)
					return false;
				if(CommonUtil.CheckLockStateAll(arg))
					return false;
				return true;
			}
		);

		if ( bSortGreater )
		{
			// Overload resolution picks the static Comparison overload here, not the bool button
			// handler with the same name.
			list.Sort( SortByLevelGreater );
		}
		else
		{
			list.Sort( SortByLevelLow );
		}

		grid_.Clear();
		List<object> newList = new List<object>(list.Count);
		for (int i=0; i<list.Count; ++i)
			newList.Add(new CharacterSlotData(list[i], false, true, slotClickListener));
		grid_.SetDataList(_prefabMyCharSlot, newList);
		grid_.repositionNow = true;

		dragPanel_.ResetPosition();
	}
	#endregion

	#region 버튼처리
	/// <summary>
	/// Calls with isActive false are ignored, so only activating the toggle rebuilds.
	/// </summary>
	private void SortByLevelLow(bool isActive) { 
		if (isActive == false) return;
		
		bSortGreater = false;		
		this.UpdateList();
	}
	
	private void SortByLevelGreater(bool isActive) { 
		if (isActive == false) return;
		
		bSortGreater = true;		
		this.UpdateList();
	}
	#endregion

	#region SortFunc
	/// <summary>
	/// After CommonUtil's used-character order, sorts lower level first: levels 5 and 3 return 1,
	/// so 3 comes first. Ties fall to enchant level, then to name.
	/// </summary>
	public static int SortByLevelGreater(CharacterData d1, CharacterData d2)
	{
		// 서포트 유닛 판단
		int ret = CommonUtil.SortFuncUsedCharacter(d1, d2);
		if (ret != 0)
			return ret;
		
		// 레벨 
		if (d1.level > d2.level)
			return 1;
		else if (d1.level < d2.level)
			return -1;
		
		// 돌파
		if (d1.enchant_lv > d2.enchant_lv)
			return 1;
		else if (d1.enchant_lv < d2.enchant_lv)
			return -1;
		
		// 이름
		return string.Compare(CharacterDataManager.GetCharacterName(d1.character, 0), CharacterDataManager.GetCharacterName(d2.character, 0));
	}

	/// <summary>
	/// Reverses the level and enchant order of the method above, so level 5 comes before 3; the
	/// name tie-break stays ascending.
	/// </summary>
	public static int SortByLevelLow(CharacterData d1, CharacterData d2)
	{
		// 서포트 유닛 판단
		int ret = CommonUtil.SortFuncUsedCharacter(d1, d2);
		if (ret != 0)
			return ret;
		
		// 레벨 
		if (d1.level < d2.level)
			return 1;
		else if (d1.level > d2.level)
			return -1;
		
		// 돌파
		if (d1.enchant_lv < d2.enchant_lv)
			return 1;
		else if (d1.enchant_lv > d2.enchant_lv)
			return -1;
		
		// 이름
		return string.Compare(CharacterDataManager.GetCharacterName(d1.character, 0), CharacterDataManager.GetCharacterName(d2.character, 0));
	}
	#endregion
}
