using LitJson;
using UnityEngine;

/// <summary>
/// The start of a stage: the ready screen's start button (FriendList.ClickStart) and a result
/// panel's replay (after the friend list update) send it SendStartGame. The team's three slots
/// and its pet become the party of the battle, the mode's start request goes out
/// (CommonUtil.GetStartPacket) and its answer starts the battle (CommonUtil.onSuccessGameStart,
/// which loads the battle scene). A duel with a friend or a guild member (PVP_Mode.Friend,
/// Guild_Friend) is fought in the PvP scene instead, between the player's team and the one
/// the answer gives for the friend (StartDuel).
/// </summary>
public class GameStartButton : MonoBehaviour
{
	/// <summary>Set while a start request is on its way, so a second touch sends none.</summary>
	private bool sending_ = false;

	void SendStartGame()
	{
		if (sending_)
			return;
		sending_ = true;

		MyData my = FriendManager.instance.myData;
		SharedData.myCsn = my.csn;
		SharedData.slot[0].set(my.slot2csn);
		SharedData.slot[1].set(my.slot3csn);
		PetData pet = FriendManager.instance.GetMyPetData();
		SharedData.myPetCsn = pet != null ? pet.csn : 0;
		// From the ready screen (in the lobby) a run of automatic replays starts when the auto replay
		// item is ticked: the result panel replays while SharedData.autoReplay holds. A replay from
		// the result keeps the run's state.
		if (CommonUtil.IsInLobby())
			SharedData.autoReplay = SharedData.CheckItemInfo(ONESHOT_ITEM_TYPE.AUTO_REPLAY);

		WWWUtil.instance.Get(CommonUtil.GetStartPacket(), gameObject, "OnStartGameSuccess", "OnStartGameFail", true, false, true);
	}

	void OnStartGameSuccess(string text)
	{
		sending_ = false;
		if (SharedData.GetGameMode() == GameMode.PvP && (SharedData.pvpMode == PVP_Mode.Friend || SharedData.pvpMode == PVP_Mode.Guild_Friend))
			StartDuel(text);
		else
			CommonUtil.onSuccessGameStart(text);
	}

	/// <summary>
	/// The duel's answer: its game key, and the friend's team ("fusn_team": each slot N's sNcsn,
	/// and the fields the request sends for the player's: sNbtype, sNctype, sNlv, sNmaxlv,
	/// sNcostumeid, sNcostume_grade, sNelv). The player's team (slots 1 to 3) and pet, and the
	/// friend's team, go into the PvP slots and the battle's characters, then the PvP scene loads
	/// (LevelManager_NewPvP fights it).
	/// </summary>
	void StartDuel(string text)
	{
		CharacterData[] team = { new CharacterData(), new CharacterData(), new CharacterData() };
		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "gamekey"))
			{
				SharedData.gameKey = JsonUtil.GetValue(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "fusn_team"))
			{
				while (reader.Read() && !JsonUtil.IsObjectEndToken(reader))
				{
					if (!JsonUtil.IsPropertyToken(reader))
						continue;
					string name = (string)reader.Value;
					CharacterData data = team[name[1] - '1'];
					switch (name.Substring(2))
					{
						case "csn": data.csn = JsonUtil.GetValueLong(reader); break;
						case "btype": data.strategyType = (StrategyType)JsonUtil.GetValueInt(reader); break;
						case "ctype": data.character = JsonUtil.GetValueInt(reader); break;
						case "lv": data.level = JsonUtil.GetValueInt(reader); break;
						case "maxlv": data.maxLevel = JsonUtil.GetValueInt(reader); break;
						case "costumeid": data.skinIdx = JsonUtil.GetValueInt(reader); break;
						case "costume_grade": data.skin_grade = JsonUtil.GetValueInt(reader); break;
						case "elv": data.enchant_lv = JsonUtil.GetValueInt(reader); break;
					}
				}
			}
		}
		reader.Close();

		FriendManager.instance.enemyData.character_list.Clear();
		for (int i = 0; i < 3; ++i)
		{
			CharacterData mine = FriendManager.instance.GetMyCharacterDataBySlotIndex(i + 1);
			SharedData.SetMyPvPSlot(mine.csn);
			SharedData.AddCharacter(mine);
			SharedData.SetEnemyPvPSlot(team[i].csn);
			SharedData.AddEnemy(team[i]);
			FriendManager.instance.AddEnemyCharacter(team[i]);
		}
		PetData pet = FriendManager.instance.GetMyPetData();
		if (pet != null)
		{
			SharedData.SetMyPetPvpSlot(pet.csn);
			SharedData.AddPet(pet);
		}

		CyraVan.GameStart();
		Monster.SceneManager.ChangeScene("sceneBase_pvp", true);
	}

	/// <summary>The server's reason is shown as the message's key.</summary>
	void OnStartGameFail(string reason)
	{
		sending_ = false;
		PopupUI.instance.ShowOk(Localization.Localize(reason));
	}
}
