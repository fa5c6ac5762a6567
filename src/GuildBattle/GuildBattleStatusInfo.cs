/*
 * Shows the guild battle status panel and keeps it in step with the server. Enabling the panel
 * requests battle info. The success handler parses the "detail" object into GuildBattleData's
 * shared timers and flags and into both guilds' info, then sends a message on the same GameObject
 * to fetch posts. UpdateUI reads the current time state, fills the widgets for that phase, picks a
 * warning and restarts CoroutineTimer. That coroutine counts the phase timer down and requests
 * battle info again when it runs out. The reward button fetches cached reward data and opens the
 * reward popup.
 */
using UnityEngine;
using System;
using System.Collections;
using LitJson;
using System.Text;

namespace GuildBattle
{
	public class GuildBattleStatusInfo : MonoBehaviour
	{
		/// <summary>
		/// Serializable so the widget references can be set in the inspector; one instance covers
		/// our guild and another the enemy guild.
		/// </summary>
		[Serializable]
		public class UIGroupGuildInfo
		{
			public UISprite _spriteGuildLevel = null;
			public UILabel _labelGuildName = null;
			public UILabel _labelBattleRank = null;
			public UILabel _labelBattleMemberCount = null;
			/// <summary>
			/// A GID of 0 means there is no guild, so placeholders are shown instead. Otherwise,
			/// for example, level 4, rank 0, 5 ready of 20 gives sprite "grade_4s", rank "-" and
			/// "5/20". Any rank of 0 or below shows as "-".
			/// </summary>
			public void UpdateGuildInfoUI(GuildInfo guildInfo, int memberCount, int readyCount)
			{
				if(0 == guildInfo.GID)
				{
					ResetGuildInfoUI();
					return;
				}
				
				_spriteGuildLevel.spriteName = string.Format("grade_{0}s", guildInfo.guildLevel);
				// Resizes the widget to the newly assigned sprite's own size.
				_spriteGuildLevel.MakePixelPerfect();
				_labelGuildName.text = string.Format("[{0}]", guildInfo.guildName);
				_labelBattleRank.text = string.Format(Localization.instance.Get("LOBBYGUILDBATTLE_03"), (guildInfo.rank <= 0) ? "-" : guildInfo.rank.ToString());
				_labelBattleMemberCount.text = string.Format("{0}/{1}", readyCount, memberCount);
			}
			
			/// <summary>
			/// Placeholder state with "?" in every field, used for an unmatched enemy and for a GID
			/// of 0.
			/// </summary>
			public void ResetGuildInfoUI()
			{
				_spriteGuildLevel.spriteName = "grade_0s";
				_spriteGuildLevel.MakePixelPerfect();
				_labelGuildName.text = "[?]";
				_labelBattleRank.text = string.Format(Localization.instance.Get("LOBBYGUILDBATTLE_03"), "?");
				_labelBattleMemberCount.text = "?/?";
			}
		}

		public UILabel				_labelBattleSeason				= null;
		public GameObject			_objSpecialSeason				= null;
		public UISprite				_spriteBattleState				= null;
		public UILabel				_labelBattleState				= null;
		public UISlider				_sliderRemainTime				= null;
		public UILabel				_labelRemainTime				= null;
		public UIGroupGuildInfo		_uiGroupMyGuildInfo				= null;
		public UIGroupGuildInfo		_uiGroupEnemyGuildInfo			= null;
		public UILabel				_labelNotice					= null;

		public GameObject			_objWarningUI					= null;
		public UILabel				_labelWarningMessage			= null;

		public GameObject			_objRewardListUI				= null;
		public UILabel				_labelRewardPopupAttackCount	= null;
		public GameObject			_objRewardPopupSpecialMark		= null;

		/// <summary>
		/// These two groups are shown one at a time, depending on whether the state is OffSeason.
		/// </summary>
		public GameObject			_uiGroupInnerOnSeason			= null;
		public GameObject			_uiGroupInnerOffSeason			= null;
		public UILabel				_labelNextSeaonStartOnOffSeason	= null;

