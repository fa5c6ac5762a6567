/*
 * Shows the result of an event descent stage. RequestPacket reports the end of the game to the
 * server, using the cleared or the failed endpoint. OnSuccess parses the reply into the user's
 * shared data and a possible drop item, records the run for auto replay, then calls UpdateUI.
 * UpdateUI toggles the success or fail widgets, loads the party and pet into the character view,
 * and derives the stage title and mode from SharedData.stageIndex. It then starts
 * UpdateBottomButton, which enables the next or retry buttons and either clears or resumes auto
 * replay; button handlers and the auto-play overrides lead back to the lobby through ExitGame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TORRALOR;
using System.Text;
using Network;
using LitJson;
using NewResult;

public class EventDescentResultPanel : ResultPanel
{
	public delegate void PopupCloseDelegate();

	public LobbyCharacterView		m_characterView 	= null;

	public List<GameObject>		m_succObjs	= new List<GameObject>();
	public List<GameObject>		m_failObjs	= new List<GameObject>();

	public UILabel		m_nameLabel		= null;
	public UISprite		m_modeSprite	= null;
	public UILabel		m_modeLabel		= null;

	public StageResultRewardItem	m_rewardItem	= null;
	public CustomEffectComponent	m_rewardEffect	= null;
	public UILabel					m_rewardDescLabel = null;

	public UILabel					m_hintLabel	= null;

	public GuildGetRubyResultPanel	m_getRuby = null;

	public GameObject				m_objectSuccessBtn	= null;
	public GuildBoardShowoffButton	m_buttonShowOff		= null;
	public GameObject				m_failObj			= null;

	public UISprite[]		m_failMobSprite	= null;
	public GameObject		m_objectFailBtn	= null;

	public GameObject		m_objectAutoReplay = null;
	public UILabel			m_labelAutoReplay = null;

	/// <summary>
	/// Drop parsed from the last server reply; null when the reply had none. UpdateUI,
	/// UpdateShowoff and the auto-replay reward record all read it.
	/// </summary>
	private DropItemInfo	m_dropItem	= null;
	/// <summary>
	/// Set by SetCharacterView when a pet is loaded into view position 4, so that
	/// PlayAnimationRoutine also animates that position.
	/// </summary>
	private bool			m_hasPet	= false;

	/// <summary>
	/// Clears the previous drop and destroys its effect, so a reused panel does not show the last
	/// stage's reward.
	/// </summary>
	public override void Restart()
	{
		base.Restart();

		m_dropItem = null;

		m_rewardEffect.Destroy();
	}
		
	/// <summary>
	/// Picks gameovernew for a clear and gameoverfailed otherwise, giving for example
	/// 'gameoverfailed?sid=&lt;sid&gt;&amp;gamekey=&lt;key&gt;'. A failed run also sets
	/// isFirstCleared_ to false. The reply is delivered to OnSuccess or OnFail, which are passed by
	/// name.
	/// </summary>
	protected override void RequestPacket()
	{
		if (LevelScoreData.instance.isCleared == false)
		{
			isFirstCleared_ = false;
		}

		StringBuilder url = new StringBuilder(50);
		if (LevelScoreData.instance.isCleared)
		{
			url.Append("gameovernew?sid=").Append(FriendManager.instance.myData.sid);
		}
		else
		{
			url.Append("gameoverfailed?sid=").Append(FriendManager.instance.myData.sid);
		}
		url.Append("&gamekey=").Append(SharedData.gameKey);

		// The same query string is stored in requestParamForCyraVan before the request is sent.
		requestParamForCyraVan = url.ToString();

		WWWUtil.instance.Get(url.ToString(), this, "OnSuccess", "OnFail");
	}

	/// <summary>
	/// Reads the reply as a token stream. Each recognised property name updates the user's data or
	/// a local, and all other tokens are passed over. Ruby fields that are absent from the reply
	/// stay 0.
	/// </summary>
	protected override void OnSuccess(IJsonPacket packet, string text, bool isFailed)
	{
		if (isFailed)
		{
			Debug.LogError("isFailed true");
			OnFail(packet, text, isFailed);
			return;
		}

		// Reset first, so a reply without dropitemlist keeps no drop from an earlier result.
		m_dropItem = null;
		long nowDate = 0L;
		long chargeDate = 0L;
		int addRuby = 0;
		int dailyRuby = 0;
		int maxDailyRuby = 0;
		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "life"))
			{
				FriendManager.instance.myData.life = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "coin"))
			{
				FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "cash"))
			{
				FriendManager.instance.myData.cash = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "now"))
			{
				nowDate = JsonUtil.GetValueLong(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "lifecharge"))
			{
				chargeDate = JsonUtil.GetValueLong(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "unread_msg_cnt"))
			{
				FriendManager.instance.SetUnreadMessage(JsonUtil.GetValueInt(reader));
			}
			else if (JsonUtil.IsPropertyName(reader, "mission_list"))
			{
				MissionManager.UpdateStageMissionList(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "dropitemlist"))
			{
				m_dropItem = new DropItemInfo();
				m_dropItem.ParseDropItemInfo(reader);

				CommonUtil.SetRewardItem(m_dropItem);
			}
			else if (JsonUtil.IsPropertyName(reader, "mileage"))
			{
				FriendManager.instance.myData.mileage_pnt = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "ruby"))
			{
				FriendManager.instance.myData.ruby = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "add_ruby"))
			{
				addRuby = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "daily_ruby"))
			{
				dailyRuby = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "max_daily_ruby"))
			{
				maxDailyRuby = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "new_note_count"))
			{
				SharedData.newNotecount = JsonUtil.GetValueInt(reader);
			}
		}
		reader.Close();

		// Drop summary in the form 'type-qty-value': type 3, qty 10 and value 501 give '3-10-501'.
		// It is empty when nothing dropped.
		StringBuilder sbCyraVanProdSub = new StringBuilder();
		if (m_dropItem != null)
		{
			sbCyraVanProdSub.AppendFormat("{0}-{1}-{2}", m_dropItem.msg_type, m_dropItem.qty, m_dropItem.msg_value);
		}
		CyraVan.GameEnd(0, 0, sbCyraVanProdSub.ToString(), 1);

		if (null != m_getRuby)
		{
			m_getRuby.SetData(addRuby, dailyRuby, maxDailyRuby);
		}

		// 자동 플레이
		if (null != SharedData.autoReplayStatus)
		{
			// While auto replay is running, this game's outcome, its ruby gain and any drop are
			// added to the auto-replay record.
			SharedData.autoReplayStatus.EndGame(
				SharedData.stageIndex, LevelScoreData.instance.isCleared, 0, addRuby, null);

			if (null != m_dropItem)
			{
				SharedData.autoReplayStatus.AddReward(
					(REWARD_TYPE)m_dropItem.msg_type,
					m_dropItem.qty,
					m_dropItem.msg_value);
			}
		}

		// The UI is filled only after all the shared data above has been updated.
		UpdateUI();
	}

	/// <summary>
	/// Every branch reads LevelScoreData.instance.isCleared. A clear shows the drop, its grade
	/// effect and the reward text; a failure shows the fail text and a hint for the stage.
	/// </summary>
	private void UpdateUI()
	{
		m_rootObject.SetActive(true);

		// 결과 에피소드 표시
		for (int i = 0; i < m_succObjs.Count; i++)
		{
			m_succObjs[i].SetActive(LevelScoreData.instance.isCleared);
		}

		for (int i = 0; i < m_failObjs.Count; i++)
		{
			m_failObjs[i].SetActive(!LevelScoreData.instance.isCleared);
		}

		m_failObj.SetActive(!LevelScoreData.instance.isCleared);

		SetCharacterView();

		if (LevelScoreData.instance.isCleared)
		{
			if (m_dropItem != null)
			{
				m_rewardItem.Init(m_dropItem, 0);
			}

			string effectPath = (m_dropItem != null ? CommonUtil.GetGradeRewardEffectPath(m_dropItem.rewardType, m_dropItem.msg_value) : null);

			if (m_rewardEffect != null)
			{
				// Any running effect is destroyed first, so only one plays at a time. A new one
				// starts only when the drop maps to a non-empty effect path; its prefab reference
				// is cleared and the bundle path is set before Play.
				m_rewardEffect.Destroy();
				if (string.IsNullOrEmpty(effectPath) == false)
				{
					m_rewardEffect.prefab = null;
					m_rewardEffect.prefabBundlePath = effectPath;
					m_rewardEffect.Play();
				}
			}

			m_rewardDescLabel.text = Localization.Localize("UNDERTEMPLE_UI22");
		}
		else
		{
			m_rewardDescLabel.text = Localization.Localize("UNDERTEMPLE_UI26");

			m_hintLabel.text = ContentsLocalizeManager.GetText(CONTENTS_ROOT_TYPE.UNDERTEMPLE_FAIL_HINT, SharedData.stageIndex);
		}

		// stageIndex holds the descent id in its tens and hundreds digits and the stage in its
		// last digit. For example, 7231 gives 231 / 10 = 23 as the descent and 1 as the stage.
		int descentId = (SharedData.stageIndex % 1000) / 10;
		int stageId = SharedData.stageIndex % 10;
		EventDescentData descData = EventDescentDataManager.Instance.Get(descentId);

		if (descData != null)
		{
			m_nameLabel.text = descData.title;
		}

		string modeKey = string.Empty;
		string modeSprite = string.Empty;
		// Stages 1, 2 and 3 map to the two normal modes and the boss mode. Any other last digit
		// leaves both the sprite name and the label empty.
		if (stageId == 1)
		{
			modeSprite = "lab_normal";
			modeKey = Localization.LocalizeStatic("DUNGEONLEVEL0");
		}
		else if (stageId == 2)
		{
			modeSprite = "lab_normal2";
			modeKey = Localization.LocalizeStatic("DUNGEONLEVEL1");
		}
		else if (stageId == 3)
		{
			modeSprite = "lab_boss";
			modeKey = Localization.LocalizeStatic("DUNGEONLEVEL2");
		}

		if (null != m_modeSprite)
		{
			m_modeSprite.spriteName = modeSprite;
		}

		if (null != m_modeLabel)
		{
			m_modeLabel.text = modeKey;
		}

		UndertempleData undertempleData = UndertempleDataManager.Instance.GetData(SharedData.stageIndex);
		if (undertempleData != null)
		{
			List<int> failMobList = undertempleData.fail_mob_list;
			// Fail monsters are shown only for a failed run. A sprite beyond the end of the list,
			// or one whose id is not positive, is hidden: a two-entry list with three sprites
			// hides the third.
			if (LevelScoreData.instance.isCleared == false && failMobList != null)
			{
				for (int i = 0; i < m_failMobSprite.Length; ++i)
				{
					int mobId = (failMobList.Count > i ? failMobList[i] : 0);

					if (mobId > 0)
					{
						m_failMobSprite[i].gameObject.SetActive(true);

						CommonUtil.SetCharacterIcon(m_failMobSprite[i], mobId);
					}
					else
					{
						m_failMobSprite[i].gameObject.SetActive(false);
					}
				}
			}
		}

		if (LevelScoreData.instance.isCleared)
		{
			AudioManager.PlaySFX("reward", 0F, false);
		}

		if (null != m_getRuby)
		{
			m_getRuby.UpdateUI();
		}

		// Started by name so that it can also be stopped by name.
		StartCoroutine("UpdateBottomButton");
	}

	/// <summary>
	/// If auto replay is off for this panel but an auto-replay record still exists, the summary
	/// popup is shown first. It is polled every half second until it closes, and only then do the
	/// buttons appear. Afterwards the record is dropped, unless auto replay continues, in which
	/// case CoroutineAutoReplay is started.
	/// </summary>
	IEnumerator UpdateBottomButton()
	{
		if (false == beAutoReplay
			&& null != SharedData.autoReplayStatus)
		{
			if (false == AutoReplayStatePopup.IsShow())
			{
				AutoReplayStatePopup.instance.Show(null, string.Empty);

				WaitForSeconds delay = new WaitForSeconds(0.5f);
				while (true == AutoReplayStatePopup.IsShow())
				{
					yield return delay;
				}
			}

			SharedData.SetItemInfo(ONESHOT_ITEM_TYPE.AUTO_REPLAY, false);
		}

		if (null != m_objectSuccessBtn)
		{
			// 다음스테이지로 보내줌
			m_objectSuccessBtn.SetActive(LevelScoreData.instance.isCleared == true ? true : false);

		}

		if (null != m_objectFailBtn)
		{
			m_objectFailBtn.SetActive(LevelScoreData.instance.isCleared == false ? true : false);
		}

		// 자동 플레이
		if (false == beAutoReplay)
		{
			SharedData.autoReplayStatus = null;
			SharedData.SetItemInfo(ONESHOT_ITEM_TYPE.AUTO_REPLAY, false);
		}
		else
		{
			StartCoroutine("CoroutineAutoReplay");
		}

		// 쇼오프(자랑하기) 데이터 게시
		UpdateShowoff();

		yield return null;
	}

	/// <summary>
	/// Walks PVPMinNumber slots of the PvE slot list, starting at MyLoadingStartPoint, into view
	/// positions 1 upward. A slot beyond the list is skipped but the position still advances: with
	/// a start of 3 and a count of 3, slots 3, 4 and 5 land on positions 1, 2 and 3. The pet goes
	/// to position 4.
	/// </summary>
	private void SetCharacterView()
	{
		if (m_characterView != null)
		{
			m_characterView.gameObject.SetActive(true);

			List<TorraLorLong> mySlotList = SharedData.GetMyPvESlotList();

			int index = SharedData.MyLoadingStartPoint;
			int character_idx = 1;

			// 슬롯
			for (; index < SharedData.MyLoadingStartPoint + CommonConst.PVPMinNumber; index++)
			{
				if (mySlotList != null && mySlotList.Count > index)
				{
					CharacterData cData = FriendManager.instance.GetMyCharacterData(mySlotList[index].get());

					m_characterView.LoadCharacter(character_idx, cData);
				}

				character_idx++;
			}

			// pet
			PetData petData = SharedData.GetInGamePet( SharedData.myPetCsn );
			if (petData != null)
			{
				m_characterView.LoadCharacter(4, petData, true);
				m_hasPet = true;
			}

			PlayAnimationRoutine();
		}
	}

	/// <summary>
	/// Plays succ or fail, then wait, on each character position counted from the PvP slot list,
	/// whether or not anything was loaded there. Position 4 is animated only when a pet was loaded.
	/// </summary>
	void PlayAnimationRoutine()
	{
		List<TorraLorLong> slotList = SharedData.GetMyPvPSlotList();
		if (slotList != null)
		{
			int index = SharedData.MyLoadingStartPoint;
			int character_idx = 1;
			for (; index < SharedData.MyLoadingStartPoint + CommonConst.PVPMinNumber; index++)
			{
				PlayAnimationWithIndex(character_idx);

				character_idx++;
			}
		}

		if (m_hasPet)
		{
			PlayAnimationWithIndex(4);
		}
	}

	void PlayAnimationWithIndex(int index)
	{
		if (LevelScoreData.instance.isCleared)
		{
			m_characterView.PlayAnimation(index, "succ", "wait");
		}
		else
		{
			m_characterView.PlayAnimation(index, "fail", "wait");
		}
	}

	/// <summary>
	/// The lobby behaviour is stored before any exit path is taken. A duplicate deck shows an error
	/// whose OK button exits. A non-empty maxCharacterList_ exits at once; otherwise the friend
	/// list is refreshed and the flow continues in SendStartGame.
	/// </summary>
	void CheckStartGame( LobbyEnterBehavior behavior )
	{
		SharedData.lobbyEnterBehavior = behavior;

		if (FriendManager.instance.ScanDuplicateMyDeck() == true)
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR64"), gameObject, "ExitGame");
			return;
		}

		if (SharedData.maxCharacterList_.Count > 0)
		{
			ExitGame();
		}
		else
		{
			UserDataUpdateUtil.Instance.SendUpdateFriendList( gameObject, "SendStartGame" );
		}
	}

	/// <summary>
	/// Ignored during auto retry. The next stage is the last digit plus one, looked up 1-based in
	/// the descent's diff table; from stage 2 it reads diff[2], which is stage 3. A missing entry
	/// shows a notice and then sends the player to the descent lobby. Nothing happens if no descent
	/// data is found.
	/// </summary>
	void ClickNextStage()
	{
		if (isAutoRetry) return;

		int descendId = (SharedData.stageIndex % 1000) / 10;
		EventDescentData descData = EventDescentDataManager.Instance.Get(descendId);

		if (descData != null)
		{
			int nextStageId = (SharedData.stageIndex % 10) + 1;

			if (nextStageId <= descData.diff.Length && descData.diff[nextStageId - 1] != null)
			{
				SharedData.stageIndex = descData.diff[nextStageId - 1].stage;
				SharedData.lobbyEnterBehavior = LobbyEnterBehavior.EventDescent_Next;
				ExitGame();
			}
			else
			{
				SharedData.lobbyEnterBehavior = LobbyEnterBehavior.EventDescent;

				PopupUI.instance.ShowOk(Localization.Localize("EVENT_DESCENT_NEXT_ERROR"), gameObject, "ExitGame");
			}
		}
	}

	/// <summary>
	/// When CheckOpenContents returns true, the player goes to the dungeon lobby instead. Otherwise
	/// CoroutineAutoReplay is stopped before the same descent starts again.
	/// </summary>
	void ClickReplay()
	{
		if (isAutoRetry) return;
		else if (CheckOpenContents() == true)
		{
			SharedData.lobbyEnterBehavior = LobbyEnterBehavior.Dungeon;
			ExitGame();
			return;
		}

		if( beAutoReplay ) {
			StopCoroutine( "CoroutineAutoReplay" );
		}

		CheckStartGame(LobbyEnterBehavior.EventDescent);
	}	

	/// <summary>
	/// clickMsgInt is a 1-based monster slot. The tooltip shows the name of the matching fail
	/// monster at the position of its icon.
	/// </summary>
	void OnClickMonster(int clickMsgInt)
	{
		int index = clickMsgInt - 1;
		if (m_failMobSprite != null && m_failMobSprite.Length > index)
		{
			UndertempleData undertempleData = UndertempleDataManager.Instance.GetData(SharedData.stageIndex);

			List<int> mobList = (undertempleData != null ? undertempleData.fail_mob_list : null);
			if (mobList != null && mobList.Count > index && mobList[index] > 0)
			{
				string mobId = CharacterDataManager.GetCharacterName(mobList[index]);
				Vector3 iconPos = m_failMobSprite[index].transform.position;
				TooltipUI.Show(mobId, string.Empty, iconPos.x, iconPos.y, 10f, TextAnchor.UpperRight);
			}
		}
	}

	/// <summary>
	/// Leaving while auto replay is on stops its timer first. While an auto-replay record exists
	/// and its popup is not shown, the popup opens with ExitGame as its callback instead of
	/// leaving. In every other case base.ExitGame runs.
	/// </summary>
	protected override void ExitGame()
	{
		if (!_isAutoRetry && beAutoReplay)
		{
			// 자동 옵션이 켜진 상태에서 exit 누름.
			OnAutoplayTimeStop();
		}

		if (null != SharedData.autoReplayStatus
			&& false == AutoReplayStatePopup.IsShow())
		{
			AutoReplayStatePopup.instance.Show(gameObject, "ExitGame");
		}
		else
		{
			base.ExitGame();
		}
	}

	protected override void OnAutoplayTimeStart()
	{
		_isAutoRetry = false;

		if (null != m_objectAutoReplay)
		{
			m_objectAutoReplay.SetActive(true);
		}
	}

	protected override void OnAutoplayTimeStop()
	{
		StopCoroutine("CoroutineAutoReplay");

		if (null != m_objectAutoReplay)
		{
			m_objectAutoReplay.SetActive(false);
		}

		if (PopupUI.IsShow())
		{
			PopupUI.instance.Hide();
		}

		_isAutoRetry = true;
	}

	/// <summary>
	/// When the countdown runs out, the replay starts as if the player had pressed it. _isAutoRetry
	/// is set only after ClickReplay returns.
	/// </summary>
	protected override void OnAutoplayTimeEnd()
	{
		if (null != m_objectAutoReplay)
		{
			m_objectAutoReplay.SetActive(false);
		}

		if (PopupUI.IsShow())
		{
			PopupUI.instance.Hide();
		}

		ClickReplay();

		_isAutoRetry = true;
	}

	/// <summary>
	/// Formats the countdown and adds a play counter when a limit exists. For example, sec 5,
	/// playCount 2 and limitCount 10 give the localized text followed by ' (2/10)'. A limit of 0 or
	/// less leaves the counter out.
	/// </summary>
	protected override void UpdateAutoPlayUI(int sec)
	{
		if (null != m_labelAutoReplay)
		{
			StringBuilder sb = new StringBuilder(128);

			sb.AppendFormat(Localization.Localize("RESULT_TEXT16"), sec);

			if (null != SharedData.autoReplayStatus
				&& 0 < SharedData.autoReplayStatus.limitCount)
			{
				sb.AppendFormat(" ({0}/{1})",
					SharedData.autoReplayStatus.playCount.ToString(),
					SharedData.autoReplayStatus.limitCount.ToString());
			}

			m_labelAutoReplay.text = sb.ToString();

			Debug.Log("UpdateAutoPlayUI : " + sb.ToString());
		}
	}

	/// <summary>
	/// The show-off button stays hidden unless three things hold: the run was cleared, the drop is
	/// a character, and the button accepts that character. Its open callback pauses auto replay and
	/// its close callback resumes it.
	/// </summary>
	private void UpdateShowoff()
	{
		if (null != m_buttonShowOff)
		{
			m_buttonShowOff.gameObject.SetActive(false);

			if( LevelScoreData.instance.isCleared == true 
				&& m_dropItem != null
				&& m_dropItem.msg_type == (int)REWARD_TYPE.CHARACTER 
				&& m_buttonShowOff.SetBoardShowoffFromCharacter( m_dropItem.msg_value ) == true )
			{
				m_buttonShowOff.SetEventMethod( gameObject, "OnClickShowOff", "onCloseShowOff" );
				m_buttonShowOff.gameObject.SetActive(true);
			}
		}
	}

	private void OnClickShowOff()
	{
		if( isAutoRetry == false && beAutoReplay )
		{
			StopCoroutine( "CoroutineAutoReplay" );
		}
	}

	private void onCloseShowOff()
	{
		if( beAutoReplay == true )
		{
			StartCoroutine( "CoroutineAutoReplay" );
		}
	}
}
