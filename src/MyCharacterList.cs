/*
 * Builds and maintains a scrollable grid of the player's character slots, used both in the manage
 * lobby and in the user-info scene. Update does the real work once each time the onStart_ flag is
 * raised by Start, OnEnable or the refresh event. In the manage scene it either rebuilds the list
 * or only scrolls back to the remembered selection, depending on SharedData.isManageClear[0].
 * UpdateList copies characters from the scene's source, sorts them (characters in slots 1–3 first,
 * then level or grade order), pulls tutorial characters to the front, and hands the list to the
 * grid. The selection is kept as both a csn and a slot index so it can be restored after a
 * rebuild.
 */
using UnityEngine;
using System.Collections.Generic;

using Monster;

[AddComponentMenu("Script/UI/newLobby/manage/Character/MyCharacterList")]
public class MyCharacterList : MonoBehaviour, IEventListener
{
	public GameObject _prefabMyCharSlot;
	public UILabel countLabel;
	public UIButton buttonExtend;
	public Transform sortIconTransForm;
	public UISprite m_spriteSelected;
	public UILabel ParticipantLable;
	public GameObject allSellBtn = null;
	/// <summary>
	/// Tweeners on the selection sprite, fetched once in Awake and replayed from the start by
	/// ShowSelectedCharacter.
	/// </summary>
	private UITweener[] m_tweenerSelected = null;
	/// <summary>
	/// Raised by Start, OnEnable and the refresh event; Update does nothing until it is true and
	/// lowers it again after one pass.
	/// </summary>
	private bool onStart_ = false;
	/// <summary>
	/// Chooses SortByGradeUp over SortByGradeDown. OnGradeSort toggles it, and in the user-info
	/// scene it is read back from the sort icon's rotation.
	/// </summary>
	private bool isHighGradeSort_ = true;
	/// <summary>
	/// When set, level order wins over either grade direction.
	/// </summary>
	private bool isLevelSort_ = false;

	private UICustomGrid _grid = null;
	private UIScrollView _scrollView = null;
	/// <summary>
	/// Zero means no character is selected; the checks treat any positive value as a selection.
	/// </summary>
	private long _selectedCharacterCSN = 0;
	/// <summary>
	/// -1 means no slot. It is the fallback when the csn can't be found, and it is clamped to the
	/// last list index before use.
	/// </summary>
	private int _selectedCharacterSlotIdx = -1;
	/// <summary>
	/// Holds CharacterData boxed as object because the grid takes this list directly; the comparers
	/// cast each item back.
	/// </summary>
	private List<object> _characterList = new List<object>();

	public long selectedCharacterCSN
	{
		get { return _selectedCharacterCSN; }
		set { _selectedCharacterCSN = value; }
	}

	public int selectedCharacterSlotIdx
	{
		get { return _selectedCharacterSlotIdx; }
		set { _selectedCharacterSlotIdx = value; }
	}

	void Awake()
	{
		// Both lookups are dereferenced later without null checks, so the grid must sit on this
		// object and the scroll view on an ancestor.
		_grid = gameObject.GetComponent<UICustomGrid>();
		_scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (null != m_spriteSelected)
		{
			m_tweenerSelected = m_spriteSelected.GetComponents<UITweener>();
		}
	}

