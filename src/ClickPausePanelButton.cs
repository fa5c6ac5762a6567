/*
 * Handles the in-game pause panel buttons, each instance acting by its btnIndex: resume play, open
 * settings, or confirm through an OK/Cancel popup before leaving the run for the lobby or for the
 * mode's own screen. A confirmed exit sets SharedData.lobbyEnterBehavior. It then either
 * force-clears Ordeal and LiPin, or reports a failed run: boss raids through BossRaidClient, guild
 * raid and chance land through packets, other modes through the HTTP GET built in SendGameOver.
 * The reporting paths continue into SendFriendList, which runs the local-user and friend-list
 * callbacks until onSuccessFriendList calls LevelManager.ExitGame. While auto-replay is active,
 * the game-over report is deferred: the auto-replay popup is shown with SendGameOver as its
 * target.
 */
using NaClass;
using UnityEngine;
using System.Collections.Generic;
using Protocol;
using GameEvent;
using Network;
using GameEvent.Event;

[AddComponentMenu("Script/UI/newLobby/game/ClickPausePanelButton")]
public class ClickPausePanelButton : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so when several pause buttons exist it holds whichever one awoke last.
    /// </summary>
    public static ClickPausePanelButton instance;
    /// <summary>
    /// Chooses the branch in OnClick; NONE matches no case, so a button left at NONE does nothing
    /// on click.
    /// </summary>
    public PAUSEBUTTON_TYPE btnIndex;
    public UIButton button;
	void Awake()
	{
		instance = this;

		// Falls back to a UIButton on the same object when none was assigned in the inspector.
		if(null == button)
			button = gameObject.GetComponent<UIButton>();
	}

	void OnEnable()
	{
		// Evaluated each time the panel is enabled, so the lobby button follows the current mode:
		// disabled in LiPin, enabled in every other mode.
		if(btnIndex == PAUSEBUTTON_TYPE.MAINLOBBY && null != button)
		{
			button.isEnabled = SharedData.GetGameMode(-1) == GameMode.LiPin ? false : true;
			// The second argument applies the state instantly, so the button looks disabled at
			// once rather than through a colour transition.
			button.SetState(button.isEnabled? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
		}
	}


	void OnClick()
	{
		switch(btnIndex)
		{
		case PAUSEBUTTON_TYPE.CONTINUE:
			LevelUIManager.instance.PauseGame (false);
			break;

		case PAUSEBUTTON_TYPE.MAINLOBBY:
			// Each branch shows a confirm popup whose callback is named by string on this
			// gameObject. World dungeon and event defence stages use GAME1 and ClickMoveToLooby,
			// raids go to ClickExitLobbyBossRaid, LiPin exits through ClickExit, and any other
			// mode gets GAME2 and ClickMoveToLooby.
			if (SharedData.IsWorldDungeonStage (GameMode.None) || SharedData.IsEventDefence())
			{
				PopupUI.instance.ShowOkCancel( Localization.Localize("GAME1"), gameObject, "ClickMoveToLooby", string.Empty);
			}
			else if (SharedData.GetGameMode(-1) == GameMode.BossRaid || SharedData.GetGameMode(-1) == GameMode.AWRaid) //보스리스 예외처리
			{
				PopupUI.instance.ShowOkCancel( Localization.Localize("BOSSRAID_ERROR_INGAME_2"), gameObject, "ClickExitLobbyBossRaid", string.Empty);
			}
			else if (SharedData.GetGameMode(-1) == GameMode.LiPin)
			{
				PopupUI.instance.ShowOkCancel( Localization.Localize("GAME11"), gameObject, "ClickExit", string.Empty);
			}
			else
			{
				PopupUI.instance.ShowOkCancel( Localization.Localize("GAME2"), gameObject, "ClickMoveToLooby", string.Empty);
			}
			break;

		case PAUSEBUTTON_TYPE.EXIT:
			// Same mode order as the lobby case, but the confirmations lead to exits that set a
			// mode-specific lobby behavior: ClickExit, or ClickExitBossRaid for raids.
			if (SharedData.IsWorldDungeonStage (GameMode.None) || SharedData.IsEventDefence() )
			{
				PopupUI.instance.ShowOkCancel( Localization.Localize("GAME1"), gameObject, "ClickExit", string.Empty);
			}
			else if (SharedData.GetGameMode(-1) == GameMode.BossRaid || SharedData.GetGameMode(-1) == GameMode.AWRaid) //보스리스 예외처리
			{
				PopupUI.instance.ShowOkCancel( Localization.Localize("BOSSRAID_ERROR_INGAME_2"), gameObject, "ClickExitBossRaid", string.Empty);
			}
			else if (SharedData.GetGameMode(-1) == GameMode.LiPin)
			{
				PopupUI.instance.ShowOkCancel( Localization.Localize("GAME11"), gameObject, "ClickExit", string.Empty);
			}
			else
			{
				PopupUI.instance.ShowOkCancel( Localization.Localize("GAME2"), gameObject, "ClickExit", string.Empty);
			}
			break;

		case PAUSEBUTTON_TYPE.CONFIG:
			ConfigUI.instance.Show();
			break;
		}
	}

	void ClickMoveToLooby()
	{
		// Set to None here, unlike ClickExit, which picks a mode-specific behavior for the same
		// modes.
		SharedData.lobbyEnterBehavior = LobbyEnterBehavior.None;
		GameMode gameMode = SharedData.GetGameMode(-1);

		// Only these modes reach the game-over report from the lobby button.
		if (SharedData.IsWorldDungeonStage(GameMode.None) || SharedData.IsEventDefence()  ||
			gameMode == GameMode.UnderTemple || gameMode == GameMode.EventDescent || gameMode == GameMode.Ordeal ||
			gameMode == GameMode.CHANCELAND)
		{
			CheckAutoReplayAndSendGameOver();
		}
	}

	//레이드 클리어시 나가기 처리
	public void LeaveRaid()
	{
		// Skips any game-over report and goes straight to the friend-list refresh that ends in
		// ExitGame.
		SendFriendList();
	}
	
	/// <summary>
	/// Confirm target of the lobby button in raids; it leaves lobbyEnterBehavior at None, whereas
	/// ClickExitBossRaid sets it to the raid's own screen.
	/// </summary>
	void ClickExitLobbyBossRaid()
	{
		if (SharedData.GetGameMode(-1) == GameMode.BossRaid || SharedData.GetGameMode(-1) == GameMode.AWRaid)
		{
			// Turns off all three pieces of auto-replay state (flag, status object and the
			// AUTO_REPLAY item) before the failure is reported.
			SharedData.staticReplay = false;				
			SharedData.lobbyEnterBehavior = LobbyEnterBehavior.None;			
			SharedData.autoReplayStatus = null;
			SharedData.SetItemInfo(ONESHOT_ITEM_TYPE.AUTO_REPLAY, false);

			// The friend-list step runs only when the failure request succeeds; on failure this
			// callback does nothing further.
			BossRaidClient.Instance.WWWRequestGameFailed((packet, text, failed) =>
			{
				if( !failed )
				{
					SendFriendList();
				}
			});
		}
	}

	void ClickExitBossRaid()
	{
		// The mode is checked again because ClickExit also calls this method; in a non-raid mode
		// it does nothing.
		if (SharedData.GetGameMode(-1) == GameMode.BossRaid || SharedData.GetGameMode(-1) == GameMode.AWRaid)
		{
			SharedData.staticReplay = false;				
			// BossRaid and AWRaid each map to their own lobby behavior.
			if (SharedData.GetGameMode(-1) == GameMode.BossRaid)
				SharedData.lobbyEnterBehavior = LobbyEnterBehavior.BossRaid;
			else
				SharedData.lobbyEnterBehavior = LobbyEnterBehavior.AWRaid;
			SharedData.autoReplayStatus = null;
			SharedData.SetItemInfo(ONESHOT_ITEM_TYPE.AUTO_REPLAY, false);

			BossRaidClient.Instance.WWWRequestGameFailed((packet, text, failed) =>
			{
				if( !failed )
				{
					SendFriendList();
				}
			});
		}
	}

	void ClickExit()
	{
		GameMode gameMode = SharedData.GetGameMode(-1);
		// Each branch sets the lobby behavior for its mode before reporting. Ordeal and LiPin send
		// no report: they unpause and end the level through OnForceClear. A mode matched by no
		// branch does nothing.
		if (gameMode == GameMode.GUILD_RAID)
		{
			SharedData.lobbyEnterBehavior = LobbyEnterBehavior.GUILD_RAID;
			CheckAutoReplayAndSendGameOver();
		}
		else if (SharedData.IsWorldDungeonStage(GameMode.None) || SharedData.IsEventDefence() || gameMode == GameMode.CHANCELAND)
		{
			// Players whose TS_DUNGEON_EXTRA_END flag is still unset get None instead of the
			// dungeon or chance-land screen.
			if(CheckForceGoLobby())
			{
				SharedData.lobbyEnterBehavior = LobbyEnterBehavior.None;
			}
			else if(gameMode == GameMode.CHANCELAND)
			{
				SharedData.lobbyEnterBehavior = LobbyEnterBehavior.ChanceLand;
			}
			else
			{
				SharedData.lobbyEnterBehavior = LobbyEnterBehavior.Dungeon;
			}

			CheckAutoReplayAndSendGameOver();
		}
		else if (gameMode == GameMode.UnderTemple)
		{
			SharedData.lobbyEnterBehavior = LobbyEnterBehavior.Undertemple;
			CheckAutoReplayAndSendGameOver();
		}
		else if (gameMode == GameMode.EventDescent)
		{
			SharedData.lobbyEnterBehavior = LobbyEnterBehavior.EventDescent;
			CheckAutoReplayAndSendGameOver();
		}
		else if (gameMode == GameMode.Ordeal || gameMode == GameMode.LiPin)
		{
			LevelUIManager.instance.PauseGame(false);
			LevelManager.instance.OnForceClear();
		}
		else if (gameMode == GameMode.BossRaid || gameMode == GameMode.AWRaid )
		{
			ClickExitBossRaid();
		}
	}

	void CheckAutoReplayAndSendGameOver()
	{
		// With auto-replay active, the failure is counted and the report is deferred to the popup,
		// which gets SendGameOver as its target. If the popup is already visible nothing happens,
		// so repeated clicks neither raise failCount again nor open a second popup.
		if (SharedData.autoReplayStatus != null)
		{
			if( AutoReplayStatePopup.IsShow() == false )
			{
				SharedData.autoReplayStatus.failCount += 1;

				AutoReplayStatePopup.instance.Show(gameObject,"SendGameOver");
			}
		}
		else
		{
			SendGameOver();
		}
	}

	void SendGameOver()
	{
		// The buffer holds a relative request path and query string, and the mode decides the
		// endpoint and parameters. Example for UnderTemple with sid 42 and gameKey k7:
		// basementend?sid=42&gamekey=k7&clear=0.
		System.Text.StringBuilder buffer = CommonUtil.GetStringBuilder(200);
		GameMode gameMode = SharedData.GetGameMode(-1);

		if (gameMode == GameMode.UnderTemple)
		{
			buffer.Append("basementend?sid=").Append(FriendManager.instance.myData.sid);
			buffer.Append("&gamekey=").Append(SharedData.gameKey);
			buffer.Append("&clear=").Append("0");
		}
		else if (gameMode == GameMode.Crack)
		{
			// Marked not cleared before reporting; onSuccessGameover later passes this flag to
			// autoReplayStatus.EndGame.
			LevelScoreData.instance.isCleared = false;
			buffer.Append("crackend?sid=").Append(FriendManager.instance.myData.sid).Append ("&gamekey=").Append(SharedData.gameKey).Append ("&clear=").Append ("0")
				.Append ("&tagcnt=").Append (LevelScoreData.instance.tagCount)
					.Append ("&autoplay=").Append(LevelScoreData.instance.autoPlayUsed ? "1" : "0")
						.Append ("&continue_cash=").Append (LevelUIManager.instance.GetRevivalTotalCash ());
		}
		else if (gameMode == GameMode.EventDescent)
		{
			LevelScoreData.instance.isCleared = false;
			buffer.Append("gameoverfailed?sid=").Append(FriendManager.instance.myData.sid).Append ("&gamekey=").Append (SharedData.gameKey);
		}
		else if (gameMode == GameMode.CHANCELAND)
		{
			// Chance land sends each party member's HP rate as JSON in a packet instead of the
			// HTTP GET, then returns before the shared request at the end.
			List<AI> aiList = new List<AI>();
			List<WWWPacket.ChanceLandResult> resultList = new List<WWWPacket.ChanceLandResult>();

			// In a world dungeon stage the list is the player's AI followed by the deck AIs;
			// otherwise it is the level's player AI list. Null entries are skipped.
			if(SharedData.IsWorldDungeonStage(GameMode.None))
			{
				aiList.Add(LevelManager.instance.GetMyPlayerAI());
				aiList.AddRange(LevelManager.instance.GetDeckPlayerAIList());
			}
			else
				aiList = LevelManager.instance.GetPlayerAIList();

			for(int i = 0, max = aiList.Count; i < max; i++)
			{
				AI ai = aiList[i];
				if(null != ai)
					resultList.Add(new WWWPacket.ChanceLandResult(ai.csn, ai.GetChanceLaneHpRate()));
			}

			GenericPacket<NetChanceLandBattleFail>.SendPacket(null, SharedData.gameKey, LitJson.JsonMapper.ToJson(resultList));

			//게임로그추출 (백엔드팀)
			CyraVan.GameEnd (0, 0, "", 1, 0, 0, 0, 0);
			SendFriendList();
			return;
		}
		//길드 레이드
		else if (gameMode == GameMode.GUILD_RAID)
		{
			// Both values are zeroed before sending, so the packet carries 0 for each.
			GuildRaidDataManager.instance.getScore = 0;
			GuildRaidDataManager.instance.decreaseHP = 0;
			//서버 함수 호출
			GenericPacket<NetGuildRaidBattleEnd>.SendPacket(null, GuildRaidDataManager.instance.decreaseHP
					, GuildRaidDataManager.instance.getScore);
			
			//게임로그추출 (백엔드팀)
			CyraVan.GameEnd (0, 0, "", 1, 0, 0, 0, 0);
			SendFriendList();
			return;
		}
		else
		{
			LevelScoreData.instance.isCleared = false;
			// Default failure report. With coin 120, stageExp 30, 2 chests opened, 3 tags and no
			// autoplay, it reads
			// gameoverfailed?sid=..&gamekey=..&coin=120&exp=30&chestopencnt=2&tagcnt=3&autoplay=0.
			buffer.Append("gameoverfailed?sid=").Append(FriendManager.instance.myData.sid).Append ("&gamekey=").Append (SharedData.gameKey)
					.Append ("&coin=").Append (LevelScoreData.instance.coin)
						.Append ("&exp=").Append (SharedData.stageExp)
						.Append ("&chestopencnt=").Append (LevelScoreData.instance.chestOpenCount)
						.Append ("&tagcnt=").Append (LevelScoreData.instance.tagCount)
						.Append ("&autoplay=").Append(LevelScoreData.instance.autoPlayUsed ? "1" : "0");

			// Revival cash is added only for these world-type modes. Event stages also get the
			// event monster kill counts as JSON.
			if (SharedData.GetGameMode (-1) == GameMode.WorldDungeon
				|| SharedData.GetGameMode (-1) == GameMode.Frontier
				|| SharedData.GetGameMode (-1) == GameMode.Hell
				|| SharedData.GetGameMode (-1) == GameMode.DespairWorld
				|| SharedData.GetGameMode (-1) == GameMode.Heaven
				|| SharedData.GetGameMode (-1) == GameMode.Orient
				|| SharedData.GetGameMode (-1) == GameMode.Borderline
				|| SharedData.GetGameMode (-1) == GameMode.Chaos
				|| SharedData.GetGameMode (-1) == GameMode.EventDungeon)
				buffer.Append ("&continue_cash=").Append (LevelUIManager.instance.GetRevivalTotalCash ());

			if (SharedData.IsEventStage (-1))
				buffer.Append ("&eventmobkill=").Append (LevelScoreData.GetEventMonsterCountJsonData ());
		}

		// The reply goes to onSuccessGameover or OnFail, both named by string on this gameObject.
		WWWUtil.instance.Get(buffer.ToString(), gameObject, "onSuccessGameover", "OnFail", true);
	}

	/// <summary>
	/// Streams the reply token by token and copies top-level fields into the player's data as they
	/// appear; nested sections are read in place by inner loops. Afterwards it starts the life
	/// timer, logs the game end, closes the auto-replay round and moves on to the friend-list
	/// refresh.
	/// </summary>
	void onSuccessGameover(string text)
	{
		long now = 0;
		long lifecharge = 0;
		int character = 0;
		int itemID = 0;
		int addCoin = 0;
		bool firstClear = false;
		int clearType = 0;

		bool isNewItem = false;

		CharacterData char_data = null;
		
		LitJson.JsonReader reader = new LitJson.JsonReader (text);
		while (reader.Read ()) 
		{

			if(JsonUtil.IsPropertyName(reader, "life"))
			{
				FriendManager.instance.myData.life = JsonUtil.GetValueInt(reader);
			}
			else if(JsonUtil.IsPropertyName(reader, "coin"))
			{
				FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);
			}
			else if(JsonUtil.IsPropertyName(reader, "addcoin"))
			{
				addCoin = JsonUtil.GetValueInt(reader);
			}
			else if(JsonUtil.IsPropertyName(reader, "now"))
			{
				now = JsonUtil.GetValueLong(reader);
			}
			else if(JsonUtil.IsPropertyName(reader, "lifecharge"))
			{
				lifecharge = JsonUtil.GetValueLong(reader);
			}
			else if(JsonUtil.IsPropertyName(reader, "unread_msg_cnt"))
			{
				FriendManager.instance.SetUnreadMessage(JsonUtil.GetValueInt(reader));
			}
			else if(JsonUtil.IsPropertyName(reader, "cash"))
			{
				FriendManager.instance.myData.cash = JsonUtil.GetValueInt(reader);
			}
			else if(JsonUtil.IsPropertyName(reader, "updatecharacter"))
			{
				// csn and exp persist across the array's objects, so a missing field reuses the
				// previous object's value. Each ObjectEnd applies the pair, and ArrayEnd ends the
				// section.
				long csn = 0;
				int exp = 0;
				
				while( reader.Read() )
				{
					if( "ArrayEnd" == reader.Token.ToString() )
					{
						break;
					}
					else if( "ObjectEnd" == reader.Token.ToString() )
					{
						FriendManager.instance.SetCharacterExp(csn, exp);
					}
					else if( "PropertyName" == reader.Token.ToString())
					{
						if(JsonUtil.IsPropertyName(reader, "csn"))
						{
							csn = JsonUtil.GetValueLong(reader);
						}
						else if(JsonUtil.IsPropertyName(reader, "exp"))
						{
							exp = JsonUtil.GetValueInt(reader);
						}
					}
				}
			}
			else if(JsonUtil.IsPropertyName(reader, "addcharacter"))
			{
				// Reads a single character object: the loop stops at a null value or at the first
				// ObjectEnd, so at most one character is added. isNew marks it in the character
				// history.
				bool isNew = false;

				while( reader.Read() )
				{
					if("null" == reader.Token.ToString().ToLower() )
					{
						break;
					}
					else if( "ObjectStart" == reader.Token.ToString() )
					{
						char_data = new CharacterData();
					}
					else if( "ObjectEnd" == reader.Token.ToString() )
					{
						if( isNew==true )
						{
							CharacterDataManager.SetHistoryNew(char_data.character, true);
						}

						FriendManager.instance.AddMyCharacter(char_data);
						break;
					}
					else if( "PropertyName" == reader.Token.ToString() )
					{
						if(JsonUtil.IsPropertyName(reader, "csn"))
						{
							char_data.csn = JsonUtil.GetValueLong(reader);
						}
						else if(JsonUtil.IsPropertyName(reader, "ctype"))
						{
							char_data.character = JsonUtil.GetValueInt(reader);
						}
						else if(JsonUtil.IsPropertyName(reader, "exp"))
						{
							char_data.exp = JsonUtil.GetValueInt(reader);
						}
						else if(JsonUtil.IsPropertyName(reader, "new_char_hist"))
						{
							isNew = JsonUtil.GetValueBoolean(reader);
						}
					}
				}
				
				// char_data stays null when the section was null, which leaves character at 0 for
				// the game-end log.
				if(null != char_data)
				{
					character = char_data.character;
				}
			}
			else if(JsonUtil.IsPropertyName(reader, "item"))
			{
				// Like addcharacter, this reads one item object. itemID and isNewItem live at
				// method level, so itemID also feeds the game-end log below.
				long isn = 0;

				while( reader.Read() )
				{
					if("null" == reader.Token.ToString().ToLower() )
					{
						break;
					}
					else if( "ObjectEnd" == reader.Token.ToString() )
					{
						FriendManager.instance.AddInventory(isn, itemID, isNewItem, false);
						break;
					}
					else if( "PropertyName" == reader.Token.ToString() )
					{
						if(JsonUtil.IsPropertyName(reader, "isn"))
						{
							isn = JsonUtil.GetValueLong(reader);
						}
						else if(JsonUtil.IsPropertyName(reader, "item_id"))
						{
							itemID = JsonUtil.GetValueInt(reader);
						}
						else if(JsonUtil.IsPropertyName(reader, "is_new_item"))
						{
							isNewItem = JsonUtil.GetValueBoolean(reader);
						}
					}
				}
			}
			else if(JsonUtil.IsPropertyName(reader, "mission_list"))
			{
				MissionManager.UpdateMissionList(reader, true, true);
			}
			else if(JsonUtil.IsPropertyName(reader, "maxlv_list"))
			{
				CharacterDataManager.UpdateMaxLvList(reader);
			}
			else if(JsonUtil.IsPropertyName(reader, "mileage"))
			{
				FriendManager.instance.myData.mileage_pnt = JsonUtil.GetValueInt(reader);
			}
			else if(JsonUtil.IsPropertyName(reader, "basement_clear_dungeon_id"))
			{
				// The same key is stored in the hard or the normal under-temple record, depending
				// on the current stage index.
				if( CommonUtil.IsUndertempleHardStage(SharedData.stageIndex) == true )
				{
					FriendManager.instance.myData.basement_hard_clear_dungeon_id = JsonUtil.GetValueInt(reader);
				}
				else
				{
					FriendManager.instance.myData.basement_clear_dungeon_id = JsonUtil.GetValueInt(reader);
				}
			}
			else if(JsonUtil.IsPropertyName(reader, "is_first"))
			{
				firstClear = JsonUtil.GetValueBoolean(reader);
			}
			else if(JsonUtil.IsPropertyName(reader, "clear"))
			{
				clearType = JsonUtil.GetValueInt(reader);
			}

		}
		reader.Close();

		// The life timer is set up only when the server sent a nonzero charge value, with the
		// server's now as its base.
		if(lifecharge != 0)
		{
			// 라이프 충전 시작
			TimerManager.instance.SetupLifeChargeTimer(now, lifecharge);
		}

		//게임로그추출 (백엔드팀)
		CyraVan.GameEnd (character, itemID, "", 1, 0, 0, 0, 0);
		if (SharedData.GetGameMode (-1) == GameMode.Borderline)
		{
			// Borderline stages are reset to the base index before that index is passed to the
			// auto-replay round.
			SharedData.stageIndex = CommonConst.BORDERLINE_WORLD_STAGE_BASE_INDEX;
		}

		if( SharedData.autoReplayStatus != null )
		{
			SharedData.autoReplayStatus.EndGame( SharedData.stageIndex, LevelScoreData.instance.isCleared, addCoin, 0 );
		}
		SendFriendList();
	}

	void OnFail(string error)
	{
		// invalid-request is handled silently. Any other non-empty error still continues to the
		// friend-list refresh and exit, and a null or empty error shows the error popup that leads
		// to LoadTitle.
		if("invalid-request" == error)
		{
		}
		else if(!string.IsNullOrEmpty(error))
		{
			SendFriendList();
		}
		else
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle"); 
		}
	}
	
	/// <summary>
	/// Starts the exit chain: shows the progress overlay and asks the platform plugin for the local
	/// user, passing this gameObject for its replies.
	/// </summary>
	void SendFriendList()
	{
		ProgressUI.instance.Show();
		PlatformPlugins.instance.KakaoLocalUser(false, gameObject);
	}
	
	void onLocalUserComplete(string result)
	{
		FriendManager.instance.UpdateLocalUser(result);
	}

	/// <summary>
	/// A local-user failure skips the friends step and goes straight to the friend-list update.
	/// </summary>
	void onLocalUserError(string result)
	{
		UserDataUpdateUtil.Instance.SendUpdateFriendList(gameObject, "onSuccessFriendList", true);
	}

	/// <summary>
	/// The friends result is stored before the friend-list update runs.
	/// </summary>
	void onFriendsComplete(string result)
	{
		FriendManager.instance.UpdateFriends(result);

		UserDataUpdateUtil.Instance.SendUpdateFriendList(gameObject, "onSuccessFriendList", true);
	}

	/// <summary>
	/// A friends failure still goes on to the friend-list update.
	/// </summary>
	void onFriendsError(string result)
	{
		UserDataUpdateUtil.Instance.SendUpdateFriendList(gameObject, "onSuccessFriendList", true);
	}

	void onSuccessFriendList()
	{
		// End of the exit chain: leaves the level, then marks the extra-dungeon tutorial step
		// done, so later exits no longer take CheckForceGoLobby's true case.
		LevelManager.instance.ExitGame();

		if (!ConstTutorialStep.TS_DUNGEON_EXTRA_END)
			ConstTutorialStep.TS_DUNGEON_EXTRA_END = true;
	}

	/// <summary>
	/// True while TS_DUNGEON_EXTRA_END is unset; onSuccessFriendList sets it after an exit.
	/// </summary>
	bool CheckForceGoLobby()
	{
		if (!ConstTutorialStep.TS_DUNGEON_EXTRA_END)
		{
			//타이틀에서 튜토리얼로 들어온 놈들.
			//여기서 바로 나가야한다.
			return true;
		}
		return false;
	}

	/// <summary>
	/// Chosen per button instance through btnIndex.
	/// </summary>
	public enum PAUSEBUTTON_TYPE
	{
		NONE,
		CONTINUE,
		EXIT,
		MAINLOBBY,
		CONFIG,
	}
}