		/// <summary>
		/// Full length of the current phase, used as the slider's denominator. At 0 the slider is
		/// forced to 0.
		/// </summary>
		long _totalTimeOnState = 0;
		/// <summary>
		/// The GuildBattleData timer the current phase counts down to. The UpdateUIOn* methods set
		/// it and CoroutineTimer ticks it.
		/// </summary>
		TimerData _remainTimer = null;
		
		void Awake()
		{
			// Hidden until UpdateUI decides whether the current state needs a warning.
			_objWarningUI.SetActive(false);
		}
		
		void OnEnable()
		{
			// Runs on every activation, so reopening the panel always refetches the state.
			SendGetGuildBattleInfo();
		}
		
		void OnDisable()
		{
			// Stopped by name because it is started by name; the string overload only stops
			// coroutines started that way.
			StopCoroutine("CoroutineTimer");
		}
		
		void OnClickBattleReward()
		{
			SendGuildRewardData();
		}
		
		void OnClickBattleRank()
		{
			AbstractPopupUI<GuildBattleRankView>.instance.Show();
		}

		/// <summary>
		/// Ticks every 0.1 seconds. When the timer reaches zero, it requests fresh info and stops
		/// itself. The rest of that pass still runs, so the slider and label are drawn once more
		/// before the coroutine ends.
		/// </summary>
		IEnumerator CoroutineTimer()
		{
			WaitForSeconds delay = new WaitForSeconds(0.1f);
			
			while(true)
			{
				_remainTimer.Elapse();
				if(_remainTimer.remainTime <= 0)
				{
					SendGetGuildBattleInfo();
					StopCoroutine("CoroutineTimer");
					
					GuildBattleTimeState currentState = GuildBattleData.instance.GetCurrentGuildBattleTimeState();
					// When Calculate begins, the cached reward response is dropped, so the next
					// reward click reaches the server instead of reusing data from before judging.
					if(currentState == GuildBattleTimeState.Calculate)
					{
						// rebuild reward info.
						WWWUtil.instance.InvalidateCache("getguildbattlereward");
					}
				}
				
				// The zero guard avoids dividing by an unset phase length.
				_sliderRemainTime.value = (0 < _totalTimeOnState) ? _remainTimer.remainTime / _totalTimeOnState : 0f;
				_labelRemainTime.text = TimerManager.GetTimeString(_remainTimer.remainTime);
				
				yield return delay;
			}
		}

