/*
 * Lets the player choose wished fusion results from a grid of candidates. Show copies the caller's
 * list into picks_ and draws the candidates, slot taps toggle entries in picks_, and UpdateUI
 * redraws the checks and the count. Only OK copies picks_ back and calls the listener, so Cancel
 * leaves the caller's list unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks the wished fusion results: every character of the target's class and grade but the
/// target and the source, of which up to MAX_PICK may be checked. OK writes the picks into the
/// caller's list and calls its listener.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/enchant/FusionPickupPanel")]
public class FusionPickupPanel : MonoBehaviour
{
	public const int MAX_PICK = 4;

	public UICustomGrid grid_;
	public GameObject slotPrefab_;
	public UILabel countLabel_;

	private List<int> wishList_;
	private readonly List<int> picks_ = new List<int>();
	private Action listener_;

	public void Show(ref List<int> wishList, int targetCharacter, int sourceCharacter, Action listener)
	{
		wishList_ = wishList;
		listener_ = listener;
		picks_.Clear();
		picks_.AddRange(wishList);
		gameObject.SetActive(true);

		int target = CharacterDataManager.GetCharacterIDWithoutSkin(targetCharacter);
		int source = CharacterDataManager.GetCharacterIDWithoutSkin(sourceCharacter);
		List<int> candidates = CharacterDataManager.GetCharacterListByCategory(CharacterDataManager.GetCharacterClass(target), CHARACTER_GROUP.NONE, CHARACTER_CATEGORY.NONE);
		int grade = CharacterDataManager.GetCharacterGrade(target);
		// Grade is compared on the skinless IDs, so a candidate must match the target's grade as
		// well as its class.
		candidates.RemoveAll(id => id == target || id == source || CharacterDataManager.GetCharacterGrade(id) != grade);

		grid_.Clear();
		grid_.SetDataList(slotPrefab_, candidates);
		grid_.Reposition();
		UpdateUI();
	}

	public void OnClickSlot(FusionWishSlot slot)
	{
		// A checked slot can always be unchecked; with four picks, tapping an unchecked slot
		// changes nothing.
		if (picks_.Contains(slot.character))
		{
			picks_.Remove(slot.character);
		}
		else if (picks_.Count < MAX_PICK)
		{
			picks_.Add(slot.character);
		}
		UpdateUI();
	}

	private void UpdateUI()
	{
		for (int i = 0; i < grid_.GetItemCount(); i++)
		{
			FusionWishSlot slot = grid_.GetItem(i).GetComponent<FusionWishSlot>();
			if (slot != null)
				slot.SetCheck(picks_.Contains(slot.character));
		}
		// Shows, for example, "2/4" after two picks.
		countLabel_.text = string.Format("{0}/{1}", picks_.Count, MAX_PICK);
	}

	[NGUIEventHandler]
	private void OnClickOK()
	{
		// The caller's list object is refilled in place, so the caller sees the picks through its
		// own reference.
		wishList_.Clear();
		wishList_.AddRange(picks_);
		gameObject.SetActive(false);
		if (listener_ != null)
			listener_();
	}

	[NGUIEventHandler]
	private void OnClickCancel()
	{
		gameObject.SetActive(false);
	}
}
