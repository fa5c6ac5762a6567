/*
 * Fills the weapon history detail panel for the selected item: when a UI_WH_DESC_UPDATE event
 * arrives, OnUpdate rebuilds a UICustomTable from prefab sections chosen by the item's flags and
 * shows its name, icon and grade. For character and raid character equipment it also collects the
 * wear-level requirements of the parent item and its children, sorts them, and lets the previous
 * and next buttons step through them, which reloads the panel with that step's item. The current
 * step and enchant level are written onto EquipData objects from EquipDataManager, and an enchant
 * level event refreshes only the base info section.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Script/UI/newLobby/WeaponHistory/WeaponHistoryDesc")]
public class WeaponHistoryDesc : MonoBehaviour, Monster.IEventListener
{
	enum E_TL : int
	{
		eTL_ENCHANTLEVEL = 0,
		eTL_BASEINFO ,
		eTL_SPECIALINFO ,
		eTL_ENCHANTSKILL ,
		eTL_SETITEM , 
		eTL_DROPLIST ,
		eTL_SIMPLETEXT,
	}

	public UITexture _itemIcon;
	public UIEquipGrade _equipGrade;
	public UILabel _itemName;
	public UICustomTable _customTable;
	public UIScrollBar _scrollbar;
	public GameObject _topGroup;
	public UILabel _wearLevel;
	public UIButton[] _wearconditionBtn;

	
	private EquipData _equipData;
	private List<stData> _wearConditionLvList = new List<stData>();
	struct stData
	{
		public int _limitLv;
		public int _itemId;
	}



	private WHBaseGroup _baseInfoLabel;

	/// <summary>
	/// Indexed by casting an E_TL value, so this array must keep the enum's order and length.
	/// </summary>
	private string[] prefabName =
	{
		"ui/WeaponHistory/EnchantLevelGroup.prefab",
		"ui/WeaponHistory/BaseGroup.prefab",
		"ui/WeaponHistory/SpecialDesc.prefab",
		"ui/WeaponHistory/EnchantSkill.prefab",
		"ui/WeaponHistory/SetItemEffect.prefab",
		"ui/WeaponHistory/DropListSlot.prefab",
		"ui/WeaponHistory/SimpleTextSlot.prefab",
	};

	/// <summary>
	/// -1 means nothing selected; OnUpdate sets it, which also ends the startup loop in
	/// FirestWeaponSetting.
	/// </summary>
	private int _curSelItemID = -1;

	bool IsViewDetailInfo
	{
		get
		{
			if (null != _equipData)
			{
				return _equipData.isCharacterEquipment || _equipData.isRaidCharacterEquipment;
			}
			Debug.LogError("_equipData has null.");
			return false;
		}
	}

    void OnEnable()
    {
		Monster.EventManager.AddEventListener(GlobalEvents.UI_WH_DESC_UPDATE, this, "OnUpdate");
		Monster.EventManager.AddEventListener(GlobalEvents.UI_WH_UPDATE_ENCHANGE_LV, this, "RefreshEnchantLevel");

		_topGroup.gameObject.SetActive(false);
		StartCoroutine("FirestWeaponSetting");
    }
	IEnumerator FirestWeaponSetting()
	{
		// Repeats every 0.2 seconds until OnUpdate has recorded a selection, resending the same
		// fixed item id in the three events.
		while (_curSelItemID < 0)
		{
			yield return new WaitForSeconds(0.2f);
			Monster.EventManager.SendEvent(GlobalEvents.UI_WH_DESC_UPDATE, true, 1040);
			Monster.EventManager.SendEvent(GlobalEvents.UI_WH_REFRESH_EVOLUTION_STEP, true, 1040);
			Monster.EventManager.SendEvent(GlobalEvents.UI_WH_SELECTED_ICON, true, 1040);
		}
	}
    void OnDisable()
    {
		_customTable.Clear();
		_wearConditionLvList.Clear();
		// Resetting the selection to -1 lets the next OnEnable run the startup loop again and
		// keeps OnUpdate from ignoring the same item.
		_equipData = null;
		_curSelItemID = -1;

		Monster.EventManager.RemoveEventListener(this);
    }

	GameObject LoadPrefab(string a_filename)
	{
		GameObject original = AssetBundleLoader.Load<GameObject>(a_filename);
		return original;
	}

	void OnUpdate(int a_itemID)
	{
		// The same id twice in a row is ignored, so repeated clicks on one slot do not rebuild the
		// table.
		if (_curSelItemID == a_itemID)
		{
			return;
		}
		_curSelItemID = a_itemID;

		EquipData equipData = EquipDataManager.GetEquipData(a_itemID);
		if (null != equipData && 0 < equipData.wearconditionIndex)
		{
			equipData.wearconditionIndex = 0;
		}
		_processHistoryDesc(equipData);
	}

	/// <summary>
	/// a_clearWearCondition is false only when stepping through wear conditions, which keeps the
	/// collected list so it is not rebuilt for each child.
	/// </summary>
	void _processHistoryDesc(EquipData a_equipData, bool a_clearWearCondition = true)
	{
		_scrollbar.value = 0.0f;
		
		_topGroup.gameObject.SetActive(true);

		_customTable.Clear();
		if (a_clearWearCondition)
		{
			_wearConditionLvList.Clear();
		}
		if (null != a_equipData)
		{
			_equipData = a_equipData;
			_itemName.text = _equipData.name;
            CommonUtil.SetExtendEquipTexture(_itemIcon, _equipData.iconpath);

			GameObject EnchantLevel = _customTable.Add(LoadPrefab(prefabName[(int)E_TL.eTL_ENCHANTLEVEL]), _equipData);
			GameObject BaseInfo = _customTable.Add(LoadPrefab(prefabName[(int)E_TL.eTL_BASEINFO]), EquipData.BaseInfo_EquipmentHS(_equipData));
			// Kept so RefreshEnchantLevel can update this section without rebuilding the table.
			_baseInfoLabel = BaseInfo.GetComponent<WHBaseGroup>();

			if (!string.IsNullOrEmpty(EquipData.SpecialIfno(_equipData)))
			{
				GameObject SpecialInfo = _customTable.Add(LoadPrefab(prefabName[(int)E_TL.eTL_SPECIALINFO]), EquipData.SpecialInfo_EquipmentHS(_equipData));
			}

			//레이드 장비는 무기 섭취로 스킬을 배울 수 없음
			if (a_equipData.isRaidCharacterEquipment)
			{
				GameObject getEquipRaid = _customTable.Add(LoadPrefab(prefabName[(int)E_TL.eTL_DROPLIST]), new WHEquipAbilityData(_equipData.id));
				GameObject EnchantSkillDes = _customTable.Add(LoadPrefab(prefabName[(int)E_TL.eTL_SIMPLETEXT]), Localization.Localize("WEAPON_HISTORY_COMMON25"));
			}

			if (a_equipData.isCharacterEquipment)
			{
				GameObject EnchantSkill = _customTable.Add(LoadPrefab(prefabName[(int)E_TL.eTL_ENCHANTSKILL]), _equipData);
			}

			if (_equipData.setOptionIndex > 0)
			{
				GameObject SetItemEffect = _customTable.Add(LoadPrefab(prefabName[(int)E_TL.eTL_SETITEM]), _equipData);
			}

			_equipGrade.Init((int)_equipData.grade);

			if (IsViewDetailInfo)
			{
				// The list is gathered from the parent item, not the shown one, so every member of
				// an evolution chain sees the same steps.
				if (_wearConditionLvList.Count == 0)
				{
					//진화 장비(B017 차원의...)의 착용 제한 레벨을 확인하기 위해
					//여러 단계(B013 > B014 > B015 > B016)를 걸치면 "정보없음"을 "엘리트 비스트 레이드"의 "2단계"로 잘못 반환 함
					EquipData ed = EquipDataManager.GetEquipData(_equipData.parentID);
					int[] childs = ed.childEquip;

					if (null != childs && childs.Length > 0)
					{
						stData first;
						first._limitLv = ed.limitLv;
						first._itemId = ed.id;
						_wearConditionLvList.Add(first);

						for (int i = 0; i < childs.Length; ++i)
						{
							EquipData childData = EquipDataManager.GetEquipData(childs[i]);

							if (null != childData)
							{
								stData sd;
								sd._limitLv = childData.limitLv;
								sd._itemId = childData.id;
								_wearConditionLvList.Add(sd);
							}
						}
					}
				}
				if (_wearConditionLvList.Count > 0)
				{
					// Sorted by required level ascending: a parent at level 30 with children at 50
					// and 40 gives steps 30, 40, 50, and step 0 disables the previous button while
					// step 2 disables the next.
					_wearConditionLvList.Sort(
						delegate(stData conditionA, stData conditionB)
						{
							return conditionA._limitLv.CompareTo(conditionB._limitLv);
						}
					);
					// Passing -1 only updates the level text; a positive id would reload the panel
					// again.
					RefreshWearCondition(-1);
					ChangeWearConditionBtn();
				}
				else
				{
					for (int i = 0; i < _wearconditionBtn.Length; ++i)
					{
						_wearconditionBtn[i].isEnabled = false;
					}
				}
			}
			else
			{
				_equipData.wearconditionIndex = 0;
				_wearLevel.text = Localization.Localize("WEAPON_HISTORY_COMMON9");
				for (int i = 0; i < _wearconditionBtn.Length; ++i)
				{
					_wearconditionBtn[i].isEnabled = false;
				}
			}
		}
		_customTable.repositionNow = true;
	}

	private void RefreshEnchantLevel(int a_enchantLevel)
	{
		if (_curSelItemID < 0)
		{
			return;
		}

		// Writes onto the shown EquipData, then regenerates just the base info text from it.
		_equipData.enchantLevel = a_enchantLevel;

		if (_baseInfoLabel != null)
		{
			_baseInfoLabel.SetData(EquipData.BaseInfo_EquipmentHS(_equipData));
		}
	}

	[NGUIEventHandler]
	void wearcondition_prevbtn()
	{
		if (false == IsViewDetailInfo)
		{
			return;
		}
		_equipData.wearconditionIndex--;
		_equipData.wearconditionIndex = Mathf.Clamp(_equipData.wearconditionIndex, 0, _equipData.wearconditionIndex);
		// Moves one step, refreshes the text and reloads the panel with that step's item through
		// RefreshWearCondition.
		RefreshWearCondition(_wearConditionLvList[_equipData.wearconditionIndex]._itemId);
		ChangeWearConditionBtn();
	}
	[NGUIEventHandler]
	void wearcondition_nextbtn()
	{
		if (false == IsViewDetailInfo)
		{
			return;
		}
		_equipData.wearconditionIndex++;
		_equipData.wearconditionIndex = Mathf.Clamp(_equipData.wearconditionIndex, _equipData.wearconditionIndex, _wearConditionLvList.Count - 1);
		RefreshWearCondition(_wearConditionLvList[_equipData.wearconditionIndex]._itemId);
		ChangeWearConditionBtn();
	}


	void ChangeWearConditionBtn()
	{
		_wearconditionBtn[0].isEnabled = _equipData.wearconditionIndex <= 0 ? false : true;
		_wearconditionBtn[1].isEnabled = _equipData.wearconditionIndex >= _wearConditionLvList.Count - 1 ? false : true;
	}

	void RefreshWearCondition(int a_itemID = -1)
	{
		// Shows the step's level with the restricted character's name when that character is
		// found, otherwise the level alone.
		if (_equipData.wearconditionIndex > -1)
		{
			sCharacterData limitChar = CharacterDataManager.GetCharacterData(_equipData.limitCharID);
			if (limitChar != null)
			{
				_wearLevel.text = string.Format(Localization.Localize("WEAPON_HISTORY_COMMON18"), _wearConditionLvList[_equipData.wearconditionIndex]._limitLv, limitChar.name); ;
			}
			else
			{
				_wearLevel.text = string.Format(Localization.Localize("WEAPON_HISTORY_COMMON23"), _wearConditionLvList[_equipData.wearconditionIndex]._limitLv); ;
			}
		}
		else
		{
			_wearLevel.text = Localization.Localize("WEAPON_HISTORY_COMMON9");
		}


		if (a_itemID > 0)
		{
			EquipData ed = EquipDataManager.GetEquipData(a_itemID);
			// The step index and enchant level are copied to the whole chain before the reload, so
			// the newly shown child keeps the same step and level.
			RefreshWearConditionIndex(ed, _equipData.wearconditionIndex, _equipData.enchantLevel);
			_processHistoryDesc(ed, false);
		}
	}

	void RefreshWearConditionIndex(EquipData a_equipData, int a_wearconditionIndex, int a_enchantLevel)
	{
		EquipData mainData = EquipDataManager.GetEquipData(a_equipData.parentID);
		if (mainData != null)
		{
			mainData.wearconditionIndex = a_wearconditionIndex;
			mainData.enchantLevel = a_enchantLevel;

			if (mainData.childEquip != null)
			{
				for (int i = 0; i < mainData.childEquip.Length; ++i)
				{
					EquipData equipData = EquipDataManager.GetEquipData(mainData.childEquip[i]);
					if (equipData != null)
					{
						equipData.wearconditionIndex = a_wearconditionIndex;
						equipData.enchantLevel = a_enchantLevel;
					}
				}
			}
		}
    }

    [NGUIEventHandler]
    void ClickGainStage()
    {
        if (_equipData == null)
        {
            return;
        }
        // Opens the gain place popup for the shown item, which resolves it to its parent itself.
        WeaponGainPlace.instance.OnShow(_equipData);
    }
}
