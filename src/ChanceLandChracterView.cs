using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The chance-land team as it stands (the registered characters and pets of ChanceLandDataManager),
/// shown in two grids. Registering or removing goes to the manager, then the view and the team
/// editor's lists are refreshed (UI_POPUP_CHANCELAND_TEAMEDITOR_LIST). Tapping a team member removes
/// it, or in info mode tells the owner to show it (OnClickCharacterSlot / OnClickPetSlot).
/// </summary>
public class ChanceLandChracterView : MonoBehaviour
{
	public enum USED_OBJECT
	{
		CAHNCELAND_TEAM_SETTING,
	}

	public UICustomGrid characterGrid;
	public UICustomGrid petGrid;
	public GameObject characterPrefab;
	public GameObject petPrefab;
	public UILabel characterCountLabel;
	public UILabel petCountLabel;

	private USED_OBJECT mUsedObject = USED_OBJECT.CAHNCELAND_TEAM_SETTING;
	private bool mInfoMode;
	private GameObject mOwner;

	public USED_OBJECT usedObject { get { return mUsedObject; } }

	public void Initialize(USED_OBJECT usedObject)
	{
		mUsedObject = usedObject;
		RefreshUI();
	}

	public void RefreshUI()
	{
		List<object> characters = new List<object>();
		foreach (WWWPacket.ChanceLandCharacterData member in ChanceLandDataManager.instance.GetCharacterList())
		{
			CharacterData data = FriendManager.instance.GetMyCharacterData(member.csn);
			if (data != null)
				characters.Add(new CharacterSlotData(data, true, false, OnClickCharacterSlot));
		}
		List<object> pets = new List<object>();
		foreach (WWWPacket.ChanceLandPetData member in ChanceLandDataManager.instance.GetPetList())
		{
			PetData data = FriendManager.instance.GetMyPetData(member.csn);
			if (data != null)
				pets.Add(new PetSlotData(data, true, OnClickPetSlot));
		}

		if (characterGrid != null)
			characterGrid.SetDataList(characterPrefab, characters);
		if (petGrid != null)
			petGrid.SetDataList(petPrefab, pets);
		if (characterCountLabel != null)
			characterCountLabel.text = string.Format("{0}/{1}", characters.Count, CommonConst.CHANCELAND_REGISTABLE_CHARACTER);
		if (petCountLabel != null)
			petCountLabel.text = string.Format("{0}/{1}", pets.Count, CommonConst.CHANCELAND_REGISTABLE_PET);
	}

	/// <summary>In info mode a tap on a team member is passed to owner instead of removing it.</summary>
	public void SetSelectInfoBtn(bool infoMode, GameObject owner)
	{
		mInfoMode = infoMode;
		mOwner = owner;
	}

	public void RegistCharacter(WWWPacket.ChanceLandCharacterData data)
	{
		ChanceLandDataManager.instance.RegistCharacter(data);
		Changed();
	}

	public void RemoveCharacter(long csn)
	{
		ChanceLandDataManager.instance.RemoveCharacter(csn);
		Changed();
	}

	public void RegistPet(WWWPacket.ChanceLandPetData data)
	{
		ChanceLandDataManager.instance.RegistPet(data);
		Changed();
	}

	public void RemovePet(long csn)
	{
		ChanceLandDataManager.instance.RemovePet(csn);
		Changed();
	}

	/// <summary>Shows the last team member (the one just added).</summary>
	public void SetCharacterLastItemPosition()
	{
		if (characterGrid != null && characterGrid.GetItemCount() > 0)
			characterGrid.ShowItem(characterGrid.GetItemCount() - 1);
	}

	private void Changed()
	{
		RefreshUI();
		Monster.EventManager.SendEvent(GlobalEvents.UI_POPUP_CHANCELAND_TEAMEDITOR_LIST);
	}

	private void OnClickCharacterSlot(CharacterData data)
	{
		if (mInfoMode && mOwner != null)
			mOwner.SendMessage("OnClickCharacterSlot", data, SendMessageOptions.DontRequireReceiver);
		else
			RemoveCharacter(data.csn);
	}

	private void OnClickPetSlot(PetData data)
	{
		if (mInfoMode && mOwner != null)
			mOwner.SendMessage("OnClickPetSlot", data, SendMessageOptions.DontRequireReceiver);
		else
			RemovePet(data.csn);
	}
}
