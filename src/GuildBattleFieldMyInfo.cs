using UnityEngine;

/// <summary>
/// The player's own state on the guild war field (field screen and tile popup): action points,
/// hp, and the tile its team defends (placementId, CommonConst.InvalidTileIndex for none).
/// </summary>
[AddComponentMenu("Script/UI/newLobby/GuildBattleField/GuildBattleFieldMyInfo")]
public class GuildBattleFieldMyInfo : MonoBehaviour
{
	public UILabel labelBehavior_;
	public UISlider sliderHp_;
	public UILabel labelPlacement_;

	public byte placementId = CommonConst.InvalidTileIndex;
	int tileIndex_;

	public void Init(GwMyInfo info, int tileIndex)
	{
		UpdateData(info, tileIndex);
	}

	public void UpdateData(GwMyInfo info, int tileIndex)
	{
		tileIndex_ = tileIndex;
		placementId = info.placement_id;
		UpdateBehavior(info);
		UpdateHP(info);
		if (labelPlacement_ != null)
		{
			labelPlacement_.text = placementId == CommonConst.InvalidTileIndex ? string.Empty : GuildBFLogTileName(placementId);
		}
	}

	public void UpdateBehavior(GwMyInfo info)
	{
		if (labelBehavior_ != null)
		{
			labelBehavior_.text = string.Format("{0}/{1}", info.behavior, CommonConst.GUILD_BATTLE_FIELD_MAX_BEHAVIOR);
		}
	}

	public void UpdateHP(GwMyInfo info)
	{
		if (sliderHp_ != null)
		{
			sliderHp_.value = info.max_hp == 0 ? 0f : (float)info.hp / info.max_hp;
		}
	}

	static string GuildBFLogTileName(byte tileIndex)
	{
		GuildBattleFieldTileData data = GuildBattleFieldTileDataMgr.Instance.GetDataByIndex(tileIndex);
		return data == null ? tileIndex.ToString() : data.name;
	}
}
