/*
 * Renders one reward in a slot and returns its description text for the caller to compose into a
 * sentence. It picks a texture or sprite icon by reward type and optionally shows an X-count
 * label. It shows a bid-winner count only in PvP tournament mode. SetData also caches the reward's
 * type, id, quantity and sub data so OnClickViewTooltip can show that reward's tooltip later.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/gamemode/SlotItem")]
public class SlotItem : MonoBehaviour
{
    public UISprite rewardItemSprite;
	public UISprite setRewardItemSprite;
    public UILabel rewardLabel;
	public UILabel _rewardQty; // 낙찰자수
	public UITexture m_IconTexture;

	/// <summary>
	/// Cached by SetData for the tooltip; these hold the values from the most recent call.
	/// </summary>
	private REWARD_TYPE reward_type;
	private int reward_value;
	private int reward_qty;
	private IRewardSubData reward_subData;

	public string SetData(REWARD_TYPE rewardType, int count, bool isNumVisible, int itemId = 0, IRewardSubData subData = null)
	{
		string spriteName = string.Empty;
		string rewardText = string.Empty;
		string data = string.Empty;
		// The set marker is hidden first and shown again only for ACCESSORY_SET5 to
		// ACCESSORY_SET7.
		setRewardItemSprite.gameObject.SetActive(false);

		reward_type = rewardType;
		reward_value = itemId;
		reward_qty = count;
		reward_subData = subData;

		// Condition strings passed to GetStringRewardText: costumes get the first two, every other
		// type gets five.
		string[] deletedCondition = new string[0];

		if(rewardType == REWARD_TYPE.CHARACTER_COSTUME)
		{
			deletedCondition = new string[]
			{
				Localization.Localize("DELETE_TEXT1"),
				Localization.Localize("DELETE_TEXT2")
			};
		}
		else
		{
			deletedCondition = new string[]
			{
				Localization.Localize("DELETE_TEXT1"),
				Localization.Localize("DELETE_TEXT2"),
				Localization.Localize("DELETE_TEXT3"),
				Localization.Localize("DELETE_TEXT4"),
				Localization.Localize("DELETE_TEXT6")
			};
		}

		data = CommonUtil.GetStringRewardText(rewardType, itemId, count, subData, deletedCondition);

		// The texture is reset to 50x50 on each call, before any branch uses it.
		if(m_IconTexture != null)
		{
			m_IconTexture.width = 50;
			m_IconTexture.height = 50;
		}

		// Equipment with a positive id, soul stones, summon equipment, summon exclusive items and
		// enchant materials with a positive id load a texture and hide the sprite. Costumes and
		// every other type use rewardItemSprite and hide the texture, so equipment with id 0 falls
		// through to the generic sprite.
		if( rewardType == REWARD_TYPE.EQUIPMENT && itemId > 0 ) // 장비아이콘
		{
			CommonUtil.SetExtendEquipTexture(m_IconTexture, EquipDataManager.GetEquipData(itemId).iconpath );
			m_IconTexture.gameObject.SetActive(true);
			rewardItemSprite.gameObject.SetActive(false);
		}
		else if( rewardType == REWARD_TYPE.SOUL_STONE) // 영혼석
		{
			CommonUtil.SetExtendEquipTexture(m_IconTexture, SoulStoneDataManager.GetData(itemId).iconpath );
			m_IconTexture.gameObject.SetActive(true);
			rewardItemSprite.gameObject.SetActive(false);
		}
		else if( rewardType == REWARD_TYPE.SUMMON_EQUIPMENT ) // 콜_장비소환
		{
			CommonUtil.SetExtendEquipTexture(m_IconTexture, EquipDataManager.GetEquipData(itemId).iconpath);
			m_IconTexture.gameObject.SetActive(true);
			rewardItemSprite.gameObject.SetActive(false);
		}
		else if( rewardType == REWARD_TYPE.SUMMON_EXCLUSIVE_ITEM ) // 콜_전용소환
		{
			// The texture path is the exclusive item's sprite name under ui/equipIcons with a .png
			// extension.
			string path = "ui/equipIcons/" + CommonUtil.GetExclusiveItemSpriteName(itemId) + ".png";
			CommonUtil.SetExtendEquipTexture(m_IconTexture, path);
			m_IconTexture.gameObject.SetActive(true);
			rewardItemSprite.gameObject.SetActive(false);
		}
		else if( rewardType == REWARD_TYPE.ENCHANT_MATERIAL && itemId > 0 ) // 인챈트 재료
		{
			CommonUtil.SetExtendEquipTexture(m_IconTexture, EnchantMaterialDataManager.instance.GetEnchantMaterialData(itemId).ItemIconPath );
			m_IconTexture.gameObject.SetActive(true);
			rewardItemSprite.gameObject.SetActive(false);
		}
		else if(rewardType == REWARD_TYPE.CHARACTER_COSTUME)
		{
			CommonUtil.SetCharacterIcon(rewardItemSprite, itemId);
			CommonUtil.SetWidgetSize(rewardItemSprite, 50, 50);
			if(m_IconTexture != null)
				m_IconTexture.gameObject.SetActive(false);
			rewardItemSprite.gameObject.SetActive(true);
		}
		else
		{
			spriteName = CommonUtil.GetRewardSpriteName(rewardType, 0, false);
			CommonUtil.SetSprite(rewardItemSprite, spriteName, 1f);
			if(m_IconTexture != null)
				m_IconTexture.gameObject.SetActive(false);
			rewardItemSprite.gameObject.SetActive(true);
		}

		// Count text is written only when count is above 1, as X plus the count, so 3 gives X3 and
		// 1 leaves it empty. The branches after RUBY also tint the label; CASH and RUBY leave its
		// color as it was.
		if(rewardType == REWARD_TYPE.CASH)
		{
			if(1 < count)
				rewardText = "X" + count;
		}
		// 루비
		else if(rewardType == REWARD_TYPE.RUBY)
		{
			if(1 < count)
				rewardText = "X" + count;
		}
		else if(rewardType == REWARD_TYPE.ACCESSORY_SET5
			|| rewardType == REWARD_TYPE.ACCESSORY_SET6
			|| rewardType == REWARD_TYPE.ACCESSORY_SET7)
		{
			if(1 < count)
			{
				rewardText = "X" + count;
				rewardLabel.color = new Color(254f/255f, 237f/255f, 208f/255f, 1);
			}

			setRewardItemSprite.gameObject.SetActive(true);
		}
		else if(rewardType >= REWARD_TYPE.ACCESSORY_SET1 && rewardType <= REWARD_TYPE.ACCESSORY_SET4)
		{
			if(1 < count)
			{
				rewardText = "X" + count;
				rewardLabel.color = new Color(254f/255f, 237f/255f, 208f/255f, 1);
			}
		}
		else if(rewardType == REWARD_TYPE.ACCESSORY_GACHA36)
		{
			if(1 < count)
			{
				rewardText = "X" + count;
				rewardLabel.color = new Color(254f/255f, 237f/255f, 208f/255f, 1);
			}
		}
		else if( rewardType == REWARD_TYPE.ENCHANT_MATERIAL )  // 인챈트 재료
		{
			if ( 1 < count )
			{
				rewardText = "X" + count;
				rewardLabel.color = new Color(254f/255f, 237f/255f, 208f/255f, 1);
			}
		}
		else if(rewardType >= REWARD_TYPE.ENCHANT_STONE && rewardType <= REWARD_TYPE.ENCHANT_GRIND_STONE)
		{
			if(1 < count)
			{
				rewardText = "X" + count;
				rewardLabel.color = new Color(254f/255f, 237f/255f, 208f/255f, 1);
			}
		}
		else if(rewardType >= REWARD_TYPE.TREASURE_GOLD)
		{	
			if(1 < count )
			{
				rewardText = "X" + count ;
				rewardLabel.color = new Color(254f/255f, 237f/255f, 208f/255f, 1);
			}
		}

		// When isNumVisible is false, the label keeps its old text but is hidden.
		if(isNumVisible)
			rewardLabel.text = rewardText;

		rewardLabel.gameObject.SetActive(isNumVisible);

		// The bid-winner label shows count through reward_qty, and only in PvP tournament mode; in
		// other modes it is hidden when it exists.
		if(SharedData.GetGameMode() == GameMode.PvP && SharedData.pvpMode == PvpMode.Tournament)
		{
			if(_rewardQty)
			{
				_rewardQty.gameObject.SetActive(true);
				_rewardQty.text = string.Format(Localization.Localize("LOBBY95"), reward_qty); // 낙찰자수
			}
		}
		else
		{
			if(_rewardQty)
				_rewardQty.gameObject.SetActive(false);
		}

		return data;
	}

	// rewardItemSprite 의 Local Position 0 0 으로 해줘야함
	void OnClickViewTooltip()
	{
		// Shows the tooltip for the reward cached by the last SetData, at the icon sprite's world
		// position and anchored upper right.
		Vector3 pos = rewardItemSprite.transform.position;
		TooltipUI.ShowRewardToolTip(reward_type, reward_value, reward_qty, pos.x, pos.y, TextAnchor.UpperRight, false, reward_subData);
	}
}
