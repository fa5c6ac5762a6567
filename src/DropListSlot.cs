/*
 * Shows one stage drop or reward icon in a slot and opens a tooltip about it when the slot is
 * clicked. The two adapter SetData overloads copy reward or raid-drop fields into a new
 * StageDropInfo and pass it to the main SetData. The main SetData stores that info for OnClick,
 * shows or hides the four icon widgets with the is*Icon predicates, then fills the right widget in
 * a switch on the reward type. Types that no case handles go to the default branch, which turns
 * the reward sprite on and picks its sprite by type.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/ready/DropListSlot")]
public class DropListSlot : MonoBehaviour
{
    public UITexture textureEquipment;
    public UISprite spriteCharacter;
    public UISprite spriteSummons;
    public UISprite spriteReward;

    /// <summary>
    /// Anchor passed to the tooltip on click, so each slot prefab can choose which side of the slot
    /// the tooltip opens on.
    /// </summary>
    public TextAnchor alignment = TextAnchor.UpperRight;

    /// <summary>
    /// Last info given to SetData; OnClick hands it to the tooltip, so a click before any SetData
    /// passes null.
    /// </summary>
    private StageDropInfo _data;

    /// <summary>
    /// Maps a reward item's value to count; sub_desc and text_key keep their defaults.
    /// </summary>
    public void SetData(ChanceLandRewardData.RewardItem data)
    {
        StageDropInfo dropInfo = new StageDropInfo();
        dropInfo.type = data.type;
        dropInfo.id = data.id;
        dropInfo.count = data.value;
        
        SetData(dropInfo);
    }

    /// <summary>
    /// Raid drops carry sub_desc and text_key, but count is left at its default.
    /// </summary>
    public void SetData(RaidStageDropData a_data)
    {
        StageDropInfo dropInfo = new StageDropInfo();
        dropInfo.type = a_data.type;
        dropInfo.id = a_data.id;
        dropInfo.sub_desc = a_data.sub_desc;
        dropInfo.text_key = a_data.text_key;

        SetData(dropInfo);
    }

    /// <summary>
    /// The visibility toggles run before the switch, so the switch only has to fill the widget that
    /// is left visible.
    /// </summary>
    public void SetData(StageDropInfo data)
    {
        Texture equip_off = null;
        
        _data = data;

        // For SUMMON_* types two widgets stay on: for example, SUMMON_EQUIPMENT turns on
        // textureEquipment and spriteSummons and turns off spriteCharacter and spriteReward.
        this.textureEquipment.gameObject.SetActive(this.isTextureIcon((REWARD_TYPE)data.type));
        this.spriteCharacter.gameObject.SetActive(this.isSpriteCharacterIcon((REWARD_TYPE)data.type));
        this.spriteSummons.gameObject.SetActive(this.isSummonsIcon((REWARD_TYPE)data.type));
        this.spriteReward.gameObject.SetActive(this.isSpriteRewardIcon((REWARD_TYPE)data.type));

        // 캐릭인지 장비인지 드랍타입에 따라서 텍스쳐를 셋팅해준다.
        switch ((REWARD_TYPE)data.type)
        {
            // Characters, summoned characters and pets share the character sprite; the 0 passed as
            // the third argument is kept as is.
            case REWARD_TYPE.SUMMON_CHARACTER:
            case REWARD_TYPE.CHARACTER:
            case REWARD_TYPE.PET:
                {
                    CommonUtil.SetCharacterIcon(this.spriteCharacter, data.id, 0);
                }
                break;

            case REWARD_TYPE.SUMMON_EQUIPMENT:
            case REWARD_TYPE.EQUIPMENT:
                {
                    // 여기서 이미지 부착
                    EquipData equip = EquipDataManager.GetEquipData(data.id);
                    // If no equip data is found, only a log line is written and the texture keeps
                    // whatever it showed before.
                    if (equip != null)
                        CommonUtil.SetExtendEquipTexture(this.textureEquipment, equip.iconpath);
                    else
                        Debug.Log("not found equip data " + data.id);
                }
                break;
            case REWARD_TYPE.SUMMON_EXCLUSIVE_ITEM:
                {
                    // The texture path is built from the item's sprite name inside the equipIcons
                    // folder.
                    string path = "ui/equipIcons/" + CommonUtil.GetExclusiveItemSpriteName(data.id) + ".png";
                    CommonUtil.SetExtendEquipTexture(this.textureEquipment, path);
                }
                break;

            case REWARD_TYPE.ENCHANT_MATERIAL:           
                CommonUtil.SetExtendEquipTexture(textureEquipment, EnchantMaterialDataManager.instance.GetEnchantMaterialData(data.id).ItemIconPath);
                break;

            case REWARD_TYPE.SOUL_STONE:
                CommonUtil.SetExtendEquipTexture(textureEquipment, SoulStoneDataManager.GetData(data.id).iconpath);
                // The size is set after the texture, so every soul stone icon is drawn at 53 by 53
                // whatever its source size.
                CommonUtil.SetWidgetSize(textureEquipment, 53, 53);
                break;

            case REWARD_TYPE.EQUIP_OFF:
                // This icon is loaded straight from the asset bundle and set as a Texture rather
                // than by path; if the load returns null, the widget is left unchanged.
                equip_off = AssetBundleLoader.Load<Texture>("ui/equipIcons/ico_equipOFF.png");
                if (equip_off != null)
                {
                    CommonUtil.SetTexture(this.textureEquipment, equip_off);
                    CommonUtil.SetWidgetSize(textureEquipment, 53, 53);
                }
                break;
			case REWARD_TYPE.EXPUP_HIGH:
				{
					CommonUtil.SetExtendEquipTexture(textureEquipment, "ui/equipIcons/growth03.png");
	                CommonUtil.SetWidgetSize(textureEquipment, 53, 53);
				}
				break;
            
            // Reached by every type without its own case, including all the types
            // isSpriteRewardIcon lists; the toggle above may have hidden spriteReward for other
            // types, so it is turned back on here before its sprite name is set.
            default:
                {
                    if (false == spriteReward.cachedGameObject.activeSelf)
                    {
                        spriteReward.cachedGameObject.SetActive(true);
                    }

                    spriteReward.spriteName = CommonUtil.GetRewardSpriteName((REWARD_TYPE)data.type, 0, false); 
                }
                break;
        }
    }

    /// <summary>
    /// Must list the same types as the switch cases that draw into textureEquipment, or an icon
    /// would be filled while hidden, or shown while empty.
    /// </summary>
    private bool isTextureIcon(REWARD_TYPE type)
    {
        return type == REWARD_TYPE.EQUIPMENT ||
            type == REWARD_TYPE.SOUL_STONE ||
            type == REWARD_TYPE.SUMMON_EQUIPMENT ||
            type == REWARD_TYPE.SUMMON_EXCLUSIVE_ITEM ||
            type == REWARD_TYPE.EQUIP_OFF ||
            type == REWARD_TYPE.ENCHANT_MATERIAL ||
            type == REWARD_TYPE.EXPUP_HIGH;
    }

    /// <summary>
    /// Matches the switch case that calls SetCharacterIcon.
    /// </summary>
    private bool isSpriteCharacterIcon(REWARD_TYPE type)
    {
        return type == REWARD_TYPE.CHARACTER ||
            type == REWARD_TYPE.SUMMON_CHARACTER ||
            type == REWARD_TYPE.PET;
    }

    private bool isSpriteRewardIcon(REWARD_TYPE type)
    {
        return type == REWARD_TYPE.ANCIENTEQUIP_FRONTIER_GACHA ||
            type == REWARD_TYPE.ANCIENTEQUIP_SWAMP_GACHA || 
            type == REWARD_TYPE.ANCIENTEQUIP_FORTRESS_GACHA ||
            type == REWARD_TYPE.ANCIENTEQUIP_LAVA_GACHA ||
            type == REWARD_TYPE.ANCIENTEQUIP_MINERAL_GACHA ||
            type == REWARD_TYPE.RAIDBOX_NORMAL ||
            type == REWARD_TYPE.RAIDBOX_SPECIAL ||
            type == REWARD_TYPE.CHRISMAS_EVENT_BOX_OLD || type == REWARD_TYPE.CHRISMAS_EVENT_BOX_NORMAL || type == REWARD_TYPE.CHRISMAS_EVENT_BOX_RARE ||
            type == REWARD_TYPE.EVENT_CHRISTMAS_BOX ||
            type == REWARD_TYPE.GROW_MATERIAL_BOX ||
            type == REWARD_TYPE.PREMIUM_MONTH_REWARD;
    }

    /// <summary>
    /// Summon types get this overlay in addition to their character or equipment icon.
    /// </summary>
    private bool isSummonsIcon(REWARD_TYPE type)
    {
        return type == REWARD_TYPE.SUMMON_CHARACTER ||
            type == REWARD_TYPE.SUMMON_EQUIPMENT ||
            type == REWARD_TYPE.SUMMON_EXCLUSIVE_ITEM;
    }

    private bool isViewToolTipReward(REWARD_TYPE type)
    {
        return type == REWARD_TYPE.EQUIP_OFF ||
            type == REWARD_TYPE.ANCIENTEQUIP_FRONTIER_GACHA ||
            type == REWARD_TYPE.ANCIENTEQUIP_SWAMP_GACHA ||
            type == REWARD_TYPE.ANCIENTEQUIP_FORTRESS_GACHA ||
            type == REWARD_TYPE.ANCIENTEQUIP_LAVA_GACHA ||
            type == REWARD_TYPE.ANCIENTEQUIP_MINERAL_GACHA ||
            type == REWARD_TYPE.RAIDBOX_NORMAL ||
            type == REWARD_TYPE.RAIDBOX_SPECIAL ||
            type == REWARD_TYPE.CHRISMAS_EVENT_BOX_OLD || type == REWARD_TYPE.CHRISMAS_EVENT_BOX_NORMAL || type == REWARD_TYPE.CHRISMAS_EVENT_BOX_RARE ||
             type == REWARD_TYPE.EVENT_CHRISTMAS_BOX ||
             type == REWARD_TYPE.GROW_MATERIAL_BOX ||
            type == REWARD_TYPE.PREMIUM_MONTH_REWARD;
    }

    /// <summary>
    /// Called by name as the click message; it passes the slot's world x and y so the tooltip opens
    /// next to the slot.
    /// </summary>
    private void OnClick()
    {
        TooltipUI.ShowDropInfoToolTip(_data, transform.position.x, transform.position.y, alignment, null);
    }
}
