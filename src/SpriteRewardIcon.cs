/*
 * Draws a reward either as the texture m_IconTexture or as one of two SpriteIconObject layouts,
 * front or main. ShowIcon picks the path from the reward type and id and activates only the parts
 * that path uses. Overlays get depth + 1 so they draw above the icon, and by default the
 * unselected sprite layout is destroyed afterwards. ShowIconWithImgName instead sets a named
 * sprite on the chosen layout and hides the texture.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/common/SpriteRewardIcon")]
public class SpriteRewardIcon : MonoBehaviour
{
	public SpriteIconObject m_frontSprite;
	public SpriteIconObject m_mainSprite;

	public UITexture m_IconTexture;

	/// <summary>
	/// Records which layout the last call chose, so callers such as RewardObject can find the
	/// visible sprite.
	/// </summary>
	[HideInInspector]public bool m_isFront;

    public void ShowIconWithImgName(string imgName, int depth, bool isFront)
	{
		m_isFront = isFront;

		// Both layouts are reset first so no line or summons overlay from an earlier call stays
		// visible.
		if (null != m_frontSprite)
		{
			m_frontSprite.Reset();
		}

		if (null != m_mainSprite)
		{
			m_mainSprite.Reset();
		}

		SpriteIconObject iconObj = (isFront == true) ? m_frontSprite : m_mainSprite;
		if (null != iconObj)
		{
			iconObj.lineSprite.gameObject.SetActive(false);
			iconObj.iconSprite.spriteName = imgName;
			iconObj.iconSprite.MakePixelPerfect();

			iconObj.iconSprite.depth = depth;
			m_IconTexture.gameObject.SetActive(false);

			m_frontSprite.gameObject.SetActive(isFront);
			m_mainSprite.gameObject.SetActive(!isFront);
		}
		else
		{
			Debug.LogWarning("icon has null.");
		}
	}

	public void ShowIcon(REWARD_TYPE type, int id, int depth, bool isFront, bool isDestroy = true)
	{
		m_isFront = isFront;

		if (null != m_frontSprite)
		{
			m_frontSprite.Reset();
		}

		if (null != m_mainSprite)
		{
			m_mainSprite.Reset();
		}

		// Equipment, enchant material and costume types with id 0 or less miss their branches and
		// reach the generic sprite branch at the end.
		if (type == REWARD_TYPE.EQUIPMENT && id > 0)
		{
			EquipData equipData = EquipDataManager.GetEquipData(id);
			 
			if(equipData != null) 
			{
				CommonUtil.SetExtendEquipTexture(m_IconTexture, equipData.iconpath);
				m_IconTexture.depth = depth;
				m_IconTexture.gameObject.SetActive(true);
			}
			else
			{
				m_IconTexture.gameObject.SetActive(false);
				Debug.Log("not found equip data " + id);
			}

			m_frontSprite.gameObject.SetActive(false);
			m_mainSprite.gameObject.SetActive(false);
		}
		else if ( type == REWARD_TYPE.SOUL_STONE )
		{
			CommonUtil.SetExtendEquipTexture(m_IconTexture, SoulStoneDataManager.GetData(id).iconpath);
			m_IconTexture.depth = depth;
			m_IconTexture.gameObject.SetActive(true);
			
			m_frontSprite.gameObject.SetActive(false);
			m_mainSprite.gameObject.SetActive(false);
		}
		else if (type == REWARD_TYPE.SUMMON_EQUIPMENT)
		{
			EquipData equipData = EquipDataManager.GetEquipData(id);
			if(equipData != null) 
			{
				CommonUtil.SetExtendEquipTexture(m_IconTexture, EquipDataManager.GetEquipData(id).iconpath);
				m_IconTexture.depth = depth;
				m_IconTexture.gameObject.SetActive(true);
			}
			else
			{
				m_IconTexture.gameObject.SetActive(false);
				Debug.Log("not found equip data " + id);
			}

			m_frontSprite.gameObject.SetActive(false);
			m_mainSprite.gameObject.SetActive(false);
	
			// The texture carries the item. The chosen layout is re-shown only for its summons
			// overlay, with its own icon sprite hidden.
			SpriteIconObject icon = (isFront == true) ? m_frontSprite : m_mainSprite;
			icon.gameObject.SetActive(true);
			icon.iconSprite.gameObject.SetActive(false);
	
			icon.summonsSprite.gameObject.SetActive(true);
			icon.summonsSprite.depth = depth + 1;
		}		
		else if (type == REWARD_TYPE.SUMMON_EXCLUSIVE_ITEM || type == REWARD_TYPE.SUMMON_EXCLUSIVE_ITEM_GACHA_DUMMY)
		{
			string imgPath = "ui/equipIcons/" + CommonUtil.GetExclusiveItemSpriteName(id) + ".png";
			CommonUtil.SetExtendEquipTexture(m_IconTexture, imgPath);
			
			m_IconTexture.gameObject.SetActive(true);

			m_frontSprite.gameObject.SetActive(false);
			m_mainSprite.gameObject.SetActive(false);

			m_IconTexture.depth = depth;
			
			SpriteIconObject icon = (isFront == true) ? m_frontSprite : m_mainSprite;
			icon.gameObject.SetActive(true);
			icon.iconSprite.gameObject.SetActive(false);

            // The gacha dummy type shows the same texture but without the summons overlay.
            if (type == REWARD_TYPE.SUMMON_EXCLUSIVE_ITEM)
            {
			    icon.summonsSprite.gameObject.SetActive(true);
			    icon.summonsSprite.depth = depth + 1;
            }
		}
		else if (type == REWARD_TYPE.ENCHANT_MATERIAL && id > 0)
		{
			CommonUtil.SetExtendEquipTexture(m_IconTexture, EnchantMaterialDataManager.instance.GetEnchantMaterialData(id).ItemIconPath);
			m_IconTexture.depth = depth;
			m_IconTexture.gameObject.SetActive(true);

			m_frontSprite.gameObject.SetActive(false);
			m_mainSprite.gameObject.SetActive(false);
		}
		else if ((type == REWARD_TYPE.CHARACTER_COSTUME || type == REWARD_TYPE.TIME_LIMIT_COSTUME) && id > 0)
		{            
			CommonUtil.SetCharacterTexture(m_IconTexture, id);
			m_IconTexture.depth = depth;

			m_IconTexture.gameObject.SetActive(true);

			m_frontSprite.gameObject.SetActive(false);
			m_mainSprite.gameObject.SetActive(false);
		}
        else
        {
			SpriteIconObject sprite = (isFront == true) ? m_frontSprite : m_mainSprite;
			if (null == sprite)
			{
				Debug.LogWarning("icon has null.");
				return;
			}

			// These character types need an id above 0. With id 0 or less they drop to the last
			// branch and get a reward sprite chosen by type.
			if ((type == REWARD_TYPE.CHARACTER || type == REWARD_TYPE.PET || type == REWARD_TYPE.CHARACTER_BEYOND_MAX
			     || type == REWARD_TYPE.CHARACTER_BEYOND_MAX_48 || type == REWARD_TYPE.ORIENT_CHARACTER_ENCHANT_1 || type == REWARD_TYPE.ORIENT_CHARACTER_ENCHANT_5
			     || type == REWARD_TYPE.CHARACTER_BEYOND_MAX_55_15 || type == REWARD_TYPE.GOD_CHARACTER_ENCHANT_15) && id > 0
			)
			{
				CommonUtil.SetCharacterIcon(sprite.iconSprite, id, 0);
			}
			else if (type == REWARD_TYPE.SUMMON_CHARACTER)
			{
				CommonUtil.SetCharacterIcon(sprite.iconSprite, id, 0);
				
				sprite.summonsSprite.gameObject.SetActive(true);
				sprite.summonsSprite.depth = depth + 1;
			}
			else if (type == REWARD_TYPE.FRIENDPOINT)
			{
				// The friend point sprite is scaled 0.6 when this sprite uses the
				// gameUI_lobby_main atlas and 1.0 otherwise.
				if (sprite.iconSprite.atlas.name.Equals("gameUI_lobby_main"))
				{
					CommonUtil.SetSprite(sprite.iconSprite, CommonUtil.GetRewardSpriteName(REWARD_TYPE.FRIENDPOINT, 0), 0.6f);
				}else 
				{ 
					CommonUtil.SetSprite(sprite.iconSprite, CommonUtil.GetRewardSpriteName(REWARD_TYPE.FRIENDPOINT, 0), 1.0f);
				}
			}
			else
			{
				// The line overlay is shown only for rewards that CommonUtil.IsSetReward accepts.
				// MakePixelPerfect is skipped when no sprite name came back.
				sprite.lineSprite.gameObject.SetActive( CommonUtil.IsSetReward(type) );

				sprite.iconSprite.spriteName = CommonUtil.GetRewardSpriteName(type, 0);

				if(!string.IsNullOrEmpty(sprite.iconSprite.spriteName))
				{
					sprite.iconSprite.MakePixelPerfect();
				}
			}

			sprite.iconSprite.depth = depth;

			m_IconTexture.gameObject.SetActive(false);

			m_frontSprite.gameObject.SetActive(isFront);
			m_mainSprite.gameObject.SetActive(!isFront);
        }

		// With the default isDestroy, the unselected layout's GameObject is destroyed at the end
		// of the frame, on the texture paths too. Pass false to keep both layouts.
		if (isDestroy == true)
		{
			if (isFront == true)
			{
				Destroy(m_mainSprite.gameObject);
			}
			else
			{
				Destroy(m_frontSprite.gameObject);
			}
		}
    }

	void OnDestroy()
	{
		m_IconTexture = null;
	}
}
