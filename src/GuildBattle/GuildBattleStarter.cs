namespace GuildBattle
{
	/// <summary>
	/// Starts a guild battle fight once the server has answered the game start: the player's
	/// team against a member's team (Start) or against the guild stone (Start3vs1, whose
	/// opponent comes with the battle scene).
	/// </summary>
	public static class GuildBattleStarter
	{
		public static void Start(GuildBattleMemberInfo ally, GuildBattleMemberInfo enemy)
		{
			UserData enemyData = FriendManager.instance.enemyData;
			enemyData.Restart();
			enemyData.usn = enemy.usn;
			enemyData.nick = enemy.nick;
			enemyData.guildName = enemy.guildName;
			enemyData.guildLevel = enemy.guildLevel;
			enemyData.guild_apply_data = enemy.guildApplyData;
			for (int i = 0; i < 3; i++)
			{
				FriendManager.instance.AddEnemyCharacter(enemy.deckInfo.GetCharacterData(0, i));
			}
			enemyData.pet_list[0] = enemy.deckInfo.GetPetDataByDeckIdx(0);
			Load(ally, PVP_Mode.Guild);
		}

		public static void Start3vs1(GuildBattleMemberInfo ally)
		{
			FriendManager.instance.enemyData.Restart();
			Load(ally, PVP_Mode.Guild_3vs1);
		}

		static void Load(GuildBattleMemberInfo ally, PVP_Mode mode)
		{
			for (int i = 0; i < 3; i++)
			{
				SharedData.myArenaSlot[i].set(ally.deckInfo.GetCharacterCSN(0, i));
			}
			PetData pet = ally.deckInfo.GetPetDataByDeckIdx(0);
			SharedData.myArenaPetSlot[0].set(pet == null ? 0L : pet.csn);
			SharedData.pvpMode = mode;
			Monster.SceneManager.ChangeScene("sceneBase_pvp", true);
		}
	}
}
