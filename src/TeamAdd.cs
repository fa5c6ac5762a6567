/*
 * Drives the team-deck panel: a name input plus actions to add a deck and to step to the previous
 * or next one, each sent to the server as a createchardeck2 or updatechardeck GET whose success
 * and failure handlers are named by string on this GameObject. Deck state lives in FriendManager,
 * where teamDeckSelect is a 1-based index into myData.teamDeck_list, and names are validated
 * locally before they are written there. A TEAMADD tutorial starts when the player has exactly one
 * deck, and its step callbacks drive ClickAddTeam and the tutorial-end request. A renamed deck is
 * written locally first and rolled back from prevTeamName if the server rejects the name.
 */
using System;
using LitJson;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/manage/TeamAdd")]
public class TeamAdd : MonoBehaviour
{
	public const int MIN_TEAMGROUP_SLOT = 1;
	/// <summary>
	/// At this count or more, ClickAddTeam shows ERROR44 instead of asking to create a deck.
	/// </summary>
	public const int MAX_TEAMGROUP_SLOT = 10;

	public UIInput teamName;
	/// <summary>
	/// The deck's name before OnSubmit overwrote it; onFailChangeCharacter restores it on a bad
	/// deck_name reply.
	/// </summary>
	private string prevTeamName = string.Empty;
	/// <summary>
	/// Set by OnSelect during the TEAMADD tutorial so Update submits the name once the input loses
	/// focus.
	/// </summary>
	private bool inputNameEnd_;
	/// <summary>
	/// Latch so Update runs the tutorial check only on the first focus of the input.
	/// </summary>
	private bool startGroupTuto_;
	/// <summary>
	/// Deck count before an add, passed with the new count to CyraVan.AddTeam after the server
	/// confirms.
	/// </summary>
	private int prevTeamGroupSlot;
	/// <summary>
	/// Result of SetMyTeam in UpdateChardeck; when true, onSuccessChangeCharacter shows ERROR175
	/// once and clears it.
	/// </summary>
	private bool _showEvolveWarningPopup;

	private void OnEnable()
	{
		// teamDeckSelect is 1-based, hence the -1.
		this.teamName.label.text = FriendManager.instance.myData.teamDeck_list[FriendManager.instance.teamDeckSelect - 1].teamNameStr;
	}

	public void OnBack()
	{
		this.teamName.value = string.Empty;
	}

	private void Update()
	{
		// While inputNameEnd_ is set, submission waits until the player leaves the input;
		// otherwise the first focus triggers the tutorial check once.
		if (this.inputNameEnd_)
		{
			if (!this.teamName.isSelected)
			{
				this.OnSubmit();
			}
		}
		else if (!this.startGroupTuto_ && this.teamName.isSelected)
		{
			this.startGroupTuto_ = true;
			this.CheckStartTeamGroupTutorial();
		}
	}

