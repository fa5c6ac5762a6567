// The Event page's further events, as their popup prefabs hold them: the dice board (its sixteen
// squares, the character that walks them one square per tween, the lap markers, the roll and
// close buttons, the reward panel), the O/X quiz (its O and X buttons), the event dungeon popup
// of the Christmas and summer events (its two stage buttons), the attendance event's popup and the
// attendance reward popup.
using UnityEngine;

static partial class Scenes
{
	static partial void LobbyEventPopups(LobbyMainNew lobby)
	{
		Host.RegisterPrefab("ui/DiceBoardPopup", DiceBoard);
		Host.RegisterPrefab("ui/EventOXQuizPopup", popup =>
		{
			EventOXQuizPopup quiz = popup.GetComponent<EventOXQuizPopup>();
			MenuPrefabClick(quiz.buttonO.gameObject, quiz, "OnClickO");
			MenuPrefabClick(quiz.buttonX.gameObject, quiz, "OnClickX");
			MenuPrefabClick(Child(popup, "closeButton"), quiz, "OnClose");
		});
		Host.RegisterPrefab("ui/EventDungeonPopup", EventStagePopup);
		Host.RegisterPrefab("ui/EventAttendancePopupUI", popup =>
			MenuPrefabClick(Child(popup, "closeButton"), popup.GetComponent<EventAttendancePopupUI>(), "OnClose"));
		// The attendance reward popup (the lobby's attendance button, or its entry) closes the same way.
		Host.RegisterPrefab("ui/CombackAttendancePopupUI_New", popup =>
			MenuPrefabClick(Child(popup, "closeButton"), popup.GetComponent<CombackAttendancePopupUI_New>(), "OnClose"));
	}

	// The dice board: a square a step apart along the board, the character standing on one (its
	// step tween tells the board when a step ends), a marker for each lap reward (hidden until
	// reached), the buttons, and the reward panel with its OK button, hidden.
	static void DiceBoard(GameObject prefab)
	{
		DiceBoardPopup board = prefab.GetComponent<DiceBoardPopup>();
		GameObject squares = Child(prefab, "board");
		for (int i = 0; i < board.pivotList_.Length; i++)
		{
			board.pivotList_[i] = Child(squares, "square" + i);
			board.pivotList_[i].transform.localPosition = new Vector3(i * 100f, 0f, 0f);
		}
		TweenPosition step = board.charTex_.AddComponent<TweenPosition>();
		step.duration = 0.1f;
		step.enabled = false;
		step.onFinished.Add(new EventDelegate(board, "OnTweenFinished"));
		for (int i = 0; i < board._tweenerCompleted.Length; i++)
		{
			board._tweenerCompleted[i] = Part<TweenScale>(prefab, "lapReward" + i);
			board._tweenerCompleted[i].enabled = false;
			board._tweenerCompleted[i].gameObject.SetActive(false);
		}
		MenuPrefabClick(board.runDiceBtn_.gameObject, board, "OnRunDice");
		MenuPrefabClick(board.closeBtn_.gameObject, board, "OnClickClose");
		DiceRewardResult reward = board.rewardResult_;
		MenuPrefabClick(Child(reward.m_mainCamera.gameObject, "okButton"), reward, "OnClickOk");
		Put(reward.m_itemName.gameObject, reward.m_mainCamera.gameObject);
		reward.m_mainCamera.gameObject.SetActive(false);
	}

	// The event dungeon popup: the plays left, and a button for each of the event's two stages
	// (the first starts the event's base stage, the second the next one).
	static void EventStagePopup(GameObject prefab)
	{
		EventDungeonPopup popup = prefab.GetComponent<EventDungeonPopup>();
		popup.m_buttons = new UIButton[2];
		for (int i = 0; i < popup.m_buttons.Length; i++)
		{
			popup.m_buttons[i] = Part<UIButton>(prefab, "stageButton" + (i + 1));
			EventsStageButton start = popup.m_buttons[i].gameObject.AddComponent<EventsStageButton>();
			start.popup = popup;
			start.index = i + 1;
		}
		MenuPrefabClick(Child(prefab, "closeButton"), popup, "OnClose");
	}

	// A stage button of the event dungeon popup: it tells the popup its stage number (from 1).
	internal sealed class EventsStageButton : MonoBehaviour
	{
		public EventDungeonPopup popup;
		public int index;

		void OnClick()
		{
			popup.SendMessage("OnClickGameStart", index);
		}
	}
}
