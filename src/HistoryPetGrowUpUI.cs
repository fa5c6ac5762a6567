/*
 * Shows one pet's evolution chain in a row of slots, plus a separate slot for a chain entry whose
 * rare_grade is 4, with a cursor on the current pet. Show stores the pet ID and a selection
 * callback, fills the slots and turns on the camera object. OnClickClose drops the callback and
 * turns the camera off. Clicking a filled slot passes its ID to the callback and closes the view.
 * Escape handling is registered only while the component is enabled.
 */
using UnityEngine;
using System.Collections.Generic;


[AddComponentMenu("Script/UI/newLobby/history/HistoryPetGrowUpUI")]

//---------------------------------------------------------------------
public class HistoryPetGrowUpUI : UnityEngine.MonoBehaviour, IEscapeListener
{
	public delegate void EventVoidDelegateInt(int arg1);

	public GameObject			_cameraObj;
	public HistoryMonsterSlot[]	_arrPetSlots;
	public Transform			_transCursorSprite;
 
	public HistoryMonsterSlot   awakePetSlot;


	/// <summary>
	/// Null after closing, so OnClickCharacterSlot ignores further clicks until Show is called
	/// again.
	/// </summary>
	private EventVoidDelegateInt _onSelectCharacter;
	private int _characterID;

	//---------------------------------------------------------------------
	public void Show(int characterID, EventVoidDelegateInt onSelectCharacter)
	{
		_characterID = characterID;
		_onSelectCharacter = onSelectCharacter;

		UpdateUI();

		_cameraObj.SetActive(true);
	}


	public bool OnEscapeMessage()
	{
		OnClickClose();
		return true;
	}


	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
	}


	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}

	//---------------------------------------------------------------------
	private void UpdateUI()
	{
		// The cursor stays at the origin when the current pet is in neither the chain slots nor
		// the awake slot.
		var transCursorPos = Vector3.zero;


		// Built as a new list because entries are removed from it and sorted below.
		List<int> lisPets = new List<int>(CharacterDataManager.GetEvolveData(_characterID));
		sPetData hypo_pet_data = null;

		// 돌연변이 데이터가 있다면 따로 뺀다.
		for (int j = 0; j < lisPets.Count; ++j)
		{
			sPetData chk_data = CharacterDataManager.GetPetData(lisPets[j]);
		
			if (chk_data != null && chk_data.rare_grade == 4)
			{
				hypo_pet_data = chk_data;
				lisPets.RemoveAt(j);
			}
		}
		
		// Ascending ID order decides which slot each remaining pet takes.
		lisPets.Sort();
		
		
		for (int i = 0; i < _arrPetSlots.Length; ++i)
		{
			// Slots beyond the chain length are emptied.
			if (i >= lisPets.Count)
			{
				_arrPetSlots[i].SetEmpty();
				continue;
			}

			var petID = lisPets[i];
			var petData = CharacterDataManager.GetPetData(petID);
			// A missing pet record leaves that slot as it was, neither set nor emptied.
			if (petData == null)
				continue;

			_arrPetSlots[i].Set(petData.id, petData.characterClass, petData.characterGroup, petData.characterCategory, 0);

			if (petID == _characterID)
				transCursorPos = _arrPetSlots[i].slotPosition;
		}

		// 변이
		if (hypo_pet_data != null && awakePetSlot != null)
		{
			awakePetSlot.Set(hypo_pet_data.id, hypo_pet_data.characterClass, hypo_pet_data.characterGroup, hypo_pet_data.characterCategory, 0);
			if (hypo_pet_data.id == _characterID)
				transCursorPos = awakePetSlot.slotPosition;

		}else if (awakePetSlot != null)
			awakePetSlot.SetEmpty();


		_transCursorSprite.position = transCursorPos;
	}

	//---------------------------------------------------------------------
	[NGUIEventHandler]
	private void OnClickClose()
	{
		_onSelectCharacter = null;

		_cameraObj.SetActive(false);
	}

	//---------------------------------------------------------------------
	[NGUIEventHandler]
	private void OnClickCharacterSlot(int characterID, UnityEngine.Transform transfromValue = null)
	{
		if (_onSelectCharacter != null)
		{
			if (characterID != 0)
			{
				_onSelectCharacter(characterID);
				OnClickClose();
			}
			else if (transfromValue != null)
			{
				var pos = transfromValue.position;
				// A zero ID with a transform shows an info tooltip 0.3 units below the clicked
				// position and keeps the panel open.
				TooltipUI.Show(Localization.Localize("PET_HISTORY_INFO_TOOLTIP1"),
					string.Empty, pos.x, (pos.y - 0.3f), 0.0f, TextAnchor.LowerRight, 0.0f, true, true);
			}
			else
			{
				OnClickClose();
			}
		}
	}
}
