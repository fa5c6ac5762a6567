// The lobby's dungeon screens of the challenge menu, as the lobby scene file holds them: the
// challenge menu's button to the daily dungeon, and the daily dungeon screen (a button for each
// week day, a slot for each difficulty with its lock). The world dungeon's stage panel sits on the
// world map (Scenes.Battle.cs); both lead to the ready screen, whose start button starts the stage.
// The Battle menu's PvP button opens the games screen on its PvP page (PVPMain: the player's PvP
// rank, rating, wins and keys, and the rank list, a row a player: rank, name and score), as
// LobbyMainNew's SetGameModeScene does.
using UnityEngine;

static partial class Scenes
{
	static readonly string[] dailyDifficulties = { "Easy", "Normal", "Hard", "VeryHard" };

	static partial void LobbyGameModes(LobbyMainNew lobby)
	{
		GameObject challenge = lobby._gnbCtrl._gameObjMenu[(int)GNB.LobbyMainMenu.Challenge];

		// The daily dungeon opens over the lobby, as the way back from a daily stage stacks it.
		MenuButton(challenge, "dailyDungeonButton", () =>
		{
			LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
			LobbySceneBase.instance.SwitchScene(LobbyScene.DailyDungeon, true);
		});

		DailyDungeon();

		GameObject battle = lobby._gnbCtrl._gameObjMenu[(int)GNB.LobbyMainMenu.Battle];
		MenuButton(battle, "pvpButton", () =>
		{
			LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
			LobbySceneBase.instance.SwitchScene(LobbyScene.Games, true);
			CustomEventObj eventObj = new CustomEventObj(CustomEventObj.UI_GAME_MODE);
			eventObj.arguments.Add("param", SCENE_GAMES_MODE.PVP);
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(eventObj);
		});
		Games();
		LobbyOrdeal(lobby);
	}

	// The games screen: one page a mode; the PvP page's rank list is a grid in a scroll view.
	static void Games()
	{
		Spawn("GamesMain", typeof(GamesMain), root =>
		{
			GamesMain games = root.GetComponent<GamesMain>();
			games.modePages = new GameObject[System.Enum.GetValues(typeof(SCENE_GAMES_MODE)).Length];
			PVPMain pvp = Part<PVPMain>(root, "PVP");
			games.modePages[(int)SCENE_GAMES_MODE.PVP] = pvp.gameObject;
			GameObject view = Host.Part(pvp.gameObject, "scrollView", typeof(UIPanel), typeof(UIScrollView));
			Put(pvp.pvpRankList, view);
			pvp.pvpRankList.AddComponent<UICustomGrid>();
			ArenaRankListGrid grid = pvp.pvpRankList.AddComponent<ArenaRankListGrid>();
			grid.prefab = Host.Part(pvp.gameObject, "rankRow", typeof(PvpRankRow));
			grid.prefab.SetActive(false);
			grid.main = pvp.gameObject;
			// The list's two radio groups: the global ranks or the friends' (first), its top page
			// (first) or the rows around the player. One box of each tells the page (ToggleRanking)
			// as its group changes: the two notices of their start are the page's ignoreCnt_.
			UICustomCheckbox friends = Child(pvp.gameObject, "friendRankCheckbox").AddComponent<UICustomCheckbox>();
			RankBoxes(pvp, "rankTabs", pvp.totalRankCheckbox, friends);
			RankBoxes(pvp, "viewTabs", pvp.myRankCheckbox, pvp.topRankCheckbox);
			OnClick(pvp.rewardButton.gameObject, pvp, "ClickReward");
			GaugeIcons(root);
		});
	}

	// A radio group of two boxes under the group's object: the box the page reads, which tells the
	// page when its group changes, and the other, checked at the start.
	static void RankBoxes(PVPMain pvp, string name, UICustomCheckbox read, UICustomCheckbox other)
	{
		GameObject group = Child(pvp.gameObject, name);
		Put(read.gameObject, group);
		Put(other.gameObject, group);
		read.radioButtonRoot = other.radioButtonRoot = group.transform;
		read.radioButtonID = 1;
		read.eventReceiver = pvp.gameObject;
		read.functionName = "ToggleRanking";
		other.functionName = null;
		other.startsChecked = true;
	}

	// The daily dungeon: seven week-day buttons (each with its check mark) that pick the day the
	// slots show, and the four difficulty slots: a touch on a slot starts its stage, a touch on its
	// lock (shown over the slot while that difficulty is shut) tells why.
	static void DailyDungeon()
	{
		Spawn("DailyDungeonMain", typeof(DailyDungeonMain), root =>
		{
			DailyDungeonMain daily = root.GetComponent<DailyDungeonMain>();
			for (int day = 1; day <= 7; day++)
			{
				ToggleDailyDungeonType toggle = Part<ToggleDailyDungeonType>(root, "weekday" + day);
				Object.DestroyImmediate(toggle.btn_.gameObject);
				toggle.btn_ = toggle.gameObject.AddComponent<UIButton>();
				toggle.weekDay_ = day;
				toggle.parentObject_ = root;
				daily.checkMarkList_.Add(Child(toggle.gameObject, "checkMark"));
			}
			for (int i = 0; i < dailyDifficulties.Length; i++)
			{
				GameObject slot = Child(root, "mode" + dailyDifficulties[i]);
				slot.AddComponent<BoxCollider>();
				OnClick(slot, daily, "Click" + dailyDifficulties[i]);
				GameObject lockObj = Child(slot, "lock");
				lockObj.AddComponent<SlotCover>();
				if (i > 0)
					OnClick(lockObj, daily, "Lock" + dailyDifficulties[i]);
				daily.modeType_[i] = new DailyDungeonMain.ModeSlot
				{
					_labelTitle = Part<UILabel>(slot, "title"),
					_tex = Part<UITexture>(slot, "texture"),
					_lock = lockObj,
					_lockDesc = Part<UILabel>(lockObj, "desc"),
				};
			}
		});
	}

	// A row of the PvP rank list (its prefab's class is not in src): the grid's SetData fills its
	// rank, name and score labels, as the page shows its own rank and rating.
	internal sealed class PvpRankRow : MonoBehaviour
	{
		public UILabel rankLabel;
		public UILabel nickLabel;
		public UILabel scoreLabel;

		void SetData(UserRankData data)
		{
			rankLabel.text = string.Format("{0:#,###0}", data.rank);
			nickLabel.text = data.nick;
			scoreLabel.text = string.Format("{0:#,###0}", data.score);
		}
	}

	// A lock drawn over its slot: while it shows, a touch meets the lock, not the slot's collider.
	internal sealed class SlotCover : MonoBehaviour
	{
		void OnEnable() { transform.parent.GetComponent<Collider>().enabled = false; }
		void OnDisable() { transform.parent.GetComponent<Collider>().enabled = true; }
	}
}
