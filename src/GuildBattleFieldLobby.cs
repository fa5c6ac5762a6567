/*
 * Each time the screen is enabled, and whenever the lobby's refresh event arrives while it is,
 * Request sends getcaptureinfo. onSuccessCaptureInfo then streams the JSON reply token by token.
 * It writes the war's flags and times into GuildBattleFieldDataManager and the player's guild into
 * a fresh GuildCaptureInfo. The nested enemy object goes, through ParseEnemy, into the slot for
 * the current mode, and the guild is finally handed to m_ready.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// The guild occupation war's lobby screen (LobbyScene.GuildBattleFieldLobby): it asks for the
/// war's state (getcaptureinfo: mode, phase, whether the guild applied and the player takes
/// part, the results and rewards waiting for the player, the player's guild and its opponent),
/// keeps it in GuildBattleFieldDataManager and hands it to its ready panel (GuildBattleFieldReady),
/// whose entrance starts the war client (and which opens the results and rewards). Registered
/// with the lobby, which shows it; it asks again when the lobby's refresh event comes.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/GuildBattleLobby/GuildBattleFieldLobby")]
public class GuildBattleFieldLobby : MonoBehaviour
{
	public GuildBattleFieldReady m_ready;

	void Awake()
	{
		// Deactivating inside Awake keeps Unity from calling OnEnable now, so the first request
		// waits until the lobby shows this screen.
		gameObject.SetActive(false);
		if (LobbySceneBase.instance != null)
		{
			LobbySceneBase.instance.AddUI(LobbyScene.GuildBattleFieldLobby, gameObject);
		}
	}

	void OnEnable()
	{
		// The listener names Request by string, as the WWWUtil callbacks below name theirs, so
		// renaming any of these methods needs the matching string changed too. OnEnable also asks
		// at once, so every showing refetches.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_GUILDBATTLE_LOBBY_REFRESH, gameObject, "Request");
		Request();
	}

	void OnDisable()
	{
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_GUILDBATTLE_LOBBY_REFRESH, gameObject);
		}
	}

	void Request()
	{
		WWWUtil.instance.Get("getcaptureinfo?sid=" + FriendManager.instance.myData.sid, gameObject, "onSuccessCaptureInfo", "onFailedCaptureInfo", true, false, true);
	}

	void onSuccessCaptureInfo(string text)
	{
		GuildBattleFieldDataManager data = GuildBattleFieldDataManager.instance;
		GuildCaptureInfo myGuild = new GuildCaptureInfo();
		JsonReader reader = new JsonReader(text);
		// Only property tokens are examined, and unknown names are passed over. Fields the reply
		// leaves out therefore keep their previous values in the data manager and their defaults
		// in myGuild. "end_dt" sets both the ranking and the friendly end time.
		while (reader.Read())
		{
			if (!JsonUtil.IsPropertyToken(reader))
				continue;
			if (JsonUtil.IsPropertyName(reader, "now"))
				FriendManager.instance.myData.now = JsonUtil.GetValueLong(reader);
			else if (JsonUtil.IsPropertyName(reader, "mode"))
				GuildBattleFieldDataManager.SelectMode = (BATTLEFIELD_MODE)JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "state"))
				GuildBattleFieldDataManager.NowState = (BATTLEFIELD_STATE_TYPE)JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "end_dt"))
				data.rankingEndDt = data.friendlyEndDt = JsonUtil.GetValueLong(reader);
			else if (JsonUtil.IsPropertyName(reader, "is_join"))
				data.IsJoin = JsonUtil.GetValueBoolean(reader);
			else if (JsonUtil.IsPropertyName(reader, "is_apply"))
				data.IsBattleApply = JsonUtil.GetValueBoolean(reader);
			else if (JsonUtil.IsPropertyName(reader, "is_lack_member"))
				data.IsLackJoinPlayer = JsonUtil.GetValueBoolean(reader);
			else if (JsonUtil.IsPropertyName(reader, "has_rank_result"))
				data.HasRankResult = JsonUtil.GetValueBoolean(reader);
			else if (JsonUtil.IsPropertyName(reader, "has_friendly_result"))
				data.HasFriendlyResult = JsonUtil.GetValueBoolean(reader);
			else if (JsonUtil.IsPropertyName(reader, "has_ranking_reward"))
				data.HasRankingReward = JsonUtil.GetValueBoolean(reader);
			else if (JsonUtil.IsPropertyName(reader, "has_friendly_reward"))
				data.HasFriendlyReward = JsonUtil.GetValueBoolean(reader);
			else if (JsonUtil.IsPropertyName(reader, "has_season_reward"))
				data.HasSeasonReward = JsonUtil.GetValueBoolean(reader);
			else if (JsonUtil.IsPropertyName(reader, "orb_level"))
				data.OrbLevel = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "guild_no"))
				myGuild.guild_no = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "guild_level"))
				myGuild.guild_level = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "guild_name"))
				myGuild.guild_name = JsonUtil.GetValue(reader);
			else if (JsonUtil.IsPropertyName(reader, "rank_no"))
				myGuild.rank_no = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "battle_point"))
				myGuild.battle_point = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "match_user_count"))
				myGuild.match_user_count = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "guild_member_count"))
				myGuild.guild_member_count = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "enemy"))
			{
				// The reader stands on the enemy property name; ParseEnemy consumes the whole
				// object, and the outer loop resumes after it.
				GuildOpponentData enemy = ParseEnemy(reader);
				// The slot is chosen by SelectMode as read so far, so this relies on "mode" coming
				// before "enemy" in the reply; otherwise the previous mode decides.
				if (GuildBattleFieldDataManager.SelectMode == BATTLEFIELD_MODE.MODE_FRIENDLY)
					data.m_friendlyEnemyData = enemy;
				else
					data.m_rankingEnemyData = enemy;
			}
		}
		reader.Close();
		// Because myGuild is new for every reply, the ready panel gets only what this reply
		// carried. With no m_ready the guild data is dropped, while the data manager keeps the
		// rest.
		if (m_ready != null)
		{
			m_ready.SetData(myGuild);
		}
	}

	static GuildOpponentData ParseEnemy(JsonReader reader)
	{
		GuildOpponentData enemy = new GuildOpponentData();
		// Reads until the first object end token, which closes the enemy object. The object start
		// token read first matches no name and is skipped.
		while (reader.Read() && !JsonUtil.IsObjectEndToken(reader))
		{
			if (JsonUtil.IsPropertyName(reader, "match_no"))
				enemy.match_no = JsonUtil.GetValueLong(reader);
			else if (JsonUtil.IsPropertyName(reader, "enemy_guild_no"))
				enemy.enemy_guild_no = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "enemy_guild_level"))
				enemy.enemy_guild_level = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "enemy_guild_name"))
				enemy.enemy_guild_name = JsonUtil.GetValue(reader);
			else if (JsonUtil.IsPropertyName(reader, "enemy_rank_no"))
				enemy.enemy_rank_no = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "enemy_battle_point"))
				enemy.enemy_battle_point = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "enemy_match_user_count"))
				enemy.enemy_match_user_count = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "enemy_guild_member_count"))
				enemy.enemy_guild_member_count = JsonUtil.GetValueInt(reader);
		}
		return enemy;
	}

	void onFailedCaptureInfo(string reason)
	{
		// The shared guild war error handler gets the first chance; only a reason it does not
		// handle is shown as a plain popup.
		if (!GuildBattleFieldDataManager.OnFailCommonError(reason, null, string.Empty))
		{
			PopupUI.instance.ShowOk(reason, null, string.Empty);
		}
	}
}