		/// <summary>
		/// Warning rules by state: Ready warns when ready members are below
		/// Const.MinEntreeGuildMemberNum. Matching and Calculate always warn. Open warns when
		/// unmatched or short of ready members. OffSeason never warns. Each branch first clears the
		/// warning so text from an earlier state does not linger.
		/// </summary>
		void UpdateUI()
		{
			_labelBattleSeason.text = string.Format(Localization.instance.Get("LOBBYGUILDBATTLE_02"), GuildBattleData.instance.battleSeasonID);
			_objSpecialSeason.SetActive(0 < FriendManager.instance.myData.guildData.openSprcialSeason);
			
			GuildBattleTimeState state = GuildBattleData.instance.GetCurrentGuildBattleTimeState();
			_uiGroupInnerOnSeason.SetActive(state != GuildBattleTimeState.OffSeason);
			_uiGroupInnerOffSeason.SetActive(state == GuildBattleTimeState.OffSeason);
			
			switch(state)
			{
			case GuildBattleTimeState.Ready:
				{
					UpdateUIOnReady();
					_objWarningUI.SetActive(false);
					_labelWarningMessage.text = string.Empty;
					
					if(GuildBattleData.instance.GetCountReadyAllyGuildMember() < Const.MinEntreeGuildMemberNum)
					{
						_objWarningUI.SetActive(true);
							
						_labelWarningMessage.text = string.Format(
							Localization.instance.Get("LOBBYGUILDBATTLE_08"), Const.MinEntreeGuildMemberNum);			
					}
				}
				break;
			
			case GuildBattleTimeState.Matching:
				{
					UpdateUIOnMatching();
					_objWarningUI.SetActive(true);
					_labelWarningMessage.text = Localization.instance.Get("LOBBYGUILDBATTLE_05");
				}
				break;
			
			case GuildBattleTimeState.Open:
				{
					UpdateUIOnOpen();
					_objWarningUI.SetActive(false);
					_labelWarningMessage.text = string.Empty;
					
					if(GuildBattleData.instance.IsMatchedBattle == false || GuildBattleData.instance.GetCountReadyAllyGuildMember() < Const.MinEntreeGuildMemberNum)
					{
						_objWarningUI.SetActive(true);
						
						_labelWarningMessage.text = string.Format(
							Localization.instance.Get("LOBBYGUILDBATTLE_09"), Const.MinEntreeGuildMemberNum);			
					}
				}
				break;
			
			case GuildBattleTimeState.Calculate:
				{
					UpdateUIOnCalculate();
					_objWarningUI.SetActive(true);
					_labelWarningMessage.text = Localization.instance.Get("LOBBYGUILDBATTLE_06");
				}
				break;
			
			case GuildBattleTimeState.OffSeason:
				{
					UpdateUIOnOffSeason();
					_objWarningUI.SetActive(false);
					_labelWarningMessage.text = string.Empty;
				}
				break;
			}

			// The notice combines the local HH:mm at which the open phase ends with a short string
			// for the time left until next season.
			_labelNotice.text = string.Format(Localization.instance.Get("LOBBYGUILDBATTLE_04"), 
										TimerManager.GetLocalDate(GuildBattleData.instance.OpenEndTime.dest).ToString("HH:mm"), 
					                    TimerManager.GetVeryShortKoreanTimeString(GuildBattleData.instance.NextSeasonStartTime.remainTime));
			
			// Stopping first keeps a single loop running; otherwise each call would add another
			// coroutine driving the same widgets.
			StopCoroutine("CoroutineTimer");
			StartCoroutine("CoroutineTimer");
		}
		
		/// <summary>
		/// Ready phase: only our guild is known, so the enemy shows placeholders. Counts down to
		/// ReadyEndTime over the ReadyStart-to-ReadyEnd span. Elapse runs before the timer is taken
		/// so the first figures drawn are current.
		/// </summary>
		void UpdateUIOnReady()
		{
			_spriteBattleState.spriteName = "bar_guild_ready";
			_labelBattleState.text = Localization.instance.Get("LOBBYGUILDBATTLE_STATIC_08");
			
			// 우리 길드.
			GuildInfo guildMineInfo = GuildBattleData.instance.allyGuildInfo;
			int totalMemberCount = GuildBattleData.instance.GetCountAllyGuildMember();
			int readyMemberCount = GuildBattleData.instance.GetCountReadyAllyGuildMember();
			
			_uiGroupMyGuildInfo.UpdateGuildInfoUI(guildMineInfo, totalMemberCount, readyMemberCount);
			
			// 적 길드.
			_uiGroupEnemyGuildInfo.ResetGuildInfoUI();
			
			// 남은 시간.
			GuildBattleData.instance.ReadyEndTime.Elapse();
			_remainTimer = GuildBattleData.instance.ReadyEndTime;
			_totalTimeOnState = GuildBattleData.instance.ReadyEndTime.dest - GuildBattleData.instance.ReadyStartTime.dest;
		}
		