	/// <summary>
	/// Stops if the tutorial just started. With one deck the create request goes out at once; with
	/// 2 to 9 a confirmation popup calls OnCreateDeck on OK; at 10 or more ERROR44 is shown.
	/// </summary>
	private void ClickAddTeam()
	{
		int teamDeck_max = FriendManager.instance.teamDeck_max;
		FriendManager instance = FriendManager.instance;
		if (this.CheckStartTeamGroupTutorial())
		{
			return;
		}
		// Stored before the clamp below so onSuccessAddTeam reports the real previous count.
		this.prevTeamGroupSlot = teamDeck_max;
		if (teamDeck_max == 1)
		{
			string text = "createchardeck2?sid=";
			text += FriendManager.instance.myData.sid;
			// Default name is the MANAGE4 text followed by the next deck number, so with 1 deck it
			// ends in 2.
			text = text + "&deck_name=" + CommonUtil.EscapeUriString(Localization.Localize("MANAGE4") + (FriendManager.instance.teamDeck_max + 1));
			text = text + "&csn_1=" + instance.myData.csn;
			text = text + "&csn_2=" + instance.myData.slot2csn;
			text = text + "&csn_3=" + instance.myData.slot3csn;
			WWWUtil.instance.Get(text, base.gameObject, "onSuccessAddTeam", "onFailCreateDeck", true, false, true);
		}
		else if (teamDeck_max < TeamAdd.MAX_TEAMGROUP_SLOT)
		{
			// Popup key is MANAGE plus the count capped at 3: 2 decks give MANAGE2, 5 decks give
			// MANAGE3.
			teamDeck_max = ((teamDeck_max <= 3) ? teamDeck_max : 3);
			PopupUI.instance.ShowOkCancel(Localization.Localize("MANAGE" + teamDeck_max), base.gameObject, "OnCreateDeck", string.Empty);
		}
		else
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR44"), null, string.Empty);
		}
	}

	/// <summary>
	/// When the tutorial starts here the input is not focused; during the tutorial focusing also
	/// arms inputNameEnd_ so Update submits on blur.
	/// </summary>
	private void OnSelect()
	{
		if (this.CheckStartTeamGroupTutorial())
		{
		}
		else if (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.TEAMADD))
		{
			this.inputNameEnd_ = true;
			this.teamName.isSelected = true;
		}
		else
		{
			this.teamName.isSelected = true;
		}
	}

	/// <summary>
	/// Applies deck selectDeck (1-based) locally, then sends its name, three character slots and
	/// pet with updatechardeck; deck_no and last_deck_no both carry selectDeck.
	/// </summary>
	public void UpdateChardeck(int selectDeck)
	{
		FriendManager instance = FriendManager.instance;
		this._showEvolveWarningPopup = instance.SetMyTeam(selectDeck, false);
		this.teamName.label.text = instance.myData.teamDeck_list[selectDeck - 1].teamNameStr;
		string text = "updatechardeck?sid=";
		text += instance.myData.sid;
		text = text + "&deck_no=" + selectDeck;
		text = text + "&deck_name=" + CommonUtil.EscapeUriString(instance.myData.teamDeck_list[selectDeck - 1].teamNameStr);
		text = text + "&csn_1=" + instance.myData.csn;
		text = text + "&csn_2=" + instance.myData.slot2csn;
		text = text + "&csn_3=" + instance.myData.slot3csn;
		text = text + "&pet_no=" + instance.myData.slotPetcsn;
		text = text + "&last_deck_no=" + selectDeck;
		WWWUtil.instance.Get(text, base.gameObject, "onSuccessChangeCharacter", "onFailChangeCharacter", true, false, true);
	}

	/// <summary>
	/// Validates the typed name, or the stored name if the input is blank, before leaving the deck;
	/// an invalid name cancels the move and resets the input through ResultChangeNickname.
	/// </summary>
	private void ClickPreTeam()
	{
		FriendManager instance = FriendManager.instance;
		string text = this.teamName.value.Trim();
		if (string.IsNullOrEmpty(text))
		{
			text = instance.myData.teamDeck_list[instance.teamDeckSelect - 1].teamNameStr;
		}
		int result = this.CheckValidNickname(text);
		if (result == 0)
		{
			// Saves the current deck's team before switching.
			instance.RewriteMyTeam(instance.teamDeckSelect);
			this.teamName.value = string.Empty;
			// Wraps from the first deck to the last: with 3 decks, 1 goes to 3.
			if (instance.teamDeckSelect == 1)
			{
				instance.teamDeckSelect = instance.myData.teamDeck_list.Count;
			}
			else
			{
				instance.teamDeckSelect--;
			}
			this.UpdateChardeck(instance.teamDeckSelect);
		}
		else
		{
			this.ResultChangeNickname(-result, true);
		}
	}

	/// <summary>
	/// Same validation as ClickPreTeam but moves forward, wrapping the last deck to 1: with 3
	/// decks, 3 goes to 1.
	/// </summary>
	private void ClickNextTeam()
	{
		FriendManager instance = FriendManager.instance;
		string text = this.teamName.value.Trim();
		if (string.IsNullOrEmpty(text))
		{
			text = instance.myData.teamDeck_list[instance.teamDeckSelect - 1].teamNameStr;
		}
		int result = this.CheckValidNickname(text);
		if (result == 0)
		{
			instance.RewriteMyTeam(instance.teamDeckSelect);
			this.teamName.value = string.Empty;
			if (instance.teamDeckSelect == instance.myData.teamDeck_list.Count)
			{
				instance.teamDeckSelect = 1;
			}
			else
			{
				instance.teamDeckSelect++;
			}
			this.UpdateChardeck(instance.teamDeckSelect);
		}
		else
		{
			this.ResultChangeNickname(-result, true);
		}
	}

	/// <summary>
	/// Validates the trimmed input; a blank input fails with -9 and takes the reset path.
	/// </summary>
	public void OnSubmit()
	{
		// Cleared first so Update does not submit again on a later frame.
		this.inputNameEnd_ = false;
		MyData myData = FriendManager.instance.myData;
		int result = this.CheckValidNickname(this.teamName.value.Trim());
		if (result == 0)
		{
			int teamDeckSelect = FriendManager.instance.teamDeckSelect;
			if (!string.IsNullOrEmpty(this.teamName.value))
			{
				// Old name kept so a server rejection can undo this local write.
				this.prevTeamName = myData.teamDeck_list[teamDeckSelect - 1].teamNameStr;
				myData.teamDeck_list[teamDeckSelect - 1].teamNameStr = this.teamName.value.Trim();
			}
			this.teamName.label.text = myData.teamDeck_list[teamDeckSelect - 1].teamNameStr;
			string text = "updatechardeck?sid=";
			text += myData.sid;
			text = text + "&deck_no=" + FriendManager.instance.teamDeckSelect;
			// The name sent is the label text, which now holds the deck's stored name.
			text = text + "&deck_name=" + CommonUtil.EscapeUriString(this.teamName.label.text);
			text = text + "&csn_1=" + myData.csn;
			text = text + "&csn_2=" + myData.slot2csn;
			text = text + "&csn_3=" + myData.slot3csn;
			text = text + "&pet_no=" + myData.slotPetcsn;
			text = text + "&last_deck_no=" + FriendManager.instance.teamDeckSelect;
			WWWUtil.instance.Get(text, base.gameObject, "onSuccessChangeCharacter", "onFailChangeCharacter", true, false, true);
		}
		else
		{
			// CheckValidNickname returns negative codes, so the negation passes a positive one.
			this.ResultChangeNickname(-result, true);
		}
	}

	/// <summary>
	/// Copies cash, coin, deck_cnt and mileage from the JSON reply, firing UI_UPDATE for currency
	/// changes, then appends the new deck locally.
	/// </summary>
	private void onSuccessAddTeam(string param)
	{
		FriendManager instance = FriendManager.instance;
		JsonReader jsonReader = new JsonReader(param);
		while (jsonReader.Read())
		{
			if (JsonUtil.IsPropertyName(jsonReader, "cash"))
			{
				instance.myData.cash = JsonUtil.GetValueInt(jsonReader);
				GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
			}
			else if (JsonUtil.IsPropertyName(jsonReader, "coin"))
			{
				instance.myData.coin = JsonUtil.GetValueInt(jsonReader);
				GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
			}
			else if (JsonUtil.IsPropertyName(jsonReader, "deck_cnt"))
			{
				instance.teamDeck_max = JsonUtil.GetValueInt(jsonReader);
			}
			else if (JsonUtil.IsPropertyName(jsonReader, "mileage"))
			{
				instance.myData.mileage_pnt = JsonUtil.GetValueInt(jsonReader);
			}
		}
		jsonReader.Close();
		instance.AddMyTeam();
		// teamDeckSelect still points at the deck chosen before the add, so a typed name is
		// written to that deck here.
		if (!string.IsNullOrEmpty(this.teamName.value))
		{
			instance.myData.teamDeck_list[instance.teamDeckSelect - 1].teamNameStr = this.teamName.value.Trim();
			this.teamName.value = string.Empty;
		}
		// Selects the new last deck; teamDeck_max is then taken from the list count, replacing the
		// deck_cnt value read above.
		instance.teamDeckSelect = instance.myData.teamDeck_list.Count;
		instance.teamDeck_max = instance.myData.teamDeck_list.Count;
		if (!instance.IsTutorialPlaying(TUTORIAL_STEP.TEAMADD))
		{
			PopupUI.instance.ShowOk(Localization.Localize("MANAGE1"), null, string.Empty);
		}
		this.teamName.label.text = instance.myData.teamDeck_list[instance.teamDeckSelect - 1].teamNameStr;
		CyraVan.AddTeam(this.prevTeamGroupSlot, instance.teamDeck_max);
	}

	/// <summary>
	/// Resets the input to the default name, the MANAGE4 text plus the selected deck number. During
	/// the tutorial it resubmits that default at once; otherwise it shows the CHANGENICK2 popup.
	/// </summary>
	private void ResultChangeNickname(int nResult, bool bErrorCheck = false)
	{
		this.teamName.value = Localization.Localize("MANAGE4") + FriendManager.instance.teamDeckSelect;
		if (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.TEAMADD))
		{
			this.OnSubmit();
		}
		else
		{
			PopupUI.instance.ShowOk(Localization.Localize("CHANGENICK2"), null, string.Empty);
		}
	}

	/// <summary>
	/// Returns 0 when valid, -7 for slang, -11 for an OtherLetter found in the TITLE12 text, -8 for
	/// any character that is not a letter, digit or space, and -9 when empty or wider than 14.
	/// </summary>
	private int CheckValidNickname(string nickname)
	{
		if (CommonUtil.CheckSlang(nickname))
		{
			return -7;
		}
		int charCount = 0;
		int width = 0;
		char[] chars = nickname.ToCharArray();
		for (int i = 0; i < chars.Length; i++)
		{
			char c = chars[i];
			switch (char.GetUnicodeCategory(c))
			{
			case global::System.Globalization.UnicodeCategory.UppercaseLetter:
			case global::System.Globalization.UnicodeCategory.LowercaseLetter:
			case global::System.Globalization.UnicodeCategory.DecimalDigitNumber:
			case global::System.Globalization.UnicodeCategory.SpaceSeparator:
				charCount++;
				// Letters, digits and spaces count width 1.
				width++;
				break;
			case global::System.Globalization.UnicodeCategory.OtherLetter:
				if (!this.CheckKoreanCharacter(c))
				{
					return -11;
				}
				charCount++;
				// Other letters count width 2, so 7 of them reach the limit of 14 and 8 (width 16)
				// fail.
				width += 2;
				break;
			default:
				return -8;
			}
		}
		// An input that was empty after Trim ends here.
		if (charCount < 1)
		{
			return -9;
		}
		if (width > 14)
		{
			return -9;
		}
		return 0;
	}

	/// <summary>
	/// Returns false when c occurs anywhere in the localized TITLE12 text, true otherwise; the text
	/// is looked up again on each call.
	/// </summary>
	private bool CheckKoreanCharacter(char c)
	{
		string text = Localization.Localize("TITLE12");
		char[] chars = text.ToCharArray();
		for (int i = 0; i < chars.Length; i++)
		{
			if (c == chars[i])
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// OK handler of the confirmation popup from ClickAddTeam; sends the same request as the
	/// one-deck branch there, using the prevTeamGroupSlot that ClickAddTeam already set.
	/// </summary>
	private void OnCreateDeck()
	{
		FriendManager instance = FriendManager.instance;
		string text = "createchardeck2?sid=";
		text += FriendManager.instance.myData.sid;
		text = text + "&deck_name=" + CommonUtil.EscapeUriString(Localization.Localize("MANAGE4") + (FriendManager.instance.teamDeck_max + 1));
		text = text + "&csn_1=" + instance.myData.csn;
		text = text + "&csn_2=" + instance.myData.slot2csn;
		text = text + "&csn_3=" + instance.myData.slot3csn;
		WWWUtil.instance.Get(text, base.gameObject, "onSuccessAddTeam", "onFailCreateDeck", true, false, true);
	}

	/// <summary>
	/// Starts the TEAMADD tutorial only when it is neither cleared nor playing and the player has
	/// exactly one deck; true tells callers to skip their own action.
	/// </summary>
	private bool CheckStartTeamGroupTutorial()
	{
		FriendManager instance = FriendManager.instance;
		if (!instance.CheckTutorialCleared(TUTORIAL_STEP.TEAMADD) && !instance.IsTutorialPlaying(TUTORIAL_STEP.TEAMADD) && instance.teamDeck_max == 1)
		{
			instance.SetTutorialPlay(TUTORIAL_STEP.TEAMADD);
			TutorialUI.Show(ConstTutorialStep.TEAMADD_OPEN, base.gameObject, null);
			return true;
		}
		return false;
	}

	private void onSuccessTeamGroupTutorial(string text)
	{
		TutorialUI.SetTutorialEnd(TUTORIAL_STEP.TEAMADD, text);
		CyraVan.TutorialReward(TUTORIAL_STEP.TEAMADD, null, null, null);
	}

	/// <summary>
	/// Only in the Ready scene, moves the tutorial arrow to fixed local positions for the add,
	/// create and write-name steps.
	/// </summary>
	private void OnStepStart(TutorialData data)
	{
		if (LobbySceneBase.IsCurrentScene(LobbyScene.Ready))
		{
			if (data.step == ConstTutorialStep.TEAMADD_TAB_ADD_BUTTON || data.step == ConstTutorialStep.TEAMADD_TAB_CREATE_TEAM)
			{
				Vector3 localPosition = new Vector3(0f, 159f, 0f);
				TutorialUI.instance.arrow.transform.localPosition = localPosition;
				return;
			}
			if (data.step == ConstTutorialStep.TEAMADD_TAB_WRITE_NAME)
			{
				Vector3 arrowPosition = new Vector3(-40f, 159f, 0f);
				TutorialUI.instance.arrow.transform.localPosition = arrowPosition;
			}
		}
	}

	/// <summary>
	/// Ending the create step calls ClickAddTeam; the tutorial is now playing, so its check returns
	/// false and with one deck the request goes straight out. The success step sends the tutorial
	/// end, answered by onSuccessTeamGroupTutorial.
	/// </summary>
	private void OnStepEnd(TutorialData data)
	{
		if (data.step == ConstTutorialStep.TEAMADD_TAB_CREATE_TEAM)
		{
			this.ClickAddTeam();
			return;
		}
		if (data.step != ConstTutorialStep.TEAMADD_SUCCESS)
		{
			return;
		}
		FriendManager.instance.SendTutorialEnd(TUTORIAL_STEP.TEAMADD, base.gameObject, "onSuccessTeamGroupTutorial", null, null);
	}

	/// <summary>
	/// Maps server error strings to popups: missing coin or cash offers the matching shop handler,
	/// duplicate-character and max-deck errors show fixed messages, and any other error shows
	/// ERROR4 with the error text and LoadTitle as the handler.
	/// </summary>
	private void onFailCreateDeck(string error)
	{
		if ("not-enough-coin" == error)
		{
			PopupUI.instance.ShowOkCancel(Localization.Localize("SHOP1"), base.gameObject, "MoveToCoinShop", string.Empty);
			return;
		}
		if ("not-enough-cash" == error)
		{
			PopupUI.instance.ShowOkCancel(Localization.Localize("SHOP3"), base.gameObject, "MoveToCashShop", string.Empty);
			return;
		}
		if ("duplication-csn" == error)
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR27"), null, string.Empty);
			return;
		}
		if ("duplication-ctype" == error)
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR27"), null, string.Empty);
			return;
		}
		if ("max-deck" == error)
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR44"), null, string.Empty);
			return;
		}
		PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), base.gameObject, "LoadTitle");
	}

	/// <summary>
	/// Waits 0.1 seconds, then fills the tutorial label format with the current team name.
	/// </summary>
	private global::System.Collections.IEnumerator SetTutoUIText()
	{
		yield return new WaitForSeconds(0.1f);
		TutorialUI.SetTextLabelFormat(new object[]
		{
			this.teamName.label.text
		});
		base.StopCoroutine("SetTutoUIText");
		yield break;
	}

	/// <summary>
	/// Copies the three slot csn values and the mission list from the reply, refreshes ManageMain
	/// when in the Manage scene, then rewrites and reapplies the selected deck.
	/// </summary>
	private void onSuccessChangeCharacter(string param)
	{
		JsonReader jsonReader = new JsonReader(param);
		while (jsonReader.Read())
		{
			if (JsonUtil.IsPropertyToken(jsonReader))
			{
				if (JsonUtil.IsPropertyName(jsonReader, "csn"))
				{
					FriendManager.instance.myData.csn = JsonUtil.GetValueLong(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "slot2csn"))
				{
					FriendManager.instance.myData.slot2csn = JsonUtil.GetValueLong(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "slot3csn"))
				{
					FriendManager.instance.myData.slot3csn = JsonUtil.GetValueLong(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "mission_list"))
				{
					MissionManager.UpdateStageMissionList(jsonReader, true, true);
				}
			}
		}
		jsonReader.Close();
		if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage) && null != ManageMain.instance)
		{
			ManageMain.instance.ResetInfoCharacterCSN();
		}
		int teamDeckSelect = FriendManager.instance.teamDeckSelect;
		FriendManager.instance.RewriteMyTeam(teamDeckSelect);
		FriendManager.instance.SetMyTeam(teamDeckSelect, true);
		if (this._showEvolveWarningPopup)
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR175"), null, string.Empty);
			this._showEvolveWarningPopup = false;
		}
	}

	/// <summary>
	/// Duplicate-character errors show ERROR27; bad deck_name undoes OnSubmit's local rename from
	/// prevTeamName in both the input and the deck list; anything else shows ERROR4 with LoadTitle.
	/// </summary>
	private void onFailChangeCharacter(string error)
	{
		if ("duplication-csn" == error)
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR27"), null, string.Empty);
			return;
		}
		if ("duplication-ctype" == error)
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR27"), null, string.Empty);
			return;
		}
		if ("duplicate_character" == error)
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR27"), null, string.Empty);
			return;
		}
		if ("bad deck_name" == error)
		{
			this.teamName.value = this.prevTeamName;
			this.teamName.isSelected = false;
			FriendManager.instance.myData.teamDeck_list[FriendManager.instance.teamDeckSelect - 1].teamNameStr = this.prevTeamName;
			PopupUI.instance.ShowOk(Localization.Localize("CHANGENICK2"), null, string.Empty);
			return;
		}
		PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), base.gameObject, "LoadTitle");
	}
}
