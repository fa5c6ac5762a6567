/*
 * Drives the dungeon region map screen. The current region, its static data and its first stage
 * index live in static fields that other screens can set. OnEnable registers event listeners and
 * then reaches UpdateUI, either directly or after the player's dungeon info arrives. UpdateUI
 * requests the mission list and raises the _update flag. The next Update then rebuilds the stage
 * buttons in InitSetting, dispatches the top-left title, and a frame later places the character on
 * the selected button. OnNextRegion and OnPrevRegion swap the region data and rebuild at once;
 * moving forward first passes unlock checks that show a popup when they fail.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/dungeon/DungeonRegion")]
public class DungeonRegion : MonoBehaviour
{
	/// <summary>
	/// Shared by every instance and kept across screen visits; CheckRegion can overwrite it through
	/// its ref argument.
	/// </summary>
	public static StageRegion curRegion = StageRegion.Easy_Frontier;
	public static DungeonRegionDataStatic curRegionData = null;
	/// <summary>
	/// Stage index of the region's first stage; stages in the region are numbered on from here, so
	/// with 100 the third data entry is stage 102.
	/// </summary>
	public static int curFirstStageIndex = 0;

	//스테이지 뷰
	public UILabel _regionName;
	public UISprite _regionIcon;
	public GameObject _regionNameBg;

	public UITexture _regionBG;
	public GameObject _leftMoveBtn;
	public GameObject _rightMoveBtn;

	public LobbyCharacterView characterView;
	public GameObject infoPanel;
	public WorldDungeonInfo dungeonInfo;

	public RegionConquerMission conquerMission;
	public RegionClearMission clearMission;

	public GameObject btnWorldMap;
	public GameObject mapListPopup;
	public GameObject stageButtonRoot;
	public GameObject stageButtonPrefab;
	public GameObject regionEffect;
	public UILabel regionEffectLabel;

	public GameObject repeatMissionList;

	/// <summary>
	/// Button the character stands on. It is set only for a stage that is not locked, and cleared
	/// whenever the region changes.
	/// </summary>
	private RegionStageBtn _curSeleteBtn = null;

	/// <summary>
	/// 마지막 스테이지를 밟고 나오는 순간 server data에 반영되기 전에 값을 제작해서
	/// 클라이언트 data 만들어지면 기다렸다가 popup 표현하기위해 사용.
	/// </summary>
	public static bool nowOpenDespair = false;
	public static bool nowOpenHeaven = false;
	public static bool nowOpenOrient = false;
	public static bool nowOpenBorderline = false;
	public static bool nowOpenChaos = false;

	void Awake()
	{
		// Starts hidden and registers itself with the lobby under Dungeon_Region, so the lobby
		// decides when the screen is shown.
		gameObject.SetActive(false);

		if (LobbySceneBase.instance != null)
		{
			LobbySceneBase.instance.AddUI(LobbyScene.Dungeon_Region, gameObject);
		}
	}

	/// <summary>
	/// Dirty flag read once in Update, so several requests in one frame lead to a single rebuild.
	/// </summary>
	private bool _update;
	void OnEnable()
	{
		// Mission panels and the world map button stay hidden until UpdateMission has the mission
		// list.
		conquerMission.gameObject.SetActive(false);
		clearMission.gameObject.SetActive(false);
		btnWorldMap.SetActive(false);

		if (null != DungeonRegionEventPopup.instance)
		{
			DungeonRegionEventPopup.instance.Close();
		}

		_regionName.gameObject.SetActive(false);
		_regionNameBg.SetActive(false);
		_regionIcon.gameObject.SetActive(false);

		if (null != repeatMissionList)
		{
			repeatMissionList.SetActive(false);
		}

		// Handlers are bound by method name, and each of these must be removed again in OnDisable.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_WORLD_SELECT_CLEAR_MISSION, gameObject, "OnClearMissionBtn");
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_WORLD_SELECT_DUNGEON, gameObject, "OnSelectDungeon");
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_WORLD_UPDATE_UI, gameObject, "CheckUnLockContents");

		// Without cached dungeon info, UpdateUI waits for the server reply, which
		// onSuccessMyDungeonInfo parses first.
		if (!FriendManager.instance.ExistMyDungeonInfo())
		{
			FriendManager.instance.SendMyDungeonInfo(gameObject, "onSuccessMyDungeonInfo", "LoadTitle");
		}
		else
		{
			UpdateUI();
		}
	}
	void onSuccessMyDungeonInfo(string text)
	{
		FriendManager.instance.ParseMyDungeonInfo(text);
		UpdateUI();
	}

	/// <summary>
	/// With isNeedMissionUpdate false, the existing mission data counts as loaded, so InitSetting
	/// refreshes the panels without a new request.
	/// </summary>
	public void UpdateUI(bool isNeedMissionUpdate = true)
	{
		_loadMissionData = false;
		if (isNeedMissionUpdate) MissionManager.RequestMissionList(gameObject, "UpdateMission");
		else _loadMissionData = true;

		// 현재 지역을 강제로 변경해주기 위한 코드
		WorldRegionDataManager.instance.CheckRegion(ref curRegion, ref curRegionData, ref _regionBG, SharedData.stageIndex);

		// The slot 1 character is loaded but kept hidden; SetCharacterPos shows it once a
		// selectable button exists.
		CharacterData charData = FriendManager.instance.GetMyCharacterDataBySlotIndex(1);
		if (charData != null)
		{
			characterView.LoadCharacter(1, charData);
			characterView.gameObject.SetActive(false);

			// Dungeon Culling이 별도로 필요하기 때문에 DungeonWorld Culling Mask로 구분할 수 있도록 설정.
			characterView.SetDungeonWorld();
		}
		AudioManager.PlayBGM("bgm_adventure2");
		// The actual rebuild is deferred to the next Update.
		_update = true;
	}

	void CheckUnLockContents()
	{
		// Only the first set flag is consumed per call, in the order Despair, Heaven, Orient,
		// Borderline, Chaos. It moves stageIndex to that region's first stage, so the
		// UpdateUI(false) below makes CheckRegion switch to the newly opened region; any other set
		// flags wait for later calls.
		if (DungeonRegion.nowOpenDespair)
		{
			SharedData.stageIndex = CommonUtil.GetFirstStageInRegion(StageRegion.Easy_Despair);
			DungeonRegion.nowOpenDespair = false;
		}
		else if (DungeonRegion.nowOpenHeaven)
		{
			SharedData.stageIndex = CommonUtil.GetFirstStageInRegion(StageRegion.Easy_Heaven);
			DungeonRegion.nowOpenHeaven = false;
		}
		else if (DungeonRegion.nowOpenOrient)
		{
			SharedData.stageIndex = CommonUtil.GetFirstStageInRegion(StageRegion.Easy_Orient);
			DungeonRegion.nowOpenOrient = false;
		}
		else if (DungeonRegion.nowOpenBorderline)
		{
			SharedData.stageIndex = CommonUtil.GetFirstStageInRegion(StageRegion.Borderline);
			DungeonRegion.nowOpenBorderline = false;
		}
		else if (DungeonRegion.nowOpenChaos)
		{
			SharedData.stageIndex = CommonUtil.GetFirstStageInRegion(StageRegion.Mineral_Chaos);
			DungeonRegion.nowOpenChaos = false;
		}
		UpdateUI(false);
	}

	/// <summary>
	/// Callback of RequestMissionList. Setting _loadMissionData here also lets later InitSetting
	/// calls refresh the mission panels.
	/// </summary>
	private void UpdateMission(string text)
	{
		MissionManager.ReceiveMissionList(text);
		_loadMissionData = true;
		conquerMission.SetMissionData(curFirstStageIndex);
		clearMission.SetMission(curFirstStageIndex);

		// 크랙스테이지에서는 월드맵을 사용하지 않는다. 
		if (SharedData.GetGameMode() == GameMode.Crack || SharedData.GetGameMode() == GameMode.EventDungeon)
		{
			btnWorldMap.SetActive(false);
		}
		else
		{
			btnWorldMap.SetActive(true);
		}

		// These three branches exclude each other. The reward notice is reset only after it has
		// been shown, so a running tutorial postpones it to a later mission load.
		if (FriendManager.instance.CheckTutorialStart(TUTORIAL_STEP.DUNGEON))
		{
			FriendManager.instance.SetTutorialPlay(TUTORIAL_STEP.DUNGEON);
			TutorialUI.Show(TUTORIAL_STEP.DUNGEON, gameObject);
		}
		else if (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.STAGE_REWARD))
		{
			TutorialUI.Show(TUTORIAL_STEP.STAGE_REWARD, gameObject);
		}
		//스테이지를 막 클리어해서 상태 전이가 필요한 경우 (서버 연결된 후)에 체크하여 보여주기.
		else if (SharedData.clearRewardNoticeType == ClearRewardNoticeType.Notify)
		{
			// 상태전이가 필요하면 보여준다.
			OpenContentsShow();
			SharedData.clearRewardNoticeType = ClearRewardNoticeType.None;
		}
	}

	void OnDisable()
	{
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_WORLD_SELECT_CLEAR_MISSION, gameObject);
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_WORLD_SELECT_DUNGEON, gameObject);
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_WORLD_UPDATE_UI, gameObject);
		}

		// 다른 world Lobby 화면으로 이동할 때의 처리
		CustomEventObj evt = new CustomEventObj(CustomEventObj.UI_TITLE);
		// An empty title clears the top-left title when the screen is left.
		evt.arguments.Add("title", string.Empty);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(evt);

		// 캐릭터 초기화
		characterView.LoadCharacter(1, 0, false);
	}

	void Update()
	{
		if (_update)
		{
			// Cleared first so the work below runs once per request.
			_update = false;
			InitSetting(DungeonRegion.curRegionData);

			// upper left title
			string title = string.Empty;
			// The key is built from the current scene number plus a suffix per game mode; for
			// example scene 5 in Heaven gives "TOPUI_TITLE5_3". The suffixes do not follow case
			// order, and any other mode leaves the title empty.
			switch (SharedData.GetGameMode(curFirstStageIndex))
			{
				case GameMode.Frontier:	title = Localization.Localize("TOPUI_TITLE" + (int)LobbySceneBase.GetCurrentScene() + "_1");break;
				case GameMode.DespairWorld: title = Localization.Localize("TOPUI_TITLE" + (int)LobbySceneBase.GetCurrentScene() + "_2"); break;
				case GameMode.Heaven: title = Localization.Localize("TOPUI_TITLE" + (int)LobbySceneBase.GetCurrentScene() + "_3"); break;
				case GameMode.Crack: title = Localization.Localize("TOPUI_TITLE" + (int)LobbySceneBase.GetCurrentScene() + "_4"); break;
				case GameMode.Orient: title = Localization.Localize("TOPUI_TITLE" + (int)LobbySceneBase.GetCurrentScene() + "_5"); break;
				case GameMode.Borderline: title = Localization.Localize("TOPUI_TITLE" + (int)LobbySceneBase.GetCurrentScene() + "_7"); break;
				case GameMode.Chaos: title = Localization.Localize("TOPUI_TITLE" + (int)LobbySceneBase.GetCurrentScene() + "_8"); break;
				case GameMode.EventDungeon: title = Localization.Localize("TOPUI_TITLE" + (int)LobbySceneBase.GetCurrentScene() + "_6"); break;
			}
			CustomEventObj evt = new CustomEventObj(CustomEventObj.UI_TITLE);
			evt.arguments.Add("title", title);
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(evt);

			StartCoroutine(SetPosition());
		}
	}

	IEnumerator SetPosition()
	{
		yield return null;		//layout 갱신을 위해 한 프레임 기다려줌.

		// Checks the lock state of SharedData.stageIndex, which may have changed since InitSetting
		// chose the button.
		if (null != _curSeleteBtn && CommonUtil.GetStageBtnState(SharedData.stageIndex) != CommonUtil.StageBtnState.Lock)
		{
			SetCharacterPos(_curSeleteBtn.transform.localPosition);
		}

		if(FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.DUNGEON) && _curSeleteBtn != null)
		{
			TutorialUI.SetArrowPosition(_curSeleteBtn.gameObject);
		}
	}

	void OpenContentsShow()
	{
		UnlockContentPopupUI.Show(UNLOCK_CONTENTS.NONE, 0);
	}

	List<RegionStageBtn> cachedStageButton = new List<RegionStageBtn>();
	/// <summary>
	/// Destroys every button from the previous build; InitSetting calls it first, so buttons from
	/// the old region do not pile up.
	/// </summary>
	void CachedStageButtonReset()
	{
		if (cachedStageButton.Count > 0)
		{
			for (int i = 0; i < cachedStageButton.Count; i++)
			{
				Destroy(cachedStageButton[i].gameObject);
			}
			cachedStageButton.Clear();
		}
	}

	/// <summary>
	/// regionData must not be null, since its stageData array is read directly.
	/// </summary>
	void InitSetting(DungeonRegionDataStatic regionData)
	{
		CachedStageButtonReset();

		curFirstStageIndex = CommonUtil.GetFirstStageInRegion(DungeonRegion.curRegion);

		if(null != _regionName)
		{
			_regionName.text = string.Format("{0}. {1}", CommonUtil.GetRegionLocalNum(DungeonRegion.curRegion), Localization.Localize("WORLD_REGION_NAME" + (int)DungeonRegion.curRegion));
			_regionName.gameObject.SetActive(true);
			_regionNameBg.SetActive(true);
		}

		// 지역 옆 태마 아이콘
		if (null != _regionIcon)
		{
			CommonUtil.SetSprite(_regionIcon, CommonUtil.GetThemeIconName(curFirstStageIndex), 1f);
		}

		// The panels are refreshed here only once the mission list has been received.
		if(_loadMissionData)
		{
			conquerMission.SetMissionData(curFirstStageIndex);
			clearMission.SetMission(curFirstStageIndex);
		}

		// stageIndex advances for every entry, null ones included, so null entries leave gaps:
		// entries [A, null, B] starting at 200 give buttons for 200 and 202.
		int stageIndex = curFirstStageIndex;

		RegionStageBtn curBtn = null;
		for (int i = 0; i < regionData.stageData.Length; i++)
		{
			RegionStageData data = null;
			data = regionData.stageData[i];
			if (data != null)
			{
				GameObject createBtnObj = Instantiate(stageButtonPrefab) as GameObject;
				createBtnObj.transform.SetParent(stageButtonRoot.transform, false);
				RegionStageBtn stageBtn = null;
				if (createBtnObj != null)
				{
					stageBtn = createBtnObj.GetComponent<RegionStageBtn>();
				}

				if (stageBtn != null)
				{
					stageBtn.textureWidget = _regionBG;
					stageBtn.SetStageBtn(data.btnPos, data.rewardInfo, stageIndex, DungeonRegion.curRegion);
					if (stageIndex == SharedData.stageIndex)
					{
						curBtn = stageBtn;
					}
				}

				// One list entry per non-null stage entry, in data order; OnSelectDungeon relies
				// on this order to find a stage's button.
				cachedStageButton.Add(stageBtn);
			}

			stageIndex += 1;
		}

		// The selection changes only when the current stage is in this region and is not locked.
		if (null != curBtn && CommonUtil.GetStageBtnState(SharedData.stageIndex) != CommonUtil.StageBtnState.Lock)
		{
			_curSeleteBtn = curBtn;
		}

		// The left arrow is hidden in the first region of each chain (Easy_Frontier, CRACK_FIRST)
		// and the right arrow in the last (Swamp_Chaos, CRACK_SECOND); the event region hides
		// both.
		_leftMoveBtn.SetActive(!(curRegion == StageRegion.Easy_Frontier || curRegion == StageRegion.CRACK_FIRST || curRegion == StageRegion.Easy_Event));
		_rightMoveBtn.SetActive(!(curRegion == StageRegion.Swamp_Chaos || curRegion == StageRegion.CRACK_SECOND || curRegion == StageRegion.Easy_Event));

		if (null != regionEffect)
		{
			regionEffect.SetActive(false);
			if (SharedData.GetGameMode(curFirstStageIndex) == GameMode.Chaos)
			{
				regionEffect.SetActive(true);

				if (null != regionEffectLabel)
				{
					// Integer division picks the key, so a first stage index of 1203 reads
					// "REGION_EFFECT_DEBUFF_12".
					regionEffectLabel.text = Localization.Localize(string.Format("REGION_EFFECT_DEBUFF_{0}", curFirstStageIndex / 100));
				}
			}

		}
	}
	
	/// <summary>
	/// Walks the region's stage data from curFirstStageIndex and counts only non-null entries,
	/// which gives the stage's position in cachedStageButton. For example, with entries [A, null,
	/// B] starting at 200, stage 202 maps to button 1. The info panel opens even when the stage is
	/// locked or has no button; only selecting it and moving the character need an unlocked match.
	/// </summary>
	void OnSelectDungeon(CustomEventObj evt)
	{
		int stageIndex = (int)evt.arguments["param"];
		Vector3 pos = (Vector3)evt.arguments["pos"];

		int stageIndex2 = curFirstStageIndex;

		RegionStageBtn curBtn = null;
		int btnIndex = 0;
		for (int i = 0; i < curRegionData.stageData.Length; i++)
		{
			RegionStageData data = curRegionData.stageData[i];
			if (stageIndex2 == stageIndex)
			{
				if (data != null && btnIndex < cachedStageButton.Count)
					curBtn = cachedStageButton[btnIndex];
				break;
			}

			if (data != null) btnIndex += 1;
			stageIndex2 += 1;
		}

		if(null != curBtn && CommonUtil.GetStageBtnState(stageIndex) != CommonUtil.StageBtnState.Lock)
		{
			SharedData.stageIndex = stageIndex;
			_curSeleteBtn = curBtn;
			SetCharacterPos(_curSeleteBtn.transform.localPosition);
		}

		dungeonInfo.ShowDungoenInfo(stageIndex);
		infoPanel.SetActive(true);
	}

	void OnClearMissionBtn(CustomEventObj evt)
	{
		int stageIndex = (int)evt.arguments["param"];
		// "is_info_open" defaults to true when the event leaves it out.
		bool needInfoOpen = evt.arguments.ContainsKey("is_info_open") ? (bool)evt.arguments["is_info_open"] : true;

		// A locked stage leaves stageIndex as it is, but CheckRegion below still switches to that
		// stage's region, and the rebuild is deferred through _update.
		if(CommonUtil.GetStageBtnState(stageIndex) != CommonUtil.StageBtnState.Lock)
		{
			SharedData.stageIndex = stageIndex;
		}
		//캐릭터 없앰
		characterView.gameObject.SetActive(false);
		_curSeleteBtn = null;

		// 현재 지역을 강제로 변경해주기 위한 코드
		WorldRegionDataManager.instance.CheckRegion(ref curRegion, ref curRegionData, ref _regionBG, stageIndex);

		_update = true;

		if (needInfoOpen)
		{
			dungeonInfo.ShowDungoenInfo(stageIndex);
			infoPanel.SetActive(true);
		}
	}

	void SetCharacterPos(Vector2 pos)
	{
		// The character is placed 15 units above the button at z -5, then shown walking.
		characterView.transform.localPosition = new Vector3(pos.x, pos.y + 15, -5);
		characterView.gameObject.SetActive(true);
		characterView.PlayAnimation(1, "walk");
	}

	//다음 crack 월드로 갈수 있는지?
	bool IsNextCrackOpen()
	{
		// The next region is the next enum value. Only the step into CRACK_SECOND is gated: it
		// fails when the current region is the last one available or the second crack area is not
		// cleared, and each failure shows a popup.
		StageRegion nextRegion = (StageRegion)((int)curRegion + 1);

		//CRACK_SECOND
		if (nextRegion == StageRegion.CRACK_SECOND)
		{
			if (CommonUtil.GetLastRegion(curRegion) == curRegion)
			{
				FullPopupUI.instance.ShowCharacterCutPopup(null, 47,
					Localization.Localize("WORLD_ENTER_GUIDE_NAME_CRACK2"), Localization.Localize("WORLD_REGION_NOT_UPDATE_CRACK2"),
					Localization.Localize("COMMON19_static"), string.Empty);
				return false;
			}
			else if (CommonUtil.IsClearCrackSecondArea() == false)
			{
				FullPopupUI.instance.ShowCharacterCutPopup(null, 47,
					Localization.Localize("WORLD_ENTER_GUIDE_NAME_CRACK2"), Localization.Localize("WORLD_REGION_NOT_ENTER_CRACK2"),
					Localization.Localize("COMMON19_static"), string.Empty);
				return false;
			}
		}

		return true;
	}
	//다음 지역으로 갈수 잇는지?
	bool IsNextOpen()
	{
		//마지막 지역의 경우 다음 월드 잠금 처리를 해준다.
		if (CommonUtil.GetLastRegion(curRegion) == curRegion)
		{
			// In the last region of a world, the next world's clear condition decides. A failure
			// opens the matching mission shortcut popup and blocks the move, while other next
			// regions pass without a check.
			StageRegion nextRegion = (StageRegion)((int)curRegion + 1);
			switch (nextRegion)
			{
				case StageRegion.Easy_Despair:
					if (CommonUtil.IsClearSecondWorld() == false)
					{
						MissionControlShortcutPopupUI.instance.ShowWithRewardUI(MissionControlShortcutData.SHORTCUT_TYPE.STAGE_DESPAIR);
						return false;
					}
					break;
				case StageRegion.Easy_Heaven:
					if (CommonUtil.IsClearThridWorld() == false)
					{
						MissionControlShortcutPopupUI.instance.ShowWithRewardUI(MissionControlShortcutData.SHORTCUT_TYPE.STAGE_HEAVEN);
						return false;
					}
					break;
				case StageRegion.Easy_Orient:
					if (CommonUtil.IsClearOrientWorld() == false)
					{
						MissionControlShortcutPopupUI.instance.ShowWithRewardUI(MissionControlShortcutData.SHORTCUT_TYPE.STAGE_ORIENT);
						return false;
					}
					break;
				case StageRegion.Borderline:
					if (CommonUtil.IsClearBorderlineWorld() == false)
					{
						MissionControlShortcutPopupUI.instance.ShowWithRewardUI(MissionControlShortcutData.SHORTCUT_TYPE.STAGE_BORDERLINE);
						return false;
					}
					break;
				case StageRegion.Mineral_Chaos:
					if (CommonUtil.IsClearChaosWorld() == false)
					{
						MissionControlShortcutPopupUI.instance.ShowWithRewardUI(MissionControlShortcutData.SHORTCUT_TYPE.STAGE_CHAOS);
						return false;
					}
					break;
				default:
					break;
			}
		}
		//중간단계 지역의 경우. 다음지역 첫번쨰 스테이지가 Locked이면 안된다
		else if (CommonUtil.GetStageBtnState(CommonUtil.GetFirstStageInRegion(curRegion + 1)) == CommonUtil.StageBtnState.Lock)
		{
			// Default popup texts. Regions past Mineral_Chaos use the Chaos texts and regions past
			// Easy_Orient the Orient texts, which relies on the enum order.
			int cutIndex = 28;
			string guideName = "WORLD_ENTER_GUIDE_NAME";
			string guideComment = "WORLD_REGION_NOT_ENTER_STAGE";

			if (curRegion + 1 > StageRegion.Mineral_Chaos)
			{
				cutIndex = 47;
				guideName = "WORLD_ENTER_GUIDE_NAME_CHAOS";
				guideComment = "WORLD_REGION_NOT_ENTER_DEFENSE";
			}
			else if (curRegion + 1 > StageRegion.Easy_Orient)
			{
				cutIndex = 27;
				guideName = "WORLD_ENTER_GUIDE_NAME_ORIENT";
				guideComment = "WORLD_REGION_NOT_ENTER_ORIENT";
			}

			FullPopupUI.instance.ShowCharacterCutPopup(null, cutIndex, Localization.Localize(guideName), Localization.Localize(guideComment), Localization.Localize("COMMON19_static"), string.Empty);
			return false;
		}
		return true;
	}

	public void OnNextRegion()
	{
		//여긴 미션 진행에 따른 막힘
		if (CommonUtil.IsCrackStage(curRegion))
		{
			if(IsNextCrackOpen() == false)
				return;
		}
		else 
		{
			if (IsNextOpen() == false)
				return;
		}

		// InitSetting runs here at once, so the buttons exist right away. _update then runs it
		// again next frame, together with the title and character placement.
		curRegion = CommonUtil.GetNextRegion(curRegion);
		characterView.gameObject.SetActive(false);
		_curSeleteBtn = null;

		DungeonRegion.curRegionData = WorldRegionDataManager.instance.GetDungeonRegionData((int)curRegion);
		InitSetting(DungeonRegion.curRegionData);
		if (null != _regionBG)
		{
			_regionBG.mainTexture = AssetBundleLoader.Load<Texture>("ui/dungeonworld/RegionMap/" + DungeonRegion.curRegionData.bgTextureName + ".png");
		}
		_update = true;
	}
	public void OnPrevRegion()
	{
		// No unlock check is done when moving back.
		curRegion = CommonUtil.GetPervRegion(curRegion);
		characterView.gameObject.SetActive(false);
		_curSeleteBtn = null;

		DungeonRegion.curRegionData = WorldRegionDataManager.instance.GetDungeonRegionData((int)curRegion);
		InitSetting(DungeonRegion.curRegionData);
		if (null != _regionBG)
		{
			_regionBG.mainTexture = AssetBundleLoader.Load<Texture>("ui/dungeonworld/RegionMap/" + DungeonRegion.curRegionData.bgTextureName + ".png");
		}
		_update = true;
	}

	//튜토리얼 ui 지정
	void OnStepStart(TutorialData data)
	{
		if(data.step == (int)TUTORIAL_STEP.DUNGEON)
		{
			// The tutorial forces the first dungeon stage before the region check. The arrow is
			// placed only if a button is already selected.
			SharedData.stageIndex = CommonData.FirstDungeonStageIndex;
			WorldRegionDataManager.instance.CheckRegion(ref curRegion, ref curRegionData, ref _regionBG, -1);
			if (_curSeleteBtn != null)
			{
				TutorialUI.SetArrowPosition(_curSeleteBtn.gameObject);
			}
		}
		else if(data.step == (int)TUTORIAL_STEP.STAGE_REWARD_1)
		{
			if (null != clearMission)
				TutorialUI.SetArrowPosition(clearMission.GetClearRewardObj());
		}
		else if (data.step == (int)TUTORIAL_STEP.STAGE_REWARD_3)
		{
			if (null != clearMission)
				TutorialUI.SetArrowPosition(clearMission.GetInfoCloseObj());
		}
		else if(data.step == (int)TUTORIAL_STEP.STAGE_ENTER_1 || data.step == (int)TUTORIAL_STEP.STAGE_REWARD_6)
		{
			// The third created button is the tutorial target; the count check covers regions with
			// fewer buttons.
			if (cachedStageButton != null && cachedStageButton.Count > 2)
				TutorialUI.SetArrowPosition(cachedStageButton[2].missionBubble.gameObject);
		}
	}

	void OnStepEnd(TutorialData data)
	{
		if (data.step == (int)TUTORIAL_STEP.DUNGEON)
		{
			dungeonInfo.ShowDungoenInfo(SharedData.stageIndex);
			infoPanel.SetActive(true);
		}
		else if (data.step == (int)TUTORIAL_STEP.STAGE_REWARD_1)
		{
			//미션참여버튼을 눌렀으니 detail 보여준다.
			if (null != clearMission)
				clearMission.OnSelectClearMission();
		}
		else if (data.step == (int)TUTORIAL_STEP.STAGE_REWARD_3)
		{
			if (null != clearMission)
				clearMission.OnCloseClearMission();
		}
		else if (data.step == (int)TUTORIAL_STEP.STAGE_REWARD_6)
		{
			//전송 및 클리어 보상팝업 호출
			FriendManager.instance.SendTutorialEnd(TUTORIAL_STEP.STAGE_REWARD, null);
			if(cachedStageButton != null && cachedStageButton.Count > 2)
				cachedStageButton[2].missionBubble.OnReward();
		}
	}

	/// <summary>
	/// True once mission data is available; UpdateUI resets it before each request.
	/// </summary>
	bool _loadMissionData = false;

	[NGUIEventHandler]
	void OnClickWorldMap()
	{
		if (null != mapListPopup)
		{
			// Toggles the map list popup.
			mapListPopup.SetActive(!mapListPopup.activeSelf);
		}
	}
}
