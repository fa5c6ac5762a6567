using UnityEngine;

/// <summary>
/// The "taking part" mark on a character or pet info screen: shown while the character or pet
/// with the given csn stands in one of the user's decks or teams (CommonUtil.CheckUsingCharacter
/// / CheckUsingPet), hidden otherwise.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/manage/ParticipantInfo")]
public class ParticipantInfo : MonoBehaviour
{
	/// <summary>kind is a CHARACTER_INFO_KIND value.</summary>
	public void SetCharacter(long csn, int kind)
	{
		bool inUse;
		if (CHARACTER_INFO_KIND.PET == kind)
			inUse = CommonUtil.CheckUsingPet(FriendManager.instance.GetMyPetData(csn));
		else
			inUse = CommonUtil.CheckUsingCharacter(FriendManager.instance.GetMyCharacterData(csn));

		gameObject.SetActive(inUse);
	}
}
