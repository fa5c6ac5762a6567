using UnityEngine;

/// <summary>
/// A reward shown by its picture (ui/TextureRewardIcon.prefab): an equipment's or soul stone's
/// icon, a character's portrait, or any picture by path.
/// </summary>
public class TextureRewardIcon : MonoBehaviour
{
	public UITexture rewardTexture;

	public void ShowIcon(REWARD_TYPE type, int id)
	{
		if (rewardTexture == null)
			return;
		if (type == REWARD_TYPE.CHARACTER)
		{
			CommonUtil.SetCharacterTexture(rewardTexture, id);
			return;
		}
		string path = null;
		if (type == REWARD_TYPE.EQUIPMENT)
		{
			EquipData equip = EquipDataManager.GetEquipData(id);
			path = equip != null ? equip.iconpath : null;
		}
		else if (type == REWARD_TYPE.SOULSTONE)
		{
			SoulStoneData stone = SoulStoneDataManager.GetData(id);
			path = stone != null ? stone.iconpath : null;
		}
		rewardTexture.mainTexture = string.IsNullOrEmpty(path) ? null : AssetBundleLoader.Load<Texture>(path);
	}

	public void ShowIcon(string path)
	{
		if (rewardTexture != null)
			rewardTexture.mainTexture = AssetBundleLoader.Load<Texture>(path);
	}
}
