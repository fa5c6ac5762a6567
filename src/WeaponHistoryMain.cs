/*
 * Drives the equipment collection book screen. Awake registers the screen with the lobby, loads
 * the equipment and stage drop tables, then hides the object. Each enable requests the player's
 * collection list from the server and subscribes to two global events. OnActivate maps the checked
 * main tab to a category and lays out the character-equipment sub tabs. OnRefreshUI rebuilds
 * either a grid (character or raid equipment) or a table (other categories) together with the
 * collected/total label. New-item badges are recomputed from new items and from completed but
 * unrewarded collections, and a coroutine broadcasts a first item to select so other panels can
 * show its details.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text;
using Monster;

/// <summary>
/// 무기도감 메인
/// </summary>
[AddComponentMenu("Script/UI/newLobby/WeaponHistory/WeaponHistoryMain")]
public class WeaponHistoryMain 
	: MonoBehaviour
	, IEventListener
{
	/// <summary>
	/// Values from 1 to 6 line up with _tabList index plus one, because OnActivate sets
	/// _currMainTab to (E_MAIN_TAB)(i + 1) for the checked box at index i.
	/// </summary>
	private enum E_MAIN_TAB
    {
		eMT_NONE = 0,
		eMT_WEAPON,
		eMT_ARMOR,
		eMT_ACC,
		eMT_ORB,
		eMT_CHAREQUIP,
		eMT_RAIDEQUIP,

	}

	/// <summary>
	/// eST_NONE is -1, so the remaining values start at 0 and double as _subTabList indices: 0 is
	/// "all", then attack, defense, support and complex at 1 to 4.
	/// </summary>
	private enum E_SUB_TAB
	{
		eST_NONE = -1,
		eST_ALL,
		eST_ATTACK,
		eST_DEFENSE,
		eST_SUPPORT,
		eST_COMPLEX,
	}

	/// <summary>
	/// Set in Awake; ChangeSelectionInitWeapon also writes the selected item id through it.
	/// </summary>
	public static WeaponHistoryMain instance;

	/// <summary>
	/// A checked box at index i selects main category (i + 1) * 10 in OnActivate, so the order of
	/// this array fixes the category mapping.
	/// </summary>
	public UICustomCheckbox[] _tabList; // 메인 탭리스트
	public UICustomGrid _equipGrid; // 장비 그리드 테이블
	public UICustomTable _equipTable;
	/// <summary>
	/// Index 0 is the "all" tab; indices 1 to 4 follow the attack, defense, support and complex
	/// order that OnActivate uses when it positions them.
	/// </summary>
	public UICustomCheckbox[] _subTabList; // 서브 탭리스트 - 캐릭터 장비 인경우
	public GameObject _weaponSlotPrefab; // 장비 슬롯 
	public UILabel _cllectionCnt; // 컬렉션 카운트
	public UIScrollBar _scrollbar;

	/// <summary>
	/// Indexed like _tabList; preprocess_innerNewMark derives the index from the item's category.
	/// </summary>
	public GameObject[] _newMarkMainTab;
	/// <summary>
	/// Indexed like _subTabList, so entry 0 is the badge of the "all" sub tab.
	/// </summary>
	public GameObject[] _newMarkSubTab;

	private E_MAIN_CATE _currMainCate; // 현재 메인 카테고리
	private E_SUB_TAB _currSubTab = E_SUB_TAB.eST_NONE; // 현재 보조 카테고리
	private E_MAIN_TAB _currMainTab;
	private int _initWeaponID = 1040; // 무기도감 초기화 아이템 ID
	/// <summary>
	/// -1 means no item has been picked yet; the second processCharEquip overload stores the first
	/// visible character equipment item it meets, and this class never resets it.
	/// </summary>
	private int _charEquipInitWeapon = -1;
	private int _raidEquipInitWeapon = -1;
	private int _selectitmeid = 0;

	private int _equipmentCnt;
	private int _equipmentMaxCnt;

	/// <summary>
	/// Records that OnEnable ran, so OnDisable clears the friend-side new marks only once per
	/// enable.
	/// </summary>
	private bool _isEnable;

	public int initWeaponID { get { return _initWeaponID; } }
	public int selectitmeid { get { return _selectitmeid; } set { _selectitmeid = value; } }
	public E_MAIN_CATE GetCurrMainCate { get { return _currMainCate; } }
	
	/// <summary>
	/// Awake
	/// </summary>
	private void Awake()
	{
		instance = this;

		// 타이틀 씬에서 넘어가면서 로비 UI는 다 섞여서 들어옴

		if( null != LobbySceneBase.instance )
		{
			LobbySceneBase.instance.AddUI(LobbyScene.WeaponHistory, gameObject);
		}


		// The tables are loaded once per component lifetime, before the screen is first shown.
		EquipDataManager.instance.Init();
		LoadTableStageDropInfo.instance.LoadStageDropInfo(); // 일반 스테이지 드랍정보
		LoadTableRaidStageDropInfo.instance.LoadTable(); // 레이드 스테이지 드랍정보

		// The screen starts hidden; each later activation goes through OnEnable.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// OnEnable
	/// </summary>
	private void OnEnable()
	{
		_isEnable = true;
		// Clearing the sub tab makes the next OnActivate for character equipment fall back to the
		// "all" sub tab.
		_currSubTab = E_SUB_TAB.eST_NONE;

		// When the first tab is already checked, the list is refreshed directly; otherwise
		// checking it switches the screen to the first tab.
		if (_tabList[0].isChecked)
		{
			OnRefreshUI();
		}
		else
		{
			_tabList[0].isChecked = true;
		}

		System.Type responseType = typeof(WWWPacket.EquipmentCollectionList);
		StringBuilder uri = new StringBuilder(50);
		// Builds the query from the player's sid and clear=1; the reply is routed to onSuccess by
		// its method name, so renaming that method stops the reply from being handled.
		uri.Append("getequipmentcollectionlist?sid=").Append(FriendManager.instance.myData.sid).Append("&clear=").Append(1);

		WWWUtil.instance.Get(uri.ToString(), this, responseType, "onSuccess", true, false, true);

		// 뉴아이콘 갱신 이벤트
		EventManager.AddEventListener(GlobalEvents.UI_WH_REFRESH_NEWICON, this, "preprocess_newMark");
		// Both handlers are bound by method name and are removed together in OnDisable through
		// RemoveEventListener(this).
		EventManager.AddEventListener(GlobalEvents.UI_WH_CHANGETAB_SELECTION_INIT_WEAPON, this, "StartChangeSelectionInitWeapon");

		// Sends an initial selection for the current tab right away, before the server reply
		// arrives.
		StartChangeSelectionInitWeapon();
	}
	
	/// <summary>
	/// OnDisable
	/// </summary>
	private void OnDisable()
	{
		EventManager.RemoveEventListener(this);

		// Dropping the new-item list and enchant levels on disable means badges start empty on the
		// next open until new data arrives.
		EquipDataManager.instance.ClearHistoryNewItem();
		EquipDataManager.instance.ClearEquipmentHistoryEnchantLevel();
		if (_isEnable)
		{
			FriendManager.instance.ClearEquipmentHistoryNewMark();
			_isEnable = false;
		}
	}

	/// <summary>
	/// 장비 컬렉션 목록 수신
	/// </summary>
	/// <param name="packet"></param>
	/// <param name="text"></param>
	/// <param name="failed"></param>
	void onSuccess(IJsonPacket packet, string text, bool failed)
	{
		// On failure the server text is shown in an OK popup, and the stored collection data and
		// the UI stay unchanged.
		if (failed)
		{
			PopupUI.instance.ShowOk(text, null, string.Empty);
			return;
		}

		WWWPacket.EquipmentCollectionList receiveData = packet as WWWPacket.EquipmentCollectionList;
		if (receiveData == null)
		{
			Debug.Log("Packet Data is NULL");
			return;
		}

		// Collection data must be stored before the refresh and badge pass below, since both read
		// it from EquipDataManager.
		EquipDataManager.instance.SetEquipmentCollectionData(ref receiveData);

		if (_tabList[0].isChecked)
		{
			OnRefreshUI();
		}
		else
		{
			_tabList[0].isChecked = true;
		}

		// Badges are recomputed from the received data, and the list is rebuilt again so its
		// collected counts use that data.
		preprocess_newMark();
		OnRefreshUI();

		// Tells other listeners that the new-icon state may have changed.
		EventManager.SendEvent(GlobalEvents.UI_WH_NEWICON, true);
	}

	/// <summary>
	/// 특정 아이템 뉴 마크 표시 전처리
	/// </summary>
	/// <param name="a_itemID"></param>
	private void preprocess_innerNewMark(int a_itemID)
	{
		EquipData targetItem = EquipDataManager.GetEquipData(a_itemID);
		if (null != targetItem)
		{
			E_MAIN_CATE mainCate = targetItem.mainCate;
			E_SUB_CATE subCate = targetItem.subCate;

			// Main categories step by tens, so a category value of 20 gives tab index 1. Sub
			// categories from 160 to 200 override this to index 4 and those from 260 to 300 to
			// index 5, so for example sub category 170 always lights the character equipment tab.
			int mainTabIdx = ((int)mainCate / 10) - 1;
			if (160 <= (int)subCate && 200 >= (int)subCate)	// 방어구
			{
				mainTabIdx = 4;
			}
			else if (260 <= (int)subCate && 300 >= (int)subCate)	// 레이드 방어구
			{
				mainTabIdx = 5;
			}
			
			// 메인 탭 새로운 아이템 표시
			_newMarkMainTab[mainTabIdx].SetActive(true);

			// 서브 탭 새로운 아이템 표시
			if (_currMainCate == E_MAIN_CATE.eMC_CHAREQUIP)
			{
				if (160 <= (int)subCate && 200 >= (int)subCate)	// 방어구
				{
					CharacterAttackType atkType = CharacterDataManager.GetCharacterAttackType(targetItem.limitCharID);
					if (atkType == CharacterAttackType.Attack)
					{
						_newMarkSubTab[0].gameObject.SetActive(true);
						_newMarkSubTab[1].gameObject.SetActive(true);
					}
					else if (atkType == CharacterAttackType.Defense)
					{
						_newMarkSubTab[0].gameObject.SetActive(true);
						_newMarkSubTab[2].gameObject.SetActive(true);
					}
					else if (atkType == CharacterAttackType.Support)
					{
						_newMarkSubTab[0].gameObject.SetActive(true);
						_newMarkSubTab[3].gameObject.SetActive(true);
					}
					else if (atkType == CharacterAttackType.Complex)
					{
						_newMarkSubTab[0].gameObject.SetActive(true);
						_newMarkSubTab[4].gameObject.SetActive(true);
					}
				}
			}
			else
            {
				// Each call does work only when its category equals the current one, so at most
				// one of the four can light the "all" sub tab badge.
				process_subTabNewMark(E_MAIN_CATE.eMC_WEAPON, _currMainCate);
				process_subTabNewMark(E_MAIN_CATE.eMC_ARMOR, _currMainCate);
				process_subTabNewMark(E_MAIN_CATE.eMC_ACC, _currMainCate);
				process_subTabNewMark(E_MAIN_CATE.eMC_ORB, _currMainCate);
			}
		}
	}

	/// <summary>
	/// 서브탭 뉴마크 체크
	/// </summary>
	/// <param name="a_cate"></param>
	/// <param name="a_mainCate"></param>
	private void process_subTabNewMark(E_MAIN_CATE a_cate, E_MAIN_CATE a_mainCate)
    {
		// Lights the "all" sub tab badge when any new item belongs to the given category and is
		// neither character nor raid equipment; the first match ends the scan.
		List<int> new_item_list = EquipDataManager.instance.historyNewItem;
		if (a_cate == a_mainCate)
		{
			for (int i = 0; i < new_item_list.Count; i++)
			{
				int itemID = new_item_list[i];
				EquipData targetItem = EquipDataManager.GetEquipData(itemID);
				if(null != targetItem &&
					false == targetItem.isCharacterEquipment &&
					false == targetItem.isRaidCharacterEquipment &&
					a_cate == targetItem.mainCate)                    // 같은 탭의 아이템
                {
					_newMarkSubTab[0].gameObject.SetActive(true);
					break;
                }
			}
		}
	}

	/// <summary>
	/// 새아이콘 표시 전처리
	/// </summary>
	private void preprocess_newMark()
	{
		// 리셋
		for(int i=0; i<_newMarkMainTab.Length; i++)
        {
			// Every badge is switched off first, so only the items processed below leave a badge
			// lit.
			_newMarkMainTab[i].SetActive(false);
        }

		for (int i = 0; i < _newMarkSubTab.Length; i++)
		{
			_newMarkSubTab[i].SetActive(false);
		}

		// v 습득된 컬렉션 아이템 표시
		Dictionary<int, EquipmentCollectionData> collectionData = EquipDataManager.instance.GetCollectionData();
		if (null == collectionData)
			return;

		System.Collections.IDictionaryEnumerator collectionEnumerator = collectionData.GetEnumerator();
		while (collectionEnumerator.MoveNext())
		{
			EquipmentCollectionData val = (EquipmentCollectionData)collectionEnumerator.Value;
			// Only collections that are completed and whose reward is not yet taken count, and
			// only their first collected item decides which badge is lit.
			if ((null != val) &&
				(null != val._collectedItemID) &&
				(0 < val._collectedItemID.Count) &&
				(false == val._reward_yn) &&
				(true == val._completed_yn))
			{
				int itemID = val._collectedItemID[0];
				preprocess_innerNewMark(itemID);
			}
		}

		// v 습득된 아이템 표시
		List<int> new_item_list = EquipDataManager.instance.historyNewItem;
		for (int i = 0; i < new_item_list.Count; i++)
		{
			int itemID = new_item_list[i];
			preprocess_innerNewMark(itemID);
		}
	}

	/// <summary>
	/// OnActivate
	/// </summary>
	/// <param name="isActive"></param>
	private void OnActivate(bool isActive)
	{
		E_MAIN_CATE searchMainCate = E_MAIN_CATE.eMC_NONE;

		if (isActive)
		{
			for (int i = 0; i < _tabList.Length; i++)
			{
				if ((null != _tabList[i]) && _tabList[i].isChecked)
				{
					// All boxes are scanned, so if several are checked the last one wins; for
					// example, index 2 gives category 30 and tab eMT_ACC.
					searchMainCate = (E_MAIN_CATE)((i + 1) * 10);
					_currMainTab = (E_MAIN_TAB)(i+1);
				}
			}

			// The scroll position is reset and the list rebuilt only when the category actually
			// changes.
			if (_currMainCate != searchMainCate)
			{
				_currMainCate = searchMainCate;
				
				_scrollbar.value = 0.0f;
				OnRefreshUI();
			}

			if (_currMainCate == E_MAIN_CATE.eMC_CHAREQUIP)
			{
				AllVisibleSubTab(false);

				List<CharacterAttackType> atktypelist = EquipDataManager.instance.GetCharEquipAttackType();
				// Flags 0 to 3 stand for attack, defense, support and complex, and flag i controls
				// sub tab i + 1.
				bool[] atkType = new bool[4];
				for (int i = 0; i < atktypelist.Count; i++)
				{
					CharacterAttackType type = atktypelist[i];
					if (type == CharacterAttackType.Attack)
					{
						atkType[0] = true;
					}
					else if (type == CharacterAttackType.Defense)
					{
						atkType[1] = true;
					}
					else if (type == CharacterAttackType.Support)
					{
						atkType[2] = true;
					}
					else if (type == CharacterAttackType.Complex)
					{
						atkType[3] = true;
					}
				}

				_subTabList[0].gameObject.SetActive(true);

				// Visible type tabs are placed in a row to the right of the "all" tab with no
				// gaps. For example, with the "all" tab at x 0 and 100 wide and only Defense and
				// Support present at 80 wide, Defense goes to x 100 and Support to x 180.
				Vector3 firstTabPos = _subTabList[0].gameObject.transform.localPosition;
				Bounds firstTabBound = NGUIMath.CalculateRelativeWidgetBounds(_subTabList[0].gameObject.transform);
				firstTabPos.x += firstTabBound.size.x;

				int pos = 0;
				for (int i = 0; i < atkType.Length; i++)
				{
					_subTabList[i+1].gameObject.SetActive(atkType[i]);
					if (atkType[i])
					{
						Bounds tabBound = NGUIMath.CalculateRelativeWidgetBounds(_subTabList[i+1].gameObject.transform);
						Vector3 tabPos = new Vector3(firstTabPos.x + pos * tabBound.size.x, firstTabPos.y, firstTabPos.z);
						_subTabList[i+1].gameObject.transform.localPosition = tabPos;
						++pos;
					}
				}

				// When no sub tab has been chosen since enable, OnSubActivate reads the boxes as
				// they are and the "all" box is then checked; otherwise the remembered sub tab is
				// checked again.
				if (_currSubTab == E_SUB_TAB.eST_NONE)
				{
					OnSubActivate(true);

					_subTabList[0].isChecked = true;
				}
				else
				{
					_subTabList[(int)_currSubTab].isChecked = true;
				}

			}
			else
			{
				// Categories other than character equipment show only the checked "all" sub tab.
				AllVisibleSubTab(false);
				_subTabList[0].gameObject.SetActive(true);
				_subTabList[0].isChecked = true;
			}

			preprocess_newMark();
			StartChangeSelectionInitWeapon();
		}
	}

	/// <summary>
	/// OnSubActivate
	/// </summary>
	/// <param name="isActive"></param>
	private void OnSubActivate(bool isActive)
	{
		// Applies only on the character equipment tab: the first checked sub tab becomes current,
		// the scroll is reset, and the list is rebuilt.
		if (_currMainCate == E_MAIN_CATE.eMC_CHAREQUIP && isActive)
		{
			for (int i = 0; i < _subTabList.Length; i++)
			{
				if ((null != _subTabList[i]) && _subTabList[i].isChecked)
				{
					_currSubTab = (E_SUB_TAB)i;
					_scrollbar.value = 0.0f;
					break;
				}
			}

			OnRefreshUI();
		}
	}

	/// <summary>
	/// AllVisibleSubTab
	/// </summary>
	/// <param name="a_visible">true = 보인다, false = 숨긴다</param>
	private void AllVisibleSubTab(bool a_visible)
	{
		for(int i = 0; i < _subTabList.Length; i++)
		{
			_subTabList[i].gameObject.SetActive(a_visible);
		}
	}

	/// <summary>
	/// 오른쪽으로 갈수록 좋은장비(장비 아이템 id 내림차순)
	/// </summary>
	/// <returns></returns>
	private int Compare1(KeyValuePair<int, object> a_value1, KeyValuePair<int, object> a_value2)
	{
		// Sorts by key in descending order; for example, keys 3, 7 and 5 end up as 7, 5, 3.
		return (a_value2.Key).CompareTo(a_value1.Key);
	}

	/// <summary>
	/// OnRefreshUI
	/// </summary>
	private void OnRefreshUI()
	{
		// 현재 메인 카테고리에 해당하는 정보를 끌어온다.
		int maxCnt = 0;
		int curCnt = 0;

		bool isGridTable = false;
		List<object> equipItemList = new List<object>();
		// Character equipment is gathered per attack type: "all" merges all four types, while a
		// specific sub tab adds only its own type.
		if (_currMainCate == E_MAIN_CATE.eMC_CHAREQUIP)
		{
			List<KeyValuePair<int, object>> collectedCharEquip = new List<KeyValuePair<int, object>>();
			if (_currSubTab == E_SUB_TAB.eST_ALL || _currSubTab == E_SUB_TAB.eST_ATTACK)
			{
				collectionCharEquip(ref collectedCharEquip, CharacterAttackType.Attack);
			}
			if (_currSubTab == E_SUB_TAB.eST_ALL || _currSubTab == E_SUB_TAB.eST_DEFENSE)
			{
				collectionCharEquip(ref collectedCharEquip, CharacterAttackType.Defense);
			}
			if (_currSubTab == E_SUB_TAB.eST_ALL || _currSubTab == E_SUB_TAB.eST_SUPPORT)
			{
				collectionCharEquip(ref collectedCharEquip, CharacterAttackType.Support);
			}
			if (_currSubTab == E_SUB_TAB.eST_ALL || _currSubTab == E_SUB_TAB.eST_COMPLEX)
			{
				collectionCharEquip(ref collectedCharEquip, CharacterAttackType.Complex);
			}

			collectedCharEquip.Sort(Compare1);

			processCharEquip(ref collectedCharEquip, ref equipItemList, ref maxCnt, ref curCnt);
			collectedCharEquip.Clear();
			isGridTable = true;
		}
		else if(_currMainCate == E_MAIN_CATE.eMC_RAIDEQUIP)
		{
			// Raid entries with a null or empty item list are skipped, so they get no slot and add
			// nothing to the counts.
			Dictionary<int, List<int>> raidCharEquip = EquipDataManager.instance.GetRaidEquip();
			if(raidCharEquip != null)
			{
				List<KeyValuePair<int, object>> raidEquip = new List<KeyValuePair<int, object>>();
				
				var dict_Emu = raidCharEquip.GetEnumerator();
				while(dict_Emu.MoveNext())
				{
					int key = dict_Emu.Current.Key;
					List<int> value = dict_Emu.Current.Value;
					if(value != null && value.Count > 0)
					{
						raidEquip.Add(new KeyValuePair<int, object>(key, value));
					}
				}

				raidEquip.Sort(Compare1);

				processCharEquip(ref raidEquip, ref equipItemList, ref maxCnt, ref curCnt);
				raidEquip.Clear();
			}
			
			isGridTable = true;
		}
		else
		{
			// Other categories walk their sub categories in ascending order and count every
			// visible item that is not character equipment. Sub categories in the character and
			// raid armor ranges are left out of the displayed list.
			EquipDataNode dataNode = EquipDataManager.instance.GetMainCateItem(_currMainCate);
			if (null != dataNode)
			{
				Dictionary<E_SUB_CATE, List<EquipData>> equipDataList = dataNode.GetStorage();
				System.Collections.IDictionaryEnumerator subCategoryEnumerator = equipDataList.GetEnumerator();
				List<E_SUB_CATE> sortedSubCate = new List<E_SUB_CATE>();
				while (subCategoryEnumerator.MoveNext())
				{
					sortedSubCate.Add((E_SUB_CATE)((int)subCategoryEnumerator.Key));
				}
				sortedSubCate.Sort((d1, d2) => { return d1.CompareTo(d2); });

				for (int i = 0; i < sortedSubCate.Count; i++)
				{
					E_SUB_CATE itemSubCate = sortedSubCate[i];
					if (equipDataList.ContainsKey(itemSubCate) == false)
						continue;

					List<EquipData> equipData = equipDataList[itemSubCate];
					for (int j = 0; j < equipData.Count; j++)
					{
						EquipData countCheckItem = equipData[j];
						if (countCheckItem.historyVisible && !countCheckItem.isCharacterEquipment)
						{
							maxCnt++;
							bool collection = EquipDataManager.instance.IsCheckCollected(countCheckItem);
							curCnt += collection ? 1 : 0;
						}
					}

					if (!IsCharEquipSubCate(itemSubCate) && !IsRaidEqyuoSubCate(itemSubCate))
						equipItemList.Add(equipData);
				}
			}
		}

		// Exactly one of the two views is shown: the grid for character and raid equipment, the
		// table otherwise.
		_equipGrid.gameObject.SetActive(isGridTable);
		_equipTable.gameObject.SetActive(!isGridTable);

		if (isGridTable)
		{
			_equipGrid.Clear();
			_equipGrid.SetDataList(_weaponSlotPrefab, equipItemList);
			_equipGrid.repositionNow = true;
		}
		else
		{
			_equipTable.Clear();
			_equipTable.SetDataList(_weaponSlotPrefab, equipItemList);
			_equipTable.Reposition();
		}

		RefreshEquipmentMaxCnt(curCnt, maxCnt);
	}

	/// <summary>
	/// 세부장비인가?
	/// </summary>
	/// <param name="subCate"></param>
	/// <returns></returns>
	private bool IsCharEquipSubCate(E_SUB_CATE subCate)
	{
		// The inclusive range 160 to 200 is the same one preprocess_innerNewMark treats as
		// character armor.
		if(200 >= (int)subCate &&
			160 <= (int)subCate)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// 세부장비(레이드)인가?
	/// </summary>
	/// <param name="subCate"></param>
	/// <returns></returns>
	private bool IsRaidEqyuoSubCate(E_SUB_CATE subCate)
	{
		// The inclusive range 260 to 300 matches the raid armor range used for badge index 5.
		if(300 >= (int)subCate && 
			260 <= (int)subCate)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// RefreshEquipmentMaxCnt
	/// </summary>
	private void RefreshEquipmentMaxCnt(int a_curCnt, int a_maxCnt)
	{
		_equipmentMaxCnt = a_maxCnt;
		_equipmentCnt = a_curCnt;

		RefreshEquipment();
	}

	/// <summary>
	/// RefreshEquipment
	/// </summary>
	private void RefreshEquipment()
	{
		// The localization key carries the category value, so a category value of 20 reads
		// "WEAPON_HISTORY_COMMON20", formatted with the collected and total counts.
		_cllectionCnt.text = string.Format(Localization.Localize("WEAPON_HISTORY_COMMON" + (int)_currMainCate), _equipmentCnt, _equipmentMaxCnt);
	}

	/// <summary>
	/// 캐릭터 장비 처리
	/// </summary>
	/// <param name="a_atkType">캐릭터 공격 타입</param>
	/// <param name="a_equipItemList"></param>
	private void processCharEquip(CharacterAttackType a_atkType, ref List<object> a_equipItemList, ref int a_maxCnt, ref int a_curCnt)
	{
		// Adds one list per character key in dictionary order and counts the visible items,
		// marking each one that is already collected.
		Dictionary<int, List<int>> charEquip = EquipDataManager.instance.GetCharEquip(a_atkType);
		if (null == charEquip)
			return;

		System.Collections.IDictionaryEnumerator charEquipEumerator = charEquip.GetEnumerator();
		while (charEquipEumerator.MoveNext())
		{
			int tmpKey = (int)charEquipEumerator.Key;
			List<int> val = (List<int>)charEquipEumerator.Value;

			a_equipItemList.Add(val);
			for (int i = 0; i < val.Count; i++)
			{
				int itemid = val[i];
				EquipData countCheckItem = EquipDataManager.GetEquipData(itemid);
				if (countCheckItem != null && countCheckItem.historyVisible)
				{
					a_maxCnt++;
					bool collection = EquipDataManager.instance.IsCheckCollected(countCheckItem);
					a_curCnt += collection ? 1 : 0;
				}
			}
		}
	}

	/// <summary>
	/// 캐릭터 장비 수집
	/// </summary>
	/// <param name="a_charEquip"></param>
	/// <param name="a_atkType"></param>
	private void collectionCharEquip(ref List<KeyValuePair<int, object>> a_charEquip, CharacterAttackType a_atkType)
	{
		// Wraps each character's item list with its key so the caller can sort the combined lists
		// with Compare1.
		Dictionary<int, List<int>> charEquip = EquipDataManager.instance.GetCharEquip(a_atkType);
		if (null == charEquip)
			return;

		System.Collections.IDictionaryEnumerator collectEquipEnumerator = charEquip.GetEnumerator();
		while (collectEquipEnumerator.MoveNext())
		{
			int tmpKey = (int)collectEquipEnumerator.Key;
			List<int> val = (List<int>)collectEquipEnumerator.Value;
			a_charEquip.Add(new KeyValuePair<int, object>(tmpKey, val));
		}
	}

	/// <summary>
	/// 캐릭터/레이드 장비 처리
	/// </summary>
	/// <param name="a_sourceData"></param>
	/// <param name="a_equipItemList"></param>
	/// <param name="a_maxCnt"></param>
	/// <param name="a_curCnt"></param>
	private void processCharEquip(ref List<KeyValuePair<int, object>> a_sourceData, ref List<object> a_equipItemList, ref int a_maxCnt, ref int a_curCnt)
	{
		// Each source list becomes one slot entry. While counting, the first visible character
		// item and the first visible raid item are recorded as initial selections, so after the
		// descending sort they come from the highest key.
		for (int i = 0; i < a_sourceData.Count; i++)
		{
			int tmpKey = a_sourceData[i].Key;
			List<int> val = (List<int>)a_sourceData[i].Value;

			a_equipItemList.Add(val);
			for (int j = 0; j < val.Count; j++)
			{
				int itemid = val[j];
				EquipData countCheckItem = EquipDataManager.GetEquipData(itemid);
				if (countCheckItem != null && countCheckItem.historyVisible)
				{
					if(_charEquipInitWeapon < 0 && countCheckItem.isCharacterEquipment)
                    {
						_charEquipInitWeapon = itemid;
                    }
					if(_raidEquipInitWeapon < 0 && countCheckItem.isRaidCharacterEquipment)
                    {
						_raidEquipInitWeapon = itemid;
                    }
					a_maxCnt++;
					bool collection = EquipDataManager.instance.IsCheckCollected(countCheckItem);
					a_curCnt += collection ? 1 : 0;
				}
			}
		}
	}

	/// <summary>
	/// 첫 선택 아이템 초기화 시작
	/// </summary>
	public void StartChangeSelectionInitWeapon()
    {
		// Starting the coroutine by its name string means ChangeSelectionInitWeapon must keep that
		// name.
		StartCoroutine("ChangeSelectionInitWeapon");
    }

	/// <summary>
	/// 첫 선택 아이템 초기화
	/// </summary>
	/// <returns></returns>
	private IEnumerator ChangeSelectionInitWeapon()
	{
		// The three events fire only for a positive id; GetStartItemID returns 0 when nothing is
		// visible, and the character and raid fields stay -1 until the list has been built.
		int itemID = -1;
		if (_currMainTab == E_MAIN_TAB.eMT_WEAPON)
		{
			itemID = GetStartItemID(E_MAIN_CATE.eMC_WEAPON, E_SUB_CATE.eSC_SWORD);
		}
		else if (_currMainTab == E_MAIN_TAB.eMT_ARMOR)
		{
			itemID = GetStartItemID(E_MAIN_CATE.eMC_ARMOR, E_SUB_CATE.eSC_HELMETS);
		}
		else if (_currMainTab == E_MAIN_TAB.eMT_ACC)
		{
			itemID = GetStartItemID(E_MAIN_CATE.eMC_ACC, E_SUB_CATE.eSC_RING);
		}
		else if (_currMainTab == E_MAIN_TAB.eMT_ORB)
		{
			itemID = GetStartItemID(E_MAIN_CATE.eMC_ORB, E_SUB_CATE.eSC_ORB);
		}
		else if (_currMainTab == E_MAIN_TAB.eMT_CHAREQUIP)
		{
			itemID = _charEquipInitWeapon;
			// For character and raid equipment the selected id is stored even when it is still -1.
			instance.selectitmeid = itemID;
		}
		else if (_currMainTab == E_MAIN_TAB.eMT_RAIDEQUIP)
		{
			itemID = _raidEquipInitWeapon;
			instance.selectitmeid = itemID;
		}

		if (itemID > 0)
		{
			EventManager.SendEvent(GlobalEvents.UI_WH_DESC_UPDATE, true, itemID);
			EventManager.SendEvent(GlobalEvents.UI_WH_REFRESH_EVOLUTION_STEP, true, itemID);
			EventManager.SendEvent(GlobalEvents.UI_WH_SELECTED_ICON, true, itemID);
		}

		// All the work happens before the single yield, so it runs during the StartCoroutine call
		// itself.
		yield return null;
	}

	/// <summary>
	/// 시작을 보여줄 아이템
	/// </summary>
	/// <param name="cate"></param>
	/// <param name="sub_cate"></param>
	/// <returns></returns>
	private int GetStartItemID(E_MAIN_CATE cate, E_SUB_CATE sub_cate)
	{
		// Returns the id of the first visible item in the given sub category's list, or 0 when the
		// category node is missing or has no visible item.
		int itemID = 0;

		EquipDataNode equip_data = EquipDataManager.instance.GetMainCateItem(cate);
		if (null != equip_data)
		{
			List<EquipData> equipInfoList = equip_data.GetEquipData(sub_cate);

			for (int i = 0; i < equipInfoList.Count; i++)
			{
				EquipData equipData = equipInfoList[i];
				if (equipData != null && equipData.historyVisible)
				{
					itemID = equipData.id;
					break;
				}
			}
		}

		return itemID;
	}
}
