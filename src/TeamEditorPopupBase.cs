/*
 * Holds the edited team as local state: deckCsns_ has one character csn per place, petCsn_ has the
 * pet, and 0 marks an empty place. selectCsn_ marks a picked character that is still waiting for a
 * place. Every change goes through Refresh, which redraws the fixed slots and then whichever list
 * tab is open. Show must run first, because it sizes deckCsns_ and wires the slots to this editor.
 * Nothing reaches SharedData until the server accepts the save sent by OnClickClose.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// What the raid team editors (TeamEditorPopup, AwakeRaidTeamEditorPopup) share. They edit a copy
/// of the raid deck of the current stage (SharedData.GetBossRaidDeckCSN / GetBossRaidDeckPetCSN):
/// the list shows the user's characters that the lobby's rule lets in (or the pets), a tap puts
/// one in the first free place or takes it out again, and with every place taken the picked
/// character waits (arrows on the places) for a tap on the place it should take. A character of
/// the same kind as one already in the team takes that one's place. Closing saves the team with
/// saveraiddeck and, once the server has taken it, stores it in SharedData and calls the lobby back.
/// </summary>
public abstract class TeamEditorPopupBase<T> : AbstractPopupUI<T>, ITeamEditor, IEscapeListener where T : Component
{
	/// <summary>
	/// These are compared with the tab checkbox's radioButtonID in OnActivateListTab; any other ID
	/// opens the character list.
	/// </summary>
	private const int LIST_CHARACTER = 1;
	private const int LIST_PET = 2;

	public TeamEditorStaticSlot[] characterSlots;
	public TeamEditorStaticSlot petSlot;
	public UICustomGrid grid;
	public GameObject characterPrefab;
	public GameObject petPrefab;

	/// <summary>
	/// Stays empty until Show sizes it to SlotCount, so before that every lookup returns 0 (an
	/// empty place).
	/// </summary>
	private long[] deckCsns_ = new long[0];
	private long petCsn_;
	/// <summary>
	/// A non-zero value turns on the slot arrows and makes the next tap on a character place put
	/// this character there.
	/// </summary>
	private long selectCsn_;
	private int listType_ = LIST_CHARACTER;
	/// <summary>
	/// The lobby's rule for which characters may join; null lets every character in.
	/// </summary>
	private Func<CharacterData, bool> checkCharacter_;

	/// <summary>Character places of the team.</summary>
	protected abstract int SlotCount { get; }

	public void Show(Func<CharacterData, bool> checkCharacter, GameObject eventListener, string methodName)
	{
		checkCharacter_ = checkCharacter;
		// Each place is read from SharedData for the current stage, so reopening the editor always
		// starts from the last saved team.
		deckCsns_ = new long[SlotCount];
		for (int i = 0; i < deckCsns_.Length; ++i)
			deckCsns_[i] = SharedData.GetBossRaidDeckCSN(i, SharedData.stageIndex);
		petCsn_ = SharedData.GetBossRaidDeckPetCSN(SharedData.stageIndex);
		selectCsn_ = 0;
		listType_ = LIST_CHARACTER;

		if (null != characterSlots)
		{
			for (int i = 0; i < characterSlots.Length; ++i)
			{
				characterSlots[i].slotIndex = i;
				characterSlots[i].isPetSlot = false;
				characterSlots[i].SetEditor(this);
			}
		}
		if (null != petSlot)
		{
			petSlot.isPetSlot = true;
			petSlot.SetEditor(this);
		}

		OnShow(eventListener, methodName);
		LobbySceneBase.AddEscapeUI(this);
		Refresh();
	}

	public long GetDeckSlotCSN(int index)
	{
		// An index past SlotCount reads as empty, so extra characterSlots beyond SlotCount show
		// nothing.
		return 0 <= index && index < deckCsns_.Length ? deckCsns_[index] : 0;
	}

	public bool IsInTeamDeck(long csn)
	{
		// csn 0 is rejected so that empty places never count as a member.
		return 0 < csn && 0 <= Array.IndexOf(deckCsns_, csn);
	}

	public bool IsInPet(long csn)
	{
		return 0 < csn && petCsn_ == csn;
	}

	public long GetSelectCsn()
	{
		return selectCsn_;
	}

	#region ITeamEditor
	public void OnClickCharacterSlot(TeamEditorStaticSlot sender, CharacterData data)
	{
		// While a character waits, a tap on any place puts it there, whatever stands there, and no
		// info view opens.
		if (0 < selectCsn_)
		{
			PutCharacter(FriendManager.instance.GetMyCharacterData(selectCsn_), sender.slotIndex);
			return;
		}
		if (null == data)
			return;

		SetVisible(false);
		CharacterInfoManage.instance.ShowCharacterInfo(data, CharacterInfoManage.AccessType.TeamSetting, () => SetVisible(true));
		// "Change" picks the character again: it waits for the place it should take.
		CharacterInfoManage.instance.clickSelectCharacter_ = delegate (CharacterData c)
		{
			SetVisible(true);
			selectCsn_ = c.csn;
			UpdateSlots();
		};
		CharacterInfoManage.instance.clickUnselectCharacter_ = delegate (CharacterData c)
		{
			SetVisible(true);
			OnClickUnselectCharacter(sender, c);
		};
	}

	public void OnClickUnselectCharacter(TeamEditorStaticSlot sender, CharacterData data)
	{
		if (null == data)
			return;

		int index = Array.IndexOf(deckCsns_, data.csn);
		if (0 <= index)
			deckCsns_[index] = 0;
		Refresh();
	}

	public void OnClickPetSlot(TeamEditorStaticSlot sender, PetData data)
	{
		if (null == data)
			return;

		SetVisible(false);
		PetInfoManage.instance.Show(data, PetInfoManage.PETINFO_VIEW_MASK.INFO_UNSELECT_BUTTON, () => SetVisible(true));
		PetInfoManage.instance.clickSelectPet_ = null;
		PetInfoManage.instance.clickUnselectPet_ = delegate (PetData p)
		{
			SetVisible(true);
			OnClickUnselectPet(sender, p);
		};
	}

	public void OnClickUnselectPet(TeamEditorStaticSlot sender, PetData data)
	{
		if (null != data && petCsn_ == data.csn)
			petCsn_ = 0;
		Refresh();
	}

	public void OnClickCharacterSourceSlot(CharacterData data)
	{
		// A character the lobby's rule rejects does nothing when tapped.
		if (null == data || (null != checkCharacter_ && !checkCharacter_(data)))
			return;

		// Tapping a character that is already in the team takes it out and drops any waiting pick.
		int index = Array.IndexOf(deckCsns_, data.csn);
		if (0 <= index)
		{
			deckCsns_[index] = 0;
			selectCsn_ = 0;
			Refresh();
			return;
		}

		// For example, with deck {A, 0, B} and a tapped C of the same kind as B, this returns 2,
		// so C replaces B instead of filling place 1.
		int place = SameCharacterPlace(data);
		if (place < 0)
			place = Array.IndexOf(deckCsns_, 0L);
		if (0 <= place)
		{
			PutCharacter(data, place);
			return;
		}

		// Every place is taken: the character waits for the place it should take.
		selectCsn_ = data.csn;
		UpdateSlots();
	}

	public void OnClickPetSourceSlot(PetData data)
	{
		if (null == data)
			return;

		// Tapping the current pet clears the pet place; tapping any other pet replaces it.
		petCsn_ = petCsn_ == data.csn ? 0 : data.csn;
		Refresh();
	}
	#endregion

	public bool OnEscapeMessage()
	{
		OnClickClose();
		return true;
	}

	protected override void OnClose()
	{
		LobbySceneBase.RemoveEscapeUI(this);
		base.OnClose();
	}

	private void PutCharacter(CharacterData data, int place)
	{
		selectCsn_ = 0;
		if (null != data && 0 <= place && place < deckCsns_.Length)
		{
			// Empties any other place holding the same kind. For example, {A, B, 0} with a waiting
			// X of A's kind put into place 2 becomes {0, B, X}, so the team never holds two of a
			// kind.
			int same = SameCharacterPlace(data);
			if (0 <= same && same != place)
				deckCsns_[same] = 0;
			deckCsns_[place] = data.csn;
		}
		Refresh();
	}

	/// <summary>The place of a character of the same kind as data, -1 when there is none.</summary>
	private int SameCharacterPlace(CharacterData data)
	{
		for (int i = 0; i < deckCsns_.Length; ++i)
		{
			CharacterData member = FriendManager.instance.GetMyCharacterData(deckCsns_[i]);
			// The character itself is skipped, so putting a member back into its own place does
			// not clear it.
			if (null != member && member.csn != data.csn && CharacterDataManager.IsSameCharacter(member.character, data.character, true))
				return i;
		}
		return -1;
	}

	private void Refresh()
	{
		UpdateSlots();
		if (LIST_PET == listType_)
			UpdatePetList();
		else
			UpdateCharacterList();
	}

	private void UpdateSlots()
	{
		if (null != characterSlots)
		{
			for (int i = 0; i < characterSlots.Length; ++i)
			{
				characterSlots[i].SetCharacter(FriendManager.instance.GetMyCharacterData(GetDeckSlotCSN(i)));
				characterSlots[i].ShowArrow(0 < selectCsn_);
			}
		}
		if (null != petSlot)
			petSlot.SetPet(0 < petCsn_ ? FriendManager.instance.GetMyPetData(petCsn_) : null);
	}

	private void UpdateCharacterList()
	{
		if (null == grid)
			return;

		List<CharacterData> characters = new List<CharacterData>();
		foreach (CharacterData data in FriendManager.instance.myData.character_list)
		{
			if (null != data && (null == checkCharacter_ || checkCharacter_(data)))
				characters.Add(data);
		}
		// Team members come first; the rest follow in grade order.
		characters.Sort((l, r) =>
		{
			bool lIn = IsInTeamDeck(l.csn);
			bool rIn = IsInTeamDeck(r.csn);
			if (lIn != rIn)
				return lIn ? -1 : 1;
			return CommonUtil.SortByGrade(l, r);
		});

		List<object> list = new List<object>();
		foreach (CharacterData data in characters)
			list.Add(new CharacterSlotData(data, IsInTeamDeck(data.csn), false, OnClickCharacterSourceSlot));
		grid.Clear();
		grid.SetDataList(characterPrefab, list);
		grid.repositionNow = true;
	}

	private void UpdatePetList()
	{
		if (null == grid)
			return;

		List<PetData> pets = new List<PetData>(FriendManager.instance.myData.pet_list);
		pets.RemoveAll(p => null == p);
		pets.Sort((l, r) =>
		{
			bool lIn = IsInPet(l.csn);
			bool rIn = IsInPet(r.csn);
			if (lIn != rIn)
				return lIn ? -1 : 1;
			return CommonUtil.PetDataSortByGrade(l, r);
		});

		List<object> list = new List<object>();
		foreach (PetData data in pets)
			list.Add(new PetSlotData(data, IsInPet(data.csn), OnClickPetSourceSlot));
		grid.Clear();
		grid.SetDataList(petPrefab, list);
		grid.repositionNow = true;
	}

	[NGUIEventHandler]
	void OnActivateListTab(bool isChecked)
	{
		if (!isChecked || null == UICustomCheckbox.current)
			return;

		// Switching tabs drops a waiting pick, so the slot arrows go off.
		listType_ = UICustomCheckbox.current.radioButtonID == LIST_PET ? LIST_PET : LIST_CHARACTER;
		selectCsn_ = 0;
		Refresh();
	}

	[NGUIEventHandler]
	void OnClickClose()
	{
		StringBuilder sb = new StringBuilder(128);
		sb.Append("saveraiddeck?sid=").Append(FriendManager.instance.myData.sid);
		sb.Append("&stage_id=").Append(SharedData.stageIndex);
		// Sends one csnN pair per place, numbered from 1, with 0 for an empty place. With three
		// places this gives csn1, csn2 and csn3. A pet_no of 0 means no pet.
		for (int i = 0; i < deckCsns_.Length; ++i)
			sb.Append("&csn").Append(i + 1).Append('=').Append(deckCsns_[i]);
		sb.Append("&pet_no=").Append(petCsn_);
		WWWUtil.instance.Get(sb.ToString(), gameObject, "OnSuccessSaveDeck", "OnFailedSaveDeck", true, false, true);
	}

	void OnSuccessSaveDeck(string text)
	{
		int key = SharedData.stageIndex;
		// Clears the stage's old entries before writing, so SharedData holds exactly the saved
		// team. Only this success path closes the popup.
		SharedData.AllClearBossRaidDeckCSN(key);
		for (int i = 0; i < deckCsns_.Length; ++i)
			SharedData.SetBossRaidDeckCSN(key, i, deckCsns_[i]);
		SharedData.SetBossRaidDeckPetCSN(key, petCsn_);
		OnClose();
	}

	void OnFailedSaveDeck(string reason)
	{
		// The popup stays open with the edits kept, so the player can try closing again.
		PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), reason));
	}
}
