/*
 * Confirmation panel for GachaSelect: Show stores a character ID and callback, opens the panel and
 * shows that character in a slot with a GACHASELECT01 message naming it.
 */
using UnityEngine;
using gu3.Localization;

[AddComponentMenu("Script/UI/newLobby/GachaSelect/GachaSelectPopup")]
public class GachaSelectPopup : MonoBehaviour
{
	public GameObject _objPopupPanel;
	public UILabel _labelMessage;
	public SelectCharacterSlot _slotCharacter;

	private int _characterID;

	private GachaSelect.OnEventSubmitCharacter _eventReceiver;

	void Awake()
	{
		_objPopupPanel.SetActive(false);
	}

	public void Show(int characterID, GachaSelect.OnEventSubmitCharacter eventReceiver)
	{
		_characterID = characterID;
		_eventReceiver = eventReceiver;

		_objPopupPanel.SetActive(true);
		
		UpdateUI();
	}

	[NGUIEventHandler]
	void OnClickSubmit()
	{
		// The panel hides first, then the receiver runs; Show must have been called so the
		// receiver is set.
		_objPopupPanel.SetActive(false);
		_eventReceiver();
	}

	public void OnClickCancel()
	{
		_objPopupPanel.SetActive(false);
	}

	void UpdateUI()
	{
		_slotCharacter.SetData(_characterID, null);
		string name = CharacterDataManager.GetCharacterName(_characterID);
		_labelMessage.text = string.Format(Localization.instance.Get("GACHASELECT01"), name);
	}
}
