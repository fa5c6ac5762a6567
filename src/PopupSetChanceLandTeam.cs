using UnityEngine;

/// <summary>
/// The chance land battle team popup. A character chosen from its info screen becomes the
/// selection (selectedType 0 for a character, 1 for a pet; selectedCsn), and arrows mark the
/// battle deck slots it may go to: only the slot holding the same character when the deck already
/// has it, every slot otherwise.
/// </summary>
public class PopupSetChanceLandTeam : AbstractPopupUI<PopupSetChanceLandTeam>
{
	/// <summary>One arrow a battle deck slot.</summary>
	public GameObject[] selectionArrows;

	public int selectedType;
	public long selectedCsn;

	/// <summary>True when another slot of the battle deck holds the selected character's kind.</summary>
	public bool IsSameCharacter_Oriental_Destruction()
	{
		return 0 <= SameCharacterSlot();
	}

	public void ShowSelectionArrow(bool onlySameCharacter)
	{
		if (null == selectionArrows)
			return;

		int same = onlySameCharacter ? SameCharacterSlot() : -1;
		for (int i = 0; i < selectionArrows.Length; ++i)
		{
			if (null != selectionArrows[i])
				selectionArrows[i].SetActive(!onlySameCharacter || i == same);
		}
	}

	public void Close()
	{
		OnClose();
	}

	private int SameCharacterSlot()
	{
		if (0 != selectedType)
			return -1;

		CharacterData selected = FriendManager.instance.GetMyCharacterData(selectedCsn);
		if (null == selected)
			return -1;

		DeckInfo.Deck deck = ChanceLandDataManager.instance.GetBattleDeck();
		int slotCount = null != deck && null != deck.csns ? deck.csns.Length : 0;
		for (int i = 0; i < slotCount; ++i)
		{
			CharacterData data = ChanceLandDataManager.instance.GetBattleDeckCharacterData(i);
			if (null != data && data.csn != selected.csn && CharacterDataManager.IsSameCharacter_Oriental_Destruction(data.character, selected.character))
				return i;
		}
		return -1;
	}
}
