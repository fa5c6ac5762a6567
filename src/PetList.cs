/*
 * Shows the player's pets in a scrolling grid, taking them either from the user-info screen's list
 * or from the player's own list, depending on the current lobby scene. OnEnable and several events
 * only raise a dirty flag, and Update does the deferred rebuild once per flag; other events call
 * UpdateList directly. UpdateList copies the source pets and sorts them with equipped pets first,
 * then by grade. It hands them to the grid and restores focus from the remembered selection, by
 * CSN first and then by slot index. Slot 5 of SharedData.isManageClear tells the manage scene
 * whether the pet list must be rebuilt.
 */
using System.Collections.Generic;
using Monster;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/manage/Pet/PetList")]
public class PetList : MonoBehaviour, Monster.IEventListener
{
	public GameObject _prefab;
	public UICustomGrid _grid;
	public UIScrollView _scrollView;
	public UILabel _countLabel;
	public UIButton _extendButton;
	public Transform _sortIconTransform;
	public UISprite _selectedSprite;

	/// <summary>
	/// Tweens found on the selection sprite in Awake; ShowSelectedPet restarts them every time it
	/// shows the highlight.
	/// </summary>
	private UITweener[] _tweenerSelected = null;

	/// <summary>
	/// Dirty flag set by OnEnable, which the refresh event also reaches; Update consumes it and
	/// clears it after at most one rebuild.
	/// </summary>
	bool _update = false;
	/// <summary>
	/// CSN of the remembered selection, 0 meaning none; UpdateList uses it to refocus the grid
	/// after a rebuild.
	/// </summary>
	long _selectedPetCSN = 0;
	/// <summary>
	/// Grid index used for focus when the remembered CSN is no longer listed; -1 means none.
	/// </summary>
	int _selectedPetSlotIdx = 0;
	/// <summary>
	/// Picks SortByGradeUp when true and SortByGradeDown when false; OnGradeSort toggles it, and on
	/// the user-info screen it is read back from the sort icon's rotation.
	/// </summary>
	bool _isSortByHighGrade = true;
	/// <summary>
	/// Sorted pets handed to the grid by the last UpdateList; GetDataListIdxByCsn searches this
	/// list, so its indices follow the last rebuild.
	/// </summary>
	List<PetData> _dataList = new List<PetData>();
	List<object> _characterList = new List<object>();


	public UILabel ParticipantLable = null;

	public long selectedPetCSN	{ set	{ _selectedPetCSN = value;	} get	{ return _selectedPetCSN;	} }
	public int selectedPetSlotIdx	{ set	{ _selectedPetSlotIdx = value;	} get	{ return _selectedPetSlotIdx;	} }


	/// <summary>
	/// Clearing both selection values stops the next rebuild from refocusing any item.
	/// </summary>
	public void OnBack()
	{
		selectedPetCSN = 0;
		selectedPetSlotIdx = -1;


	}


	/// <summary>
	/// Falls back to the nearest ancestor scroll view when none is assigned in the inspector.
	/// </summary>
	void Awake()
	{
		if (_scrollView == null)
			_scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);

