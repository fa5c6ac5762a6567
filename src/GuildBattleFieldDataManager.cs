using UnityEngine;

/// <summary>
/// The state of the guild occupation war (guild battle field) as the lobby knows it: the mode
/// chosen (ranked or friendly) and its phase, whether the guild applied and the player takes part,
/// the opponents, the guild's defence orb, pending results and rewards, and the player's war team
/// (SharedData.m_BattleFieldTeamDeck, by slot). It also answers the errors common to the war's
/// requests.
/// </summary>
public class GuildBattleFieldDataManager
{
	static GuildBattleFieldDataManager _instance;

	public static GuildBattleFieldDataManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GuildBattleFieldDataManager();
			}
			return _instance;
		}
	}

	public static BATTLEFIELD_MODE SelectMode = BATTLEFIELD_MODE.NONE;
	public static BATTLEFIELD_STATE_TYPE NowState = BATTLEFIELD_STATE_TYPE.TYPE_READY;

	/// <summary>The guild applied for this ranked battle.</summary>
	public bool IsBattleApply;
	/// <summary>The player is entered in the war (else it only watches).</summary>
	public bool IsJoin;
	/// <summary>The guild has fewer members than a war needs.</summary>
	public bool IsLackJoinPlayer;
	public bool IsSeasonOff;
	/// <summary>The day of the week the war is fought.</summary>
	public WEEK_DAY WeekDay;
	public int SeasonPlayCount;
	/// <summary>Ruby each entered member adds to the ranked reward.</summary>
	public int RankingBonusRate;
	public bool vote_enabled;
	public bool showSurveyPopup;

	public int OrbLevel;
	public int OrbChargeExp;

	public bool HasRankResult;
	public bool HasFriendlyResult;
	public bool HasRankingReward;
	public bool HasFriendlyReward;
	public bool HasSeasonReward;

	public GuildOpponentData m_rankingEnemyData;
	public GuildOpponentData m_friendlyEnemyData;

	/// <summary>When each mode's current phase ends, in server seconds.</summary>
	public long rankingEndDt;
	public long friendlyEndDt;

	/// <summary>The team may be changed: before the battle, or by a player entered in it.</summary>
	public bool IsActiveTeamSetting()
	{
		return NowState != BATTLEFIELD_STATE_TYPE.TYPE_BATTLE || IsJoin;
	}

	public bool IsShowSurveyPopup()
	{
		return showSurveyPopup && vote_enabled;
	}

	/// <summary>The end of the mode's current phase, and that phase (type).</summary>
	public long GetEndDtWithMode(BATTLEFIELD_MODE mode, ref BATTLEFIELD_STATE_TYPE type)
	{
		type = NowState;
		return mode == BATTLEFIELD_MODE.MODE_FRIENDLY ? friendlyEndDt : rankingEndDt;
	}

	public CharacterData GetDeckCharacterData(int slot)
	{
		CharacterData data;
		return SharedData.m_BattleFieldTeamDeck.TryGetValue(slot, out data) ? data : null;
	}

	/// <summary>The slot of the war team that holds the character, or -1.</summary>
	public int GetCharacterSlotIndex(long csn)
	{
		foreach (var pair in SharedData.m_BattleFieldTeamDeck)
		{
			if (pair.Value != null && pair.Value.csn == csn)
			{
				return pair.Key;
			}
		}
		return -1;
	}

	public bool isInTeamDeck(long csn)
	{
		return GetCharacterSlotIndex(csn) != -1;
	}

	/// <summary>
	/// True (and says so) when another character of the war team is the same oriental or
	/// destruction character as data, which may not be in one team twice.
	/// </summary>
	public bool HasSameOriental_Destruction(CharacterData data)
	{
		foreach (var pair in SharedData.m_BattleFieldTeamDeck)
		{
			if (pair.Value != null && pair.Value.csn != data.csn
				&& CharacterDataManager.IsSameCharacter_Oriental_Destruction(pair.Value.character, data.character))
			{
				TooltipUI.Show(Localization.Localize("TEAM_PVP_TOOLTIP7"), string.Empty, 0f, 0f, 0f, TextAnchor.MiddleCenter, 2f, false, false, null);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The errors that any guild request may meet while the guild is at war: says so (OK calls
	/// methodName on target) and returns true; any other error returns false.
	/// </summary>
	public static bool OnFailCommonError(string error, GameObject target = null, string methodName = "")
	{
		switch (error)
		{
			case "invalid-battlestatus-matching":
			case "invalid-battlestatus-ongoing":
			case "invalid-battlestatus-calculate":
			case "capture-battle-ongoing":
				PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLE_ERROR1"), target, methodName);
				return true;
			default:
				return false;
		}
	}

	/// <summary>A failed friendly war invitation request: the common errors, else the error as it came.</summary>
	public static void OnFailInvite(string error, GameObject target)
	{
		if (!OnFailCommonError(error, target, string.Empty))
		{
			PopupUI.instance.ShowOk(error, target, string.Empty);
		}
	}
}
