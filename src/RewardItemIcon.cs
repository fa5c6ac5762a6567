/*
 * Shows a reward as an icon and a name. On start, SetRouletteItem labels the rewardType set in the
 * Inspector and picks its sprite. SetRewardItemIcon instead shows exactly one of three visuals, a
 * character sprite, an equipment texture or a generic item sprite, according to the type.
 * SetComplete toggles a completion marker.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/friend/RewardItemIcon")]
public class RewardItemIcon : MonoBehaviour
{
	public UISprite itemIcon;
	public UISprite characterIcon;
	public UITexture equipTexture;
	public UILabel nameLabel;

	public GameObject complete;
	
	/// <summary>
	/// Cast to REWARD_TYPE. The number is also appended to localization keys.
	/// </summary>
	public int rewardType;
	public int index;
	


	// Methods
	void Start()
	{
		SetRouletteItem(rewardType);
	}

	void SetRewardItemIcon(int rewardtype, int index)
	{
		switch ((REWARD_TYPE)rewardtype)
		{
			case REWARD_TYPE.CHARACTER:
				itemIcon.gameObject.SetActive(false);
				equipTexture.gameObject.SetActive(false);
				characterIcon.gameObject.SetActive(true);

				// For characters the index doubles as the sprite name and the character id.
				characterIcon.spriteName = index.ToString();
				nameLabel.text = CharacterDataManager.GetCharacterName(index, 0);

				break;
			case REWARD_TYPE.EQUIPMENT:
				EquipData tempData = EquipDataManager.GetEquipData(index);

				itemIcon.gameObject.SetActive(false);
				equipTexture.gameObject.SetActive(true);
				characterIcon.gameObject.SetActive(false);

				CommonUtil.SetExtendEquipTexture(equipTexture, tempData.iconpath);
				// FRIEND45 is formatted with the equipment grade and name.
				nameLabel.text = string.Format (Localization.Localize ("FRIEND45"), tempData.grade, tempData.name);
				break;
			default:
				itemIcon.gameObject.SetActive(true);
				equipTexture.gameObject.SetActive(false);
				characterIcon.gameObject.SetActive(false);

				itemIcon.spriteName = CommonUtil.GetRewardSpriteName((REWARD_TYPE)rewardtype);
				nameLabel.text = Localization.Localize("REWARDNAME" + rewardtype);
				break;
		}
	}

	void SetRouletteItem(int rewardtype)
	{
		REWARD_TYPE rewardKind = (REWARD_TYPE)rewardtype;
		// Types from CHARACTER through CHARACTER_GRADE2_SUM use the short-name key. Others use
		// REWARDNAME. For example, type 5 outside that range reads "REWARDNAME5".
		if(REWARD_TYPE.CHARACTER <= rewardKind && rewardKind <= REWARD_TYPE.CHARACTER_GRADE2_SUM)
			nameLabel.text = Localization.Localize("SHORT_NAME" + rewardtype);
		else
			nameLabel.text = Localization.Localize("REWARDNAME" + rewardtype);
		itemIcon.spriteName = CommonUtil.GetRewardSpriteName(rewardKind);
	}

	public void SetComplete (bool val)
	{
		complete.SetActive (val);
	}
}
