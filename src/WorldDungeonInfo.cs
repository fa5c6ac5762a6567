/*
 * Dungeon stage info panel. ShowDungoenInfo records the chosen stage in a static index and flags a
 * refresh. The next Update then fills the stage name, chaos badge, region reward text, clear time,
 * condition tooltips and drop list. Enter shows a mode-specific lock popup, or it hides the root
 * camera and switches the lobby to the Ready scene; cancel and escape hide the root camera. The
 * panel registers as an escape listener while enabled and reacts to the dungeon tutorial step.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/dungeon/WorldDungeonInfo")]
public class WorldDungeonInfo : MonoBehaviour, IEscapeListener
{
	public UILabel m_timeLabel;
	public DropList dropList;
	public GameObject m_rankPanel;

	public UILabel m_StageLabel;

	public GameObject m_StageRewardInfoObj;
	public UILabel m_StageRewardInfoLabel;

	public UILabel[] m_conditionLabel;

	public GameObject m_rootCamera;
	public GameObject m_buttonOk;

	public StageIcon m_stageIcon;

	//私的属性
	private bool update_;
	private MobListData mobListData_;
	private float[] arrowPos = { -110f, 5f, 122f };
	//カオスモード表記
	public GameObject m_chaosModeIcon;		//!!<	カオスモードのアイコン表示部分(非表示を表示)
	public UISprite m_chaosModeSprite;		//!!<	カオスモードのアイコン画像
	public UILabel m_chaosModeLabel;		//!!<	カオスモードのアイコンテキスト

	//公的属性
	private static int curStageIndex = -1;
	public static int CurStageIndex {
		get { return curStageIndex; }
	}

	/// <summary>
	/// A value of -1 for no chosen stage never counts as locked.
	/// </summary>
	private bool IsLock {
		get { return curStageIndex != -1 && CommonUtil.GetStageBtnState(curStageIndex) == RegionStageBtn.STATE.Lock; }
	}
	
	public Region_RewardInfo CurStageRegionRewardInfo {
		// Indexes with SharedData.stageIndex rather than curStageIndex, taking its last digit
		// minus one; for example, 123 selects entry 2.
		get { return (Region_RewardInfo)DungeonRegion.curRegionData.stageData[SharedData.stageIndex % 10 - 1].rewardInfo; }
	}

	//イベント
	public bool OnEscapeMessage()
	{
		// Escape does nothing while the tutorial is playing.
		if (!TutorialUI.IsPlaying()) {
			OnClickCancel();
		}
		return false;
	}
	
	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
		mobListData_ = null;

		if(m_chaosModeIcon != null){
			m_chaosModeIcon.SetActive(false);
		}

		if (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.DUNGEON)) {
			TutorialUI.Show(ConstTutorialStep.TS_DUNGEON_WORLD_INTO_READY, base.gameObject);
		}
	}
	
	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
		mobListData_ = null;
		m_StageRewardInfoObj.SetActive(false);
	}
	
	void Update()
	{
		if (!update_) {
			return;
		}
		
		update_ = false;
		
		int stageIndex = curStageIndex;
		if (curStageIndex == -1) {
			stageIndex = SharedData.stageIndex;
		}

		m_StageLabel.text = CommonUtil.GetStageNameWithStageIndex(stageIndex);

		// The chaos icon is hidden in OnEnable and turned on only here, so it stays hidden for
		// other modes.
		if (GameMode.Chaos == SharedData.GetGameMode(stageIndex)) {
			ChaosGameModeSetting(stageIndex);
		}

		if (IsLock) {
			m_StageRewardInfoObj.SetActive (false);
		} else {
			m_StageRewardInfoObj.SetActive(CurStageRegionRewardInfo != Region_RewardInfo.None);
			if (m_StageRewardInfoObj.activeSelf) {
				m_StageRewardInfoLabel.text = CommonUtil.GetRegionRewardInfo (CurStageRegionRewardInfo);
			}
		}
		
		SetTime(FriendManager.instance.GetDungeonClearTime(stageIndex));
		
		mobListData_ = StageDataManager.Instance.GetStageMobListData(stageIndex);
		if (mobListData_ != null && mobListData_.mobList != null) {
			for (int i = 0; i < m_conditionLabel.Length; ++i) {
				// Label i gets the tooltip for the guide type whose value is i, so the label array
				// order must match that enum.
				m_conditionLabel[i].text = mobListData_.GetToolTipWithType((DUNGEONINFO_GUIDE_TYPE)i);
			}
		} else {
			Debug.LogError("data has null.");
		}
		
		dropList.UpdateList(LoadTableStageDropInfo.instance.GetDropData(stageIndex));
	}
	
	//公的メソッド
	public void ShowDungoenInfo(int index)
	{
		curStageIndex = index;
		
		update_ = true;

		if (null != m_stageIcon) {
			m_stageIcon._StageIndex = index;
		}
	}

	private void SetTime(int sec)
	{
		// Any value outside 1 to 99998 seconds, including 0, shows a dash.
		if (sec > 0 && sec < 99999) {
			m_timeLabel.text = TimerManager.GetTimeString(sec);
		} else {
			m_timeLabel.text = "-";
		}
	}
	
	/// <summary>
	/// Builds a grade-numbered icon path for the three guide types; any other type logs an error
	/// and returns an empty string.
	/// </summary>
	private string GetIconPath(DUNGEONINFO_GUIDE_TYPE type, int grade)
	{
		string path = string.Empty;
		
		if (DUNGEONINFO_GUIDE_TYPE.CHARACTER == type) {
			path = string.Format("ui/shopItem/info_character{0}.png", grade);
		} else if (DUNGEONINFO_GUIDE_TYPE.EQUIPMENT == type) {
			path = string.Format("ui/shopItem/info_equip{0}.png", grade);
		} else if (DUNGEONINFO_GUIDE_TYPE.SOULSTONE == type) {
			path = string.Format("ui/shopItem/info_soulsone{0}.png", grade);
		}
		
		if (string.IsNullOrEmpty(path)) {
			Debug.LogError("path has empty.");
		}
		
		return path;
	}
	
	private void OnStepStart(TutorialData data)
	{
		if (ConstTutorialStep.TS_DUNGEON_WORLD_INTO_READY == data.step) {
			TutorialUI.SetArrowPosition(m_buttonOk.gameObject);
		}
	}

	private void OnStepEnd(TutorialData data)
	{
		if (ConstTutorialStep.TS_DUNGEON_WORLD_INTO_READY == data.step) {
			OnClickEnter();//STARTボタンを押しているのと同じ状況にするため
		}
	}
	
	private void OnClickEnter()
	{
		if (IsLock) {
			// The defaults cover normal stages. Chaos, orient and event dungeon modes replace the
			// clip and texts, and only orient also replaces the second lock text.
			int characterClipID = 28;
			string strTitle1 = "WORLD_ENTER_GUIDE_NAME";

			string strLock1 = "WORLD_REGION_NOT_ENTER_STAGE";
			string strLock2 = "WORLD_REGION_NOT_UPDATE_STEGE";

			if (SharedData.GetGameMode(curStageIndex) == GameMode.Chaos) {
				characterClipID = 47;
				strTitle1 = "WORLD_ENTER_GUIDE_NAME_CHAOS";
				strLock1 = "WORLD_REGION_NOT_ENTER_DEFENSE";
			} else if (SharedData.GetGameMode(curStageIndex) == GameMode.Orient) {
				characterClipID = 27;
				strTitle1 = "WORLD_ENTER_GUIDE_NAME_ORIENT";
				strLock1 = "WORLD_REGION_NOT_ENTER_ORIENT";
				strLock2 = "WORLD_REGION_NOT_UPDATE_ORIENT";
			} else if (SharedData.GetGameMode(curStageIndex) == GameMode.EventDungeon) {
				characterClipID = 47;
				strTitle1 = "WORLD_ENTER_GUIDE_NAME_EVENT1";
				strLock1 = "WORLD_REGION_NOT_ENTER_EVENT1";
			}

			// Stages not yet opened show strLock2; other locked stages show strLock1.
			bool isUnopenStage = CommonUtil.IsUnopenStageIndex(curStageIndex);
			if (isUnopenStage) {
				FullPopupUI.instance.ShowCharacterCutPopup(
					null,
					characterClipID,
					Localization.Localize(strTitle1),
					Localization.Localize(strLock2),
					Localization.Localize("COMMON19_static"),
					string.Empty
				);
			} else {
				FullPopupUI.instance.ShowCharacterCutPopup(
					null,
					characterClipID,
					Localization.Localize(strTitle1),
					Localization.Localize(strLock1),
					Localization.Localize("COMMON19_static"),
					string.Empty
				);
			}
		} else {
			m_rootCamera.SetActive(false);//エフェクトがカメラ外でサイズが異常に広がるので、いっぺんに消す
			LobbySceneBase.instance.SwitchScene(LobbyScene.Ready);
		}
	}
	
	private void ChaosGameModeSetting(int stageIndex)
	{
		if (m_chaosModeIcon != null) {
			m_chaosModeIcon.SetActive (true);
		}

		if (m_chaosModeLabel != null && m_chaosModeSprite != null) {
			// Checked in the order protect, advance, guard; if none matches, the sprite and label
			// keep their earlier values.
			if (SharedData.IsChaosProtect(stageIndex)) {
				m_chaosModeSprite.spriteName = "icon_DM_A2";
				m_chaosModeLabel.text = Localization.Localize("WORLD_REGION_CHAOS_MODE_1");
			} else if (SharedData.IsChaosAdvance(stageIndex)) {
				m_chaosModeSprite.spriteName = "icon_DM_B2";
				m_chaosModeLabel.text = Localization.Localize("WORLD_REGION_CHAOS_MODE_2");
			} else if (SharedData.IsChaosGuard(stageIndex)) {
				m_chaosModeSprite.spriteName = "icon_DM_C2";
				m_chaosModeLabel.text = Localization.Localize("WORLD_REGION_CHAOS_MODE_3");
			}
		}
	}

	private void OnClickCancel()
	{
		m_rootCamera.SetActive(false);//エフェクトがカメラ外でサイズが異常に広がるので、いっぺんに消す
	}
	
	private void OnClickRank()
	{
		m_rankPanel.SetActive(true);
	}
}
