/*
 * Maps game enum values and the current stage to UI data: pet categories to background textures
 * loaded from asset bundles, reward types to a true or false flag, and the current chaos stage
 * mode to an icon sprite name and a tooltip string. The two chaos methods test
 * SharedData.stageIndex in the same order, protect first and then advance, with a third result for
 * anything else, so a stage passing both tests counts as protect. GetAbliltyDisCount reads one
 * value from the SPECIAL main tab of CharacterAbliltyDataManager.
 */
using UnityEngine;

/// <summary>
/// 일반적으로 사용하는 메소드를 모아논 유틸성 클래스
/// </summary>
public partial class CommonUtil
{
    /// <summary>
    /// Puts the categories into five groups, each with one texture path, and assigns the loaded
    /// texture to texture.mainTexture after the switch, so texture must not be null. For example,
    /// PET_KIRIN loads bg_pet.png and PET_HEAVEN_2 loads Immortal_angel.png.
    /// </summary>
    static public void SetTexturePetInfoBG(CHARACTER_CATEGORY category,UITexture texture)
    {
        Texture temp = null;

        switch (category)
        {
            case CHARACTER_CATEGORY.PET_BLUE_DRAGON:
            case CHARACTER_CATEGORY.PET_PHOENIX:
            case CHARACTER_CATEGORY.PET_WHITE_TIGER:
            case CHARACTER_CATEGORY.PET_BLACK_TURTLE:
            case CHARACTER_CATEGORY.PET_KIRIN:
                temp = AssetBundleLoader.Load<Texture>("ui/bg/characterThemeBg/bg_pet.png");
                break;
            case CHARACTER_CATEGORY.PET_DOCHEOL:
            case CHARACTER_CATEGORY.PET_DOCALL:
            case CHARACTER_CATEGORY.PET_HONDON:
            case CHARACTER_CATEGORY.PET_GUNGGI:
            case CHARACTER_CATEGORY.PET_HEUKYOUNG:
                temp = AssetBundleLoader.Load<Texture>("ui/bg/characterThemeBg/bg_pet2.png");
                break;
            case CHARACTER_CATEGORY.PET_YAHONG:
            case CHARACTER_CATEGORY.PET_KYLE:
            case CHARACTER_CATEGORY.PET_DIM_3:
            case CHARACTER_CATEGORY.PET_DIM_4:
            case CHARACTER_CATEGORY.PET_DIM_5:
                temp = AssetBundleLoader.Load<Texture>("ui/bg/characterThemeBg/bg_pet3.png");
                break;
            case CHARACTER_CATEGORY.PET_DESTRUCTIVE_1:
            case CHARACTER_CATEGORY.PET_DESTRUCTIVE_2:
            case CHARACTER_CATEGORY.PET_DESTRUCTIVE_3:
            case CHARACTER_CATEGORY.PET_DESTRUCTIVE_4:
                temp = AssetBundleLoader.Load<Texture>("ui/bg/characterThemeBg/Immortal_devil.png");
                break;
            case CHARACTER_CATEGORY.PET_HEAVEN_1:
            case CHARACTER_CATEGORY.PET_HEAVEN_2:
            case CHARACTER_CATEGORY.PET_HEAVEN_3:
            case CHARACTER_CATEGORY.PET_HEAVEN_4:
                temp = AssetBundleLoader.Load<Texture>("ui/bg/characterThemeBg/Immortal_angel.png");
                break;
            default:
                // This reuses the first group's path, so any category not listed above shows the
                // same background as the first group.
                temp = AssetBundleLoader.Load<Texture>("ui/bg/characterThemeBg/bg_pet.png");
                break;
        }
        texture.mainTexture = temp;
    }

