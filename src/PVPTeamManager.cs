/*
 * Runs the PVP team-setup popup. It loads the player's saved decks from SharedData into a
 * DeckInfo, lets the player move characters and pets between decks and slots, and writes the
 * result back to SharedData and to a savepvpdeck request. Normal mode uses three decks of three
 * slots; SliverStar mode uses one deck. The deckInfo property picks the deck by
 * SharedData.pvpMode, so every method edits the deck for the current mode. Outside clicks set
 * selectedType and selectedCsn; ChangeCharacter and ChangePet read them and then reset them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PVPTeamManager : AbstractPopupUI<PVPTeamManager>, Monster.IEventListener
{
	/// <summary>
	/// In SliverStar mode, InitUILayout hides the button above every entry after the first one.
	/// </summary>
	public UISprite[] _tab;

	/// <summary>
	/// List-tab radio checkboxes. ActiveListTab matches their radioButtonID to choose currListTab,
	/// and InitUILayout hides entry 1 in SliverStar mode.
	/// </summary>
	public UICustomCheckbox[] _tabList;

    public GameObject _noticeObj;

    public UILabel _noticeLabel;

	public GameObject _selectArrow;
	public GameObject _selectPetArrow;

    public GameObject _attackTypeHelp;
    public GameObject _attackTypeBack;

    /// <summary>
    /// settingLock indexes entries 0 to 2 directly, so this array needs at least three entries.
    /// </summary>
    public UISprite[] _tabLock;

    /// <summary>
    /// One panel per list tab. ActiveListTab keeps only the panel at currListTab active.
    /// </summary>
    public GameObject[] tabListObject = null;

	/// <summary>
	/// Static, so it outlives a single showing. CheckSameEvolveCharacter sets it while
	/// SettingTempList loads a deck. Show then shows ERROR175 and clears it, unless the rookie PVP
	/// tutorial is playing; in that case the flag stays set for a later Show.
	/// </summary>
	static bool _showEvolveWarningPopup = false;

	/// <summary>
	/// Cast to Int32, this value is the deck index used by ChangeCharacter, ChangePet and the
	/// oriental/destruction checks. SettingPvPGrade casts deck indexes back to this enum. It stays
	/// E_PT_NONE until a tab checkbox changes it.
	/// </summary>
	private E_PVPTAB _currTab = E_PVPTAB.E_PT_NONE;
	public E_PVPTAB currTab
	{
		get
		{
			return _currTab;
		}

		set
		{
			_currTab = value;
		}
	}

	/// <summary>
	/// Index into _tabList and tabListObject; -1 until ActiveListTab picks a tab.
	/// </summary>
	private Int32 _currListTab = -1;
	public Int32 currListTab
	{
		get
		{
			return _currListTab;
		}

		set
		{
			_currListTab = value;
		}
	}

	/// <summary>
	/// Holds a CustomButtonInfo type. ChangeCharacter acts only on TYPE_SLOT_CHARACTER and
	/// ChangePet only on TYPE_SLOT_PET, and both reset it to TYPE_NONE.
	/// </summary>
	private int _selectedType = -1;
	public int selectedType
	{
		get
		{
			return _selectedType;
		}
		set
		{
			_selectedType = value;
		}
	}

    /// <summary>
    /// -1 means nothing is selected. OnActivate and ActiveListTab cancel the selection whenever
    /// this is above -1.
    /// </summary>
    private Int64 _selectedCsn = -1;
    public Int64 selectedCsn
    {
        get
        {
            return _selectedCsn;
        }
        set
        {
            _selectedCsn = value;
        }
    }

	/// <summary>
	/// Normal-mode deck, filled as three decks of three slots by SettingTempList.
	/// </summary>
	private DeckInfo _deckInfo = new DeckInfo(3, 3);

	/// <summary>
	/// Slot clicked by the tutorial. OnStepEnd fills it from the first list item if it is unset.
	/// </summary>
	public MyCharacterSlot _tutorialFirstSlot;

	/// <summary>
	/// SliverStar-mode deck; SettingTempList fills only deck 0.
	/// </summary>
	private DeckInfo _silverStarDeckInfo = new DeckInfo(1, 3);

	/// <summary>
	/// Finds the deck and slot holding the character, then removes it from that position.
	/// </summary>
	public void EmptySlot(Int64 a_csn)
	{
		KeyValuePair<Int32, Int32> pair = deckInfo.GetDeckSlotByCharacterCSN(a_csn);
		deckInfo.RemoveCharacterData(pair.Key, pair.Value);
	}

	/// <summary>
	/// Finds the deck whose pet slot holds this pet, then clears that slot.
	/// </summary>
	public void EmptyPetSlot(Int64 a_csn)
	{
		Int32 idx = deckInfo.GetDeckIndexByPetCSN(a_csn);
		deckInfo.RemovePetData(idx);
	}

	// |DeckInfo|을(를) 반환합니다.
	public DeckInfo deckInfo
	{
		// Mode is checked on every access, so changing SharedData.pvpMode switches which deck all
		// later reads and edits touch.
		get
		{
			if ( SharedData.pvpMode == PVP_Mode.SliverStar )
				return _silverStarDeckInfo;

			return _deckInfo;
		}
	}

	/// <summary>
	/// Order matters: the deck must load before grades and locks are set, and SettingTempList may
	/// raise _showEvolveWarningPopup before it is tested below. The tutorial takes priority over
	/// the warning popup.
	/// </summary>
	public static void Show()
	{
		instance.OnShow(null, string.Empty);
		instance.InitUILayout();
		instance.SettingTempList();
		instance.SettingPvPGrade();
        instance.settingLock();
		if(FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.NEWROOKIEPVP))
		{
			TutorialUI.Show(ConstTutorialStep.TS_NEWPVP_3208, instance.gameObject);
		}
		else if( _showEvolveWarningPopup )
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR175"));
			_showEvolveWarningPopup = false;
		}
	}

	/// <summary>
	/// Drives the rookie PVP tutorial. Step 3209 clicks the first list item and shows 3210. Step
	/// 3211 places the selected character into slot 1 of the current tab and shows 3212. Step 3213
	/// reports the tutorial as finished.
	/// </summary>
	void OnStepEnd(TutorialData data)
	{
		if( data.step == ConstTutorialStep.TS_NEWPVP_3209 )
		{
			if( null == _tutorialFirstSlot )
			{
				_tutorialFirstSlot = NewPVPSelectCharList.instance.GetItem(0);
			}
			if( null != _tutorialFirstSlot )
			{
				_tutorialFirstSlot.OnClick();
				TutorialUI.Show(ConstTutorialStep.TS_NEWPVP_3210, gameObject);
			}
		}
		else if( data.step == ConstTutorialStep.TS_NEWPVP_3211 )
		{
			// ChangeCharacter takes a 1-based slot, so 1 means slot index 0.
			ChangeCharacter(1);
			TutorialUI.Show(ConstTutorialStep.TS_NEWPVP_3212, gameObject);
		}
		else if( data.step == ConstTutorialStep.TS_NEWPVP_3213 )
		{
			FriendManager.instance.SendTutorialEnd(TUTORIAL_STEP.NEWROOKIEPVP, null);
		}
	}

	/// <summary>
	/// Comparison-shaped wrapper that orders characters by CommonUtil.SortByGrade.
	/// </summary>
	Int32 SortByLevel(CharacterData d1, CharacterData d2)
	{
		return CommonUtil.SortByGrade(d1, d2);
	}


    /// <summary>
    /// A lookup result of -1 means the character is not in the SliverStar deck; any index from 0 up
    /// counts as in the team.
    /// </summary>
    public Boolean isInTeamSilverStar(Int64 a_csn)
    {
        if (_silverStarDeckInfo != null)
            return -1 < _silverStarDeckInfo.GetDeckSlotIndexByCharacterCSN(a_csn) ? true : false;

        return false;
    }

    /// <summary>
    /// Checks the SliverStar deck first and then the deck for the current mode, so a character
    /// placed in either deck counts as in the team.
    /// </summary>
    public static Boolean isInTeamPvP(Int64 a_csn)
    {
        if (instance.deckInfo != null)
        {
			if ( instance.isInTeamSilverStar(a_csn) )
				return true;

			return -1 < instance.deckInfo.GetDeckSlotIndexByCharacterCSN(a_csn) ? true : false;
        }

        return false;
    }

	public static E_PVPTAB GetCurrTab()
	{
		return instance.currTab;
	}

	/// <summary>
	/// SliverStar has only one deck, so this hides list tab 1 and every deck-tab button after the
	/// first. In normal mode it changes nothing and does not re-enable anything hidden before.
	/// </summary>
	public void InitUILayout()
	{
		if ( SharedData.pvpMode == PVP_Mode.SliverStar )
		{
			UICustomCheckbox checkbox = _tabList.SafeGet(1);
			if ( checkbox != null )
			{
				checkbox.gameObject.SetActive(false);
			}

			if ( _tab.IsValid() == true )
			{
				UISprite sprite = null;
				UIButton button = null;

				for ( Int32 i = 1; i < _tab.Length; ++i )
				{
					sprite = _tab.SafeGet(i);
					if ( sprite == null )
						continue;

					// Searches from the sprite upward, so the button may sit on the sprite itself
					// or on an ancestor.
					button = sprite.GetComponentInParent<UIButton>();
					if ( button == null )
						continue;

					button.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Loads the deck for the current mode. A deck stashed by TempSave wins, and it is nulled so it
	/// is used only once. Otherwise the deck is rebuilt from the stored csn and strategy lists. A
	/// final pass removes evolution-tree duplicates and copies each slot's strategy onto the
	/// character's data.
	/// </summary>
	public void SettingTempList()
	{
		Int32 i, j;

		if ( SharedData.pvpMode == PVP_Mode.SliverStar )
		{
			if ( SharedData._tempSilverStarDeckInfo != null )
			{
				_silverStarDeckInfo = SharedData._tempSilverStarDeckInfo;
				SharedData._tempSilverStarDeckInfo = null;
			}
			else
			{
				// Every stored SliverStar entry goes into deck 0 at slot i.
				Int32 count = SharedData.silverStarPvPInfoStorage.Count;

				for ( i = 0; i < count; ++i )
				{
					deckInfo.SetCharacterDeckInfo(0, i, SharedData.silverStarPvPInfoStorage[i].get(), (StrategyType)SharedData.silverStarPvPStrategyStorage[i]);
				}
			}
		}
		else
		{
			if ( SharedData._tempPVPDeckInfo != null )
			{
				_deckInfo = SharedData._tempPVPDeckInfo;
				SharedData._tempPVPDeckInfo = null;
			}
			else
			{
				Int32 count = SharedData.GetMyPvPInfoStorage().Count;

				for ( i = 0 ; i < count ; ++ i )
				{
					// The flat storage index maps to deck i/3 and slot i%3; for example i = 7
					// gives deck 2, slot 1. OnDeckSave writes storage in the same order.
					Int32 deckIdx = (i / 3);
					Int32 slotIdx = (i % 3);

					deckInfo.SetCharacterDeckInfo(deckIdx, slotIdx, SharedData.GetMyPvPInfoStorage_ByIndex(i), (StrategyType)SharedData.GetMyPvPStrategyStorage(i));
				}

				count = SharedData.GetMyPvPPetInfoStorage().Count;

				for ( i = 0 ; i < count ; ++ i )
				{
					// Pet storage index i is the pet for deck i.
					deckInfo.SetPetCSN(i, SharedData.GetMyPvPPetInfoStorage_ByIndex(i));
				}
			}
		}

		// Each character keeps the earliest slot it holds in deck-major order, because
		// CheckSameEvolveCharacter only clears later slots. Strategy is copied onto the character
		// because OnDeckSave and the slot edits read it from there.
		if ( deckInfo.decks != null )
		{
			for ( i = 0; i < deckInfo.decks.Length; ++i )
			{
				for ( j = 0; j < deckInfo.decks[i].csns.Length; ++j )
				{
					Int64 csn = deckInfo.decks[i].csns[j].get();
					CharacterData charData = FriendManager.instance.myData.character_list.Find(x => x.csn == csn);
					if ( charData != null )
					{
						CheckSameEvolveCharacter(charData.character, i, j);
						charData.strategyType = deckInfo.decks[i].strategyTypes[j];
					}
				}
			}
		}
	}

	/// <summary>
	/// Tags each stored character with its tab from storage position i/3; for example position 4
	/// gives tab 1. It reads the storage lists, not a stashed temp deck, and does nothing in
	/// SliverStar mode.
	/// </summary>
	void SettingPvPGrade()
	{
		if ( SharedData.pvpMode == PVP_Mode.SliverStar )
			return;

		Int32 count = SharedData.GetMyPvPInfoStorage().Count;

		for ( Int32 i = 0; i < count; ++i )
		{
			Int64 csn = SharedData.GetMyPvPInfoStorage_ByIndex(i);
			CharacterData charData = FriendManager.instance.myData.character_list.Find(x => x.csn == csn);
			if (charData != null)
			{
				E_PVPTAB pvpTab = (E_PVPTAB)(i / 3);
				charData.pvpGrade = pvpTab;
			}
		}
	}

    /// <summary>
    /// Shows all three locks, then hides the first unlockTabCount of them. Grades below SOLDIER_1
    /// unlock one tab, grades below CAPTAIN_1 unlock two, and higher grades unlock three. A grade
    /// below NOVICE_1 keeps the default of one.
    /// </summary>
    public void settingLock()
    {
        for (int i = 0; i < 3; ++i)
            _tabLock[i].gameObject.SetActive(true);

        E_PVPGRADE _playPvPGrade = (E_PVPGRADE)(FriendManager.instance.myData.pvp_league_grade);
        int unlockTabCount = 1;
        if(_playPvPGrade >= E_PVPGRADE.NOVICE_1 && _playPvPGrade < E_PVPGRADE.SOLDIER_1)
        {
            unlockTabCount = 1;
        }
        else if(_playPvPGrade >= E_PVPGRADE.SOLDIER_1 && _playPvPGrade < E_PVPGRADE.CAPTAIN_1)
        {
            unlockTabCount = 2;
        }
        else if(_playPvPGrade >= E_PVPGRADE.CAPTAIN_1)
        {
            unlockTabCount = 3;
        }

        for (int i = 0; i < unlockTabCount; ++i)
            _tabLock[i].gameObject.SetActive(false);
    }

	/// <summary>
	/// Hides the notice. For tab 2 with pvp_league_grade below 5, or tab 3 with it below 11, it
	/// shows the matching tooltip and returns early.
	/// </summary>
	void ActiveTab(E_PVPTAB a_tab)
	{
        _noticeObj.SetActive(false);
		if(a_tab == E_PVPTAB.E_PT_TAB2)
		{
			if(FriendManager.instance.myData.pvp_league_grade < 5)
			{
				TooltipUI.Show(Localization.Localize("TEAM_PVP_COMMON07"), string.Empty, 0f, 0f, 0f, TextAnchor.MiddleCenter, 2f, true, false, null);
				return;
			}
		}

		if (a_tab == E_PVPTAB.E_PT_TAB3)
		{
			if (FriendManager.instance.myData.pvp_league_grade < 11)
			{
				TooltipUI.Show(Localization.Localize("TEAM_PVP_COMMON08"), string.Empty, 0f, 0f, 0f, TextAnchor.MiddleCenter, 2f, true, false, null);
				return;
			}
		}
	}

	void UpdateTab()
	{
		// The broadcast lets slot widgets redraw for the newly chosen tab.
		ActiveTab(currTab);
		Monster.EventManager.SendEvent(GlobalEvents.UI_PVPMyCharacterSlotUpdate, true);
	}

	/// <summary>
	/// While a character or pet is selected, a tab click only cancels the selection and the tab
	/// stays the same. Otherwise only a checked event for a different tab switches tabs.
	/// </summary>
	void OnActivate(bool isChecked)
	{
		if( selectedCsn > -1 )
		{
			CancelCharacterSelect();
			return;
		}
		if (isChecked && null != UICustomCheckbox.current)
		{
			E_PVPTAB tab = (E_PVPTAB)UICustomCheckbox.current.radioButtonID;

			if (currTab == tab)
			{
				return;
			}

			currTab = tab;
			UpdateTab();
		}
	}

	bool CheckEmptySlot()
	{
		// Returns true when both parts of the pair from GetEmptyCharacterDeckSlot are -1 or
		// greater.
		KeyValuePair<Int32, Int32> pair = deckInfo.GetEmptyCharacterDeckSlot();

		if ( -1 <= pair.Key && -1 <= pair.Value)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Closing through the base popup path saves to the server first. The popup actually closes in
	/// onSuccessSaveDeck.
	/// </summary>
	protected override void OnClose()
	{
		OnDeckSave();
	}

	/// <summary>
	/// Stores the current deck in the mode's SharedData temp field, where SettingTempList picks it
	/// up on the next Show.
	/// </summary>
	public void TempSave()
	{
		if ( SharedData.pvpMode == PVP_Mode.SliverStar )
		{
			SharedData._tempSilverStarDeckInfo = deckInfo;
		}
		else	
		{
			SharedData._tempPVPDeckInfo = deckInfo;
		}
	}

	/// <summary>
	/// Stashes the deck and closes without sending the save request.
	/// </summary>
	public void Close()
	{
		TempSave();
		OnDontSave();
	}

	void OnDontSave()
	{
		// Calls base.OnClose directly; this class's OnClose override would start another save.
		base.OnClose();
	}

	/// <summary>
	/// Flattens the deck in deck-major order into csn and strategy arrays. The strategy comes from
	/// the character's data when the character is found, otherwise from the deck. Storage is
	/// refilled and the URL is built with 1-based parameter numbers, adding only slots whose csn is
	/// above 0. For example, only slot index 2 filled gives "&amp;csn3=…&amp;strategy3=…".
	/// isManageClear[0] is set before the request is sent.
	/// </summary>
	void OnDeckSave()
	{
		if ( SharedData.pvpMode == PVP_Mode.SliverStar )
		{
			SharedData.silverStarPvPInfoStorage.Clear();
			SharedData.silverStarPvPStrategyStorage.Clear();

			Int64[] pvpCsnList = new Int64[3];
			Int32[] iStrategyList = new Int32[3];

			Int32 i = 0, j = 0, k = 0, pushIdx = 0;
			for ( i = 0 ; i < deckInfo.decks.Length ; ++i )
			{
				for ( j = 0 ; j < deckInfo.decks[i].csns.Length ; ++j )
				{
					// pushIdx counts every slot, but only the first three fit the arrays.
					if ( pvpCsnList.Length > pushIdx )
					{
						pvpCsnList[pushIdx] = deckInfo.decks[i].csns[j].get();

						// Find runs at once, so the lambda reads pushIdx before it is incremented.
						CharacterData charData = FriendManager.instance.myData.character_list.Find(x => x.csn == pvpCsnList[pushIdx]);
						if ( charData != null )
						{
							iStrategyList[pushIdx] = (Int32)charData.strategyType;
						}
						else
						{
							iStrategyList[pushIdx] = (Int32)deckInfo.decks[i].strategyTypes[j];
						}

						SharedData.silverStarPvPInfoStorage.Add(new TORRALOR.TorraLorLong(pvpCsnList[pushIdx]));
						SharedData.silverStarPvPStrategyStorage.Add(iStrategyList[pushIdx]);
					}

					pushIdx++;
				}
			}

			String url = "savepvpdeck?sid=" + FriendManager.instance.myData.sid;

			for ( k = 0 ; k < pvpCsnList.Length ; ++k )
			{
				if ( pvpCsnList[k] > 0 )
				{
					url += "&csn" + (k + 1) + "=" + pvpCsnList[k]; // Pve -> csn + 1
					url += "&strategy" + (k + 1) + "=" + iStrategyList[k]; // Pve -> csn + 1
				}
			}

			// Marks the request as a SliverStar deck save.
			url += "&silverPVP=1";

			Monster.EventManager.SendEvent(GlobalEvents.UI_PVPREADY_UPDATE, true);

			SharedData.isManageClear[0] = true;
			WWWUtil.instance.Get(url, this.gameObject, "onSuccessSaveDeck", "onFailedSaveDeck", true, false, true);
			return;
		}

		// Normal mode: nine character slots and three pets. Storage is cleared and refilled in the
		// same deck-major order that SettingTempList reads back with i/3 and i%3.
		SharedData.AllClearPvPInfoStorage();
		SharedData.AllClearMyPvPStrategyStorage();	
		SharedData.AllClearPVPPetInfoStorage();

		Int64[] pvpCsnLists = new Int64[9];
		Int32[] iStrategyLists = new Int32[9];
		Int64[] petCsnList = new Int64[3];

		Int32 m = 0, n = 0, o = 0, slotIdx = 0;

		for ( m = 0 ; m < deckInfo.decks.Length ; ++ m )
		{
			for ( n = 0 ; n < deckInfo.decks[m].csns.Length ; ++ n )
			{
				if ( pvpCsnLists.Length > slotIdx )
				{
					pvpCsnLists[slotIdx] = deckInfo.decks[m].csns[n].get();

					CharacterData charData = FriendManager.instance.myData.character_list.Find(x => x.csn == pvpCsnLists[slotIdx]);
					if ( charData != null )
					{
						iStrategyLists[slotIdx] = (Int32)charData.strategyType;
					}
					else
					{
						iStrategyLists[slotIdx] = (Int32)deckInfo.decks[m].strategyTypes[n];
					}

					SharedData.SetMyPvPInfoStorage(pvpCsnLists[slotIdx]);
					SharedData.SetMyPvPStrategyStorage(iStrategyLists[slotIdx]);
				}

				slotIdx++;
			}

			// The pet array is indexed by deck, so this branch needs at most three decks.
			petCsnList[m] = deckInfo.decks[m].pet_csn.get();

			SharedData.SetMyPetPvPInfoStorage(petCsnList[m]);
		}

		String _url = "savepvpdeck?sid=" + FriendManager.instance.myData.sid;
		for ( o = 0 ; o < pvpCsnLists.Length ; ++ o )
		{
			if ( pvpCsnLists[o] > 0 )
			{
				_url += "&csn" + (o + 1) + "=" + pvpCsnLists[o]; // Pve -> csn + 1
				_url += "&strategy" + (o + 1) + "=" + iStrategyLists[o]; // Pve -> csn + 1
			}
		}

		// Every pet parameter is appended whatever its value, unlike the csn parameters, which
		// skip empty slots.
		for ( m = 0 ; m < petCsnList.Length ; ++ m )
		{
			_url += "&pet" + (m + 1) + "=" + petCsnList[m];
		}

		Monster.EventManager.SendEvent(GlobalEvents.UI_PVPREADY_UPDATE, true);

		SharedData.isManageClear[0] = true;
		WWWUtil.instance.Get(_url, this.gameObject, "onSuccessSaveDeck", "onFailedSaveDeck", true, false, true);
	}

    /// <summary>
    /// Runs when the save request succeeds; it calls base.OnClose so the overridden OnClose does
    /// not save again.
    /// </summary>
    void onSuccessSaveDeck()
    {
        base.OnClose();
    }

    /// <summary>
    /// On "db-err", the OK button calls LoadTitle. On a duplicate or banned character, the message
    /// is shown with no callback, so the popup stays open for editing. Any other reply shows the
    /// raw text and closes the popup on OK.
    /// </summary>
    void onFailedSaveDeck(string text)
    {
        if(text == "db-err")
        {
            PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), text), this.gameObject, "LoadTitle");
        }
        else if(text == "duplicate_character")
        {
            PopupUI.instance.ShowOk(Localization.Localize("ERROR27"));
        }
        else if (text == "ban-character-use")
        {
            PopupUI.instance.ShowOk(Localization.Localize("ERROR211"));
        }
        else
        {
            PopupUI.instance.ShowOk(text, this.gameObject, "onSuccessSaveDeck");
        }
    }

	/// <summary>
	/// Reads the slot's csn before clearing the slot, resets that character's strategy to
	/// ATTACK_MAX, and dispatches UI_RANDOM_LEVELUP carrying the csn.
	/// </summary>
	void InitPvPSlot(Int32 _deckIndex, Int32 _slotIndex)
    {
        Int64 otherCSN = deckInfo.GetCharacterCSN(_deckIndex, _slotIndex);
        deckInfo.RemoveCharacterData(_deckIndex, _slotIndex);
        CharacterData otherData = FriendManager.instance.myData.character_list.Find(name => name.csn == otherCSN);
        otherData.strategyType = StrategyType.ATTACK_MAX;

        if (otherCSN > -1)
        {
            CustomEventObj eventObj = new CustomEventObj(CustomEventObj.UI_RANDOM_LEVELUP);
            eventObj.arguments.Add("csn", otherCSN);
            GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(eventObj);
        }
    }

    void ShowDuplicateTooltip(Int32 _deckIdx)
    {
        // Deck indexes are 0-based but shown 1-based; for example index 1 is shown as 2.
        Int32 _deckNumber = _deckIdx + 1;

        string message = string.Format(Localization.Localize("TEAM_PVP_TOOLTIP2"), _deckNumber);
        TooltipUI.Show(message, string.Empty, 0f, 0f, 0f, TextAnchor.MiddleCenter, 2f, false, false, null);
    }

	/// <summary>
	/// Places the selected character into slot a_slotIndex (1-based) of the current tab's deck. If
	/// the character already sits elsewhere, it swaps with whatever is in the target slot. Before
	/// placing, it rejects oriental/destruction conflicts, clears other copies of the same
	/// character, and clears a competing immortal in the target deck. Afterwards it updates
	/// pvpGrade and strategy, dispatches refresh events, may show the duplicate tooltip, and resets
	/// the selection.
	/// </summary>
	void ChangeCharacter(Int32 a_slotIndex)
	{
		if ( selectedType != CustomButtonInfo.TYPE_SLOT_CHARACTER )
			return;

		a_slotIndex--;

		CharacterData character = FriendManager.instance.myData.character_list.Find(x => x.csn == selectedCsn);
		if ( character == null )
			return;

		Int32 destIndex = (Int32)GetCurrTab();


		KeyValuePair<Int32, Int32> pair = deckInfo.GetDeckSlotByCharacterCSN(selectedCsn);
		// Only a move from another existing position can bring the target's character into the
		// source deck, so only that case checks the source deck.
		if ( -1 < pair.Key )
		{
			if ( pair.Key != destIndex || pair.Value != a_slotIndex )
			{
				Int64 destCSN = deckInfo.GetCharacterCSN(destIndex, a_slotIndex);
				CharacterData destData = FriendManager.instance.myData.character_list.Find(x => x.csn == destCSN);

				// After a swap the target's oriental character would join the source deck, so any
				// destruction character already there blocks the move.
				if ( destData != null && destData.isOrientalCharacter )
				{
					// 선택한 팀에 파괴 캐릭터가 있는지.
					DeckInfo.Deck deck = deckInfo.GetDeck(pair.Key);
					for ( Int32 i = 0 ; i < deck.csns.Length ; ++i )
					{
						Int64 csn = deck.csns[i].get();
						CharacterData data = FriendManager.instance.myData.character_list.Find(x => x.csn == csn);
						if ( data != null && destData.csn != data.csn && data.isDestructionCharacter)
						{
							Int32 _deckNumber = pair.Key + 1;
							string _message = string.Format(Localization.Localize("TEAM_PVP_TOOLTIP8"), _deckNumber);
							TooltipUI.Show(_message, string.Empty, 0f, 0f, 0f, TextAnchor.MiddleCenter, 2f, false, false, null);
							return;
						}
					}
				}
				else if ( destData != null && destData.isDestructionCharacter )
				{
					// 선택한 팀에 순백 캐릭터가 있는지.
					DeckInfo.Deck deck = deckInfo.GetDeck(pair.Key);
					for ( Int32 i = 0 ; i < deck.csns.Length ; ++i )
					{
						Int64 csn = deck.csns[i].get();
						CharacterData data = FriendManager.instance.myData.character_list.Find(x => x.csn == csn);
						if ( data != null && destData.csn != data.csn && data.isOrientalCharacter)
						{
							Int32 _deckNumber = pair.Key + 1;
							string _message = string.Format(Localization.Localize("TEAM_PVP_TOOLTIP8"), _deckNumber);
							TooltipUI.Show(_message, string.Empty, 0f, 0f, 0f, TextAnchor.MiddleCenter, 2f, false, false, null);
							return;
						}
					}
				}
			}
		}

		Boolean isDuplicate = false;
		Int32 duplicateIndex = -1;

		{
			// (2) 중복된 캐릭터인지?!
			for(Int32 i = 0 ; i < deckInfo.decks.Length ; ++ i)
			{
				for(Int32 j = 0 ; j < deckInfo.decks[i].csns.Length ; ++ j)
				{
					Int64 destCSN = deckInfo.decks[i].csns[j].get();

					if ( destCSN > 0 )
					{
						CharacterData charData = FriendManager.instance.myData.character_list.Find(x => x.csn == destCSN);
						if ( charData != null && CharacterDataManager.IsSameCharacter(character.character, charData.character, false) == true && destCSN != selectedCsn)
						{
							InitPvPSlot(i, j);
							isDuplicate = true;
							duplicateIndex = i;
							break;
						}
					}
				}
			}

			// (3) 불사자인지?!
			if ( character.isImmortalCharacter == true )
			{
				DeckInfo.Deck deck = deckInfo.GetDeck(destIndex);
				if ( deck != null )
				{
					for ( Int32 i = 0 ; i < deck.csns.Length ; ++i )
					{
						Int64 charCsn = deck.csns[i].get();
						CharacterData charData = FriendManager.instance.myData.character_list.Find(x => x.csn == charCsn);
						if ( charData != null && charData.isImmortalCharacter && charData.csn != selectedCsn )
						{
							InitPvPSlot(destIndex, i);
							if ( false == isDuplicate )
							{
								isDuplicate = true;
								duplicateIndex = destIndex;
								break;
							}
						}
					}
				}
			}
		}

        // Looked up again because the clearing above may have changed the deck.
        pair = deckInfo.GetDeckSlotByCharacterCSN(selectedCsn);
        if (-1 < pair.Key && (pair.Key != destIndex || pair.Value != a_slotIndex))
        {
			Int64 sourceCsn = selectedCsn;
			Int64 destCSN = deckInfo.GetCharacterCSN(destIndex, a_slotIndex);

			// Moving into an empty slot (csn 0) also raises the duplicate tooltip, using the
			// source deck's number.
			if ( 0 == destCSN )
			{
				duplicateIndex = pair.Key;
				isDuplicate = true;
			}
			else
			{
				CharacterData charData = FriendManager.instance.myData.character_list.Find(x => x.csn == destCSN);
				// If the target holds an immortal and the source deck already has another
				// immortal, the target slot is cleared first, so the swap moves only the selected
				// character.
				if ( charData != null && charData.isImmortalCharacter == true )
				{
					DeckInfo.Deck deck = deckInfo.GetDeck(pair.Key);
					for ( Int32 i = 0 ; i < deck.csns.Length ; ++i )
					{
						Int64 csCsn = deck.csns[i].get();
						CharacterData csd = FriendManager.instance.myData.character_list.Find(x => x.csn == csCsn);
						if ( csd != null && charData.csn != csd.csn && csd.isImmortalCharacter )
						{
							InitPvPSlot(destIndex, a_slotIndex);
							isDuplicate = true;
							duplicateIndex = pair.Key;
						}
					}
				}
			}

			// After the swap, the two characters exchange pvpGrade. If the target slot was empty,
			// the moved character takes the target tab as its grade and resets its strategy.
			deckInfo.SwapCharacterDeckInfo(pair.Key, pair.Value, destIndex, a_slotIndex);
			CharacterData sourceData = FriendManager.instance.myData.character_list.Find(name => name.csn == sourceCsn);
			CharacterData destData = FriendManager.instance.myData.character_list.Find(name => name.csn == destCSN);

			if ( sourceData != null && destData != null )
			{
				E_PVPTAB temp = destData.pvpGrade;
				destData.pvpGrade = sourceData.pvpGrade;
				sourceData.pvpGrade = temp;
			}
			else if ( sourceData != null && destData == null )
			{
				sourceData.pvpGrade = (E_PVPTAB)destIndex;
				sourceData.strategyType = StrategyType.ATTACK_MAX;
			}

			if ( sourceCsn > -1 )
			{
				CustomEventObj eventObj = new CustomEventObj(CustomEventObj.UI_RANDOM_LEVELUP);
				eventObj.arguments.Add("csn", sourceCsn);
				GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(eventObj);
			}
            if ( destCSN > -1 )
            {
                CustomEventObj eventObj = new CustomEventObj(CustomEventObj.UI_RANDOM_LEVELUP);
                eventObj.arguments.Add("csn", destCSN);
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(eventObj);
            }
		}
		else
		{
            // Selected character is in no deck, or is already in this slot. It is placed with
            // ATTACK_MAX, and any character it replaces drops to E_PT_NONE.
            Int64 prevCSN = deckInfo.GetCharacterCSN(destIndex, a_slotIndex);
            deckInfo.SetCharacterDeckInfo(destIndex, a_slotIndex, selectedCsn, StrategyType.ATTACK_MAX);
            if (0 < prevCSN)
            {
                CharacterData charData = FriendManager.instance.myData.character_list.Find(x => x.csn == prevCSN);
                if (charData != null)
                {
                    charData.pvpGrade = E_PVPTAB.E_PT_NONE;
                    charData.strategyType = StrategyType.ATTACK_MAX;
                }
            }

            CharacterData myData = FriendManager.instance.myData.character_list.Find(x => x.csn == selectedCsn);
            if ( myData != null )
            {
                myData.pvpGrade = (E_PVPTAB)destIndex;
                myData.strategyType = StrategyType.ATTACK_MAX;
            }

            if (0 < prevCSN)
            {
                CustomEventObj eventObj = new CustomEventObj(CustomEventObj.UI_RANDOM_LEVELUP);
                eventObj.arguments.Add("csn", prevCSN);
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(eventObj);
            }

            if (selectedCsn > -1)
            {
                CustomEventObj eventObj = new CustomEventObj(CustomEventObj.UI_RANDOM_LEVELUP);
                eventObj.arguments.Add("csn", selectedCsn);
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(eventObj);
            }
        }

		if ( isDuplicate)
        {
			ShowDuplicateTooltip(duplicateIndex);
        }

        Monster.EventManager.SendEvent(GlobalEvents.UI_PVPMyCharacterSlotUpdate, true);

        // Selection is reset on every path that gets this far.
        selectedType = CustomButtonInfo.TYPE_NONE;
        selectedCsn = -1;

        ShowSelectionArrow(false);

        GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_RESET_SELECTIONOBJECT));
    }

    /// <summary>
    /// Puts the selected pet into the current tab's deck. If the pet already belongs to another
    /// deck, the two decks' pets swap, along with their pvpGrade. Otherwise the target's previous
    /// pet is displaced and drops to E_PT_NONE. Refresh events go out for every csn above 0, and
    /// then the selection is reset.
    /// </summary>
    void ChangePet()
    {
        if (selectedType != CustomButtonInfo.TYPE_SLOT_PET)
            return;

        PetData myPetData = FriendManager.instance.GetMyPetData(selectedCsn);
        if (myPetData == null)
            return;

        Int32 petIndex = deckInfo.GetDeckIndexByPetCSN(myPetData.csn);
        Int32 overwriteIndex = (Int32)GetCurrTab();

        if (petIndex > -1 && petIndex != overwriteIndex)
        {
            Int64 prevCSN = deckInfo.GetPetCSN(overwriteIndex);
            PetData data = FriendManager.instance.GetMyPetData(prevCSN);

            deckInfo.SetPetCSN(petIndex, prevCSN);
            deckInfo.SetPetCSN(overwriteIndex, myPetData.csn);

            if (myPetData != null && data != null)
            {
                data.pvpGrade = (E_PVPTAB)petIndex;
                myPetData.pvpGrade = (E_PVPTAB)overwriteIndex;
            }
            else if (myPetData != null && data == null)
            {
                myPetData.pvpGrade = (E_PVPTAB)overwriteIndex;
                myPetData.strategyType = StrategyType.ATTACK_MAX;
            }

            if (0 < myPetData.csn)
            {
                CustomEventObj eventObj = new CustomEventObj(CustomEventObj.UI_UPDATE_REFRESH_PET);
                eventObj.arguments.Add("csn", myPetData.csn);
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(eventObj);
            }
            if (0 < prevCSN)
            {
                CustomEventObj eventObj = new CustomEventObj(CustomEventObj.UI_UPDATE_REFRESH_PET);
                eventObj.arguments.Add("csn", prevCSN);
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(eventObj);
            }
        }
        else
        {
            Int64 prevCSN = deckInfo.GetPetCSN(overwriteIndex);
            PetData data = FriendManager.instance.GetMyPetData(prevCSN);
            if (data != null)
            {
                data.pvpGrade = E_PVPTAB.E_PT_NONE;
                data.strategyType = StrategyType.ATTACK_MAX;
            }
           
            deckInfo.SetPetCSN(overwriteIndex, myPetData.csn);
            myPetData.pvpGrade = (E_PVPTAB)overwriteIndex;
            myPetData.strategyType = StrategyType.ATTACK_MAX;

            if (0 < prevCSN)
            {
                CustomEventObj eventObj = new CustomEventObj(CustomEventObj.UI_UPDATE_REFRESH_PET);
                eventObj.arguments.Add("csn", prevCSN);
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(eventObj);
            }
            if (0 < selectedCsn)
            {
                CustomEventObj eventObj = new CustomEventObj(CustomEventObj.UI_UPDATE_REFRESH_PET);
                eventObj.arguments.Add("csn", selectedCsn);
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(eventObj);
            }
        }

        Monster.EventManager.SendEvent(GlobalEvents.UI_PVPMyCharacterSlotUpdate, true);

        selectedType = CustomButtonInfo.TYPE_NONE;
        selectedCsn = -1;

        ShowSelectionArrow(false);

        GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_RESET_SELECTIONOBJECT));
    }

    /// <summary>
    /// Only the arrow matching selectedType is shown; both are hidden when _show is false.
    /// </summary>
    public void ShowSelectionArrow(bool _show)
    {
        if (null != _selectArrow)
        {
            _selectArrow.SetActive(_show && selectedType == CustomButtonInfo.TYPE_SLOT_CHARACTER ? true : false);
        }

        if (null != _selectPetArrow)
        {
            _selectPetArrow.SetActive(_show && selectedType == CustomButtonInfo.TYPE_SLOT_PET ? true : false);
        }
    }

	/// <summary>
	/// Clears the selection state, hides the arrows, and tells list items to drop their highlight.
	/// </summary>
	public void CancelCharacterSelect()
	{
		selectedType = CustomButtonInfo.TYPE_NONE;
		selectedCsn = -1;

		ShowSelectionArrow(false);

		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_RESET_SELECTIONOBJECT));

		Debug.Log("CancelCharacterSelect");
	}

    public void ShowAttackTypeHelp()
    {
        // Toggles the help panel, then makes the backdrop follow its new state.
        _attackTypeHelp.SetActive(!_attackTypeHelp.activeInHierarchy);
        _attackTypeBack.SetActive(_attackTypeHelp.activeInHierarchy);
    }

	/// <summary>
	/// Removes, from every slot after (_deckIdx, _slotIdx) in deck-major order, any character in
	/// the same evolution tree as _destCharacter. For example, called for deck 0 slot 2, it skips
	/// deck 0 entirely and scans all of decks 1 and 2. Any removal raises _showEvolveWarningPopup.
	/// </summary>
	void CheckSameEvolveCharacter(Int32 _destCharacter, Int32 _deckIdx, Int32 _slotIdx)
	{	// 진화트리의 연관된 캐릭터 체크

		for ( Int32 i = _deckIdx ; i < deckInfo.decks.Length ; ++i )
		{
			for ( Int32 j = 0 ; j < deckInfo.decks[i].csns.Length ; ++j )
			{
				if ( _deckIdx == i && j <= _slotIdx )
					continue;

				Int64 charCsn = deckInfo.decks[i].csns[j].get();
				if ( charCsn > 0 )
				{
					CharacterData charData = FriendManager.instance.GetMyCharListData(charCsn);
					if ( charData != null )
					{
						if ( CharacterDataManager.IsSameEvolveTreeCharacter(_destCharacter, charData.character) == true )
						{
							deckInfo.RemoveCharacterData(i, j);

							if ( false == _showEvolveWarningPopup )
							{
								_showEvolveWarningPopup = true;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Cancels any selection, then picks the first _tabList index whose radioButtonID matches _id.
	/// If that index is already current, currListTab stays as is. Finally only that tab's panel is
	/// activated.
	/// </summary>
	void ActiveListTab(Int32 _id)
	{
		if( selectedCsn > -1 )
		{
			CancelCharacterSelect();
		}

		for ( Int32 i = 0 ; i < _tabList.Length ; ++i )
		{
			if ( null != _tabList[i] && _tabList[i].radioButtonID == _id && currListTab != i )
			{
				currListTab = i;
				break;
			}
		}

		for ( Int32 i = 0 ; i < tabListObject.Length ; ++i )
		{
			if ( null != tabListObject[i] )
			{
				tabListObject[i].SetActive(i == currListTab ? true : false);
			}
		}
	}

	[NGUIEventHandler]
	void OnActivateListTab(Boolean _isChecked)
	{
		// Only the checked side of a radio change acts, so the unchecking of the old tab is
		// ignored.
		if ( true == _isChecked && null != UICustomCheckbox.current )
		{
			ActiveListTab(UICustomCheckbox.current.radioButtonID);
		}
	}

	/// <summary>
	/// Returns false when the selected character is not in the player's list. It also returns
	/// false, after showing TEAM_PVP_TOOLTIP7, when any character in the current tab's deck forms
	/// an oriental/destruction pair with it. Otherwise it returns true.
	/// </summary>
	public Boolean IsSameCharacter_Oriental_Destruction()
	{
		CharacterData myData = FriendManager.instance.myData.character_list.Find(x => x.csn == selectedCsn);
		if ( null == myData )
			return false;


		// 현재 탭
		Int32 destIndex = (Int32)GetCurrTab();

		DeckInfo.Deck deck = deckInfo.GetDeck(destIndex);
		if ( deck != null )
		{
			for ( Int32 i = 0 ; i < deck.csns.Length ; ++i )
			{
				Int64 charCsn = deck.csns[i].get();
				CharacterData charData = FriendManager.instance.myData.character_list.Find(x => x.csn == charCsn);
				if ( charData != null && CharacterDataManager.IsSameCharacter_Oriental_Destruction(myData.character, charData.character) )
				{
					TooltipUI.Show(Localization.Localize("TEAM_PVP_TOOLTIP7"), string.Empty, 0f, 0f, 0f, TextAnchor.MiddleCenter, 2f, false, false, null);
					return false;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Same check for a given character. The list lookup only confirms the player owns it; the
	/// comparison uses data.character.
	/// </summary>
	public Boolean IsSameCharacter_Oriental_Destruction(CharacterData data)
	{
		CharacterData myData = FriendManager.instance.myData.character_list.Find(x => x.csn == data.csn);
		if ( null == myData )
			return false;


		// 현재 탭
		Int32 destIndex = (Int32)GetCurrTab();

		DeckInfo.Deck deck = deckInfo.GetDeck(destIndex);
		if ( deck != null )
		{
			for ( Int32 i = 0 ; i < deck.csns.Length ; ++i )
			{
				Int64 charCsn = deck.csns[i].get();
				CharacterData charData = FriendManager.instance.myData.character_list.Find(x => x.csn == charCsn);
				if ( charData != null && CharacterDataManager.IsSameCharacter_Oriental_Destruction(data.character, charData.character) )
				{
					TooltipUI.Show(Localization.Localize("TEAM_PVP_TOOLTIP7"), string.Empty, 0f, 0f, 0f, TextAnchor.MiddleCenter, 2f, false, false, null);
					return false;
				}
			}
		}

		return true;
	}

}
