namespace GuildBattle
{
	/// <summary>Guild battle constants and small helpers shared by its screens.</summary>
	public static class Common
	{
		/// <summary>Attacks a member has each battle day.</summary>
		public const int MaxAttackCount = 2;
		/// <summary>Fortresses of each guild.</summary>
		public const int FortressCount = 5;

		/// <summary>True while one of the guild battle screens is the lobby's screen.</summary>
		public static bool IsGuildBattleScene()
		{
			return LobbySceneBase.IsCurrentScene(LobbyScene.GuildBattle)
				|| LobbySceneBase.IsCurrentScene(LobbyScene.GuildBattleFortress);
		}

		/// <summary>The result sprite of a season log entry: 1 win, 2 loss, anything else a draw.</summary>
		public static string GetLogStateSprite(int state)
		{
			switch (state)
			{
				case 1: return "guildwar_win";
				case 2: return "guildwar_lose";
				default: return "guildwar_draw";
			}
		}

		/// <summary>Points with their sign, e.g. "+30" or "-10".</summary>
		public static string GetAddPointString(int addPoint)
		{
			return addPoint > 0 ? "+" + addPoint : addPoint.ToString();
		}
	}
}