		/// <summary>
		/// Matching phase: counts down from ReadyEndTime to OpenStartTime, with the enemy still
		/// unknown.
		/// </summary>
		void UpdateUIOnMatching()
		{
			_spriteBattleState.spriteName = "bar_guild_ready";
			_labelBattleState.text = Localization.instance.Get("LOBBYGUILDBATTLE_STATIC_10");
			
			// 우리 길드.
			GuildInfo guildMineInfo = GuildBattleData.instance.allyGuildInfo;
			int totalMemberCount = GuildBattleData.instance.GetCountAllyGuildMember();
			int readyMemberCount = GuildBattleData.instance.GetCountReadyAllyGuildMember();
			
			_uiGroupMyGuildInfo.UpdateGuildInfoUI(guildMineInfo, totalMemberCount, readyMemberCount);
			
			// 적 길드.
			_uiGroupEnemyGuildInfo.ResetGuildInfoUI();

			// 남은 시간.
			GuildBattleData.instance.OpenStartTime.Elapse();
			_remainTimer = GuildBattleData.instance.OpenStartTime;
			_totalTimeOnState = GuildBattleData.instance.OpenStartTime.dest - GuildBattleData.instance.ReadyEndTime.dest;
		}
		
		/// <summary>
		/// Open phase: both guilds are filled. guildMineInfo is reused for the enemy's data. Counts
		/// down over the OpenStart-to-OpenEnd span.
		/// </summary>
		void UpdateUIOnOpen()
		{
			_spriteBattleState.spriteName = "bar_guild_ing";
			_labelBattleState.text = Localization.instance.Get("LOBBYGUILDBATTLE_STATIC_09");
			
			// 우리 길드.
			GuildInfo guildMineInfo = GuildBattleData.instance.allyGuildInfo;
			int totalMemberCount = GuildBattleData.instance.GetCountAllyGuildMember();
			int readyMemberCount = GuildBattleData.instance.GetCountReadyAllyGuildMember();
			
			_uiGroupMyGuildInfo.UpdateGuildInfoUI(guildMineInfo, totalMemberCount, readyMemberCount);
			
			// 적 길드.
			guildMineInfo = GuildBattleData.instance.enemyGuildInfo;
			totalMemberCount = GuildBattleData.instance.GetCountEnemyGuildMember();
			readyMemberCount = GuildBattleData.instance.GetCountReadyEnemyGuildMember();
			
			_uiGroupEnemyGuildInfo.UpdateGuildInfoUI(guildMineInfo, totalMemberCount, readyMemberCount);
			
			// 남은 시간.
			GuildBattleData.instance.OpenEndTime.Elapse();
			_remainTimer = GuildBattleData.instance.OpenEndTime;
			_totalTimeOnState = GuildBattleData.instance.OpenEndTime.dest - GuildBattleData.instance.OpenStartTime.dest;

		}
		
		/// <summary>
		/// Calculate phase: both guilds stay visible while counting down to the next day's ready
		/// start, measured from OpenEndTime.
		/// </summary>
		void UpdateUIOnCalculate()
		{
			_spriteBattleState.spriteName = "bar_guild_ing";
			_labelBattleState.text = Localization.instance.Get("LOBBYGUILDBATTLE_STATIC_11");
			
			// 우리 길드.
			GuildInfo guildMineInfo = GuildBattleData.instance.allyGuildInfo;
			int totalMemberCount = GuildBattleData.instance.GetCountAllyGuildMember();
			int readyMemberCount = GuildBattleData.instance.GetCountReadyAllyGuildMember();
			
			_uiGroupMyGuildInfo.UpdateGuildInfoUI(guildMineInfo, totalMemberCount, readyMemberCount);
			
			// 적 길드.
			guildMineInfo = GuildBattleData.instance.enemyGuildInfo;
			totalMemberCount = GuildBattleData.instance.GetCountEnemyGuildMember();
			readyMemberCount = GuildBattleData.instance.GetCountReadyEnemyGuildMember();
			
			_uiGroupEnemyGuildInfo.UpdateGuildInfoUI(guildMineInfo, totalMemberCount, readyMemberCount);
			
			// 남은 시간.
			GuildBattleData.instance.NextReadyStartTime.Elapse();
			_remainTimer = GuildBattleData.instance.NextReadyStartTime;
			_totalTimeOnState = GuildBattleData.instance.NextReadyStartTime.dest - GuildBattleData.instance.OpenEndTime.dest;
		}