		if (null != _selectedSprite)
		{
			_tweenerSelected = _selectedSprite.GetComponents<UITweener>();
		}

	}


	/// <summary>
	/// Each manager's existence is checked before unregistering, so teardown does not call into a
	/// manager that is gone.
	/// </summary>
	void OnDestroy()
	{
		if (TManager<Monster.EventManager>.IsCreate())
			Monster.EventManager.RemoveEventListener(this);

		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeAllEventListeners(this.gameObject);
	}


	void Start()
	{
		// Handlers are bound by method name, so renaming UpdateList, Reposition, OnClickOfIndex or
		// OnEnable breaks these bindings silently.
		Monster.EventManager.AddEventListener(GlobalEvents.UI_PARTY_CHANGED, this, "UpdateList", true);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_SELL_REPOSITION_CHARACTERLIST, this.gameObject, "Reposition");
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_CLICK_CHARACTER, this.gameObject, "OnClickOfIndex");
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_UPDATE_INVENTORY_SLOT_COUNT, this.gameObject, "UpdateList");
		// Routing the refresh event to OnEnable only sets the dirty flag, so the rebuild waits for
		// the next Update.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_MYCHARLIST_REFRESH, this.gameObject, "OnEnable");

		if (SharedData.isManageClear.Length > 5)
		{   // 펫정보 갱신
			// Makes the first Update in the manage scene rebuild; the length check guards the
			// index read in later methods.
			SharedData.isManageClear[5] = true;
		}

	}


	void OnEnable()
	{
			_update = true;
	}


	void OnDisable()
	{
		// While the manage scene is current, the grid is kept as it is.
		if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage))
		{
			return;
		}

		_grid.Clear();

		// When the pet flag was already cleared by a rebuild, every manage flag is set again, so
		// each manage list rebuilds on its next enable.
		if (!SharedData.isManageClear[5])
		{
			for (int i=0; i<SharedData.isManageClear.Length; i++)
				SharedData.isManageClear[i] = true;
		}

	}


	void Update()
	{
		if (!_update)
			return;


		// In the manage scene, the participant label is refreshed and the list rebuilds only when
		// flag 5 is set; in any other scene every enable rebuilds.
		if ( LobbySceneBase.IsCurrentScene(LobbyScene.Manage) )
		{
			ParticipantLable.text = CommonConst.IsParticipant_Pet ? Localization.Localize("COMMON161") : Localization.Localize("COMMON162");
			if (SharedData.isManageClear[5])
				UpdateList();
		}
		else
			UpdateList();



		_update = false;
	}


	private void UpdateList()
	{
		_grid.Clear();
		_dataList.Clear();

		// On the user-info screen, pets are copied without a null check, and the sort direction is
		// read from the icon: a z rotation of exactly 0 selects SortByGradeUp.
		if (LobbySceneBase.IsCurrentScene(LobbyScene.UserInfo))
		{
			for(int i=0; i<UserInfoMain.instance.pet_list.Count; i++)
			{
				_dataList.Add(UserInfoMain.instance.pet_list[i]);
			}

			if (_sortIconTransform != null)
			{
				_isSortByHighGrade = _sortIconTransform.localRotation.z == 0 ? true : false;
			}
		}
		else
		{
			if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage))
			{
				// Marks the pet list as current, so later enables in the manage scene skip the
				// rebuild until the flag is set again.
				SharedData.isManageClear[5] = false;
			}

			for (int i=0; i<FriendManager.instance.myData.pet_list.Count; i++)
			{
				PetData petData = FriendManager.instance.myData.pet_list[i];
				if (petData != null)
				{
					// Outside participant mode, each pet's participant flag is recomputed from
					// CheckUsingPet before display.
					if (!CommonConst.IsParticipant_Pet)
						petData.participant = CommonUtil.CheckUsingPet(petData);

					_dataList.Add(petData);
				}
			}
		}

		if (_isSortByHighGrade)
			_dataList.Sort(SortByGradeUp);
		else
			_dataList.Sort(SortByGradeDown);


		// The grid takes a List<object>, so the typed list is copied element by element.
		List<object> displayList = new List<object>();
		for (int i=0; i<_dataList.Count; i++)	{	displayList.Add(_dataList[i]);	}

		_grid.SetDataList(_prefab, displayList);

		_grid.repositionNow = true;
		_scrollView.ResetPosition();

		// The vertical scroll bar is shown only when at least one pet is listed.
		if (_scrollView.verticalScrollBar != null) _scrollView.verticalScrollBar.gameObject.SetActive(displayList.Count > 0);

		if (ManageMain.instance != null)
		{
			int focusIndex = -1;
			// 캐릭터 reload 같은 정보 갱신으로 다시 불러낸거면 선택저장된 정보 최우선으로
			if (selectedPetCSN != 0)
			{
				focusIndex = GetDataListIdxByCsn(selectedPetCSN);

				if (focusIndex < 0)
					selectedPetCSN = 0;
			}

			// Example: slot 7 is remembered but 5 pets remain, so the result is min(7, 4) = 4, the
			// last item; with an empty list min(7, -1) = -1 and nothing is focused.
			if (focusIndex < 0 && selectedPetSlotIdx >= 0)	// 교배로 펫이 사용불가가 될 경우 같은 슬롯위치 기준으로 포커스
			{
				focusIndex = Mathf.Min(selectedPetSlotIdx, _dataList.Count-1);
			}

			if (focusIndex >= 0)
				_grid.ShowItem(focusIndex);


			// 캐릭터 상세정보 띄우고있던게 아니면 선택정보 초기화
			if (!CharacterInfoManage.isShow())
			{
				selectedPetCSN = 0;
				selectedPetSlotIdx = -1;
			}
		}

		UpdateCount();
	}


	/// <summary>
	/// Returns -1 when the CSN is not in the last rebuilt list.
	/// </summary>
	public int GetDataListIdxByCsn(long csn)
	{
		return _dataList.FindIndex(pet => pet.csn == csn);
	}


	private void UpdateCount()
	{
		if (_countLabel != null)
		{
			// Fills the localized format with the current pet count and the inventory's maximum;
			// the extend button is enabled only when the inventory reports it can expand.
			_countLabel.text = string.Format(Localization.Localize("LOBBY16"), GetPetCount(), FriendManager.instance.myData.inventory_pet_info.max_count);
		}

		if (_extendButton != null)
		{
			if (FriendManager.instance.myData.inventory_pet_info.IsAbleExpand())
			{
				_extendButton.isEnabled = true;
			}
			else
			{
				_extendButton.isEnabled = false;
			}
		}
	}


	/// <summary>
	/// Counts the source list for the current scene, not the grid items.
	/// </summary>
	private int GetPetCount()
	{
		if (!LobbySceneBase.IsCurrentScene(LobbyScene.UserInfo))
		{
			return FriendManager.instance.myData.pet_list.Count;
		}
		else
		{
			return UserInfoMain.instance.pet_list.Count;
		}
	}


	/// <summary>
	/// Clears a positive selection, flips the direction and sets the icon's z rotation to 0 or a
	/// nonzero value, which UpdateList reads back on the user-info screen.
	/// </summary>
	private void OnGradeSort()
	{
		// 선택정보 초기화
		if (0 < selectedPetCSN)
		{
			selectedPetCSN = 0;
			selectedPetSlotIdx = -1;
		}

		_isSortByHighGrade = !_isSortByHighGrade;

		if (_sortIconTransform != null)
		{
			Quaternion rotation = Quaternion.identity;
			rotation.z = _isSortByHighGrade ? 0f : -180f;
			_sortIconTransform.localRotation = rotation;
		}
		UpdateList();
	}

	/// <summary>
	/// Removes the grid slot whose pet matches the event's CSN. At 8 or fewer remaining items the
	/// scroll view is reset, otherwise the grid is repositioned. When no slot matches, the whole
	/// list is rebuilt.
	/// </summary>
	private void Reposition(CustomEventObj evt)
	{
		long csn = (long)evt.arguments["csn"];
		bool isRemoved = false;

		int count = _grid.GetItemCount();
		for (int i=0; i<count; i++)
		{
			GameObject go = _grid.GetItem(i);
			if(go == null) { continue; }

			PetSlot petslot = go.GetComponent<PetSlot>();
			if(petslot == null) { continue; }

			if(petslot.data.csn == csn)
			{
				_grid.DeleteItem(i);

				isRemoved = true;
				break;
			}
		}

		if (isRemoved)
		{
			if (_grid.GetItemCount() <= 8)
			{
				UIScrollView _scrollview = NGUITools.FindInParents<UIScrollView>(gameObject);
				_scrollview.ResetPosition();
			}
			else
			{
				_grid.Reposition();
			}

			UpdateCount();
		}
		else
		{
			// 삭제된 대상이 안보일 경우 재구성
			UpdateList();
		}
	}


	/// <summary>
	/// Outside the user-info screen, a pet counts as equipped only when its CSN equals the player's
	/// slotPetcsn.
	/// </summary>
	private static bool GetUsingPetSlot(long csn)
	{
		if (!LobbySceneBase.IsCurrentScene(LobbyScene.UserInfo))
		{
			if (csn == FriendManager.instance.myData.slotPetcsn)
				return true;
		}
		else
		{
			return UserInfoMain.instance.GetUsingPetSlot(csn);
		}

		return false;
	}


	/// <summary>
	/// Equipped pets sort first in both directions; only pets with the same equipped state fall
	/// through to the grade comparison, whose arguments are swapped in SortByGradeDown.
	/// </summary>
	private static int SortByGradeUp(PetData l_value, PetData r_value)
	{
		bool l_using	= GetUsingPetSlot(l_value.csn);
		bool r_using	= GetUsingPetSlot(r_value.csn);

		if (l_using != r_using)
		{
			if (l_using) return -1;
			if (r_using) return 1;
		}

		return CommonUtil.PetDataSortByGrade(l_value, r_value);
	}


	private static int SortByGradeDown(PetData l_value, PetData r_value)
	{
		bool l_using	= GetUsingPetSlot(l_value.csn);
		bool r_using	= GetUsingPetSlot(r_value.csn);

		if (l_using != r_using)
		{
			if (l_using) return -1;
			if (r_using) return 1;
		}

		return CommonUtil.PetDataSortByGrade(r_value, l_value);
	}


	/// <summary>
	/// With refreshSlotIdx, the slot index comes from the pet's current list position, or -1 for a
	/// CSN of 0 or less; pass false to keep the previous slot index.
	/// </summary>
	public void SelectPet(long csn, bool refreshSlotIdx=true)
	{
		if (refreshSlotIdx)
			SelectPetSlotIdx(0<csn ? GetDataListIdxByCsn(csn) : -1);

		selectedPetCSN = csn;
	}


	public void SelectPetSlotIdx(int slotIdx)
	{
		selectedPetSlotIdx = slotIdx;
	}


	/// <summary>
	/// Moves the highlight to the pet's grid slot, shows it at alpha 0.02 and replays its tweens
	/// from the start. A CSN not in the list leaves the highlight as it is, and a CSN of 0 hides
	/// it.
	/// </summary>
	public void ShowSelectedPet(long csn)
	{
		if (_selectedSprite != null)
		{
			if (csn != 0)
			{
				int index = GetDataListIdxByCsn(csn);

				if (index >= 0)
				{
					Vector3 pos = _grid.GetSlotPosition(index, 0f);

					_selectedSprite.transform.localPosition = pos;
					_selectedSprite.gameObject.SetActive(true);
					_selectedSprite.alpha = 0.02f;

					if (_tweenerSelected != null)
					{
						for (int i = 0; i < _tweenerSelected.Length; i++)
						{
							if (null != _tweenerSelected[i])
							{
								_tweenerSelected[i].ResetToBeginning();
								_tweenerSelected[i].PlayForward();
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
		if (_selectedSprite != null)
		{
			_selectedSprite.gameObject.SetActive(false);
		}
	}


	[NGUIEventHandler]
	void OnFinishedTween()
	{
		HideSelectedCharacter();
	}


	private void OnPackageSell()
	{
		CharacterPetSellPopup.Show(ManageMain.MANAGE_TAB.PET, _isSortByHighGrade);
	}

	/// <summary>
	/// Toggles participant mode. Each grid pet's flag is cleared and is recomputed only when the
	/// mode was on before the toggle. The label is set from the old value, inverted, so it matches
	/// Update's mapping for the new mode.
	/// </summary>
	private void OnJoin()
	{
		for (int i=0; i<_grid.GetItemCount(); i++)
		{
			PetData petData = _grid.GetItemObject(i) as PetData;
			if (petData != null)
			{
				petData.participant = false;

				if (CommonConst.IsParticipant_Pet)
					petData.participant = CommonUtil.CheckUsingPet(petData);
			}

			GameObject go = _grid.GetItem(i);
			if (go != null)
			{
				PetSlot petSlot = go.GetComponent<PetSlot>();
				if (petSlot != null)
				{
					petSlot.SetPriticipant();
				}
			}
		}

		ParticipantLable.text = !CommonConst.IsParticipant_Pet ? Localization.Localize("COMMON161") : Localization.Localize("COMMON162");

		CommonConst.IsParticipant_Pet = !CommonConst.IsParticipant_Pet;
	}
}
