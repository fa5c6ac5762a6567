using System.Collections.Generic;

/// <summary>
/// Another player as the game knows them: a friend, a guild mate, a ranking entry or the opponent of
/// a battle (FriendManager.enemyData). Holds what the friend and user lists send (usn, nick, main
/// character, level, timers of the last login and of the friendship gifts) and, for an opponent,
/// the team being fought. Partial, so that the guild and battle parts may add their own fields in a
/// file of their own.
/// </summary>
public partial class UserData
{
	/// <summary>Seconds between two friendship gifts to the same player.</summary>
	public const int FRIENDSHIP_SEND_COOLTIME = 86400;

	public long usn;
	public string nick = string.Empty;
	/// <summary>Platform id and picture of the player.</summary>
	public string userid = string.Empty;
	public string profile_image_url = string.Empty;
	public KakaoUserData kakaoUserData = new KakaoUserData();

	/// <summary>Main character shown for the player, with its enchantment and costume.</summary>
	public int character;
	public int enchant_lv;
	public int skinIdx;
	public int level;

	public FRIEND_STATE buddystate;
	public bool isFriend;
	public bool isKakaoFriend;
	public bool isNew;
	public bool isEventUser;
	public bool enableEventPickup;
	public bool enableEventTeamBattle;
	public bool message_blocked;

	public int rating;
	public int _pvpRank;
	public int pvp_league_grade = 1;

	/// <summary>When the player cleared the underground temple (normal and hard), in server seconds.</summary>
	public long basement_clear_dt;
	public long basement_hard_clear_dt;
	/// <summary>The underground temple stages (normal and hard) the player reached.</summary>
	public int basement_dungeon_id;
	public int basement_hard_dungeon_id;

	public TimerData login_timer;
	public TimerData dormant_timer;
	public TimerData last_battle_timer;
	public TimerData pickup_timer;
	public TimerData recv_timer;
	public TimerData valentine_timer;
	/// <summary>Cool time of the friendship gift to this player.</summary>
	public SendTimer friendship_sender = new SendTimer(FRIENDSHIP_SEND_COOLTIME);

	#region the opponent of a battle
	public string guildName = string.Empty;
	public int guildLevel;
	public List<CharacterData> character_list = new List<CharacterData>();
	/// <summary>The opponent's pets, one a round.</summary>
	public PetData[] pet_list = new PetData[3];
	/// <summary>The opponent's ability levels, by ability key.</summary>
	public Dictionary<int, int> abliltylist = new Dictionary<int, int>();
	/// <summary>What the opponent's guild adds to its characters.</summary>
	public GuildApplyData guild_apply_data = new GuildApplyData();
	/// <summary>The side a guild occupation tile's defenders are on; AI for a tile no guild holds.</summary>
	public enum GUILD_BF_TEAM
	{
		AI = 0,
		GUILD = 1,
	}
	#endregion

	/// <summary>True when the player blocks messages, in the game or on the platform.</summary>
	public bool isMessageBlocked
	{
		get { return message_blocked || (kakaoUserData != null && kakaoUserData.message_blocked); }
	}

	/// <summary>Forgets the team of the last battle before the next one is loaded.</summary>
	public void Restart()
	{
		character_list.Clear();
		for (int i = 0; i < pet_list.Length; i++)
		{
			pet_list[i] = null;
		}
		abliltylist.Clear();
	}
}
