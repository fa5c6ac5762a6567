// The lobby's dungeon screens of the challenge menu, as the lobby scene file holds them: the
// challenge menu's button to the daily dungeon, and the daily dungeon screen (a button for each
// week day, a slot for each difficulty with its lock). The world dungeon's stage panel sits on the
// world map (Scenes.Battle.cs); both lead to the ready screen, whose start button starts the stage.
using UnityEngine;

static partial class Scenes
{
	static readonly string[] dailyDifficulties = { "Easy", "Normal", "Hard", "VeryHard" };

	static partial void LobbyPvp2(LobbyMainNew lobby)
	{
		GameObject challenge = lobby._gnbCtrl._gameObjMenu[(int)GNB.LobbyMainMenu.Challenge];

		// The daily dungeon opens over the lobby, as the way back from a daily stage stacks it.
		MenuButton(challenge, "dailyDungeonButton", () =>
		{
			LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
			LobbySceneBase.instance.SwitchScene(LobbyScene.DailyDungeon, true);
		});

		DailyDungeon();
	}

	// The daily dungeon: seven week-day buttons (each with its check mark) that pick the day the
	// slots show, and the four difficulty slots: a touch on a slot starts its stage, a touch on its
	// lock (shown while that difficulty is shut) tells why.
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
				OnClick(slot, daily, "Click" + dailyDifficulties[i]);
				GameObject lockObj = Child(slot, "lock");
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
}
