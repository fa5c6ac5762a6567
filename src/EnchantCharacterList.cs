/*
 * Builds the scrollable list of the player's characters that can be picked as material on the
 * enchant screen, for whichever mode EnchantMain.instance currently holds. ResetList runs the
 * owned character list through shared exclusions and one per-mode check, then sorts it.
 * SetCharacterList then swaps in fixed characters during tutorials, and the result goes to the
 * grid. Listeners registered in Start rebuild the list, or trim consumed characters when results
 * arrive. Enabling the object rebuilds the grid and disabling it empties it. The grade sort
 * direction lives in isSortByGrade_ and is toggled by OnGradeSort.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/enchant/EnchantCharacterList")]
public class EnchantCharacterList : MonoBehaviour
{
	public GameObject			prefab;
	public UICustomGrid			grid;
	public Transform			tranSorticon_enchantCharacter		= null;
	public Transform			tranSorticon_mixCharacter			= null;
	
	/// <summary>
	/// Set in Start so that OnEnable can tell its first call, which Unity runs before Start, from
	/// later re-enables.
	/// </summary>
	private bool isStarted_;
	
	private bool isSortByGrade_ = true;		// true:내림차 false:오름차
	
	#region MonoBehaviour functions
	
	void Start()
	{
		this.isStarted_ = true;
		
		// Handlers are registered by method name, so these strings have to keep matching
		// UpdateList, OnTutorialClick and ResetList. All four result events lead to UpdateList.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_ENCHANT_RESULT, this.gameObject, "UpdateList");
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_ENCHANT_BREAKLIMIT_RESULT, this.gameObject, "UpdateList");
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_ENCHANT_BREAKLIMIT_BEYOND_RESULT, this.gameObject, "UpdateList");		
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_ENCHANT_BREAKLIMIT_AROUSAL_RESULT, this.gameObject, "UpdateList");
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_ENCHANT_TUTORIAL_ONCLICK, this.gameObject, "OnTutorialClick");
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_ENCHANT_RESET_LIST, this.gameObject, "ResetList");
		
		// Start builds the first list itself because the OnEnable that ran before it returned
		// early.
		this.ResetList();
	}
	
	
	void OnDestroy()
	{
		// Only reaches the manager if one exists, so teardown does not rely on it still being
		// alive. Every listener owned by this object is removed in one call.
		if(GlobalReferencingMonoBehaviour<EventManager>.IsCreated() == true)
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeAllEventListeners(this.gameObject);
		}
	}
	
	
	void OnEnable()
	{
		if(this.isStarted_ == false) {
			return;
		}
		
		this.ResetList();
	}
	
	
	void OnDisable()
	{
		// Emptying the grid on disable means OnEnable always rebuilds a re-enabled list from
		// current data.
		this.grid.Clear();
	}
	
	
	#endregion
	
	
	public void ResetList()
	{
		// In these three modes the list is left as it is, not even cleared.
		if (EnchantMain.instance.mode == EnchantMain.EnchantMode.DarkEnchant
			|| EnchantMain.instance.mode == EnchantMain.EnchantMode.Equipment
			|| EnchantMain.instance.mode == EnchantMain.EnchantMode.LegendEquipment )
		{
			return;
		}
		
		
		this.grid.Clear();
		var dataList = new List<object>();
		UIScrollView ss = null;
		
		// A character is kept only if it is not registered in ChanceLandDataManager, is not locked
		// according to CommonUtil.CheckLockStateAll, and passes the check for the current mode.
		// Modes without a case yield an empty list.
		var characterList = FriendManager.instance.myData.character_list.FindAll(data => {
				if (ChanceLandDataManager.instance.IsRegistedCharacter(data.csn) == true)
				{
					return false;
				}
				
				if(CommonUtil.CheckLockStateAll(data) == true)
				{
					return false;
				}
				
				switch(EnchantMain.instance.mode)
				{
				case EnchantMain.EnchantMode.Enchant:
				case EnchantMain.EnchantMode.Tutorial:
					return this.CheckSourceCharacterForEnchant(data);
					
				case EnchantMain.EnchantMode.Mix:
					return this.CheckSourceCharacterForMix(data);
					
				case EnchantMain.EnchantMode.UltimateEnchant:
					return this.CheckSourceCharacterForUltimateEnchant(data);
					
				case EnchantMain.EnchantMode.SoulStone:
					return this.CheckSourceCharacterForSoulStone(data);
					
				case EnchantMain.EnchantMode.BreakLimit:
				case EnchantMain.EnchantMode.BreakLimit_Beyond:
				case EnchantMain.EnchantMode.ArousalLimitBreak:
					return this.CheckSourceCharacterForBreakLimit(data);
					
				case EnchantMain.EnchantMode.Fusion:
					return this.CheckSourceCharacterForFusion(data);
				
				case EnchantMain.EnchantMode.BeyondCharacterEnchant:
					return this.CheckSourceCharacterForBeyondEnchant(data);
				
				case EnchantMain.EnchantMode.CharacterEvolve:
					return this.CheckSourceCharacterForCharacterEvolve(data);
					
				default:
					return false;
				}
		});
		
		// Beyond enchant always sorts by grade descending and evolve uses its own order, so the
		// sort toggle affects only the remaining modes.
		if(EnchantMain.instance.mode == EnchantMain.EnchantMode.BeyondCharacterEnchant)
		{
			characterList.Sort(EnchantCharacterList.SortByGradeDown);
		}
		else if(EnchantMain.instance.mode == EnchantMain.EnchantMode.CharacterEvolve)
		{
			characterList.Sort(EnchantCharacterList.SortByNotEvolve);
		}
		else
		{
			if(this.isSortByGrade_ == true)
				characterList.Sort(EnchantCharacterList.SortByGradeDown);
			else
				characterList.Sort(EnchantCharacterList.SortByGradeUP);
		}
		
		// Runs after sorting, but while a tutorial step is playing it ignores the sorted list
		// entirely.
		this.SetCharacterList(ref dataList, characterList);
		
		this.grid.SetDataList(this.prefab, dataList);
		this.grid.repositionNow = true;
		// Expects a UIScrollView on this same object; resetting it moves the view back to the
		// start of the new list.
		ss = this.gameObject.GetComponent<UIScrollView>();	
		ss.ResetPosition();
	}

	/// <summary>
	/// Appends to dataList either the filtered list or, while a tutorial step plays, fixed tutorial
	/// characters looked up by csn counting down from ENCHANT_TUTORIAL_CSN_OFFSET. A csn with no
	/// character behind it is skipped.
	/// </summary>
	private void SetCharacterList(ref List<object> dataList, List<CharacterData> list)
	{
		if(FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.ENCHANT))
		{
			// Adds the characters at the offset and at offset minus one, in that order.
			for(int i=0; i<2; ++i)
			{
				CharacterData cd = FriendManager.instance.GetMyCharacterData(CommonConst.ENCHANT_TUTORIAL_CSN_OFFSET-i);
				if(cd != null)
					dataList.Add(cd);
			}
		}
		else if(FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.COMPOSE))
		{
			CharacterData cd = FriendManager.instance.GetMyCharacterData(CommonConst.ENCHANT_TUTORIAL_CSN_OFFSET-1);
			if(cd != null)
				dataList.Add(cd);
		}
		else if(FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.EVOLVE))
		{
			// The csn keeps counting down across all groups, so counts {2, 1} fetch offset-1,
			// offset-2 and offset-3.
			int csn = CommonConst.ENCHANT_TUTORIAL_CSN_OFFSET-1;
			for(int i=0; i<CommonConst.EvolveTutorialMaterialCount.Length; ++i)
			{
				int count = CommonConst.EvolveTutorialMaterialCount[i];
				for(int j=0; j<count; ++j)
				{
					CharacterData cd = FriendManager.instance.GetMyCharacterData(csn--);
					if(cd != null)
						dataList.Add(cd);
				}
			}
		}
		else if(FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.BREAK_LIMIT_CHAR) || FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.ENCHANT_CHARACTER_BEYOND))
		{
			CharacterData cd = FriendManager.instance.GetMyCharacterData(CommonConst.ENCHANT_TUTORIAL_CSN_OFFSET);
			if(cd != null)
				dataList.Add(cd);
		}
		else
		{
			dataList.AddRange(list.ToArray());
		}
	}

	/// <summary>
	/// Removes from the grid the characters whose csn appears in the event's csnList, then rebuilds
	/// from scratch if few items remain.
	/// </summary>
	private void UpdateList(CustomEventObj evt)
	{
		if(evt.arguments.Contains("csnList") == false) {
			return;
		}
		
		// Works on a copy so that removing matched csns below leaves the event's own list
		// unchanged.
		var arg = new List<long>(evt.arguments["csnList"] as List<long>);
		if(arg != null)
		{
			// Walks from the last index down, so deleting an item cannot shift the indices still
			// to visit. The loop stops early once every csn has been matched, and each listed csn
			// removes at most one item.
			for(int i=this.grid.GetItemCount()-1; i>=0; i--)
			{
				if(arg.Count <= 0)
				{
					break;
				}
			
				var cd = this.grid.GetItemObject(i) as CharacterData;
				if(cd != null && arg.Contains(cd.csn) == true)
				{
					arg.Remove(cd.csn);
					this.grid.DeleteItem(cd);
				}
			}			
		}
		
		
		// With six or fewer items left the whole list is rebuilt, which also reapplies the current
		// filters to characters changed by the result.
		if(this.grid.GetItemCount() <= 6)
		{
			this.ResetList();
		}		
	}
	
	/// <summary>
	/// Enchant material must differ from the selected target and must not be in use, have an id
	/// from 3006 to 3010, be a beyond character or be a training character. With no target selected
	/// nothing qualifies.
	/// </summary>
	private bool CheckSourceCharacterForEnchant(CharacterData data)
	{
		// While the enchant tutorial plays, characters at or below the tutorial csn offset are
		// excluded here.
		if(FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.ENCHANT) && data.csn <= CommonConst.ENCHANT_TUTORIAL_CSN_OFFSET)
		{
			return false;
		}	
		
		if(EnchantMain.instance.targetCharacterData == null)
		{
			return false;
		}
		
		if (this.IsUsingCharacter(data) == true)
		{
			return false;
		}
		
		if(data.csn == EnchantMain.instance.targetCharacterData.csn)
		{
			return false;
		}
		
		if(this.IsBreakLimitMob(data.character) == true)
		{
			return false;
		}
		
		if(data.isBeyondCharacter == true)
			return false;
		
		if(data.isTrainingCharacter == true)
			return false;
		
		return true;	
	}
	
	/// <summary>
	/// Soul stone candidates need a selected stone. Excluded are ids 3000 to 3999, characters
	/// already holding a stone with that ssn, and the character whose csn
	/// CharacterInfoManage.instance holds.
	/// </summary>
	private bool CheckSourceCharacterForSoulStone(CharacterData data)
	{
		if(EnchantMain.instance.targetSoulStoneItem == null)
		{
			return false;
		}

		if (this.IsUsingCharacter(data) == true)
		{
			return false;
		}

		if(this.IsBreakLimitMob(data.character) == true)
		{
			return false;
		}
		
		if (3000 <= data.character && data.character < 4000)
		{
			return false;
		}
		
		if(data.GetEpuipedSoulStoneBySSN(EnchantMain.instance.targetSoulStoneItem.ssn) != null)
		{
			return false;
		}
		
		if(data.csn == CharacterInfoManage.instance.csn)
		{
			return false;
		}
		
		if(data.isBeyondCharacter == true)
			return false;
		
		if(data.isTrainingCharacter == true)
			return false;
		
		return true;
	}
	
	/// <summary>
	/// Mix material must have reached CommonConst.MaxEnchantLevel. The target is optional, but once
	/// set the candidate must share its grade and not be the target itself.
	/// </summary>
	private bool CheckSourceCharacterForMix(CharacterData data)
	{
		if (this.IsUsingCharacter(data) == true)
		{
			return false;
		}
		
		if(EnchantMain.instance.targetCharacterData != null && data.csn == EnchantMain.instance.targetCharacterData.csn)
		{
			return false;
		}
		
		if(EnchantMain.instance.targetCharacterData != null && EnchantMain.instance.targetCharacterData.grade != data.grade)
		{
			return false;
		}
		
		if(data.enchant_lv < CommonConst.MaxEnchantLevel)
		{
			return false;
		}
		
		if(data.isBeyondCharacter == true)
			return false;
		
		if(data.isTrainingCharacter == true)
			return false;
		
		return true;
	}
	
	/// <summary>
	/// Expects targetCharacterData to be set, since it is read without a null check; the candidate
	/// needs the target's grade.
	/// </summary>
	private bool CheckSourceCharacterForUltimateEnchant(CharacterData data)
	{
		if (this.IsUsingCharacter(data) == true)
		{
			return false;
		}
		
		if(data.csn == EnchantMain.instance.targetCharacterData.csn)
		{
			return false;
		}
		
		if(data.grade != EnchantMain.instance.targetCharacterData.grade)
		{
			return false;
		}
		
		if(this.IsBreakLimitMob(data.character) == true)
		{
			return false;
		}
		
		if(data.isBeyondCharacter == true)
			return false;
		
		if(data.isTrainingCharacter == true)
			return false;
		
		return true;
	}
	
	
	/// <summary>
	/// Break limit material is either an id from 3006 to 3010 matched to the target's attack type,
	/// or a full-grade copy of the target (for a beyond target, its pair character).
	/// </summary>
	private bool CheckSourceCharacterForBreakLimit(CharacterData data)
	{
		if (this.IsUsingCharacter(data) == true)
		{
			return false;
		}
		
		if(data.csn == EnchantMain.instance.targetCharacterData.csn)
		{
			return false;
		}
		
		if(data.IsArousalCharacter == 1)
		{
			return false;
		}
		
		if(data.isBeyondCharacter == true)
			return false;
		
		if(data.isTrainingCharacter == true)
			return false;
		
		// For a target that is not immortal, 3010 suits any attack type and each other id suits
		// one type: an Attack target accepts 3008 and rejects 3006. An attack type not listed here
		// lets any id in the range through.
		if(this.IsBreakLimitMob(data.character) == true && !EnchantMain.instance.targetCharacterData.isImmortalCharacter)
		{
			if (data.character != 3010)
			{
				var type = EnchantMain.instance.targetCharacterData.characterAttackType;
				if (type == CharacterAttackType.Attack && data.character != 3008) return false;
				if (type == CharacterAttackType.Defence && data.character != 3006) return false;
				if (type == CharacterAttackType.Complex && data.character != 3009) return false;
				if (type == CharacterAttackType.Support && data.character != 3007) return false;
			}
		}
		else
		{
			// Reached by ordinary characters, and by ids 3006 to 3010 when the target is immortal,
			// so those then also need full grade and a matching character id.
			if(data.grade < CommonConst.MaxCharacterGrade)
			{
				return false;
			}
			
			if(EnchantMain.instance.targetCharacterData.isBeyondCharacter)
			{
				if(CharacterDataManager.CheckBeyondPairCharacter(EnchantMain.instance.targetCharacterData.character, data.character)==false)
					return false;
			}
			else
			{
				if(data.character != EnchantMain.instance.targetCharacterData.character)
				{
					return false;
				}
			}
		}

		return true;
	}
	
	/// <summary>
	/// Fusion material needs full grade and, when a target is set, the target's characterClass.
	/// Training characters qualify only if IsFusionSourceInTrainingCharacter allows it.
	/// </summary>
	private bool CheckSourceCharacterForFusion(CharacterData data)
	{
		if (this.IsUsingCharacter(data) == true)
		{
			return false;
		}
		
		if(EnchantMain.instance.targetCharacterData != null && data.csn == EnchantMain.instance.targetCharacterData.csn)
		{
			return false;
		}
		
		if(this.IsBreakLimitMob(data.character) == true)
		{
			return false;
		}
		
		if(data.grade < CommonConst.MaxCharacterGrade)
		{
			return false;
		}
		
		if(data.isBeyondCharacter == true)
			return false;
		
		if(data.isTrainingCharacter == true && !data.IsFusionSourceInTrainingCharacter())
		{
			return false;
		}
		
		if(EnchantMain.instance.targetCharacterData != null && data.characterClass != EnchantMain.instance.targetCharacterData.characterClass)
		{
			return false;
		}
		
		return true;
	}
	
	private bool CheckSourceCharacterForBeyondEnchant(CharacterData data)
	{
		if(EnchantMain.instance.targetCharacterData == null)
		{
			return false;
		}
		
		if (this.IsUsingCharacter(data) == true)
		{
			return false;
		}
		
		if(data.csn == EnchantMain.instance.targetCharacterData.csn)
		{
			return false;
		}
		
		// Beyond enchant takes only grade 7 material.
		if(data.grade != 7)
		{
			return false;
		}
		
		if(data.isBeyondCharacter == true)
			return false;
		
		if(data.isTrainingCharacter == true)
			return false;
		
		// Once an immortal target reaches BreakLimitImmortalEnchantLevel, only immortal characters
		// remain valid material.
		if(EnchantMain.instance.targetCharacterData.isImmortalCharacter && EnchantMain.instance.targetCharacterData.enchant_lv >= CommonConst.BreakLimitImmortalEnchantLevel && !data.isImmortalCharacter)
		{
			return false;
		}
		
		return true;
	}
	
	private bool CheckSourceCharacterForCharacterEvolve(CharacterData data)
	{
		if(EnchantMain.instance.targetCharacterData == null)
		{
			return false;
		}
		
		if(this.IsUsingCharacter(data) == true)
		{
			return false;
		}
		
		if(data.csn == EnchantMain.instance.targetCharacterData.csn)
		{
			return false;
		}
		
		// The candidate's grade must equal the grade EvolveDataTable gives for the target's
		// character id.
		if(data.grade != EvolveDataTable.GetEvolveCharacterGrade(EnchantMain.instance.targetCharacterData.character))
		{
			return false;
		}
		
		if(data.isTrainingCharacter == true)
		{
			return false;
		}
		
		return true;
	}
	
	private bool IsUsingCharacter(CharacterData data_)
	{
		return CommonUtil.CheckUsingCharacter(data_);
	}
	
	
	/// <summary>
	/// The range is inclusive, so 3006 and 3010 both count.
	/// </summary>
	private bool IsBreakLimitMob(int charId)
	{	
		return (3006 <= charId && charId <= 3010) ? true : false;
	}
	
	/// <summary>
	/// Scans the arena csn list linearly for the given character's csn.
	/// </summary>
	private bool IsArenaDefenceDeckCharacter(CharacterData data)
	{
		int count = FriendManager.instance.myData.arenaCsnList.Count;
		for (int i = 0; i < count; ++i)
		{
			if (FriendManager.instance.myData.arenaCsnList[i] == data.csn)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Simulates a tap on the grid item at the event's index, as if the player had clicked that
	/// slot. A missing index argument or item does nothing.
	/// </summary>
	private void OnTutorialClick(CustomEventObj evt)
	{
		if(evt.arguments.Contains("index") == false) {
			return;
		}
		
		int index = int.Parse(evt.arguments["index"].ToString());
		GameObject go = this.grid.GetItem(index);
		if(go != null)
		{
			var slot = go.GetComponent<MyCharacterSlot>();
			slot.OnClick();				
		}
	}
	
	/// <summary>
	/// Flips the sort direction, sets the sort icon of the current list (mix, or the enchant list
	/// for every other mode) to match, and rebuilds the list.
	/// </summary>
	private void OnGradeSort()
	{
		this.isSortByGrade_ = !this.isSortByGrade_;
		
		if(EnchantMain.instance.mode == EnchantMain.EnchantMode.Mix)
		{
			if( this.tranSorticon_mixCharacter != null )
			{
				Quaternion tQuat	= Quaternion.identity;
				tQuat.z				= this.isSortByGrade_ == true ? -180.0f : 0.0f;
				this.tranSorticon_mixCharacter.localRotation = tQuat;
			}
		}
		else
		{
			if( this.tranSorticon_enchantCharacter != null )
			{
				Quaternion tQuat	= Quaternion.identity;
				tQuat.z				= this.isSortByGrade_ == true ? -180.0f : 0.0f;
				this.tranSorticon_enchantCharacter.localRotation = tQuat;
			}
		}
		
		this.ResetList();
	}

	/// <summary>
	/// SortFuncUsedCharacter decides first. Ties fall to grade with the arguments swapped, which
	/// reverses SortByGradeUP.
	/// </summary>
	public static int SortByGradeDown(CharacterData d1, CharacterData d2)
	{
		int funcSort = CommonUtil.SortFuncUsedCharacter(d1, d2);
		if(funcSort != 0) return funcSort;
		
		return CommonUtil.SortByGrade(d2, d1);
	}
	
	public static int SortByGradeUP(CharacterData d1, CharacterData d2)
	{
		int funcSort = CommonUtil.SortFuncUsedCharacter(d1, d2);
		if (funcSort != 0) return funcSort;

		return CommonUtil.SortByGrade(d1, d2);
	}
	
	/// <summary>
	/// After SortFuncUsedCharacter, characters without a positive evolve key come before those with
	/// one, then lower level first, then lower enchant level, then name order from
	/// GetCharacterName.
	/// </summary>
	public static int SortByNotEvolve(CharacterData d1, CharacterData d2)
	{
		int funcSort = CommonUtil.SortFuncUsedCharacter(d1, d2);
		if (funcSort != 0) return funcSort;
		
		int d1_evolveKey = CharacterDataManager.GetCharacterEvolvekey(d1.character);
		int d2_evolveKey = CharacterDataManager.GetCharacterEvolvekey(d2.character);
		if(d1_evolveKey > 0 && d2_evolveKey <= 0) return 1;
		if(d1_evolveKey <= 0 && d2_evolveKey > 0) return -1;
		
		if(d1.level > d2.level)			return 1;
		if(d1.level < d2.level)			return -1;
		
		if(d1.enchant_lv > d2.enchant_lv)	return 1;
		if(d1.enchant_lv < d2.enchant_lv)	return -1;
		
		return string.Compare(CharacterDataManager.GetCharacterName(d1.character, 0), CharacterDataManager.GetCharacterName(d2.character, 0));
	}
}