	void Start()
	{
		EventManager.AddEventListener(GlobalEvents.UI_PARTY_CHANGED, this, "UpdateList", true);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_SELL_REPOSITION_CHARACTERLIST, gameObject, "Reposition");
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_CLICK_CHARACTER, gameObject, "OnClickOfIndex");
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_UPDATE_INVENTORY_SLOT_COUNT, gameObject, "UpdateList");
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_COSTUME_CHANGE, gameObject, "UpdateList");
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_RANDOM_LEVELUP, gameObject, "UpdateList");
		// The refresh event routes to OnEnable, which only raises onStart_, so the rebuild or
		// scroll happens on the next Update.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_MYCHARLIST_REFRESH, gameObject, "OnEnable");

		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.REFRESH_CHARACTER_LIST_FROM_SEARCH, gameObject, "SearchingCharacterSelectScroll");

		// Forces the first Update in the manage scene to do a full rebuild rather than only a
		// scroll.
		if (0 < SharedData.isManageClear.Length)
		{
			SharedData.isManageClear[0] = true;
		}

		onStart_ = true;
		// Calling Update directly builds the list during Start instead of waiting a frame.
		Update();
	}

	void OnEnable()
	{
		onStart_ = true;
	}

	void SearchingCharacterSelectScroll()
	{
		if(LobbySceneBase.IsCurrentScene(LobbyScene.Manage) )
		{
			if (0L < selectedCharacterCSN || 0 <= selectedCharacterSlotIdx)
			{
				UpdateListScroll();
			}
		}
	}

	void Update()
	{
		if (false == onStart_)
		{
			return;
		}

		if (null != ParticipantLable)
		{
			ParticipantLable.text = (CommonConst.IsParticipant_Char) ? Localization.Localize(text_id:"COMMON161") : Localization.Localize(text_id:"COMMON162");
		}
		if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage))
		{
			// When the clear flag is down, the existing grid is kept and only scrolled back to the
			// remembered selection.
			if (SharedData.isManageClear[0])
			{
				UpdateList();
			}
			else
			{
				// During the enchant tutorial's character-click step, the grid is reset to the top
				// instead of scrolling to a selection.
				if (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.ENCHANT) && null != TutorialUI.instance && TutorialDataManager.instance.currentStep == ConstTutorialStep.TS_ENCHANT_CHAR_CLICK)
				{
					_grid.repositionNow = true;
					_scrollView.ResetPosition();
				}
				else if (0L < _selectedCharacterCSN || 0 <= _selectedCharacterSlotIdx)
				{
					UpdateListScroll();
				}
				// This early return skips the allSellBtn update below.
				onStart_ = false;
				return;
			}
		}
		else
		{
			UpdateList();
		}
		
		if (null != allSellBtn)
			allSellBtn.SetActive(FriendManager.instance.myData.sell_character_multiple_enabled == 1 ? true : false);
		onStart_ = false;
	}

	void OnDestroy()
	{
		EventManager.RemoveEventListener(this);
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeAllEventListeners(gameObject);
		}
	}

	void OnDisable()
	{
		// The manage scene keeps its grid while disabled so a later enable can just scroll.
		// Leaving to any other scene clears the grid and raises every clear flag, so the next
		// visit rebuilds.
		if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage))
		{
			return;
		}

		_grid.Clear();
		if (false == SharedData.isManageClear[0])
		{
			for (int i = 0; i < SharedData.isManageClear.Length; ++i)
			{
				SharedData.isManageClear[i] = true;
			}
		}
	}

	public void OnBack()
	{
		selectedCharacterCSN = 0;
		selectedCharacterSlotIdx = -1;
	}

	void UpdateList()
	{
		_grid.Clear();
		_characterList.Clear();

		if (LobbySceneBase.IsCurrentScene(LobbyScene.UserInfo))
		{
			for (int i = 0; i < UserInfoMain.instance.character_list.Count; ++i)
			{
				_characterList.Add(UserInfoMain.instance.character_list[i]);
			}

			if (sortIconTransForm != null)
			{
				// A z component of 0 on the icon's rotation means high-grade order; OnGradeSort
				// writes that value.
				isHighGradeSort_ = sortIconTransForm.localRotation.z == 0 ? true : false;
			}
		}
		else
		{
			if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage))
			{
				// Lowering the flag makes later Update passes in the manage scene only scroll
				// until something raises it again.
				SharedData.isManageClear[0] = false;
			}
			for (int i = 0; i < FriendManager.instance.myData.character_list.Count; ++i)
			{
				CharacterData charData = FriendManager.instance.myData.character_list[i];
				if (null == charData)
				{
					continue;
				}

				// With participant display off, each character's participant flag is recomputed
				// from CheckUsingCharacter before it is listed.
				if (false == CommonConst.IsParticipant_Char)
				{
					charData.participant = CommonUtil.CheckUsingCharacter(charData);
				}

				_characterList.Add(charData);
			}
		}

		if (isLevelSort_)
		{
			_characterList.Sort(SortByLevel);
		}
		else if (isHighGradeSort_)
		{
			_characterList.Sort(SortByGradeUp);
		}
		else
		{
			_characterList.Sort(SortByGradeDown);
		}

		// Tutorial characters are taken by csn ENCHANT_TUTORIAL_CSN_OFFSET - i and moved to index
		// i. The object inserted is the one returned by GetMyCharacterData, not the list entry
		// that was removed.
		if ( FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.COMPOSE) )
		{
			// 튜토리얼 연출용
			for (int i = 0; i < 2; ++i)
			{
				CharacterData characterData = FriendManager.instance.GetMyCharacterData(CommonConst.ENCHANT_TUTORIAL_CSN_OFFSET - i);
				if (characterData != null)
				{
					for (int idx = 0; idx < _characterList.Count; ++idx)
					{
						CharacterData sortCharacterData = _characterList[idx] as CharacterData;
						if (false == (sortCharacterData.csn == CommonConst.ENCHANT_TUTORIAL_CSN_OFFSET - i))
						{
							continue;
						}

						_characterList.RemoveAt(idx);
						_characterList.Insert(i, characterData);
						break;
					}
				}
			}
		}
		else if ( FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.DUNGEON) )
		{
			// 튜토리얼 연출용
			for (int idx = 0; idx < _characterList.Count; ++idx)
			{
				CharacterData charData = _characterList[idx] as CharacterData;
				if (charData.character != CommonConst.characterTutorialTeamJoin)
				{
					continue;
				}

				_characterList.RemoveAt(idx);
				_characterList.Insert(0, charData);
				break;
			}
		}
		else if ( FriendManager.instance.IsTutorialPlaying( TUTORIAL_STEP.EVOLVE ) )
		{
			// For example, material counts of {2, 1} give 1 + 3 = 4 characters, csn OFFSET down to
			// OFFSET - 3, placed at indices 0 to 3.
			int characterCount = 1; // 연출하고자 하는 캐릭터를 하나 먼저 세주고 시작함.
			for (int i = 0; i < CommonConst.EvolveTutorialMaterialCount.Length; ++i)
				characterCount += CommonConst.EvolveTutorialMaterialCount[i];

			for (int i = 0; i < characterCount; ++i)
			{
				CharacterData characterData = FriendManager.instance.GetMyCharacterData( CommonConst.ENCHANT_TUTORIAL_CSN_OFFSET - i );
				if (characterData != null)
				{
					// 내 캐릭터들 중 존재하는 튜토리얼 캐릭터를 찾음.
					for (int idx = 0; idx < _characterList.Count; ++idx)
					{
						CharacterData sortCharacterData = _characterList[idx] as CharacterData;

						if (false == (sortCharacterData.csn == CommonConst.ENCHANT_TUTORIAL_CSN_OFFSET - i))
						{
							continue;
						}

						_characterList.RemoveAt(idx);
						_characterList.Insert(i, characterData);
						break;
					}
				}
			}
		}

		_grid.SetDataList(_prefabMyCharSlot, _characterList);
		_grid.repositionNow = true;
		_scrollView.ResetPosition();

		if (null != _scrollView.verticalScrollBar)
		{
			_scrollView.verticalScrollBar.gameObject.SetActive((0 < _characterList.Count) ? true : false);
		}

		if (null != ManageMain.instance)
		{
			// The csn is looked up first, and a csn that is no longer listed is dropped. The slot
			// index is the fallback: slot 10 in a 7-item list shows item 6. On an empty list Min
			// gives -1, so nothing is shown.
			int selectedIndex = -1;
			if (0 != selectedCharacterCSN)
			{
				selectedIndex = GetMyCharacterListIdx(selectedCharacterCSN);
				if (0 > selectedIndex)
				{
					selectedCharacterCSN = 0;
				}
			}
			if (0 > selectedIndex && 0 <= selectedCharacterSlotIdx)
			{
				selectedIndex = Mathf.Min(selectedCharacterSlotIdx, _characterList.Count - 1);
			}
			if (0 <= selectedIndex)
			{
				_grid.ShowItem(selectedIndex);
			}

			// The selection is forgotten unless the info panel is open, so a later rebuild does
			// not jump back to it.
			if (false == ManageMain.instance.isInfoOpen && false == CharacterInfoManage.isShow())
			{
				selectedCharacterCSN = 0;
				selectedCharacterSlotIdx = -1;
			}
		}

		UpdateCount();

		if (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.DUNGEON))
		{
			// The dungeon tutorial locks input after each rebuild.
			TutorialUI.InputLock();
		}
	}

	/// <summary>
	/// Restores the selection like the end of UpdateList but without rebuilding. It resets the
	/// scroll before ShowItem so ShowItem starts from the top position.
	/// </summary>
	void UpdateListScroll()
	{
		if (null != ManageMain.instance)
		{
			int selectedIndex = -1;
			if (0 != selectedCharacterCSN)
			{
				selectedIndex = GetMyCharacterListIdx(selectedCharacterCSN);
				if (0 > selectedIndex)
				{
					selectedCharacterCSN = 0;
				}
			}

			if (0 > selectedIndex && 0 <= selectedCharacterSlotIdx)
			{
				selectedIndex = Mathf.Min(selectedCharacterSlotIdx, _characterList.Count - 1);
			}
			if (0 <= selectedIndex)
			{
				_grid.repositionNow = true;
				_scrollView.ResetPosition();
				_grid.ShowItem(selectedIndex);
			}

			if (false == ManageMain.instance.isInfoOpen && false == CharacterInfoManage.isShow())
			{
				selectedCharacterCSN = 0;
				selectedCharacterSlotIdx = -1;
			}
		}
	}

	void ClearList()
	{
	}

	// MainPart의 Evolve, Compose에서 재료로 넣을 경우 상위에서 지워지니 밑에있는 리스트 삭제때문에 다 리로딩하지 않고
	// 미리 계산해둔 다음 밑에만 지우고 리포지션만 수행해줌.
	void Reposition(CustomEventObj evt)
	{
		// The argument must be a boxed long. Only the first matching slot is deleted, and if no
		// slot matches the whole list is rebuilt.
		long csn = (long)evt.arguments["csn"];
		bool bReposition = false;
		int itemCount = _grid.GetItemCount();

		for (int i = 0; i < itemCount; ++i)
		{
			GameObject gridItem = _grid.GetItem(i);

			if (gridItem == null)
				continue;

			MyCharacterSlot characterSlot = gridItem.GetComponent<MyCharacterSlot>();
			if (characterSlot == null)
				continue;

			if (characterSlot.data.csn == csn)
			{
				_grid.DeleteItem(i);
				bReposition = true;
				break;
			}			
		}

		if (bReposition)
		{
			// With 8 or fewer items the scroll view goes back to the top. Otherwise only the grid
			// is repositioned, which keeps the current scroll position.
			if (_grid.GetItemCount() <= 8)
			{
				UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
				scrollView.ResetPosition();
			}
			else
				_grid.Reposition();

			UpdateCount();
		}
		else
			UpdateList();
	}

	void OnClickOfIndex(CustomEventObj evt)
	{
		// The index must name an existing grid item that carries a MyCharacterSlot; the slot's own
		// click handling then runs.
		int index = (int)evt.arguments["index"];
		MyCharacterSlot slot = _grid.GetItem(index).GetComponent<MyCharacterSlot>();
		slot.OnClick();
	}

	void UpdateCount()
	{
		if (null != countLabel)
		{
			// Formatted with the current character count and the inventory capacity.
			countLabel.text = string.Format(Localization.Localize("LOBBY16"), GetCharacterCount(), FriendManager.instance.myData.total_inventory_character);
		}
		if (buttonExtend != null)
		{
			// A negative result from GetCharacterSlotExpandSlot disables the extend button.
			if (0 > FriendManager.instance.GetCharacterSlotExpandSlot())
			{
				buttonExtend.isEnabled = false;
			}
			else
			{
				buttonExtend.isEnabled = true;
			}
		}
	}

	int GetCharacterCount()
	{
		if (false == LobbySceneBase.IsCurrentScene(LobbyScene.UserInfo))
		{
			return FriendManager.instance.myData.character_list.Count;
		}
		return UserInfoMain.instance.character_list.Count;
	}

	/// <summary>
	/// A toggle handler that shares its name with the static comparer below. A false isActive, such
	/// as a toggle being switched off, is ignored.
	/// </summary>
	void SortByLevel(bool isActive)
	{
		if (isActive == false)
			return;

		isLevelSort_ = true;
		UpdateList();
	}

	void SortByGrade(bool isActive)
	{
		if (isActive == false)
			return;


		isLevelSort_ = false;
		UpdateList();
	}

	void OnGradeSort()
	{
		// The list order is about to change, so a remembered selection is dropped.
		if (0L < selectedCharacterCSN)
		{
			selectedCharacterCSN = 0;
			selectedCharacterSlotIdx = -1;
		}

		isHighGradeSort_ = !isHighGradeSort_;

		if (sortIconTransForm != null)
		{
			Quaternion rot = Quaternion.identity;
			// The z component is written directly; UpdateList later reads it back as z == 0.
			rot.z = isHighGradeSort_ ? 0 : -180;
			sortIconTransForm.localRotation = rot;
		}

		UpdateList();
	}

	/// <summary>
	/// Returns 1, 2 or 3 when the csn is in the player's first, second or third slot, and 0
	/// otherwise. The user-info scene delegates to UserInfoMain.
	/// </summary>
	static int GetUsingSlot(long csn)
	{
		if (false == LobbySceneBase.IsCurrentScene(LobbyScene.UserInfo))
		{
			if (csn == FriendManager.instance.myData.csn)
			{
				return 1;
			}
			if (csn == FriendManager.instance.myData.slot2csn)
			{
				return 2;
			}
			if (csn == FriendManager.instance.myData.slot3csn)
			{
				return 3;
			}
			return 0;
		}
		return UserInfoMain.instance.GetUsingSlot(csn);
	}

	/// <summary>
	/// Orders slot 1 before slot 2, slot 2 before slot 3, and slot 3 before unslotted characters.
	/// For example, l in slot 0 and r in slot 2 falls through to r == 2 and returns 1, so r comes
	/// first. Ties go to CommonUtil.SortByGrade.
	/// </summary>
	static int SortByGradeUp(object l_value, object r_value)
	{
		CharacterData l_charData = (CharacterData)l_value;
		CharacterData r_charData = (CharacterData)r_value;

		int l_usingSlot = GetUsingSlot(l_charData.csn);
		int r_usingSlot = GetUsingSlot(r_charData.csn);
		if (l_usingSlot != r_usingSlot)
		{
			if (l_usingSlot == 1)
				return -1;
			if (r_usingSlot == 1)
				return 1;
			if (l_usingSlot == 2)
				return -1;
			if (r_usingSlot == 2)
				return 1;
			if (l_usingSlot == 3)
				return -1;
			if (r_usingSlot == 3)
				return 1;
		}
		return CommonUtil.SortByGrade(l_charData, r_charData);
	}

	static int SortByGradeDown(object l_value, object r_value)
	{
		CharacterData l_charData = (CharacterData)l_value;
		CharacterData r_charData = (CharacterData)r_value;

		int l_usingSlot = GetUsingSlot(l_charData.csn);
		int r_usingSlot = GetUsingSlot(r_charData.csn);
		if (l_usingSlot != r_usingSlot)
		{
			if (l_usingSlot == 1)
				return -1;
			if (r_usingSlot == 1)
				return 1;
			if (l_usingSlot == 2)
				return -1;
			if (r_usingSlot == 2)
				return 1;
			if (l_usingSlot == 3)
				return -1;
			if (r_usingSlot == 3)
				return 1;
		}
		// Arguments are swapped relative to SortByGradeUp, reversing the grade order while keeping
		// slotted characters first.
		return CommonUtil.SortByGrade(r_charData, l_charData);
	}

	static int SortByLevel(object l_value, object r_value)
	{
		CharacterData l_charData = (CharacterData)l_value;
		CharacterData r_charData = (CharacterData)r_value;

		int l_usingSlot = GetUsingSlot(l_charData.csn);
		int r_usingSlot = GetUsingSlot(r_charData.csn);
		if (l_usingSlot != r_usingSlot)
		{
			if (l_usingSlot == 1)
				return -1;
			if (r_usingSlot == 1)
				return 1;
			if (l_usingSlot == 2)
				return -1;
			if (r_usingSlot == 2)
				return 1;
			if (l_usingSlot == 3)
				return -1;
			if (r_usingSlot == 3)
				return 1;
		}

		int l_grade = CharacterDataManager.GetCharacterGrade(l_charData.character);
		int r_grade = CharacterDataManager.GetCharacterGrade(r_charData.character);

		// Sorted by level, grade and enchant level, each descending, then by name ascending.
		if (l_charData.level > r_charData.level) return -1;
		if (l_charData.level < r_charData.level) return 1;
		if (l_grade > r_grade) return -1;
		if (l_grade < r_grade) return 1;
		if (l_charData.enchant_lv > r_charData.enchant_lv) return -1;
		if (l_charData.enchant_lv < r_charData.enchant_lv) return 1;
		return string.Compare(CharacterDataManager.GetCharacterName(l_charData.character, 0), CharacterDataManager.GetCharacterName(r_charData.character, 0));
	}

	public int GetMyCharacterListIdx(long csn)
	{
		// Returns -1 when the csn is not in the current list.
		return _characterList.FindIndex(obj => (((CharacterData)obj).csn == csn));
	}

	public void SelectCharacter(long csn, bool refreshSlotIdx = true)
	{
		if (refreshSlotIdx)
		{
			// A csn of 0 or less clears the slot index to -1.
			SelectCharacterSlotIdx((0L < csn) ?GetMyCharacterListIdx(csn) : -1);
		}
		selectedCharacterCSN = csn;
	}

	public void SelectCharacterSlotIdx(int slotIdx)
	{
		selectedCharacterSlotIdx = slotIdx;
	}

	public void ShowSelectedCharacter(long csn)
	{
		if (null != m_spriteSelected)
		{
			if (0 != csn)
			{
				int idx = GetMyCharacterListIdx(csn);
				if (0 <= idx)
				{
					// Moves the sprite onto the slot, starts it almost transparent and replays
					// each tweener from the beginning; OnFinishedTween hides it when a tween ends.
					Vector3 position = _grid.GetSlotPosition(idx, 0);
					m_spriteSelected.transform.localPosition = position;
					m_spriteSelected.gameObject.SetActive(true);
					m_spriteSelected.alpha = 0.02f;

					if (m_tweenerSelected != null)
					{
						for (int i = 0; i < m_tweenerSelected.Length; ++i)
						{
							if (null != m_tweenerSelected[i])
							{
								m_tweenerSelected[i].ResetToBeginning();
								m_tweenerSelected[i].PlayForward();
							}
						}
					}
				}
			}
			else
			{
				HideSelectedCharacter();
			}
		}
	}

	public void HideSelectedCharacter()
	{
		if (null != m_spriteSelected)
		{
			m_spriteSelected.gameObject.SetActive(false);
		}
	}

	[NGUIEventHandler]
	void OnFinishedTween()
	{
		HideSelectedCharacter();
	}

	void OnPackageSell()
	{
		// The popup receives the current grade direction.
		CharacterPetSellPopup.Show(ManageMain.MANAGE_TAB.CHARACTER, isHighGradeSort_);
	}

	void OnJoin()
	{
		// Participant flags on the grid data are recomputed against the value before the toggle.
		// The label then shows the text that Update uses for the toggled value.
		int index = 0;
		while( index < _grid.GetItemCount() )
		{
			CharacterData charData = _grid.GetItemObject(index) as CharacterData;
			if (null != charData)
			{
				charData.participant = false;
				if (CommonConst.IsParticipant_Char)
				{
					charData.participant = CommonUtil.CheckUsingCharacter(charData);
				}
			}
			GameObject go = _grid.GetItem(index);
			if (null != go)
			{
				MyCharacterSlot slot = go.GetComponent<MyCharacterSlot>();
				if (null != slot)
				{
					slot.SetPriticipant();
				}
			}
			index++;
		}
		ParticipantLable.text = (false == CommonConst.IsParticipant_Char) ? Localization.Localize(text_id:"COMMON161") : Localization.Localize(text_id:"COMMON162");
		CommonConst.IsParticipant_Char = !CommonConst.IsParticipant_Char;
	}
}
