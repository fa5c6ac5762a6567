/*
 * Drives the grand arena team-editing screen, where nine character slots and three pet slots,
 * grouped as three teams, are filled, previewed and saved. OnEnable picks the attack or defence
 * deck by ArenaMain's page, loads it into _teamInfo and refreshes slots from the player's current
 * character data. Slot choices come back through Monster events: the list panels send
 * SetCharacterData, first for the strategy step and then for placement, and SetPetData, while
 * openListSlotType and openListSlotIdx remember which slot was opened. Saving an attack deck only
 * stores it locally; saving a defence deck asks for confirmation, sends every slot to the server,
 * and on success rebuilds the deck and the player's arena csn lists.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/grandarena/ArenaSettingManager")]
public class ArenaSettingManager : MonoBehaviour, Monster.IEventListener
{
	public LobbyCharacterView characterView;
	public ArenaTeam _teamInfo;
	public UICustomCheckbox[] checkBox;
	public StrategySelectPanel strategySeletPanel;

	public GameObject pageObj;
	public GameObject defenceListObj;
	
	public UIButton _settingBtn;		// 설정 버튼.
	public UILabel TimeLabel;			// 시간 레이블.
	public UILabel enableLabel;			// 설정 가능 여부 레이블.
	public GameObject tooltipChange;	// 임시 꾸미기 변경 알림 레이블.
	
	public ArenaCharacterListPanel characterListPanel;
	public ArenaPetListPanel petListPanel;
	/// <summary>
	/// Not read by any method shown here.
	/// </summary>
	public int characterId = 700;

	private int openListSlotType = 0;	// 캐릭터(0).펫(1) 슬롯중 어떤 리스트를 열었는지 확인
	/// <summary>
	/// For a character slot this is deck * 3 + slot, 0 to 8; for a pet slot it is the team index, 0
	/// to 2.
	/// </summary>
	private int openListSlotIdx = 0;    // 리스트에서 선택한 슬롯 인덱스 번호
	/// <summary>
	/// Index of the team, 0 to 2, shown in characterView; set from the first checked checkbox in
	/// OnCategoryList.
	/// </summary>
	private int teamIdx = 0;

	/// <summary>
	/// Set by CheckSameEvolveCharacter when it empties a slot, and consumed and cleared by
	/// UpdateCharacter, which then shows the warning popup instead of the change tooltip.
	/// </summary>
	private bool _showEvolveWarningPopup;

	#region unityFunc
	/// <summary>
	/// Handlers are registered by method-name string on two separate event systems, so renaming
	/// SetCharacterData, OpenCharacterList, SetPetData, OpenPetList or UpdateCharacter breaks them
	/// without a compile error.
	/// </summary>
	void Awake()
	{	
		// 이벤트 추가
		Monster.EventManager.AddEventListener( GlobalEvents.Event_GrandArena_SetCharacterSlot, this, "SetCharacterData" );
		Monster.EventManager.AddEventListener( GlobalEvents.Event_GrandArena_OpenCharacterListSlot, this, "OpenCharacterList" );
		Monster.EventManager.AddEventListener( GlobalEvents.Event_GrandArena_SetPetSlot, this, "SetPetData" );			
		Monster.EventManager.AddEventListener( GlobalEvents.Event_GrandArena_OpenPetListSlot, this, "OpenPetList" );
		
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_UPDATE, gameObject, "UpdateCharacter");
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_RANDOM_LEVELUP, gameObject, "UpdateCharacter");
	}

	void OnDestroy()
	{
		// 이벤트 해제
		Monster.EventManager.RemoveEventListener(this);
		// The global EventManager is touched only if it still exists.
		if( GlobalReferencingMonoBehaviour<EventManager>.IsCreated() )
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener( CustomEventObj.UI_UPDATE, gameObject );
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener( CustomEventObj.UI_RANDOM_LEVELUP, gameObject );
		}
	}
	
	void OnEnable()
	{
		// Clears every slot first so nothing from a previously shown deck survives into this one.
		for (int i = 0; i < _teamInfo.characterSlot.Length; i++)
		{
			_teamInfo.characterSlot[i].RemoveData();
		}
		
		_teamInfo.SetText(FriendManager.instance.myData.nick, ArenaMain.myArenaData.rank.ToString());
		
		GlobalReferencingMonoBehaviour<ImageCacheLoader>.Instance.LoadImage( FriendManager.instance.myData.kakaoUserData.profile_image_url , _teamInfo._iconTexture, FriendManager.instance.myData.kakaoUserData.userid );
		
		// The deck must be assigned here, before the SetDefenceDeck call below reads it;
		// DefenceList is read-only and also starts the cooldown timer.
		switch (ArenaMain.instance._state)
		{
		case ArenaMain.ArenaPage.AttackPage:
			_teamInfo._deck = ArenaMain.myArenaData._attackDeck;
			pageObj.SetActive( true );
			defenceListObj.SetActive( false );
			break;
		case ArenaMain.ArenaPage.DefencePage:
			_teamInfo._deck = ArenaMain.myArenaData._defenceDeck;
			pageObj.SetActive( true );
			defenceListObj.SetActive( false );
			break;
		case ArenaMain.ArenaPage.DefenceList:
			_teamInfo._deck = ArenaMain.myArenaData._defenceDeck;
			pageObj.SetActive( false );
			defenceListObj.SetActive( true );
			
			StartCoroutine( "UpdateTimer" );
			break;
		}
		
		// A deck with no decks array is new: InitData builds an empty 3 x 3 deck; otherwise the
		// saved deck is drawn into the slots.
		if (_teamInfo._deck.decks == null)
			_teamInfo.InitData();
		else
			_teamInfo.SetDefenceDeck(true);
		
		// Edit buttons and the refresh from current character data apply only to the editable
		// attack and defence pages.
		if (ArenaMain.instance._state != ArenaMain.ArenaPage.DefenceList)
		{
			OnEditMode(true);
			UpdateCharacter();
		}
		else
		{
			OnEditMode(false);
		}
		
		ChangeCharacter();
	}
	
	void OnDisable()
	{
		// 소지한 슬롯의 상태를 초기화 시키는 코드이니 호출 순서에 유의한다.
		UnSelectSlot();
		
		this.characterListPanel.gameObject.SetActive(false);
		this.petListPanel.gameObject.SetActive(false);
		this.strategySeletPanel.gameObject.SetActive(false);
		
		// 변경 사항 툴팁 제거.
		this.tooltipChange.SetActive(false);
		
		// The timer is stopped by name, matching how OnEnable started it.
		StopCoroutine( "UpdateTimer" );
	}
	#endregion

	#region member func
	/// <summary>
	/// 캐릭터 슬롯의 캐릭터 정보를 업데이트한다.
	/// </summary>
	void UpdateCharacter() 
	{
		// 캐릭터 슬롯 업데이트.
		for (int i = 0, j = _teamInfo.characterSlot.Length; i < j; ++i )
		{
			// A csn of -1 marks an empty slot, and that slot is skipped.
			if (_teamInfo.characterSlot[i].csn != -1)
			{
				CharacterData data = FriendManager.instance.GetMyCharacterData( _teamInfo.characterSlot[i].csn );
				if (data != null)
				{
					// Slot i only clears slots after itself, so when two slots hold the same
					// evolve line, the earliest slot keeps its character.
					CheckSameEvolveCharacter(data.character, i);
					// The fresh owned-character data does not carry the arena strategy, so it is
					// copied over from the slot's previous data before the slot is reset.
					data.strategyType = _teamInfo.characterSlot[i].data.strategyType;
				}

				_teamInfo.characterSlot[i].SetData( data, true );
			}
		}
		
		// 펫 슬롯 업데이트.
		for (int i = 0, j = _teamInfo.petSlot.Length; i < j; ++i )
		{
			if ( _teamInfo.petSlot[i].csn != -1)
			{
				PetData data = FriendManager.instance.GetMyPetData( _teamInfo.petSlot[i].csn );		
				_teamInfo.petSlot[i].SetData( data, true );
			}
		}


		if (ArenaMain.instance._state == ArenaMain.ArenaPage.AttackPage)
		{
			// 공격 덱은 수정을 할 수 없으니 아래 체크도 할 필요가 없다.
			return;
		}

		if (_showEvolveWarningPopup)
		{
			// 진화 캐릭터 덱 중복 제거.
			PopupUI.instance.ShowOk( Localization.Localize( "ERROR175" ), null, string.Empty );
			_showEvolveWarningPopup = false;
		}
		else
		{
			// NOTE: 주의: 팝업 큐 때문에 같이 호출할 수 없다.
			StopCoroutine("ShowChangeTooltip");
			StartCoroutine("ShowChangeTooltip");
		} 
	}


	// 캐릭터 화면 갱신
	void ChangeCharacter() 
	{
		if (_teamInfo._deck.decks == null)
			return;
		
		for (int i = 0; i < 3; ++i )
		{
			// Previews the three characters of the selected team; for example, teamIdx 2 shows
			// slots 6, 7 and 8 in view positions 1 to 3, and the team's pet in position 4.
			int nowIndex = i + teamIdx * 3;
			
			CharacterData data = _teamInfo.characterSlot[nowIndex].data;
			
			if (data != null)
				characterView.LoadCharacter( i + 1, data, false );
			else
				characterView.LoadCharacter( i + 1, 0, false );
		}
		
		if(_teamInfo.petSlot[teamIdx].data != null)
			characterView.LoadCharacter( 4, _teamInfo.petSlot[teamIdx].data, true );
		else
			characterView.LoadCharacter( 4, 0, false );
	}

	/// <summary>
	/// 캐릭터 덱에 전달받은 캐릭터와 같은 진화계열의 캐릭터가 셋팅되어 있는지 확인하고, 
	/// 같은 계열의 캐릭터가 덱에 셋팅되어 있다면,
	/// 이전에 셋팅된(앞 번호,순서의) 캐릭터를 삭제한다. 
	/// </summary>
	void CheckSameEvolveCharacter(int destCharacter, int nforIndex)
	{
		// Only slots after nforIndex are checked, and slots with csn 0 or below are skipped; a
		// match in the same evolve tree is emptied and sets the popup flag.
		for (int i = nforIndex + 1; i < _teamInfo.characterSlot.Length; ++i)
		{
			if (_teamInfo.characterSlot[i].csn <= 0)
				continue;

			var unit = FriendManager.instance.GetMyCharListData( _teamInfo.characterSlot[i].csn );
			if (unit == null)
				continue;

			if (CharacterDataManager.IsSameEvolveTreeCharacter(destCharacter, unit.character) == true)
			{
				_teamInfo.characterSlot[i].EmptySlot();

				if (_showEvolveWarningPopup == false)
					_showEvolveWarningPopup = true;
			}
		}
	}

	#endregion

	#region event func
	void SendSaveTeam()
	{
		// Reads data.strategyType for all nine slots, so every slot must be filled; ClickSaveTeam
		// turns away an incomplete defence deck before the confirm popup can call this.
		StringBuilder query = new StringBuilder(512).Append("updatearenadefenseteam?sid=").Append(FriendManager.instance.myData.sid);
		
		for (int i = 0; i < 3; ++i)
		{
			for (int j = 0; j < 3; ++j)
			{
				// Parameters are numbered team then position, from 1; for example, i = 1, j = 2
				// gives slot index 5 and the keys csn2_3, btype2_3 and deckinfo2_3.
				int nowIndex = j + i * 3;
				query.Append(string.Format("&csn{0}_{1}=", i + 1, j + 1)).Append(_teamInfo.characterSlot[nowIndex].csn);						
				query.Append(string.Format("&btype{0}_{1}=", i + 1, j + 1)).Append((int)_teamInfo.characterSlot[nowIndex].data.strategyType);

				query.Append(string.Format("&deckinfo{0}_{1}=", i + 1, j + 1)).Append(GetDeckInfoJsonData(_teamInfo.characterSlot[nowIndex].data));
			}
			
			// A pet parameter is sent only for a team that has a pet.
			if ( _teamInfo.petSlot[i] != null && _teamInfo.petSlot[i].data != null )
				query.Append(string.Format("&pet{0}=", i + 1)).Append(_teamInfo.petSlot[i].data.csn.ToString());
		}

		WWWUtil.instance.Get(query.ToString(), gameObject, "OnSuccessSave", "OnFailSave");
	}
	
	void OnSuccessSave(string text)
	{
		JsonReader reader = new JsonReader( text );
		long now = 0;
		long lastteamsetdt = 0;
		long teamCoolTime = 0;

		int rankValue = 0;	// 세이브후 변경될 랭크 값

		// Scans every property token in the response and keeps only the four named fields; any
		// missing field stays 0.
		while( reader.Read() )
		{
			if ( JsonUtil.IsPropertyToken( reader ) )
			{
				if( JsonUtil.IsPropertyName( reader, "now" ) )
				{
					now = JsonUtil.GetValueLong( reader );
				}
				else if ( JsonUtil.IsPropertyName ( reader, "rank" ) )
				{
					rankValue = JsonUtil.GetValueInt( reader );
				}
				else if( JsonUtil.IsPropertyName( reader, "lst_def_team_set_dt" ) )
				{
					lastteamsetdt = JsonUtil.GetValueLong( reader );
				}
				else if( JsonUtil.IsPropertyName( reader, "def_team_set_cool_end_dt" ) )
				{
					teamCoolTime = JsonUtil.GetValueLong( reader );
				}
			}
		}
		reader.Close();

		// A rank of 0 means the response had no rank, so the stored rank is kept.
		if (rankValue != 0)
		ArenaMain.myArenaData.rank = rankValue;
		ArenaMain.myArenaData.defCoolTime.Setup( now, teamCoolTime );
		
		FriendManager.instance.myData.arenaCsnList.Clear();
		
		// The deck is re-initialised with its own current dimensions and then refilled from the
		// slots, using the same i / 3, i % 3 mapping as ArenaTeam; for example, slot 7 goes to
		// deck 2, position 1.
		KeyValuePair<int, int> count = _teamInfo._deck.GetDeckCharacterSlotCount();
		_teamInfo._deck.Init( count.Key, count.Value);
				
		for (int i = 0, j = _teamInfo.characterSlot.Length; i < j; ++i)
		{
			int deckIdx = i / 3;
			int slotIdx = i % 3;
			
			_teamInfo._deck.SetCharacterData( deckIdx, slotIdx, _teamInfo.characterSlot[i].data );
			FriendManager.instance.myData.arenaCsnList.Add( _teamInfo.characterSlot[i].data.csn );
		}
		
		FriendManager.instance.myData.arenaPetcsnList.Clear();
		
		for (int i = 0; i < _teamInfo.petSlot.Length; ++i)
		{
			_teamInfo._deck.SetPetData( i, _teamInfo.petSlot[i].data );
			
			// An empty pet slot still adds 0, so the list keeps one entry per team in team order.
			if ( _teamInfo.petSlot[i].data != null )
				FriendManager.instance.myData.arenaPetcsnList.Add( _teamInfo.petSlot[i].data.csn );
			else
				FriendManager.instance.myData.arenaPetcsnList.Add( 0 );
		}
		
		// The saved deck becomes the stored defence deck, and the page switches to the read-only
		// defence list.
		ArenaMain.myArenaData._defenceDeck = _teamInfo._deck;
		ArenaMain.SwitchArenaPage( ArenaMain.ArenaPage.DefenceList );
	}
	
	void OnFailSave(string error)
	{
		// The first three errors are matched as substrings and the next two as the exact string;
		// anything else is shown in ERROR4, and the popup's callback on this gameObject is
		// LoadTitle.
		if (error.Contains("cooltime-set-def-team"))
		{
			PopupUI.instance.ShowOk( Localization.Localize("ERROR144"), gameObject, string.Empty );
		}
		else if (error.Contains("no-entrance-character-count-condition"))
		{
			PopupUI.instance.ShowOk( Localization.Localize("ERROR130"), gameObject, "MoveToLobby" );
		}
		else if(error.Contains("checking-arena-service")) 
		{
			FriendManager.instance.myData.arena_service_enabled = false;
			PopupUI.instance.ShowOk( Localization.Localize("GRAND_ARENA8"), gameObject, "MoveToGameMode" ); 
		}
		else if(error == "include-duplicated-character")
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR27"));
		}
		else if(error == "duplicate-pet")
		{
			PopupUI.instance.ShowOk(error);
		}
		else
		{
			PopupUI.instance.ShowOk( string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle" );
		}
	}
	
	/// <summary>
	/// Builds one pretty-printed JSON object per character with its type, skill order, levels,
	/// costume and the five equipment items with enchant levels.
	/// </summary>
	string GetDeckInfoJsonData(CharacterData data)
	{
		JsonWriter sw = new JsonWriter();
		sw.PrettyPrint = true;
		
		sw.WriteObjectStart();
		
		sw.WritePropertyName("ctype");
		sw.Write(data.character);
		
		sw.WritePropertyName("skill_order");
		sw.Write(data.skillChange);
		
		sw.WritePropertyName("level");
		sw.Write(data.level);
		
		sw.WritePropertyName("maxLv");
		sw.Write(data.maxLevel);
		
		sw.WritePropertyName("costume_id");
		sw.Write(data.skinIdx);

		sw.WritePropertyName("costume_grade");
		sw.Write(data.skin_grade);
		
		sw.WritePropertyName("elv");
		sw.Write(data.enchant_lv);
		
		sw.WritePropertyName("orb_slot_enable");
		sw.Write(data.orb_slot_enable);
		
		sw.WritePropertyName("item1");
		sw.Write(data.weapon_item_id);
		
		sw.WritePropertyName("item2");
		sw.Write(data.armor_item_id);
		
		sw.WritePropertyName("item3");
		sw.Write(data.necklace_item_id);
		
		sw.WritePropertyName("item4");
		sw.Write(data.ring_item_id);
		
		sw.WritePropertyName("item5");
		sw.Write(data.orb_item_id);
		
		sw.WritePropertyName("item1_elv");
		sw.Write(data.weapon_enchant_lv);
		
		sw.WritePropertyName("item2_elv");
		sw.Write(data.armor_enchant_lv);
		
		sw.WritePropertyName("item3_elv");
		sw.Write(data.necklace_enchant_lv);
		
		sw.WritePropertyName("item4_elv");
		sw.Write(data.ring_enchant_lv);
		
		sw.WritePropertyName("item5_elv");
		sw.Write(data.orb_enchant_lv);
		
		// Soul stone keys carry the stone's slot direction, so a stone in direction 2 writes
		// sstone2, sstone2_elv, sstone2_option_type and sstone2_option_value; null entries are
		// skipped.
		for (int ssIndex = 0; ssIndex < data.GetEpuipedSoulStoneCount(); ssIndex++)
		{
			SoulStone soulStone = data.GetEpuipedSoulStone(ssIndex);
			if (soulStone != null)
			{
				sw.WritePropertyName(string.Format("sstone{0}", soulStone.data.slot_direction));
				sw.Write(soulStone.item_id);
				
				sw.WritePropertyName(string.Format("sstone{0}_elv", soulStone.data.slot_direction));
				sw.Write(soulStone.enchant_lv);

				sw.WritePropertyName(string.Format("sstone{0}_option_type", soulStone.data.slot_direction));
				sw.Write((int) soulStone.option_type);

				sw.WritePropertyName(string.Format("sstone{0}_option_value", soulStone.data.slot_direction));
				sw.Write( soulStone.option_value);
			}
		}
		
		sw.WriteObjectEnd();
		
		return sw.ToString();
	}
	
	void ClickSwapUMTeam()
	{
		CharacterData tempData = new CharacterData();
		// Swaps team 1 (slots 0 to 2) with team 2 (slots 3 to 5) position by position; the
		// outgoing data is cloned before slot i is overwritten, and null is kept as null.
		for (int i = 0; i < 3; i++)
		{
			if (_teamInfo.characterSlot[i].data != null)
				tempData = (CharacterData)_teamInfo.characterSlot[i].data.Clone();
			else
				tempData = null;
			
			_teamInfo.characterSlot[i].SetData( _teamInfo.characterSlot[i + 3].data, false );		
			_teamInfo.characterSlot[i + 3].SetData( tempData, false );	
		}
		
		int slotIdx1 = 0;
		int slotIdx2 = 1;

		// Pets of teams 1 and 2 (indices 0 and 1) are swapped the same way.
		if (_teamInfo.petSlot.Length >= slotIdx2 &&
			_teamInfo.petSlot[slotIdx1] != null && _teamInfo.petSlot[slotIdx2] != null)
		{
			PetData tempPetData = null;
			if (_teamInfo.petSlot[slotIdx1].data != null)
				tempPetData = (PetData)_teamInfo.petSlot[slotIdx1].data.Clone();

			_teamInfo.petSlot[slotIdx1].SetData( _teamInfo.petSlot[slotIdx2].data );
			_teamInfo.petSlot[slotIdx2].SetData( tempPetData );
		}

		ChangeCharacter();
	}
	
	void ClickSwapMBTeam()
	{
		CharacterData tempData = new CharacterData();
		// Same swap as ClickSwapUMTeam, but between team 2 (slots 3 to 5) and team 3 (slots 6 to
		// 8), with pets 1 and 2.
		for (int i = 3; i < 6; i++)
		{
			if (_teamInfo.characterSlot[i].data != null)
				tempData = (CharacterData)_teamInfo.characterSlot[i].data.Clone();
			else
				tempData = null;
			
			_teamInfo.characterSlot[i].SetData( _teamInfo.characterSlot[i + 3].data, false );		
			_teamInfo.characterSlot[i + 3].SetData( tempData, false );	
		}

		int slotIdx1 = 1;
		int slotIdx2 = 2;

		if (_teamInfo.petSlot.Length >= slotIdx2 &&
			_teamInfo.petSlot[slotIdx1] != null && _teamInfo.petSlot[slotIdx2] != null)
		{
			PetData tempPetData = null;
			if (_teamInfo.petSlot[slotIdx1].data != null)
				tempPetData = (PetData)_teamInfo.petSlot[slotIdx1].data.Clone();
			
			_teamInfo.petSlot[slotIdx1].SetData( _teamInfo.petSlot[slotIdx2].data );
			_teamInfo.petSlot[slotIdx2].SetData( tempPetData );
		}

		ChangeCharacter();
	}
	
	void ClickSaveTeam()
	{
		// 캐릭터 세팅이 안됐을시 저장할수 없죠
		if (!_teamInfo.CheckCharacterSlot())
		{
			if (ArenaMain.instance._state == ArenaMain.ArenaPage.AttackPage)
			{
				PopupUI.instance.ShowOk( Localization.Localize("ERROR134"), gameObject, string.Empty );
				return;
			}
			if (ArenaMain.instance._state == ArenaMain.ArenaPage.DefencePage)
			{
				PopupUI.instance.ShowOk( Localization.Localize("ERROR139"), gameObject, string.Empty );
				return;
			}
		}
		
		// An attack deck is only stored locally before moving to the Ready page; a defence deck is
		// saved to the server through the confirm popup, which calls SendSaveTeam.
		switch (ArenaMain.instance._state)
		{
		case ArenaMain.ArenaPage.AttackPage:
			{
				KeyValuePair<int, int> count = _teamInfo._deck.GetDeckCharacterSlotCount();
				_teamInfo._deck.Init( count.Key, count.Value);
				
				for (int i = 0, j = _teamInfo.characterSlot.Length; i < j; ++i)
				{
					int deckIdx = i / 3;
					int slotIdx = i % 3;
					
					_teamInfo._deck.SetCharacterData( deckIdx, slotIdx, _teamInfo.characterSlot[i].data );
				}
				
				for (int i = 0; i < _teamInfo.petSlot.Length; ++i)
				{
					_teamInfo._deck.SetPetData( i, _teamInfo.petSlot[i].data );
				}
				
				ArenaMain.myArenaData._attackDeck = _teamInfo._deck;
				ArenaMain.SwitchArenaPage( ArenaMain.ArenaPage.Ready );	// modify ready page
				break;
			}
		case ArenaMain.ArenaPage.DefencePage:
			PopupUI.instance.ShowOkCancel( Localization.Localize("GRAND_ARENA1"), gameObject, "SendSaveTeam" );
			break;
		}
	}
	#endregion

	#region ui func
	/// <summary>
	/// 캐릭터 리스트 열기
	/// </summary>
	void OpenCharacterList(int _deckIdx, int _slotIdx)
	{
		this.openListSlotType = 0;
		// For example, deck 1, slot 2 gives index 5.
		this.openListSlotIdx = ( _deckIdx * 3 ) + _slotIdx;
		this.characterListPanel.gameObject.SetActive( true );
		
		characterListPanel.InitGrid();
	}

	/// <summary>
	/// 펫 리스트 열기
	/// </summary>
	void OpenPetList(int _deckIdx)
	{
		this.openListSlotType = 1;
		this.openListSlotIdx = _deckIdx;
		this.petListPanel.gameObject.SetActive( true );

		petListPanel.InitGrid();
	}

	/// <summary>
	/// 전략 선택 팝업 중간에 어심치 팝업을 출력하게 되었다
	/// 버그가 발생한다면 여기를 의심하시오
	/// </summary>
	void SetCharacterData(CharacterData data, bool StrategyPopup)
	{
		// When StrategyPopup is true the choice is only validated and handed to the strategy
		// panel; when it is false the character is actually placed.
		if (StrategyPopup)
		{
			// An immortal character gets a warning tooltip, but the flow goes on to the strategy
			// panel.
			if (data.isImmortalCharacter)
			{
				string errorStr = Localization.Localize("TEAM_PVP_TOOLTIP1");
				TooltipUI.Show( errorStr, string.Empty );
			}
			else if (data.isOrientalCharacter || data.isDestructionCharacter)
			{
				// Checks only the team block that holds the opened slot, from start (the opened
				// index rounded down to a multiple of PVPMinNumber) up to end.
				int start = (openListSlotIdx / CommonConst.PVPMinNumber) * CommonConst.PVPMinNumber;
				int end = start + CommonConst.PVPMinNumber;
				bool skipMe = false;
				
				for (int i = start; i < end; i++)
				{
					if (_teamInfo.characterSlot[i].data == null)
						continue;
					
					if (CharacterDataManager.IsSameCharacter_Oriental_Destruction(_teamInfo.characterSlot[i].data.character, data.character))
					{
						// If the opened slot already holds an oriental or destruction character,
						// the first match in the block is passed over once; any other match shows
						// TEAM_PVP_TOOLTIP7 and stops, leaving the list open.
						if (_teamInfo.characterSlot[openListSlotIdx].data != null && skipMe == false)
						{
							// 일단 나를 찾고.. 
							if (_teamInfo.characterSlot[openListSlotIdx].data.isOrientalCharacter || _teamInfo.characterSlot[openListSlotIdx].data.isDestructionCharacter)
							{
								skipMe = true;
								continue;
							}
						}
						
						TooltipUI.Show( Localization.Localize("TEAM_PVP_TOOLTIP7"), string.Empty );
						return;
					}					
				}
			}

			this.characterListPanel.gameObject.SetActive(false); // 캐릭터 리스트 포커스를 잃었으면 닫자

			this.strategySeletPanel.SetData(data, this._teamInfo.characterSlot[this.openListSlotIdx].transform.position );
		}
		else
		{
			int sameSlotDeckIdx = -1;
			int foolDeckNumber = 0;
			// Any slot in any team holding the same PvP character is emptied, including the opened
			// slot itself, which is then refilled below; foolDeckNumber becomes the 1-based team
			// number of the last match.
			for (int i = 0, j = _teamInfo.characterSlot.Length; i < j; ++i)
			{
				if (_teamInfo.characterSlot[i].data == null)
					continue;
				
				if (CharacterDataManager.IsSameCharacterPvP(_teamInfo.characterSlot[i].data.character, data.character))
				{
					_teamInfo.characterSlot[i].EmptySlot();
					
					sameSlotDeckIdx = i;
					foolDeckNumber = (sameSlotDeckIdx / CommonConst.PVPMinNumber) + 1;
				}
			}

			if (data.isImmortalCharacter)
			{
				// Immortal characters are also cleared from other slots of the same team block by
				// the stricter IsSameCharacter check; the team number is set here only if no match
				// was found above.
				int start = (openListSlotIdx / CommonConst.PVPMinNumber) * CommonConst.PVPMinNumber;
				int end = start + CommonConst.PVPMinNumber;
				for (int i = start; i < end; ++i)
				{
					if (_teamInfo.characterSlot[i].data == null)
						continue;
					
					if (CharacterDataManager.IsSameCharacter(_teamInfo.characterSlot[i].data.character, data.character, true))
					{
						_teamInfo.characterSlot[i].EmptySlot();
						
						sameSlotDeckIdx = i;
						
						if (foolDeckNumber <= 0)
						{
							// 같은팀에 등록된 캐릭터가 없을때
							foolDeckNumber = (sameSlotDeckIdx / CommonConst.PVPMinNumber) + 1;
						}
					}
				}
			}

			_teamInfo.characterSlot[this.openListSlotIdx].OnSelect(false);
			_teamInfo.characterSlot[this.openListSlotIdx].SetData(data, true);
			
			// The tooltip tells which team lost the character.
			if (foolDeckNumber > 0)
			{
				string tooltipStr = string.Format( Localization.Localize( "TEAM_PVP_TOOLTIP2" ), foolDeckNumber );
				TooltipUI.Show( string.Empty, tooltipStr );
			} 
			
			ChangeCharacter();

			// During the arena tutorial, filling the last of the nine slots moves the tutorial on.
			if (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.ARENA) &&
				this._teamInfo.CheckCharacterSlot() == true)
			{
				TutorialUI.Show(ConstTutorialStep.TS_ARENA_SELECT_DEFENCE_END_0, ArenaMain.instance.gameObject, null);
			}
		}
	}

	/// <summary>
	/// 펫 슬롯에 펫을 셋팅함
	/// </summary>
	void SetPetData(PetData _data)
	{
		this.petListPanel.gameObject.SetActive( false );	// 펫 리스트포커스 잃았으니 닫자

		// A pet can be in only one team: any slot holding the same csn is emptied, with a tooltip
		// giving its 1-based team number.
		for (int i = 0; i < _teamInfo.petSlot.Length; i++) 
		{
			if ( ( _teamInfo.petSlot[i] != null ) && (_teamInfo.petSlot[i].data != null ) &&
			    ( _teamInfo.petSlot[i].data.csn == _data.csn ) ) 
			{
				_teamInfo.petSlot[i].EmptySlot();
				string tooltipStr = string.Format( Localization.Localize( "TEAM_PVP_TOOLTIP2" ), i+1 ); 
				TooltipUI.Show( string.Empty, tooltipStr );

			}
		}

		// The opened index is range-checked, so a stale index leaves the slot untouched.
		if( _teamInfo.petSlot.Length > this.openListSlotIdx )
		{
			_teamInfo.petSlot[this.openListSlotIdx].OnSelect(false);
			_teamInfo.petSlot[this.openListSlotIdx].SetData(_data, true);
		}

		ChangeCharacter();
	}

	/// <summary>
	/// 튜토리얼 데이터 셋팅할 때 사용
	/// </summary>
	void SetTuotorialData()
	{
		this.characterListPanel.FirstCharacter();		// 리스트 처음 캐릭터를 자동으로 선택
	}
	
	void SetTutorialStrategySelet()
	{
		this.strategySeletPanel.SendMessage("ClickAttackMax");
	}

	/// <summary>
	/// 수비기 편성 버튼을 누르면 DefencePage로 전환됨
	/// </summary>
	void ClickSetting()
	{
		ArenaMain.SwitchArenaPage(ArenaMain.ArenaPage.DefencePage);
	}
	#endregion
	
	#region category func
	/// <summary>
	/// 다른 카테고리로 전환될 때 화면을 갱신
	/// </summary>
	void OnCategoryList()
	{
		// 카테고리 체크
		for (int i = 0; i < checkBox.Length; i++)
		{
			// If no checkbox is checked, teamIdx keeps its previous value.
			if (checkBox[i].isChecked)
			{
				teamIdx = i;
				break;
			}
		}
		
		ChangeCharacter();
	}

	void OnActivate(bool isActive)
	{
		// Only activation refreshes; deactivation is ignored.
		if (isActive)
			OnCategoryList();
	}
	
	/// <summary>
	/// RivalTeamsPage에서 shop으로 이동할시에 전에 있던 tab번호를 제어하기위한 shop에서 호출하는 함수
	/// </summary>
	void SetCategory(int id)
	{
		// Checking the box is expected to trigger OnActivate and so OnCategoryList.
		if (checkBox != null && checkBox.Length > 0)
			checkBox[id].isChecked = true;
	}
	#endregion
	
	IEnumerator UpdateTimer()
	{
		while (true)
		{
			// Polls once per second; while time remains, the countdown is shown and the setting
			// button is disabled.
			int remainTime = ArenaMain.instance.UpdateDefenceChargeTimer();
			if (remainTime > 0 )
			{
				this.TimeLabel.gameObject.SetActive(true);
				this.TimeLabel.text = TimerManager.GetTimeString(remainTime);

				this.enableLabel.gameObject.SetActive(false);
			    this._settingBtn.isEnabled = false;
			}
			else
			{
				// When time has run out, the button and the enable label are shown and the
				// coroutine stops, so the labels stay in this state.
				this.TimeLabel.gameObject.SetActive(false);
				this._settingBtn.isEnabled = true;
				this.enableLabel.gameObject.SetActive(true);
				StopCoroutine( "UpdateTimer" );
			}

			yield return new WaitForSeconds(1.0f);
		}
	}
	
	/// <summary>
	/// 갱신(술자람) 전에 선택되어진 슬롯이 있다면 이 함수를 호출해 비선택 상태로 만들어야 한다. OnDisable 에서 호출 한곳만 들어갈 수있다.
	/// </summary>
	void UnSelectSlot()
	{
		// openListSlotType picks which array the index belongs to, and the length checks guard an
		// index left over from the other kind of list.
		if ( 0 <= this.openListSlotIdx )
		{
			if ((this.openListSlotType == 0) && (this._teamInfo.characterSlot.Length > this.openListSlotIdx))
			{
				this._teamInfo.characterSlot[this.openListSlotIdx].OnSelect(false);
			}
			else if ((this.openListSlotType == 1) && (this._teamInfo.petSlot.Length > this.openListSlotIdx))
			{
				this._teamInfo.petSlot[this.openListSlotIdx].OnSelect(false);
			}
		}
	}


	/// <summary>
	/// 버튼을 노출/숨김 작업
	/// </summary>
	void OnEditMode(bool enable)
	{
		// Toggles the edit controls on every character and pet slot.
		for (int i = 0, j = _teamInfo.characterSlot.Length; i < j; ++i)
			_teamInfo.characterSlot[i].OnEdit( enable );

		for (int i = 0; i < _teamInfo.petSlot.Length; ++i)
			_teamInfo.petSlot[i].OnEdit( enable );
	}

	/// <summary>
	/// 캐릭터 변경 정보 툴팁 출력.
	/// </summary>
	IEnumerator ShowChangeTooltip()
	{
		// Shows the change notice for one second.
		tooltipChange.SetActive(true);
		yield return new WaitForSeconds(1.0f); 
		tooltipChange.SetActive(false);
	}

}