    /// <summary>
    /// Returns true only for the reward types in the case labels and false for every other value.
    /// For example, COIN gives true, and a REWARD_TYPE added later gives false until it is listed
    /// here.
    /// </summary>
    static public bool CheckReadAllMessageType(REWARD_TYPE type)
    {
        switch (type)
        {
            case REWARD_TYPE.MILEAGE_POINT:
            case REWARD_TYPE.ANNIVERSARY_COIN:
            case REWARD_TYPE.SUMMON_EXCLUSIVE_ITEM:
            case REWARD_TYPE.EVENT_VALENTINE2017_LIKABILITY_GIFT_NORMAL:
            case REWARD_TYPE.EVENT_VALENTINE2017_LIKABILITY_GIFT_SPECIAL:
            case REWARD_TYPE.EVENT_WHITEDAY2017_LIKABILITY_GIFT_NORMAL:
            case REWARD_TYPE.EVENT_WHITEDAY2017_LIKABILITY_GIFT_SPECIAL:
            case REWARD_TYPE.EVENT_PIECE_CAKE:
            case REWARD_TYPE.EVENT_CELEBRATORY_CAKE:
            case REWARD_TYPE.PET:
            case REWARD_TYPE.EVENT_CHUSEOK2017_LIKABILITY_GIFT_NORMAL:
            case REWARD_TYPE.EVENT_CHUSEOK2017_LIKABILITY_GIFT_SPECIAL:
            case REWARD_TYPE.LIKABILITY_GIFT_NORMAL:
            case REWARD_TYPE.LIKABILITY_GIFT_SPECIAL:
            case REWARD_TYPE.SOUL_STONE:
            case REWARD_TYPE.SUMMON_CHARACTER:
            case REWARD_TYPE.SUMMON_EQUIPMENT:
            case REWARD_TYPE.DICE:
            case REWARD_TYPE.EQUIP_OFF:
            case REWARD_TYPE.EXPUP_LOW:
            case REWARD_TYPE.EXPUP_MIDDLE:
            case REWARD_TYPE.EXPUP_HIGH:
            case REWARD_TYPE.ENCHANT_MATERIAL:
            case REWARD_TYPE.CHARACTER_BEYOND_MAX:
            case REWARD_TYPE.CHARACTER_BEYOND_MAX_48:
            case REWARD_TYPE.ORIENT_CHARACTER_ENCHANT_5:
            case REWARD_TYPE.ORIENT_CHARACTER_ENCHANT_1:
            case REWARD_TYPE.GOD_CHARACTER_ENCHANT_15:
            case REWARD_TYPE.CHARACTER:
            case REWARD_TYPE.COIN:
            case REWARD_TYPE.EQUIPMENT:
            case REWARD_TYPE.CASH:
            case REWARD_TYPE.KEY:
            case REWARD_TYPE.FRIENDPOINT:
            case REWARD_TYPE.CHARACTER_BEYOND_MAX_55_15:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// The lookup always uses the SPECIAL main tab. The out value is returned only when GetAblilty
    /// reports success; otherwise the result is 0, so a missing entry and a stored 0 look the same
    /// to callers.
    /// </summary>
    static public int GetAbliltyDisCount(E_ABLILTY_SUB_TAB subTab)
    {
        int value;
        if (CharacterAbliltyDataManager.Instance.GetAblilty(E_ABLILTY_MAIN_TAB.SPECIAL, subTab, out value))
        {
            return value;
        }

        return 0;
    }

    /// <summary>
    /// A stage that is neither protect nor advance gets icon_DM_C2. Keep this order of checks the
    /// same as in GetChaosInGameTooltip so the icon and the tooltip agree.
    /// </summary>
    static public string GetBossSpriteName()
    {
        if (SharedData.IsChaosProtect(SharedData.stageIndex))
        {
            return "icon_DM_A2";
        }
        else if (SharedData.IsChaosAdvance(SharedData.stageIndex))
        {
            return "icon_DM_B2";
        }
        else
        {
            return "icon_DM_C2";
        }
    }

    /// <summary>
    /// Returns one of three fixed strings, using the same checks as GetBossSpriteName, so a protect
    /// stage gives _1 along with icon_DM_A2.
    /// </summary>
    static public string GetChaosInGameTooltip()
    {
        if (SharedData.IsChaosProtect(SharedData.stageIndex))
        {
            return "WORLD_REGION_CHAOS_MODE_INFO_1";
        }
        if (SharedData.IsChaosAdvance(SharedData.stageIndex))
        {
            return "WORLD_REGION_CHAOS_MODE_INFO_2";
        }
        return "WORLD_REGION_CHAOS_MODE_INFO_3";
    }
}
