/*
 * Drives the raid lobby screen: it checks the stored raid deck, enables matching, shows the team,
 * the boss, the drops and the play count, and starts matching by hand or through auto replay. The
 * lobby scene owns the object: Awake registers it and hides it, so OnEnable runs each time the
 * lobby shows it. OnEnable asks the server for raid status, refreshes the screen and, when an
 * auto-replay status matches the current stage, starts matching. RequestMatchStart runs a server
 * matching check and then opens BossRaidLobbyMatchingPopup, which runs the matching itself. Every
 * view step reads the current stage and mode from SharedData, so SharedData.stageIndex must be set
 * before the screen opens.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using GameDataContainer;

/// <summary>
/// 레이드 로비
/// </summary>
[AddComponentMenu("Script/UI/newLobby/BossRaid/BossRaidLobbyMain")]
public class BossRaidLobbyMain : MonoBehaviour, ISerializationCallbackReceiver
{
	//---------------------------------------------------------------------------------------------
	// public
	//---------------------------------------------------------------------------------------------
	public BundleTexture			m_textureBG;

	public LobbyCharacterView		m_characterView;

	public UILabel					m_labelPlayCount;

	public GameObject				m_obejctDetail;
	public UILabel					m_labelDetailName;
	public UISprite					m_spriteDetailBG;

	public UICustomGrid				m_gridDrop;
	public GameObject				m_prefabDrop;

	public UIButton					m_buttonMatch;
	public BossRaidLobbyMatchingPopup m_matchPopup;

	public GameObject				m_guidePopup;
	public GameObject 				m_boosInfoPopup;
	public GameObject[]				m_defaultUIArr;

	public	UILabel					m_stageName;
	public	UILabel					m_monsterInfoTip;
	public	UILabel					m_monsterInfoName;
	public	UILabel					m_monsterInfoDesc;

	public RaidBossViewController	m_bossViewController;

	public AutoReplayButton			m_autoReplayBtn;

	public GameObject ObjTeamSelect;
	public UICustomCheckbox[] checkBoxs = null;

	public GameObject emptyTeamObj;

	/// <summary>
	/// Parallel arrays filled in the inspector: raidParticleKey[i] is a stage index and
	/// raidParticleValue[i] is the effect object for that stage. OnAfterDeserialize pairs them into
	/// raidParticleDictionary.
	/// </summary>
	public int[] raidParticleKey;
	public GameObject[] raidParticleValue;
	/// <summary>
	/// Rebuilt after every deserialization, so values added here at runtime do not survive a
	/// reload.
	/// </summary>
	public Dictionary<int, GameObject> raidParticleDictionary = new Dictionary<int, GameObject>();

	public UILabel raidJoinTime;

	//---------------------------------------------------------------------------------------------
	// private
	//---------------------------------------------------------------------------------------------
	static BossRaidLobbyMain m_instance = null;
	public static BossRaidLobbyMain	instance
	{
		get { return m_instance; }
	}

	public BossRaidLobbyMatchingPopup matchPopup
	{
		get { return m_matchPopup; }
	}

	/// <summary>
	/// Tweens on the detail object, collected once in Awake and replayed from the start on each
	/// OnEnable.
	/// </summary>
	UITweener[] m_tweenShowDetail;
	/// <summary>
	/// Which team of the deck is shown, taken from the radioButtonID of the checked team checkbox.
	/// SetCharacterView turns it into a slot offset.
	/// </summary>
	int checkboxIndex;
	//---------------------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------------------
	// Callback (Unity)
	//---------------------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------------------
	// Callback (ISerializationCallbackReceiver)
	//---------------------------------------------------------------------------------------------
	public void OnBeforeSerialize()
	{
	}
	//---------------------------------------------------------------------------------------------
	public void OnAfterDeserialize()
	{
		// Clearing first stops a second deserialization from adding the same key twice, since
		// Dictionary.Add throws on a duplicate key.
		raidParticleDictionary.Clear();
		if( raidParticleKey == null || raidParticleValue == null ) {
			return;
		}

		// Pairs run only up to the shorter array. For example, 3 keys and 2 objects give 2
		// entries, and the third key is dropped.
		for(int i = 0; i != System.Math.Min( raidParticleKey.Length, raidParticleValue.Length ); i++ ) {
			raidParticleDictionary.Add( raidParticleKey[i], raidParticleValue[i] );
		}
	}

	//---------------------------------------------------------------------------------------------
	// Callback (NGUI)
	//---------------------------------------------------------------------------------------------
	#region Unity - Custom function
	//---------------------------------------------------------------------------------------------------------
	void Awake()
	{
		// The static instance is kept until OnDestroy clears it.
		m_instance = this;

		if(null != LobbySceneBase.instance)
		{
			// Hidden at once so the lobby scene decides when the screen is shown. In a scene
			// without LobbySceneBase, the object keeps its own active state.
			gameObject.SetActive(false);
			LobbySceneBase.instance.AddUI(LobbyScene.BossRaid, gameObject);
		}

		if( null != m_obejctDetail )
		{
			m_tweenShowDetail = m_obejctDetail.gameObject.GetComponents<UITweener>();
		}
	}
	//---------------------------------------------------------------------------------------------------------
	void OnDestroy()
	{
		m_instance = null;
	}
	//---------------------------------------------------------------------------------------------------------
	void OnEnable()
	{
		// 스테이지 인덱스 정보가 유효하지 않은 경우(ex. non multi game mode or no select stage index)
		if(SharedData.stageIndex == -1)
		{
			// Returns before the UI_UPDATE listener is added and before any server request, so an
			// invalid stage opens nothing.
			SharedData.StageIndexInvalid();
			return;
		}

		// UI_UPDATE events call UpdatePlayCount by name on this object. OnDisable removes the
		// listener.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_UPDATE, gameObject, "UpdatePlayCount");

		// 상태 갱신 & 상태에 따른 UI 동작 처리
		Monster.TManager<BossRaidClient>.Instance.WWWRequestStatus(
		(packet,text,failed)=>
			{
				if(failed == false)
				{
					// Runs a second time once the server status has arrived. The synchronous
					// UpdateUI below draws the screen before the reply comes.
					UpdateUI();

					// 자동 전투 확인.
					if(SharedData.autoReplayStatus != null && SharedData.autoReplayStatus.isCurrentStageIndex(SharedData.stageIndex) == true)
					{
						// Auto replay starts a new match only when the saved status belongs to
						// this same stage.
						RequestMatchStart();
					}
				}
				else
				{
					// no exist in server (error message)
					if(text.Equals("raid_stage_limit") == true)
					{
						PopupUI.instance.ShowOk(Localization.Localize("BOSSRAID_MATCH_ERROR_2"), null, string.Empty);
					}
					else
					{
						PopupUI.instance.ShowOk(text, null, string.Empty);
					}

					// Any failed status request leaves the screen after the popup is queued. The
					// "raid_stage_limit" text gets a localized message, and any other text is
					// shown as it came.
					LobbySceneBase.instance.SwitchToPrevScene();
				}
			});

		// 매치창 닫기
		if(null != m_matchPopup)
		{
			m_matchPopup.Close();
		}

		// 보수 정보 팝업도 닫는다(2015.03.03 [FIX] 로비 화면에서 나갈때 닫도록 수정)
		if(BossRaidLobbyRewardInfoPopup.IsCreated() == true)
		{
			BossRaidLobbyRewardInfoPopup.instance.Close();
		}

		// Resetting before PlayForward replays the show animation from its start each time the
		// lobby opens.
		if(m_tweenShowDetail != null)
		{
			for(int i=0; i<m_tweenShowDetail.Length; i++)
			{
				if(null != m_tweenShowDetail[i])
				{
					m_tweenShowDetail[i].ResetToBeginning();
					m_tweenShowDetail[i].PlayForward();
				}
			}
		}

		UpdateDetail();
		UpdateDropList();
		UpdateUI();

		if( null != m_autoReplayBtn )
		{
			// The auto-replay button appears only while MonthlyPremium700Timer has not run out.
			// Its toggle state follows whether an auto-replay status exists.
			if( !TimerManager.instance.MonthlyPremium700Timer.IsTimeEnd() )
			{
				m_autoReplayBtn.gameObject.SetActive( true );
				m_autoReplayBtn.SetActiveAutoReplay(SharedData.autoReplayStatus==null ? false : true, false);
			}
			else
				m_autoReplayBtn.gameObject.SetActive( false );
		}
	}
	//---------------------------------------------------------------------------------------------------------
	void OnDisable()
	{
		// stop event
		if(GlobalReferencingMonoBehaviour<EventManager>.IsCreated() == true)
		{
			// Checks IsCreated first so that no EventManager is made while the scene is being torn
			// down.
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_UPDATE, gameObject);
		}

		// 영혼의 틈 서버 접속을 종료한다
		// 이미 복귀 했을때는 접속을 끊지 않도록 수정
		if(BossRaidClient.IsConnectMatchServer() == true)
		{
			// The match server connection is cut when leaving the lobby, but only if one is still
			// open.
			Monster.TManager<BossRaidClient>.Instance.DisConnect(true);
		}

		// 매치창 닫기
		if(null != m_matchPopup)
		{
			m_matchPopup.Close();
		}

		// 보수 정보 팝업도 닫는다(2015.03.03 [FIX] 로비 화면에서 나갈때 닫도록 수정)
		if(BossRaidLobbyRewardInfoPopup.IsCreated() == true)
		{
			BossRaidLobbyRewardInfoPopup.instance.Close();
		}

		if(null != m_characterView)
		{
			m_characterView.gameObject.SetActive(false);
		}
	}
	//---------------------------------------------------------------------------------------------------------
	void OnBack()
	{
		// 자동 전투 설정 정보를 끊어줌
		SharedData.autoReplaySetting.Clear();
		// Clears the settings, the running status and the item flag together, so RequestMatchStart
		// cannot rebuild the status on a later match.
		SharedData.autoReplayStatus = null;
		SharedData.SetItemInfo(ONESHOT_ITEM_TYPE.AUTO_REPLAY, false);
	}

	/// <summary>
	/// Rule for a character allowed in a raid deck: level 30 or higher, and one of three things,
	/// training character, IMMORTAL class at grade 7 or higher, or beyond character. For example, a
	/// level 30 IMMORTAL at grade 6 that is neither training nor beyond fails. A null character
	/// always fails.
	/// </summary>
	bool checkDeckCharacter( CharacterData characterData )
	{
		if( characterData != null && 30 <= characterData.level ) {
			if( characterData.isTrainingCharacter ) {
				return true;
			}

			if( characterData.characterClass == CHARACTER_CLASS.IMMORTAL && 7 <= characterData.grade) { // 7성 이상 불멸체
				return true;
			}

			if( characterData.isBeyondCharacter ) {
				return true;
			}
		}
			
		return false;
	}

	/// <summary>
	/// Rebuilds the whole lobby state from SharedData. It is also called back by name from the team
	/// editors and after the deck is cleared.
	/// </summary>
	void UpdateUI()
	{
		// check deck
		for(int i = 0; i < CommonConst.MaxTeamCharacterSlot; ++i)
		{
			long csn = SharedData.GetBossRaidDeckCSN(i, SharedData.stageIndex);
			// A CSN of 0 or less marks an empty slot and is skipped. Only filled slots are
			// validated.
			if(0 < csn)
			{
				CharacterData cData = FriendManager.instance.GetMyCharacterData(csn);

				if( !checkDeckCharacter(cData) )
				{
					// 캐릭터 정보가 올바르지 않으면 덱을 없애버린다.(탈퇴한 사람일 경우만)
					PopupUI.instance.ShowOk(Localization.Localize("LOBBY_BOSSRAID_ERROR2"), gameObject, "RequestClearDeck");
					// Stops at the first invalid character so that only one popup appears. Its OK
					// button calls RequestClearDeck on this object.
					break;
				}
			}
		}

		//매칭 버튼 체크
		if(null != m_buttonMatch)
		{
			bool isActiveRaidPlayLimit = true;

			// Only BossRaid and AWRaid modes tie matching to the play info's base stage. Any other
			// mode, or missing play info, leaves the limit check passing.
			if( SharedData.GetGameMode() == GameMode.BossRaid || SharedData.GetGameMode() == GameMode.AWRaid )
			{
				MyData.RaidPlayInfo raidPlayInfo = FriendManager.instance.myData.GetRaidPlayInfo( SharedData.GetGameMode() );
				if( raidPlayInfo != null )
				{
					isActiveRaidPlayLimit = raidPlayInfo.raid_base_stage == SharedData.stageIndex;
				}else{
					Debug.LogError("FriendManager.instance.myData.raidPlayInfo is null");
				}
			}
				

			// Matching needs both a ready deck for this stage and a passing stage check. For
			// example, if the base stage is 2 and the lobby is on stage 3, the button is disabled
			// even with a full deck.
			bool isActive = ( SharedData.IsBossRaidDeckReady(SharedData.stageIndex) && isActiveRaidPlayLimit ) ? true : false;

			m_buttonMatch.isEnabled = isActive;
			m_buttonMatch.SetState(isActive ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
		}

		//최근에 저장된 파티클만 활성화 ( RaidClearEffectController에서도 역할 수행 )
		foreach( var content in raidParticleDictionary ) {
			// Every stage effect is hidden first, so at most one effect, the one for the current
			// stage, stays visible.
			content.Value.SetActive( false );
		}
		GameObject target;
		if( raidParticleDictionary.TryGetValue( SharedData.stageIndex , out target ) ) {
			target.SetActive( true );
		}

		if (emptyTeamObj != null) {
			// The empty-team hint follows whether the deck for this stage is empty.
			emptyTeamObj.SetActive( SharedData.IsDeckEmpty( SharedData.stageIndex ) );
		}

		// 기존 보스 레이드에는 덱 변경하는 UI가 노출되지 않게 한다
		if( SharedData.GetGameMode() == GameMode.BossRaid ) {
			// Plain BossRaid has a single team, so the offset is forced back to team 0.
			checkboxIndex = 0;
			ObjTeamSelect.SetActive(false);
		} else {
			ObjTeamSelect.SetActive(true);

			// If no checkbox is checked, checkboxIndex keeps its previous value.
			for (int i = 0; i < checkBoxs.Length; i++) {
				if (checkBoxs[i].isChecked == true) {
					checkboxIndex = checkBoxs[i].radioButtonID;
					break;
				}
			}
		}
		//각성레이드에 등록할 수 있는 시간 문구 넣기
		//2016-09-23 각성레이드 예약 시스템으로 변경
		if(SharedData.GetGameMode() == GameMode.BossRaid)
		{
			if(raidJoinTime != null)
			{
				raidJoinTime.text = Localization.instance.Get("BOSSRAID_TIME_MSG");
			}
		}else{
			if(raidJoinTime != null)
			{
				raidJoinTime.text = Localization.instance.Get("AWAKENRAID_TIME_MSG");
			}
		}

		// Play count and character view are refreshed last, after checkboxIndex has been settled
		// above.
		UpdatePlayCount();
		SetCharacterView();
	}

	void SetCharacterView()
	{
		// 캐릭터 뷰
		if(null != m_characterView)
		{
			m_characterView.gameObject.SetActive(true);

			// Each team takes a block of 3 deck slots. For example, checkboxIndex 1 reads deck
			// slots 3, 4, 5 and so on, up to MaxTeamCharacterSlot of them, into view positions 1
			// and up.
			int checkboxOffset = 3 * checkboxIndex;

			for(int i=0; i<CommonConst.MaxTeamCharacterSlot; ++i)
			{
				CharacterData cData = FriendManager.instance.GetMyCharacterData(SharedData.GetBossRaidDeckCSN(i + checkboxOffset, SharedData.stageIndex));
				m_characterView.LoadCharacter(i+1, cData, false);
			}

			// 펫
			PetData pData = FriendManager.instance.GetMyPetData(SharedData.GetBossRaidDeckPetCSN(SharedData.stageIndex));
			// The pet always goes to view position 4. Its CSN depends on the stage only, not on
			// the selected team.
			m_characterView.LoadCharacter(4, pData, true);
		}
	}

	void UpdateDetail()
	{
		StringBuilder sb = new StringBuilder(32);

		if( null != m_textureBG )
		{
			sb.Remove(0, sb.Length);
			// Resource and localization names are built from the stage index. For example, stage 2
			// gives "ui/bg/bg_raid_2.png", "BOSSRAID_BOSS_2" and "img_raidboss_2".
			sb.AppendFormat("ui/bg/bg_raid_{0}.png", SharedData.stageIndex);
			m_textureBG.LoadTexture(sb.ToString());
		}

		if( null != m_labelDetailName )
		{
			sb.Remove(0, sb.Length);
			sb.AppendFormat("BOSSRAID_BOSS_{0}", SharedData.stageIndex);
			m_labelDetailName.text = Localization.Localize(sb.ToString());
		}

		if( null != m_spriteDetailBG )
		{
			sb.Remove(0, sb.Length);
			sb.AppendFormat("img_raidboss_{0}", SharedData.stageIndex);
			m_spriteDetailBG.spriteName = sb.ToString();
		}
	}

	void UpdateDropList()
	{
		if(null != m_gridDrop && null != m_prefabDrop)
		{
			// The grid is cleared before loading, so a stage with no Common drop data shows an
			// empty grid and not the previous stage's drops.
			m_gridDrop.Clear();

			var list = new List<object>();
			var data = LoadTableRaidStageDropInfo.instance.GetStageDropInfo(SharedData.stageIndex, LoadTableRaidStageDropInfo.RaidDropType.Common);

			if (data != null)
			{
				list.AddRange(data.ToArray());
				m_gridDrop.SetDataList(m_prefabDrop, list);
			}

			m_gridDrop.repositionNow = true;
		}
	}

	void UpdatePlayCount()
	{
		int playCount = 0;

		MyData.RaidPlayInfo raidPlayInfo = FriendManager.instance.myData.GetRaidPlayInfo(SharedData.GetGameMode());
		if( raidPlayInfo != null )
		{
			playCount = raidPlayInfo.raid_play_count;

		}else{
			Debug.LogError("FriendManager.instance.myData.raidPlayInfo is null");
		}
		

		int playLimit =	SharedData.GetGameMode() == GameMode.BossRaid ? FriendManager.instance.myData.bossraid_play_limit : FriendManager.instance.myData.awraid_play_limit;
		// The remaining count is clamped at zero. For example, a limit of 3 with 5 plays shows 0
		// of 3, not -2.
		int left = Mathf.Max(playLimit - playCount, 0);

		if( null != m_labelPlayCount )
		{
			//2016-11-07 현황판 및 1:1 문의에 접수된 사항
			//진입 횟수 제한의 멀티 레이드 컨텐츠가 서로 공유
			StringBuilder sb = new StringBuilder(64);
			// The localized format gets the remaining count as {0} and the limit as {1}.
			sb.AppendFormat(Localization.Localize("BOSSRAID_PLAY_COUNT"),left, playLimit);
			m_labelPlayCount.text = sb.ToString();
		}
	}

	public void SetBossInfo(int num = 0)
	{
		// Looked up by stageBaseIndex, not stageIndex. num picks which boss entry of that stage is
		// shown.
		StageBossInfoData.StageBossInfo stageBossInfo = StageBossInfoData.GetStageBossInfoData(SharedData.stageBaseIndex);
		StageBossInfoData.BossInfo bossInfo = Monster.Utility.SafeGet(stageBossInfo.bossInfo, num);

		if( null != m_monsterInfoName )
		{
			m_monsterInfoName.text = bossInfo.bossName;
		}

		if( null != m_monsterInfoDesc )
		{
			m_monsterInfoDesc.text = bossInfo.desc;
		}

		if( null != m_monsterInfoTip )
		{
			m_monsterInfoTip.text = bossInfo.tip;
		}

		if( null != m_stageName )
		{
			m_stageName.text = stageBossInfo.name;
		}
	}

	void OnSucessOpenShop(ExchangeShopData data)
	{
		LobbySceneBase.instance.SwitchScene(LobbyScene.ExchangeShop, false, -1, ()=> {
			Monster.EventManager.SendEvent(GlobalEvents.UI_EXCHANGE_SHOP_GET_STATUS, true, new object[]{data});
		});
	}
	#endregion

	//---------------------------------------------------------------------------------------------------------
	// Custom function (NGUI)
	//---------------------------------------------------------------------------------------------------------
	#region NGUI - Custom function using "NGUIEventHandler"
	//---------------------------------------------------------------------------------------------------------
	[NGUIEventHandler]
	void OnClickHelp()
	{
		if(null != m_guidePopup)
		{
			// Toggles the guide popup: it opens if hidden and closes if shown.
			bool isOpen = m_guidePopup.activeSelf;
			m_guidePopup.SetActive(!isOpen); // toggle
		}
	}
		
	[NGUIEventHandler]
	void OnClickBossInfo()
	{
		if(null != m_boosInfoPopup)
		{
			bool isOpen = m_boosInfoPopup.activeSelf;
			// isOpen holds the state from before the toggle, so the default UI is set to the
			// opposite of the boss popup's new state.
			m_boosInfoPopup.SetActive(!isOpen);

			// UI 끄기
			if( m_defaultUIArr != null )
			{
				for( int i = 0; i < m_defaultUIArr.Length; ++i )
				{
					if( null != m_defaultUIArr[i] )
					{
						m_defaultUIArr[i].SetActive(isOpen);
					}
				}
			}

			// Boss text and model are loaded only when the popup is being opened, always for the
			// first boss entry.
			if( isOpen == false )
			{
				SetBossInfo();

				m_bossViewController.LoadBoss();
			}
		}
	}

	[NGUIEventHandler]
	void OnClickRewardInfo()
	{
		if( SharedData.GetGameMode() == GameMode.BossRaid )
		{
			BossRaidLobbyRewardInfoPopup.instance.Show(SharedData.stageIndex);
		}
		else
		{
			AwakeRaidLobbyRewardInfoPopup.instance.Show(SharedData.stageIndex);
		}
	}

	[NGUIEventHandler]
	void OnClickTeamEdit()
	{
		if( SharedData.GetGameMode() == GameMode.BossRaid )
		{
			// checkDeckCharacter is passed as the editor's character filter. UpdateUI is called
			// back by name when editing ends.
			TeamEditorPopup.instance.Show(checkDeckCharacter, gameObject, "UpdateUI");
		}
		else
		{
			AwakeRaidTeamEditorPopup.instance.Show(checkDeckCharacter, gameObject, "UpdateUI");
		}
	}

	[NGUIEventHandler]
	void OnClickShop()
	{
		// 거래소에 대한 정보를 받지 못하는 경우에 대한 에러처리
		ExchangeClient.SendTradeStatus(EXCHANGESHOPTYPE.RAIDE, OnSucessOpenShop, false);
	}

	[NGUIEventHandler]
	void OnClickMatch()
	{
		// A manual match drops any running auto-replay status, so auto replay then depends only on
		// the AUTO_REPLAY item flag.
		SharedData.autoReplayStatus = null;
		RequestMatchStart();
	}
	//---------------------------------------------------------------------------------------------------------
	public void RequestMatchStart()
	{
		// Nothing is requested when the deck check fails. The -1 argument is passed as it stands,
		// not the current stage.
		if(SharedData.IsBossRaidDeckReady(-1))
		{
			Monster.TManager<BossRaidClient>.Instance.WWWRequestMatchingChecking(
			(packet,text,failed)=>
				{
					// (2015.03.09-2015.04.30) 자동 전투 설정이 되어있으면 결과가 실패여부와 상관없이 return하지 못하도록 변경
					// (2015.04.30-) 자동 전투 설정은 자동 매칭 성공에 대한 결과가 성공 했을 경우에만 처리한다(원복)

					bool autoReplay = SharedData.CheckItemInfo(ONESHOT_ITEM_TYPE.AUTO_REPLAY)
						|| (SharedData.autoReplayStatus != null && true == SharedData.autoReplayStatus.isCurrentStageIndex(SharedData.stageIndex));

					// autoReplay is true when the AUTO_REPLAY item flag is set, or when a status
					// exists for the current stage.
					if(failed == false)
					{
						// autoReplay를 사용할 수 있으면 정보 생성
						if(autoReplay == true)
						{
							// 시간 유료 아이템 종료 시간이 지난 경우
							if(0 < TimerManager.instance.MonthlyPremium700Timer.dest && TimerManager.instance.MonthlyPremium700Timer.IsTimeEnd() == true)
							{
								// 자동 전투 정보 정리
								SharedData.autoReplayStatus = null;
								// An expired timer, one that was set (dest above 0) and has ended,
								// turns auto replay fully off and hides its button. The return
								// then skips matching altogether.
								SharedData.SetItemInfo(ONESHOT_ITEM_TYPE.AUTO_REPLAY, false);

								if( null != m_autoReplayBtn )
								{
									m_autoReplayBtn.SetActiveAutoReplay(false, false);
									m_autoReplayBtn.gameObject.SetActive( false );
								}

								// 팝업 정보
								PopupUI.instance.ShowOk(Localization.Localize("ERROR268"), null, string.Empty);
								return;
							}

							// A new status is built from the saved settings only when none exists
							// yet and limitCount is not zero, so a running status is kept across
							// repeated matches.
							if(SharedData.autoReplayStatus == null && SharedData.autoReplaySetting != null && SharedData.autoReplaySetting.limitCount != 0)
							{
								SharedData.autoReplayStatus = new AutoReplayStatus(SharedData.autoReplaySetting);
							}
						}

						if(null != m_matchPopup)
						{
							m_matchPopup.StartMatching();
						}
					}
					else
					{
						// A failed check opens no popup. With auto replay on, only the status is
						// dropped and the button is switched off.
						if(autoReplay == true)
						{
							// 재도전 실패 시
							SharedData.autoReplayStatus = null;

							if(null != m_autoReplayBtn)
							{
								m_autoReplayBtn.SetActiveAutoReplay(false, false);
							}
						}
					}
					
				});
		}
	}
	//---------------------------------------------------------------------------------------------------------
	public void RequestClearDeck()
	{
		StringBuilder sb = new StringBuilder();
		// Builds the relative GET query "saveraiddeck?sid=<sid>&stage_id=<stage>" for the current
		// stage.
		sb.Append("saveraiddeck?sid=").Append(FriendManager.instance.myData.sid);
		sb.Append("&stage_id=").Append(SharedData.stageIndex);

		// The result comes back by method name to OnSuccesClearDeck or OnFailedClearDeck on this
		// object.
		WWWUtil.instance.Get(sb.ToString(),
			gameObject,
			"OnSuccesClearDeck",
			"OnFailedClearDeck", true, false, true);
	}

	//---------------------------------------------------------------------------------------------------------
	void OnSuccesClearDeck( string text )
	{
		// 로컬 덱을 초기화 한다
		SharedData.AllClearBossRaidDeckCSN(SharedData.stageIndex);
		// The local deck is cleared only after the server confirms, and the screen is rebuilt from
		// the now empty deck.
		UpdateUI();
	}

	//---------------------------------------------------------------------------------------------------------
	void OnFailedClearDeck( string reason )
	{
		// The server reason fills the ERROR4 format. OK calls "LoadTitle" by name on this object.
		PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), reason), gameObject, "LoadTitle");
	}

	//---------------------------------------------------------------------------------------------------------
	void OnActivate(bool isActive)
	{
		if( isActive )
		{
			// Same checkbox rule as in UpdateUI: the first checked box wins. It runs only on
			// activation, then redraws just the team view.
			for (int i = 0; i < checkBoxs.Length; i++) {
				if (checkBoxs[i].isChecked == true) {
					checkboxIndex = checkBoxs[i].radioButtonID;
					break;
				}
			}

			SetCharacterView();
		}
	}
	#endregion
}