		/// <summary>
		/// Off season: shows the local start date of the next season and counts down to it. The
		/// span is measured from ReadyStartTime, and Elapse is not called first, unlike the other
		/// phases.
		/// </summary>
		void UpdateUIOnOffSeason()
		{
			string startDateString = TimerManager.GetLocalDateString(GuildBattleData.instance.NextSeasonStartTime.dest);
			_labelNextSeaonStartOnOffSeason.text = string.Format(Localization.instance.Get("LOBBYGUILDBATTLE_326"), startDateString);
			
			// 남은 시간.
			_remainTimer = GuildBattleData.instance.NextSeasonStartTime;
			_totalTimeOnState = GuildBattleData.instance.NextSeasonStartTime.dest - GuildBattleData.instance.ReadyStartTime.dest;
		}
		
		// 길드 전투 정보 요청.
		void SendGetGuildBattleInfo()
		{
			StringBuilder url = new StringBuilder(100);
			url.Append("getguildbattleinfo?sid=").Append(FriendManager.instance.myData.sid);
			
			WWWUtil.instance.Get(url.ToString(), gameObject, "onSuccessGetGuildBattleInfo", "onFailedGetGuildBattleInfo", true, false, true);
		}

		void onSuccessGetGuildBattleInfo(string data)
		{
			// Server time taken from the response; every timer is set up relative to it.
			long now = CommonUtil.ParseNowTime(data);
			
			{
				JsonReader reader = new JsonReader(data);
				// Scans the whole response for the "detail" property.
				while(reader.Read())
				{
					if(JsonUtil.IsPropertyName(reader, "detail"))
					{
						ParseDetail(reader, now);
					}
				}
			}
			
			GuildBattleTimeState state = GuildBattleData.instance.GetCurrentGuildBattleTimeState();
			// Ready and Matching only need reservation posts, so they trigger a different request.
			// DontRequireReceiver avoids an error when no component handles the message.
			if(GuildBattleTimeState.Ready == state ||
			   GuildBattleTimeState.Matching == state)
			{
				// 준비 기간에는 예약 정보만 가져온다.
				gameObject.SendMessage("SendGetGuildBattlePostsReady", SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				// 길드 전투 정보 다음에는 다음으로 게시물 정보 요청.
				gameObject.SendMessage("SendGetGuildBattlePosts", SendMessageOptions.DontRequireReceiver);
			}
		}

		/// <summary>
		/// Reads to the end of the stream rather than the end of "detail". Each recognised key
		/// overwrites its field in GuildBattleData. Keys missing from the response leave earlier
		/// values in place, and unknown keys are skipped.
		/// </summary>
		void ParseDetail(JsonReader reader, long now)
		{
			while(reader.Read())
			{
				if(JsonUtil.IsPropertyName(reader, "guildbattle_ready_start_time"))
				{
					GuildBattleData.instance.ReadyStartTime.Setup(now, JsonUtil.GetValueLong(reader));
				}
				else if(JsonUtil.IsPropertyName(reader, "guildbattle_open_end_time"))
				{
					GuildBattleData.instance.OpenEndTime.Setup(now, JsonUtil.GetValueLong(reader));
				}
				else if(JsonUtil.IsPropertyName(reader, "is_matched"))
				{
					GuildBattleData.instance.IsMatchedBattle = JsonUtil.GetValueBoolean(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "guildbattle_judging_enable"))
				{
					GuildBattleData.instance.IsCalculating= JsonUtil.GetValueBoolean(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "guildbattle_ready_enable"))
				{
					GuildBattleData.instance.ReadyEnable= JsonUtil.GetValueBoolean(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "guildbattle_ready_start_time_tomorrow"))
				{
					GuildBattleData.instance.NextReadyStartTime.Setup(now, JsonUtil.GetValueLong(reader));
				}
				else if(JsonUtil.IsPropertyName(reader, "guildbattle_matching_enable"))
				{
					GuildBattleData.instance.IsMatchingBattle = JsonUtil.GetValueBoolean(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "guildbattle_season_id"))
				{
					GuildBattleData.instance.battleSeasonID = JsonUtil.GetValueInt(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "guildbattle_ready_end_time"))
				{
					GuildBattleData.instance.ReadyEndTime.Setup(now, JsonUtil.GetValueLong(reader));
				}
				else if(JsonUtil.IsPropertyName(reader, "reward_enable"))
				{
					GuildBattleData.instance.EnableReward = JsonUtil.GetValueBoolean(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "guildbattle_next_season_start_time"))
				{
					GuildBattleData.instance.NextSeasonStartTime.Setup(now, JsonUtil.GetValueLong(reader));
				}
				else if(JsonUtil.IsPropertyName(reader, "guild_battle_info"))
				{
					// Passed by ref so ParseBattleInfo can replace the shared ally record with a
					// new instance.
					ParseBattleInfo(reader, ref GuildBattleData.instance.allyGuildInfo);
				}
				else if(JsonUtil.IsPropertyName(reader, "guild_battle_info_enemy"))
				{
					ParseBattleInfo(reader, ref GuildBattleData.instance.enemyGuildInfo);
				}
				else if(JsonUtil.IsPropertyName(reader, "guildbattle_open_enable"))
				{
					GuildBattleData.instance.OpenEnable = JsonUtil.GetValueBoolean(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "guildbattle_open_start_time"))
				{
					GuildBattleData.instance.OpenStartTime.Setup(now, JsonUtil.GetValueLong(reader));
				}
				else if(JsonUtil.IsPropertyName(reader, "guildbattle_day_of_season"))
				{
					GuildBattleData.instance.battleDayOfSeason = JsonUtil.GetValueInt(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "guildbattle_special_yn"))
				{
					// Stored on the player's guild data. UpdateUI and the reward popup show the
					// special marker when it is greater than 0.
					FriendManager.instance.myData.guildData.openSprcialSeason = JsonUtil.GetValueInt(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "guildbattle_season_start_time"))
				{
					GuildBattleData.instance.CurrentSeasonStartTime.Setup(now, JsonUtil.GetValueLong(reader));
				}
				else if(JsonUtil.IsPropertyName(reader, "guildbattle_off_season_yn"))
				{
					GuildBattleData.instance.IsOffSeason = JsonUtil.GetValueBoolean(reader);
				}
			}
		}
		
		/// <summary>
		/// The opening brace replaces guildInfo with a new GuildInfo, so fields absent from the
		/// response fall back to defaults. Reading stops at the first closing brace. rank_no feeds
		/// the rank that UpdateGuildInfoUI shows as "-" when it is 0 or below.
		/// </summary>
		void ParseBattleInfo(JsonReader reader, ref GuildInfo guildInfo)
		{
			while(reader.Read())
			{
				if(JsonUtil.IsObjectStartToken(reader))
				{
					guildInfo = new GuildInfo();
				}
				else if(JsonUtil.IsObjectEndToken(reader))
				{
					break;
				}
				else if(JsonUtil.IsPropertyToken(reader))
				{
					if(JsonUtil.IsPropertyName(reader, "guild_id"))
					{
						guildInfo.GID = JsonUtil.GetValueInt(reader);
					}
					else if(JsonUtil.IsPropertyName(reader, "guild_name"))
					{
						guildInfo.guildName = JsonUtil.GetValue(reader);
					}
					else if(JsonUtil.IsPropertyName(reader, "guild_level"))
					{
						guildInfo.guildLevel = JsonUtil.GetValueInt(reader);
					}
					else if(JsonUtil.IsPropertyName(reader, "win"))
					{
						guildInfo.winCount = JsonUtil.GetValueInt(reader);
					}
					else if(JsonUtil.IsPropertyName(reader, "lose"))
					{
						guildInfo.loseCount = JsonUtil.GetValueInt(reader);
					}
					else if(JsonUtil.IsPropertyName(reader, "draw"))
					{
						guildInfo.drawCount = JsonUtil.GetValueInt(reader);
					}
					else if(JsonUtil.IsPropertyName(reader, "total_win"))
					{
						guildInfo.totalWinCount = JsonUtil.GetValueInt(reader);
					}
					else if(JsonUtil.IsPropertyName(reader, "total_lose"))
					{
						guildInfo.totalLoseCount = JsonUtil.GetValueInt(reader);
					}
					else if(JsonUtil.IsPropertyName(reader, "total_draw"))
					{
						guildInfo.totalDrawCount = JsonUtil.GetValueInt(reader);
					}
					else if(JsonUtil.IsPropertyName(reader, "battle_point"))
					{
						guildInfo.battlePoint = JsonUtil.GetValueLong(reader);
					}
					else if(JsonUtil.IsPropertyName(reader, "rank_no"))
					{
						guildInfo.rank = JsonUtil.GetValueInt(reader);
					}
					else if(JsonUtil.IsPropertyName(reader, "total_count"))
					{
						guildInfo.totalRank = JsonUtil.GetValueInt(reader);
					}
				}
			}
		}

		void onFailedGetGuildBattleInfo(string reason)
		{
			// Each known reason pairs a localized message with a different name as the popup's
			// third argument. Any other reason is shown as raw text with "LoadTitle".
			switch(reason)
			{
			case "not-on-service":
				PopupUI.instance.ShowOk(Localization.instance.Get("LOBBYGUILD_ERROR_01"), null, "MoveToLobby");
				break;
			case "guild-no-not-exists":
				PopupUI.instance.ShowOk(Localization.instance.Get("ERROR56"), null, "MoveToLobbyStateAlram");
				break;
			default:
				PopupUI.instance.ShowOk(reason, null, "LoadTitle");
				break;
			}
		}

		// 길드 전투 보상.
		void SendGuildRewardData()
		{
			StringBuilder url = new StringBuilder(100);
			url.Append("getguildbattlereward?sid=").Append(FriendManager.instance.myData.sid);
			WWWUtil.instance.CachedGet(url.ToString(), this.gameObject, "onSuccessGuildRewardData", "onFailedGuildRewardData", 900f, false);
		}
		
		/// <summary>
		/// Parses the reward table into GamesRewardDataManager, then opens the popup and fills it
		/// for the guild battle mode. The attack count label is set only when FindMyInfo finds the
		/// player; otherwise it keeps its earlier text.
		/// </summary>
		void onSuccessGuildRewardData(string text)
		{
			JsonReader jsonreader = new JsonReader(text);
			GamesRewardDataManager.instance.ParseGuildBattleRewardData(jsonreader);
			jsonreader.Close();

			_objRewardListUI.SetActive(true);
			GamesReward gamesReward = _objRewardListUI.GetComponentInChildren<GamesReward>();
			gamesReward.SetGamesReward(SCENE_GAMES_MODE.GUILDBATTLE, 0);
			if(GuildBattleData.instance.FindMyInfo() != null)
			{
				_labelRewardPopupAttackCount.text = string.Format(
					Localization.Localize("LOBBYGUILDBATTLE_13"), 
					GuildBattleData.instance.FindMyInfo().totalAttackCount);
			}

			_objRewardPopupSpecialMark.SetActive(0 < FriendManager.instance.myData.guildData.openSprcialSeason);
		}
		
		void onFailedGuildRewardData(string error)
		{
			// Shows the error text as is, with an empty third argument.
			PopupUI.instance.ShowOk(error, null, string.Empty);
		}
	}
}
