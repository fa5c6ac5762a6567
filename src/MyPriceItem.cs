/*
 * Shows one currency row: an icon sized to 32 and the player's current amount for a reward type
 * and id.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/common/MyPriceItem")]
public class MyPriceItem : MonoBehaviour
{
	public UISprite _icon;

	public UILabel _count;

	public void SetType(MyPriceListData data)
	{
		float scale = 0.8f;
		int moneys = CommonUtil.GetMoneys(data.type, data.id);
		if (data.type == REWARD_TYPE.RUBY || data.type == REWARD_TYPE.ENCHANT_MATERIAL)
		{
			// Ruby and enchant material icons keep full scale; every other type is drawn at 0.8.
			scale = 1f;
		}
		CommonUtil.SetSprite(_icon, CommonUtil.GetMoneysSpriteName(data.type, data.id));
		CommonUtil.SetRewardSpriteSize(ref _icon, 32);
		CommonUtil.SetLocalScale(_icon.cachedGameObject, scale, scale);
		if (moneys >= 0)
		{
			// The format adds group separators and keeps a zero digit: 12345 becomes "12,345" and
			// 0 becomes "0". A negative amount leaves the label blank.
			_count.text = $"{moneys:#,###0}";
		}
		else
		{
			_count.text = string.Empty;
		}
	}
}
