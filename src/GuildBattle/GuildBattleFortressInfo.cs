namespace GuildBattle
{
	/// <summary>
	/// One guild's fortresses in a guild battle: the guild, its living members over all members
	/// (life), its attacks left and its stones, and each fortress's living members.
	/// </summary>
	public class GuildBattleFortressInfo
	{
		public class Fortress
		{
			public int life;
			public int totalLife;
		}

		public int GID;
		public string name = string.Empty;
		public int level;
		public int life;
		public int totalLife;
		public int totalAtkCnt;
		public int totalAtkMaxCnt;
		public long guildStone;
		public Fortress[] fortress = new Fortress[Common.FortressCount];

		public GuildBattleFortressInfo()
		{
			for (int i = 0; i < fortress.Length; i++)
			{
				fortress[i] = new Fortress();
			}
		}

		public void Reset()
		{
			GID = 0;
			name = string.Empty;
			level = 0;
			life = 0;
			totalLife = 0;
			totalAtkCnt = 0;
			totalAtkMaxCnt = 0;
			guildStone = 0;
			for (int i = 0; i < fortress.Length; i++)
			{
				fortress[i].life = 0;
				fortress[i].totalLife = 0;
			}
		}

		/// <summary>Before the match every entered member stands: all lives are full.</summary>
		public void ReadyLifeSetting()
		{
			life = totalLife;
			for (int i = 0; i < fortress.Length; i++)
			{
				fortress[i].life = fortress[i].totalLife;
			}
		}

		/// <summary>An opponent not matched yet: nothing of it is known.</summary>
		public void ReadySetting()
		{
			Reset();
		}

		/// <summary>The fortresses that still have a living member.</summary>
		public int GetFortressAliveCount()
		{
			int count = 0;
			for (int i = 0; i < fortress.Length; i++)
			{
				if (fortress[i].life > 0)
				{
					count++;
				}
			}
			return count;
		}
	}
}
