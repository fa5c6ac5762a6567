namespace GuildBattle
{
	/// <summary>
	/// A guild member in a guild battle: its place (fortress), state, attacks and the team of one
	/// deck of three characters and a pet it fights with, and the guild bonuses that apply to it.
	/// </summary>
	public class GuildBattleMemberInfo
	{
		public long usn;
		public string nick = string.Empty;
		public string guildName = string.Empty;
		public int guildLevel;
		public int memberGrade;
		public int fortressNumber;
		public GuildBattleMemberState state = GuildBattleMemberState.Idle;
		/// <summary>True when the member's team is entered in the battle ("ready_tag").</summary>
		public bool isBattlePossible;
		public int totalAttackCount;
		public int remainAttackCount;
		public DeckInfo deckInfo = new DeckInfo(1, 3);
		public GuildApplyData guildApplyData = new GuildApplyData();

		/// <summary>True when the team has a character in its first slot.</summary>
		public bool isReady
		{
			get { return isBattlePossible && deckInfo.GetCharacterData(0, 0) != null; }
		}

		/// <summary>The attacks the member has left this battle day (0 to Common.MaxAttackCount).</summary>
		public void SetAttackCount(int attackCount)
		{
			remainAttackCount = UnityEngine.Mathf.Clamp(attackCount, 0, Common.MaxAttackCount);
		}

		/// <summary>A member who left the guild neither attacks nor defends any more.</summary>
		public void SetGuildOutMember()
		{
			remainAttackCount = 0;
		}

		public CharacterData GetCharacterDataByCSN(long csn)
		{
			for (int i = 0; i < 3; i++)
			{
				CharacterData data = deckInfo.GetCharacterData(0, i);
				if (data != null && data.csn == csn)
				{
					return data;
				}
			}
			return null;
		}
	}
}
