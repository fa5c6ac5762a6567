using UnityEngine;

/// <summary>
/// One character on the fusion wish list: its icon and name. In the pick panel a tap tells the
/// panel (FusionPickupPanel.OnClickSlot) to add or drop it.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/enchant/FusionWishSlot")]
public class FusionWishSlot : MonoBehaviour
{
	public UITexture iconTexture_;
	public UILabel nameLabel_;
	public GameObject checkObj_;

	private int character_;

	public int character
	{
		get { return character_; }
	}

	public void SetData(int character)
	{
		character_ = character;
		gameObject.SetActive(true);
		CommonUtil.SetCharacterTexture(iconTexture_, character);
		nameLabel_.text = CharacterDataManager.GetCharacterName(character);
		SetCheck(false);
	}

	public void SetCheck(bool check)
	{
		checkObj_.SetActive(check);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	[NGUIEventHandler]
	private void OnClick()
	{
		FusionPickupPanel panel = NGUITools.FindInParents<FusionPickupPanel>(gameObject);
		if (panel != null)
		{
			panel.OnClickSlot(this);
		}
	}
}
