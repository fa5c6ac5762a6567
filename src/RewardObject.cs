/*
 * Adds a quantity label to RewardIcon. Each show overload, including the overridden tooltip
 * variants, draws through the base method first and then writes the count into m_countLabel
 * through CommonUtil. SetSpriteIconColor tints whichever sprite the active sprite icon chose.
 */
using UnityEngine;

public class RewardObject : RewardIcon
{
	public UILabel m_countLabel;

	public void ShowTextureIcon(REWARD_TYPE type, int id, int qty)
	{
		base.ShowTextureIcon(type, id);

		SetCountLabel(type, qty);
	}

	public override void ShowTextureIconWithTooltipData(REWARD_TYPE type, int id, int qty, TextAnchor alignment, string path)
	{
		base.ShowTextureIconWithTooltipData(type, id, qty, alignment, path);

		SetCountLabel(type, qty);
	}

	public void ShowSpriteIcon(REWARD_TYPE type, int id, int qty, bool isFront = false)
	{
		base.ShowSpriteIcon(type, id, isFront);

		SetCountLabel(type, qty);
	}

    public override void ShowSpriteIconWithTooltipData(REWARD_TYPE type, int id, int qty, TextAnchor alignment, bool isFront = false, IRewardSubData subData = null)
	{
        base.ShowSpriteIconWithTooltipData(type, id, qty, alignment, isFront, subData);

		SetCountLabel(type, qty);
	}

	public void SetSpriteIconColor(Color color)
	{
		if (null != m_ActiveIcon)
		{
            SpriteRewardIcon icon = m_ActiveIcon.GetComponent<SpriteRewardIcon>();
			if (null != icon)
			{
				// m_isFront was recorded by SpriteRewardIcon when it drew the icon, so the tint
				// reaches the visible sprite. An active icon without a SpriteRewardIcon is left
				// unchanged.
				if (icon.m_isFront)
				{
					icon.m_frontSprite.iconSprite.color = color;
				}
				else
				{
					icon.m_mainSprite.iconSprite.color = color;
				}
			}
		}
	}

	private void SetCountLabel(REWARD_TYPE type, int qty)
	{
		if (null != m_countLabel)
		{
			CommonUtil.SetRewardCntText(type, qty, ref m_countLabel, true);
		}
	}
}
