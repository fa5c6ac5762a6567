// The lobby's further events, opened from the bottom bar's Event page as the event menu opens them:
// the bingo board, as its popup prefab holds it (which button calls which method, which tab opens
// which page, the arrays of cells, lines and stamps the popup indexes).
using UnityEngine;

static partial class Scenes
{
	static partial void LobbyMenus3(LobbyMainNew lobby)
	{
		Host.RegisterPrefab("ui/EventBingoPopup", BingoPopup);
	}

	// The bingo popup: a tab box for each BINGO_TAB_TYPE showing its page; on the board's page the 25
	// cells (hidden until opened, each with its open effect and highlight), the 12 lines' effects and
	// drop stamps, the three line-count rewards (stamp and count label), the open button; the
	// reward window with its button, hidden.
	static void BingoPopup(GameObject prefab)
	{
		EventBingoPopup bingo = prefab.GetComponent<EventBingoPopup>();
		GameObject tabRoot = Child(prefab, "tabs");
		string[] tabs = System.Enum.GetNames(typeof(EventBingoPopup.BINGO_TAB_TYPE));
		bingo.m_tabs = new UICustomCheckbox[tabs.Length];
		bingo.m_tabObjects = new GameObject[tabs.Length];
		for (int i = 0; i < tabs.Length; i++)
		{
			bingo.m_tabs[i] = MenuTab(tabRoot, tabs[i], prefab, "OnActivate");
			bingo.m_tabs[i].radioButtonID = i;
			bingo.m_tabObjects[i] = Child(prefab, tabs[i] + "Page");
		}
		bingo.m_tabObjects[0].SetActive(false);
		GameObject board = bingo.m_tabObjects[1];
		bingo.m_eachBingoBox = new GameObject[25];
		bingo.m_openedBingo = new CustomEffectComponent[25];
		bingo.m_eachBingoYellowSprite = new TweenScale[25];
		for (int i = 0; i < 25; i++)
		{
			GameObject cell = bingo.m_eachBingoBox[i] = Child(board, "cell" + (i + 1));
			bingo.m_openedBingo[i] = Part<CustomEffectComponent>(cell, "openEffect");
			bingo.m_eachBingoYellowSprite[i] = Part<TweenScale>(cell, "yellow");
			cell.SetActive(false);
		}
		bingo.m_bingoLineEffect = new CustomEffectComponent[12];
		bingo.m_rewardItemStamp = new GameObject[12];
		bingo.m_rewardItemStampTween = new TweenScale[12];
		for (int i = 0; i < 12; i++)
		{
			bingo.m_bingoLineEffect[i] = Part<CustomEffectComponent>(board, "lineEffect" + i);
			bingo.m_bingoLineEffect[i].gameObject.SetActive(false);
			bingo.m_rewardItemStampTween[i] = Part<TweenScale>(board, "dropStamp" + i);
			bingo.m_rewardItemStamp[i] = bingo.m_rewardItemStampTween[i].gameObject;
			bingo.m_rewardItemStamp[i].SetActive(false);
		}
		bingo.m_lineRewardItemStamp = new GameObject[3];
		bingo.m_lineRewardItemStampTween = new TweenScale[3];
		bingo.m_BingoLineCountLabel = new UILabel[3];
		for (int i = 0; i < 3; i++)
		{
			bingo.m_BingoLineCountLabel[i] = Part<UILabel>(board, "lineCount" + (i + 1));
			bingo.m_lineRewardItemStampTween[i] = Part<TweenScale>(board, "lineRewardStamp" + (i + 1));
			bingo.m_lineRewardItemStamp[i] = bingo.m_lineRewardItemStampTween[i].gameObject;
			bingo.m_lineRewardItemStamp[i].SetActive(false);
		}
		bingo.m_missionSlot = new EventBingoMissionSlot[0];
		MenuPrefabClick(Child(board, "openButton"), bingo, "OnClickBingoOpen");
		MenuPrefabClick(Child(bingo.m_rewardWindow, "okButton"), bingo, "OnClickGetReward");
		bingo.m_rewardWindow.SetActive(false);
		bingo.m_msgView.SetActive(false);
		bingo.m_bingoOpenBubble.SetActive(false);
	}
}
