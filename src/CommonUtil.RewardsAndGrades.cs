/*
 * Static helpers that sort REWARD_TYPE values into reward families and turn numeric grades into
 * display data such as localized names, color keys, sprite ids and effect prefab paths. Most
 * predicates are plain switch membership tests, and a few also accept whole numeric ranges of the
 * enum's integer value. Some checks are built from others: IsExclusiveSelectGachaReward ORs the
 * five per-slot exclusive checks, and the equipment select-ticket check falls back to the raid
 * select check. No state is kept, so the methods can be called in any order. Only
 * GetGradeRewardEffectPath reads game data, through the character, equipment and enchant-material
 * data managers.
 */
using UnityEngine;


public partial class CommonUtil
{
    /// <summary>
    /// Returns true for a character gacha ticket, found in two stages. The switch first matches the
    /// named gacha types. Any other value then goes through the default block, which adds a numeric
    /// range, one named type and a small block of raw values.
    /// </summary>
    public static bool IsCharacterTicketReward(REWARD_TYPE rewardType)
    {
        switch (rewardType)
        {
            // Every named case here returns true directly. Adding a new character gacha type only
            // needs one more case line, unless its integer value already satisfies one of the
            // numeric tests in the default branch.
            case REWARD_TYPE.CHARACTER_GACHAORIENTAL:
            case REWARD_TYPE.CHARACTER_GACHADESTRUCTION:
            case REWARD_TYPE.CHARACTER_GACHABORDERLINE:
            case REWARD_TYPE.CHARACTER_GACHANATURE:
            case REWARD_TYPE.CHARACTER_GACHA_SPIRITUAL_GUARD:
            case REWARD_TYPE.CHARACTER_GACHA1:
            case REWARD_TYPE.CHARACTER_GACHA2:
            case REWARD_TYPE.CHARACTER_GACHA3:
            case REWARD_TYPE.CHARACTER_GACHA4:
            case REWARD_TYPE.CHARACTER_GACHA5:
            case REWARD_TYPE.CHARACTER_GACHA_GUARDIAN_5:
            case REWARD_TYPE.CHARACTER_GACHA6:
            case REWARD_TYPE.NEWBIE_CHARACTER_GACHA6:
            case REWARD_TYPE.CHARACTER_GACHA_GUARDIAN_6:
            case REWARD_TYPE.CHARACTER_GACHA7:
            case REWARD_TYPE.CHARACTER_ATTACK_GACHA7:
            case REWARD_TYPE.CHARACTER_COMPLEX_GACHA7:
            case REWARD_TYPE.CHARACTER_SUPPORT_GACHA7:
            case REWARD_TYPE.CHARACTER_DEFENCE_GACHA7:
            case REWARD_TYPE.CHARACTER_GACHA_GUARDIAN_7:
            case REWARD_TYPE.CHARACTER_GACHA_IMMORTAL_5:
            case REWARD_TYPE.CHARACTER_GACHA_IMMORTAL_6:
            case REWARD_TYPE.CHARACTER_GACHA_IMMORTAL_7:
            case REWARD_TYPE.CHARACTER_GACHA_HEAVEN_5_7:
            case REWARD_TYPE.CHARACTER_GACHA_DEVILDOM_5_7:
                return true;
            default:
                {
                    // The remaining tests work on the enum's integer value. This means values that
                    // have no case label here can still count as character tickets.
                    int rewardId = (int)rewardType;
                    // The range runs from 10000 inclusive to 81101 exclusive (80001 + 1100), and
                    // the last digit must be 1. For example, 10011 passes, 10012 fails on the
                    // digit, and 81101 fails on the upper bound. The highest value accepted is
                    // 81091.
                    if (10000 <= rewardId && rewardId < 80001 + 1100 && rewardId % 10 == 1)
                        return true;
                    // BREAK_LIMIT_GACHA is accepted by name, whatever its integer value.
                    if (rewardType == REWARD_TYPE.BREAK_LIMIT_GACHA)
                        return true;
                    // This is an inclusive range, so exactly the four values 66, 67, 68 and 69
                    // pass.
                    if (66 <= rewardId && rewardId <= 69)
                        return true;
                    // A value reaches false only if it misses the named cases and all three
                    // default tests.
                    return false;
                }
        }
    }

    /// <summary>
    /// Returns true only for the pet gacha and pet select types listed. Every other value,
    /// including an undefined integer cast to REWARD_TYPE, falls through to false.
    /// </summary>
    public static bool IsPetTicketReward(REWARD_TYPE rewardType)
    {
        switch (rewardType)
        {
            case REWARD_TYPE.PET_GACHA1:
            case REWARD_TYPE.PET_GACHA2:
            case REWARD_TYPE.PET_GACHA3:
            case REWARD_TYPE.PET_GACHA4:
            case REWARD_TYPE.PET_GACHA13:
            case REWARD_TYPE.PET_GACHA14:
            case REWARD_TYPE.PET_SELECT_2:        
            case REWARD_TYPE.PET_GACHA_RARE_3:
            case REWARD_TYPE.PET_SELECT_RARE_3:
            case REWARD_TYPE.PET_GACHA_UNIQUE_4:
            case REWARD_TYPE.PET_ORIENTAL_UNIQUE_4:
            case REWARD_TYPE.PET_DESTRUCTION_UNIQUE_4:
            case REWARD_TYPE.PET_BORDERLINE_UNIQUE_4:
            case REWARD_TYPE.PET_SELECT_UNIQUE_4:
            case REWARD_TYPE.PET_SELECT_ORIENTAL_UNIQUE_4:
            case REWARD_TYPE.PET_SELECT_DESTRUCTION_UNIQUE_4:
            case REWARD_TYPE.PET_SELECT_BORDERLINE_UNIQUE_4:
            case REWARD_TYPE.PET_BORDERLINE_HERO_4:
            case REWARD_TYPE.PET_SELECT_HERO_4:
                return true;
            // No numeric range applies here, unlike the character ticket check. A new pet ticket
            // type needs its own case label.
            default:
                return false;
        }
    }

    /// <summary>
    /// Membership test over exactly five enchant hammer gacha types. Anything else is false.
    /// </summary>
    public static bool IsEnchantHammerTicketReward(REWARD_TYPE rewardType)
    {
        switch (rewardType)
        {
            case REWARD_TYPE.HAMMER_GACHA13:
            case REWARD_TYPE.HAMMER_GACHA14:
            case REWARD_TYPE.HAMMER_GACHA24:
            case REWARD_TYPE.HAMMER_GACHA25:
            case REWARD_TYPE.HAMMER_GACHA35:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Accepts equipment set rewards 1 through 7 and accessory set rewards 5 through 7. There are
    /// no accessory entries for sets 1 to 4, so those tiers match only through their equipment
    /// names.
    /// </summary>
    public static bool IsSetReward(REWARD_TYPE rewardType)
    {
        switch (rewardType)
        {
            case REWARD_TYPE.EQUIPMENT_SET1:
            case REWARD_TYPE.EQUIPMENT_SET2:
            case REWARD_TYPE.EQUIPMENT_SET3:
            case REWARD_TYPE.EQUIPMENT_SET4:
            case REWARD_TYPE.EQUIPMENT_SET5:
            case REWARD_TYPE.ACCESSORY_SET5:   
            case REWARD_TYPE.EQUIPMENT_SET6:
            case REWARD_TYPE.ACCESSORY_SET6:
            case REWARD_TYPE.EQUIPMENT_SET7:
            case REWARD_TYPE.ACCESSORY_SET7:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Returns true for the character select ticket types listed, which include the per-class
    /// select types, the graded select types, the beyond variants and the "_15" variants. Any
    /// unlisted value returns false.
    /// </summary>
    public static bool IsCharacterSelectGachaTicketReward(REWARD_TYPE rewardType)
    {
        switch(rewardType)
        {
            case REWARD_TYPE.CHARACTER_SELECT_GACHA_ORIENTAL:
            case REWARD_TYPE.CHARACTER_SELECT_GACHA_DESTRUCTION:
            case REWARD_TYPE.CHARACTER_SELECT_GACHA_BORDERLINE:
            case REWARD_TYPE.CHARACTER_SELECT_GACHA_NATURE:
            case REWARD_TYPE.CHARACTER_SELECT_GACHA_SPIRITUAL_GUARD:
            case REWARD_TYPE.CHARACTER_SELECT_GACHA4:
            case REWARD_TYPE.CHARACTER_SELECT_GACHA5:
            case REWARD_TYPE.CHARACTER_SELECT_GUARDIAN_5:
            case REWARD_TYPE.CHARACTER_SELECT_IMMORTAL_5:
            case REWARD_TYPE.CHARACTER_SELECT_GACHA6:
            case REWARD_TYPE.CHARACTER_SELECT_GUARDIAN_6:
            case REWARD_TYPE.CHARACTER_SELECT_IMMORTAL_6:
            case REWARD_TYPE.CHARACTER_SELECT_GACHA7:
            case REWARD_TYPE.CHARACTER_SELECT_GUARDIAN_7:
            case REWARD_TYPE.CHARACTER_SELECT_EVENT_BEYOND:
            case REWARD_TYPE.CHARACTER_SELECT_BEYOND_30:
            case REWARD_TYPE.CHARACTER_SELECT_IMMORTAL_7:
            case REWARD_TYPE.CHARACTER_SELECT_BEYOND_40:
            case REWARD_TYPE.CHARACTER_SELECT_BEYOND_40_ADVENTURER:
            case REWARD_TYPE.CHARACTER_SELECT_GACHA_ORIENTAL_15:
            case REWARD_TYPE.CHARACTER_SELECT_GACHA_DESTRUCTION_15:   
            case REWARD_TYPE.CHARACTER_SELECT_GACHA_BORDERLINE_15:    
            case REWARD_TYPE.CHARACTER_SELECT_GACHA_NATURE_15:    
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// A separate list of dungeon growth select tickets. None of these names appears in
    /// IsCharacterSelectGachaTicketReward, so a caller that must recognise both kinds has to call
    /// both methods.
    /// </summary>
    public static bool IsCharacterSelectGachaTicketRewardVerticalGrid(REWARD_TYPE rewardType)
    {
        switch (rewardType)
        {
            case REWARD_TYPE.CHARACTER_DUNGEON_GROWUP_NATURAL_SELECT_TICKET:
            case REWARD_TYPE.CHARACTER_DUNGEON_GROWUP_WETLAND_SELECT_TICKET:
            case REWARD_TYPE.CHARACTER_DUNGEON_GROWUP_DAKENESS_SELECT_TICKET:
            case REWARD_TYPE.CHARACTER_DUNGEON_GROWUP_FLAME_SELECT_TICKET:
            case REWARD_TYPE.CHARACTER_DUNGEON_GROWUP_STAR_SELECT_TICKET:
            case REWARD_TYPE.CHARACTER_DUNGEON_GROWUP_HERO_SELECT_TICKET:      
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Equipment select tickets are the set gear and set accessory select tickets for tiers 5, 6
    /// and 7, plus every type accepted by IsRaidCharacterSelectGachaReward.
    /// </summary>
    public static bool IsEquementSelectGachaTicketReward(REWARD_TYPE rewardType)
    {
        switch (rewardType)
        {
            case REWARD_TYPE.SET_GEAR_SELECT_TICKET5:
            case REWARD_TYPE.SET_ACC_SELECT_TICKET5:
            case REWARD_TYPE.SET_GEAR_SELECT_TICKET6:
            case REWARD_TYPE.SET_ACC_SELECT_TICKET6:
            case REWARD_TYPE.SET_GEAR_SELECT_TICKET7:
            case REWARD_TYPE.SET_ACC_SELECT_TICKET7:
                return true;           
            default:
                // Unlisted values are passed on to the raid check. Adding a raid select type there
                // therefore also makes this method return true for it.
                if (IsRaidCharacterSelectGachaReward(rewardType))
                {
                    return true;
                }
                else
                    return false;
        }
    }

    /// <summary>
    /// Matches the five per-slot raid equipment select types (weapon, armor, necklace, ring and
    /// orb). RAID_EQUIP_SELECT_ALL is not here; it is handled by IsEquipmentGachaReward.
    /// </summary>
    public static bool IsRaidCharacterSelectGachaReward(REWARD_TYPE rewardType)
    {
        switch (rewardType)
        {
            case REWARD_TYPE.RAID_EQUIP_SELECT_WEAPON:
            case REWARD_TYPE.RAID_EQUIP_SELECT_ARMOR:
            case REWARD_TYPE.RAID_EQUIP_SELECT_NECKLACE:
            case REWARD_TYPE.RAID_EQUIP_SELECT_RING:
            case REWARD_TYPE.RAID_EQUIP_SELECT_ORB:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Weapon exclusive-select types with suffixes 40 through 50, eleven names in total. The armor,
    /// necklace, ring and orb methods below use the same suffix run. A new suffix must be added to
    /// all five methods to stay consistent across slots.
    /// </summary>
    public static bool IsExclusiveSelectWeaponReward(REWARD_TYPE rewardType)
    {
        switch (rewardType)
        {
            case REWARD_TYPE.EXCLUSIVE_SELECT_WEAPON_40:
            case REWARD_TYPE.EXCLUSIVE_SELECT_WEAPON_41:
            case REWARD_TYPE.EXCLUSIVE_SELECT_WEAPON_42:
            case REWARD_TYPE.EXCLUSIVE_SELECT_WEAPON_43:
            case REWARD_TYPE.EXCLUSIVE_SELECT_WEAPON_44:
            case REWARD_TYPE.EXCLUSIVE_SELECT_WEAPON_45:
            case REWARD_TYPE.EXCLUSIVE_SELECT_WEAPON_46:
            case REWARD_TYPE.EXCLUSIVE_SELECT_WEAPON_47:
            case REWARD_TYPE.EXCLUSIVE_SELECT_WEAPON_48:
            case REWARD_TYPE.EXCLUSIVE_SELECT_WEAPON_49:
            case REWARD_TYPE.EXCLUSIVE_SELECT_WEAPON_50:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Armor counterpart of the weapon check, with the same eleven suffixes from 40 to 50.
    /// </summary>
    public static bool IsExclusiveSelectArmorReward(REWARD_TYPE rewardType)
    {
        switch (rewardType)
        {
            case REWARD_TYPE.EXCLUSIVE_SELECT_ARMOR_40:
            case REWARD_TYPE.EXCLUSIVE_SELECT_ARMOR_41:
            case REWARD_TYPE.EXCLUSIVE_SELECT_ARMOR_42:
            case REWARD_TYPE.EXCLUSIVE_SELECT_ARMOR_43:
            case REWARD_TYPE.EXCLUSIVE_SELECT_ARMOR_44:
            case REWARD_TYPE.EXCLUSIVE_SELECT_ARMOR_45:
            case REWARD_TYPE.EXCLUSIVE_SELECT_ARMOR_46:
            case REWARD_TYPE.EXCLUSIVE_SELECT_ARMOR_47:
            case REWARD_TYPE.EXCLUSIVE_SELECT_ARMOR_48:
            case REWARD_TYPE.EXCLUSIVE_SELECT_ARMOR_49:
            case REWARD_TYPE.EXCLUSIVE_SELECT_ARMOR_50:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Necklace counterpart, with the same eleven suffixes from 40 to 50.
    /// </summary>
    public static bool IsExclusiveSelectNecklaceReward(REWARD_TYPE rewardType)
    {
        switch (rewardType)
        {
            case REWARD_TYPE.EXCLUSIVE_SELECT_NECKLACE_40:
            case REWARD_TYPE.EXCLUSIVE_SELECT_NECKLACE_41:
            case REWARD_TYPE.EXCLUSIVE_SELECT_NECKLACE_42:
            case REWARD_TYPE.EXCLUSIVE_SELECT_NECKLACE_43:
            case REWARD_TYPE.EXCLUSIVE_SELECT_NECKLACE_44:
            case REWARD_TYPE.EXCLUSIVE_SELECT_NECKLACE_45:
            case REWARD_TYPE.EXCLUSIVE_SELECT_NECKLACE_46:
            case REWARD_TYPE.EXCLUSIVE_SELECT_NECKLACE_47:
            case REWARD_TYPE.EXCLUSIVE_SELECT_NECKLACE_48:
            case REWARD_TYPE.EXCLUSIVE_SELECT_NECKLACE_49:
            case REWARD_TYPE.EXCLUSIVE_SELECT_NECKLACE_50:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Ring counterpart, with the same eleven suffixes from 40 to 50.
    /// </summary>
    public static bool IsExclusiveSelectRingReward(REWARD_TYPE rewardType)
    {
        switch (rewardType)
        {
            case REWARD_TYPE.EXCLUSIVE_SELECT_RING_40:
            case REWARD_TYPE.EXCLUSIVE_SELECT_RING_41:
            case REWARD_TYPE.EXCLUSIVE_SELECT_RING_42:
            case REWARD_TYPE.EXCLUSIVE_SELECT_RING_43:
            case REWARD_TYPE.EXCLUSIVE_SELECT_RING_44:
            case REWARD_TYPE.EXCLUSIVE_SELECT_RING_45:
            case REWARD_TYPE.EXCLUSIVE_SELECT_RING_46:
            case REWARD_TYPE.EXCLUSIVE_SELECT_RING_47:
            case REWARD_TYPE.EXCLUSIVE_SELECT_RING_48:
            case REWARD_TYPE.EXCLUSIVE_SELECT_RING_49:
            case REWARD_TYPE.EXCLUSIVE_SELECT_RING_50:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Orb counterpart, with the same eleven suffixes from 40 to 50.
    /// </summary>
    public static bool IsExclusiveSelectOrbReward(REWARD_TYPE rewardType)
    {
        switch (rewardType)
        {
            case REWARD_TYPE.EXCLUSIVE_SELECT_ORB_40:
            case REWARD_TYPE.EXCLUSIVE_SELECT_ORB_41:
            case REWARD_TYPE.EXCLUSIVE_SELECT_ORB_42:
            case REWARD_TYPE.EXCLUSIVE_SELECT_ORB_43:
            case REWARD_TYPE.EXCLUSIVE_SELECT_ORB_44:
            case REWARD_TYPE.EXCLUSIVE_SELECT_ORB_45:
            case REWARD_TYPE.EXCLUSIVE_SELECT_ORB_46:
            case REWARD_TYPE.EXCLUSIVE_SELECT_ORB_47:
            case REWARD_TYPE.EXCLUSIVE_SELECT_ORB_48:
            case REWARD_TYPE.EXCLUSIVE_SELECT_ORB_49:
            case REWARD_TYPE.EXCLUSIVE_SELECT_ORB_50:
                return true;
            default:
                return false;
        }
    }

    
    /// <summary>
    /// True if any of the five slot checks accepts the type. The || chain stops at the first match,
    /// so a weapon type never reaches the armor check or those after it.
    /// </summary>
    public static bool IsExclusiveSelectGachaReward(REWARD_TYPE rewardType)
    {
        if(IsExclusiveSelectWeaponReward(rewardType)
            || IsExclusiveSelectArmorReward(rewardType)
            || IsExclusiveSelectNecklaceReward(rewardType)
            || IsExclusiveSelectRingReward(rewardType)
            || IsExclusiveSelectOrbReward(rewardType))
            return true;
        // Reached only when all five slot checks return false.
        return false;
    }

    /// <summary>
    /// A pure numeric test on the integer value, with both ends inclusive. 10150700 and 10199999
    /// return true, while 10150699 and 10200000 return false. No named enum member is consulted, so
    /// any value in that span counts.
    /// </summary>
    public static bool IsExclusiveSelectByChar(REWARD_TYPE rewardType)
    {
        return 10150700 <= (int)rewardType && (int)rewardType <= 10199999;
    }

    /// <summary>
    /// Equipment and accessory gacha types across the listed tiers and combined tiers, plus
    /// RAID_EQUIP_SELECT_ALL. Every other value is false.
    /// </summary>
    public static bool IsEquipmentGachaReward(REWARD_TYPE rewardType)
    {
        switch(rewardType)
        {
            case REWARD_TYPE.EQUIPMENT_GACHA1:
            case REWARD_TYPE.EQUIPMENT_GACHA2:
            case REWARD_TYPE.EQUIPMENT_GACHA3:
            case REWARD_TYPE.ACCESSORY_GACHA3:
            case REWARD_TYPE.EQUIPMENT_GACHA4:
            case REWARD_TYPE.ACCESSORY_GACHA4:
            case REWARD_TYPE.EQUIPMENT_GACHA5:
            case REWARD_TYPE.ACCESSORY_GACHA5:
            case REWARD_TYPE.EQUIPMENT_GACHA6:
            case REWARD_TYPE.ACCESSORY_GACHA6:
            case REWARD_TYPE.EQUIPMENT_GACHA7:
            case REWARD_TYPE.ACCESSORY_GACHA7:
            case REWARD_TYPE.EQUIPMENT_GACHA99:
            case REWARD_TYPE.EQUIPMENT_GACHA24:
            case REWARD_TYPE.EQUIPMENT_GACHA25:
            case REWARD_TYPE.EQUIPMENT_GACHA26:
            case REWARD_TYPE.EQUIPMENT_GACHA36:
            case REWARD_TYPE.EQUIPMENT_GACHA47:
            case REWARD_TYPE.EQUIPMENT_GACHA56:
            case REWARD_TYPE.RAID_EQUIP_SELECT_ALL:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Soul stone gacha types grouped by tier: single tiers 5, 6 and 7 and the combined 56, 57 and
    /// 67 tiers. The five regions appear in each group, and a few extra grade 7 types are added.
    /// </summary>
    public static bool IsSoulStoneGachaReward(REWARD_TYPE rewardType)
    {
        switch (rewardType)
        {
            case REWARD_TYPE.SOULSTONE_FRONTIRE_GACHA5:
            case REWARD_TYPE.SOULSTONE_SWAMP_GACHA5:
            case REWARD_TYPE.SOULSTONE_FORTRESS_GACHA5:
            case REWARD_TYPE.SOULSTONE_LAVA_GACHA5:
            case REWARD_TYPE.SOULSTONE_MINERAL_GACHA5:

            case REWARD_TYPE.SOULSTONE_FRONTIRE_GACHA6:
            case REWARD_TYPE.SOULSTONE_SWAMP_GACHA6:
            case REWARD_TYPE.SOULSTONE_FORTRESS_GACHA6:
            case REWARD_TYPE.SOULSTONE_LAVA_GACHA6:
            case REWARD_TYPE.SOULSTONE_MINERAL_GACHA6:

            // SOULSTONE_GACHA7 counts as a soul stone gacha here, but GetRewardSoulStoneTheme has
            // no case for it and returns StageTheme.None.
            case REWARD_TYPE.SOULSTONE_GACHA7:
            case REWARD_TYPE.SOULSTONE_FRONTIRE_GACHA7:
            case REWARD_TYPE.SOULSTONE_SWAMP_GACHA7:
            case REWARD_TYPE.SOULSTONE_FORTRESS_GACHA7:
            case REWARD_TYPE.SOULSTONE_LAVA_GACHA7:
            case REWARD_TYPE.SOULSTONE_MINERAL_GACHA7:
            case REWARD_TYPE.SOULSTONE_DESPAIR_GACHA7:
            case REWARD_TYPE.SOULSTONE_HEAVEN_GACHA7:
            case REWARD_TYPE.SOULSTONE_FRONTIRE_GACHA56:
            case REWARD_TYPE.SOULSTONE_SWAMP_GACHA56:
            case REWARD_TYPE.SOULSTONE_FORTRESS_GACHA56:
            case REWARD_TYPE.SOULSTONE_LAVA_GACHA56:
            case REWARD_TYPE.SOULSTONE_MINERAL_GACHA56:

            case REWARD_TYPE.SOULSTONE_FRONTIRE_GACHA57:
            case REWARD_TYPE.SOULSTONE_SWAMP_GACHA57:
            case REWARD_TYPE.SOULSTONE_FORTRESS_GACHA57:
            case REWARD_TYPE.SOULSTONE_LAVA_GACHA57:
            case REWARD_TYPE.SOULSTONE_MINERAL_GACHA57:

            case REWARD_TYPE.SOULSTONE_FRONTIRE_GACHA67:
            case REWARD_TYPE.SOULSTONE_SWAMP_GACHA67:
            case REWARD_TYPE.SOULSTONE_FORTRESS_GACHA67:
            case REWARD_TYPE.SOULSTONE_LAVA_GACHA67:
            case REWARD_TYPE.SOULSTONE_MINERAL_GACHA67:

            // SOULSTONE_SPECIAL_GACHA7 likewise has no theme in GetRewardSoulStoneTheme and maps
            // to StageTheme.None.
            case REWARD_TYPE.SOULSTONE_SPECIAL_GACHA7:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Maps a soul stone gacha type to the stage theme of its region. Each region groups all six
    /// tier variants, so SOULSTONE_LAVA_GACHA57 gives WorldLava, just like SOULSTONE_LAVA_GACHA5.
    /// </summary>
    public static StageTheme GetRewardSoulStoneTheme(REWARD_TYPE rewardType)
    {
        // None is the result for any type without a case below, including non-soul-stone types.
        StageTheme stageTheme = StageTheme.None;

        switch (rewardType)
        {
            case REWARD_TYPE.SOULSTONE_FRONTIRE_GACHA5:
            case REWARD_TYPE.SOULSTONE_FRONTIRE_GACHA6:
            case REWARD_TYPE.SOULSTONE_FRONTIRE_GACHA7:
            case REWARD_TYPE.SOULSTONE_FRONTIRE_GACHA56:
            case REWARD_TYPE.SOULSTONE_FRONTIRE_GACHA57:
            case REWARD_TYPE.SOULSTONE_FRONTIRE_GACHA67:
                stageTheme = StageTheme.WorldFrontier;
                break;
            case REWARD_TYPE.SOULSTONE_SWAMP_GACHA5:
            case REWARD_TYPE.SOULSTONE_SWAMP_GACHA6:
            case REWARD_TYPE.SOULSTONE_SWAMP_GACHA7:
            case REWARD_TYPE.SOULSTONE_SWAMP_GACHA56:
            case REWARD_TYPE.SOULSTONE_SWAMP_GACHA57:
            case REWARD_TYPE.SOULSTONE_SWAMP_GACHA67:
                stageTheme = StageTheme.WorldSwamp;
                break;
            case REWARD_TYPE.SOULSTONE_FORTRESS_GACHA5:
            case REWARD_TYPE.SOULSTONE_FORTRESS_GACHA6:
            case REWARD_TYPE.SOULSTONE_FORTRESS_GACHA7:
            case REWARD_TYPE.SOULSTONE_FORTRESS_GACHA56:
            case REWARD_TYPE.SOULSTONE_FORTRESS_GACHA57:
            case REWARD_TYPE.SOULSTONE_FORTRESS_GACHA67:
                stageTheme = StageTheme.WorldFortress;
                break;
            case REWARD_TYPE.SOULSTONE_LAVA_GACHA5:
            case REWARD_TYPE.SOULSTONE_LAVA_GACHA6:
            case REWARD_TYPE.SOULSTONE_LAVA_GACHA7:
            case REWARD_TYPE.SOULSTONE_LAVA_GACHA56:
            case REWARD_TYPE.SOULSTONE_LAVA_GACHA57:
            case REWARD_TYPE.SOULSTONE_LAVA_GACHA67:
                stageTheme = StageTheme.WorldLava;
                break;
            case REWARD_TYPE.SOULSTONE_MINERAL_GACHA5:
            case REWARD_TYPE.SOULSTONE_MINERAL_GACHA6:
            case REWARD_TYPE.SOULSTONE_MINERAL_GACHA7:
            case REWARD_TYPE.SOULSTONE_MINERAL_GACHA56:
            case REWARD_TYPE.SOULSTONE_MINERAL_GACHA57:
            case REWARD_TYPE.SOULSTONE_MINERAL_GACHA67:
                stageTheme = StageTheme.WorldMineral;
                break;
            // Despair and Heaven exist only as grade 7 types, so each has a single case.
            case REWARD_TYPE.SOULSTONE_DESPAIR_GACHA7:
                stageTheme = StageTheme.Despair;
                break;
            case REWARD_TYPE.SOULSTONE_HEAVEN_GACHA7:
                stageTheme = StageTheme.Heaven;
                break;
        }

        // The switch has no default branch, so every unmatched type reaches this return with the
        // None set at the start.
        return stageTheme;
    }

    /// <summary>
    /// True for the three guild battle box types only.
    /// </summary>
    public static bool IsGuildBattleRewardBox(REWARD_TYPE rewardType)
    {
        switch (rewardType)
        {
            case REWARD_TYPE.GUILDBATTLE_BOX_1:
            case REWARD_TYPE.GUILDBATTLE_BOX_2:
            case REWARD_TYPE.GUILDBATTLE_BOX_3:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// True for the two enchant material essence select tickets only.
    /// </summary>
    public static bool IsMaterialSelectTicketReward(REWARD_TYPE rewardType)
    {
        switch (rewardType)
        {
            case REWARD_TYPE.ENCHANT_MATERIAL_ESSENCE_1_SELECT_TICKET:
            case REWARD_TYPE.ENCHANT_MATERIAL_ESSENCE_20_SELECT_TICKET:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// True for the five ancient equipment gacha types, one per region, written as an equality
    /// chain instead of a switch.
    /// </summary>
    public static bool IsAncientGachaReward(REWARD_TYPE type)
    {
        return type == REWARD_TYPE.ANCIENTEQUIP_FRONTIER_GACHA
            || type == REWARD_TYPE.ANCIENTEQUIP_SWAMP_GACHA
            || type == REWARD_TYPE.ANCIENTEQUIP_FORTRESS_GACHA
            || type == REWARD_TYPE.ANCIENTEQUIP_LAVA_GACHA
            || type == REWARD_TYPE.ANCIENTEQUIP_MINERAL_GACHA;
    }

    /// <summary>
    /// Returns the localized display name for an equipment grade passed as an int. Casting an int
    /// to an enum in C# does not throw for undefined values, so an unknown grade skips every case
    /// and returns an empty string.
    /// </summary>
    public static string GetGradeName(int grade)
    {
        switch ((EquipGrade)grade)
        {
            case EquipGrade.E_EG_NORMAL:
                return Localization.Localize("GRADE_DEFAULT1");
            case EquipGrade.E_EG_HIGH:
                return Localization.Localize("GRADE_DEFAULT2");
            case EquipGrade.E_EG_RARE:
                return Localization.Localize("GRADE_DEFAULT3");
            case EquipGrade.E_EG_EVENT:
                return Localization.Localize("GRADEE_DEFAULT"); 
            case EquipGrade.E_EG_ANCIENT:
                return Localization.Localize("GRADEEX_DEFAULT1");
            case EquipGrade.E_EG_NCSOFTITEM:
                return Localization.Localize("GRADEEX_DEFAULT2");
            case EquipGrade.E_EG_LEGENDARY:
                return Localization.Localize("GRADE_DEFAULT4");
            case EquipGrade.E_EG_LEGENDARY_BEYOND:
                return Localization.Localize("GRADE_DEFAULT5");
            // Character equipment and raid equipment share one localization key, so both grades
            // show the same name.
            case EquipGrade.E_EG_CHARACTER_EQUIPMENT:
            case EquipGrade.E_EG_RAID_EQUIPMENT:
                return Localization.Localize("GRADE_DEFAULT6");
        }
        // Empty string for any grade without a case, which the caller receives in place of a name.
        return string.Empty;
    }

    /// <summary>
    /// Returns the localized color entry for an equipment grade. It covers the same grades as
    /// GetGradeName except character and raid equipment, which fall through to the fixed literal
    /// below.
    /// </summary>
    public static string GetGradeColor(int grade)
    {
        switch ((EquipGrade)grade)
        {
            case EquipGrade.E_EG_NORMAL:
                return Localization.Localize("EQUIP_COLOR_GRADE1");
            case EquipGrade.E_EG_HIGH:
                return Localization.Localize("EQUIP_COLOR_GRADE2");
            case EquipGrade.E_EG_RARE:
                return Localization.Localize("EQUIP_COLOR_GRADE3");
            case EquipGrade.E_EG_EVENT:
                return Localization.Localize("EQUIP_COLOR_GRADE_E");  
            case EquipGrade.E_EG_ANCIENT:
                return Localization.Localize("EQUIP_COLOR_GRADE_EX1");
            case EquipGrade.E_EG_NCSOFTITEM:
                return Localization.Localize("EQUIP_COLOR_GRADE_EX2");
            case EquipGrade.E_EG_LEGENDARY:
                return Localization.Localize("EQUIP_COLOR_GRADE4");
            case EquipGrade.E_EG_LEGENDARY_BEYOND:
                return Localization.Localize("EQUIP_COLOR_GRADE5");
        }
        // Unlike GetGradeName, unmatched grades get this fixed literal instead of an empty string,
        // so callers always receive a non-empty value.
        return "[FEEC5A]";
    }

    /// <summary>
    /// Only four equipment grades have their own sprite: legendary, event, normal and beyond. High,
    /// rare, ancient and every other grade share the fallback name.
    /// </summary>
    public static string GetGradeIconName(int grade)
    {
        if (grade == (int)EquipGrade.E_EG_LEGENDARY)
            return SpriteDefine._SPRITE_ID_EQUIP_GRADE_L_;
        else if (grade == (int)EquipGrade.E_EG_EVENT)
            return SpriteDefine._SPRITE_ID_EQUIP_GRADE_A_;
        else if (grade == (int)EquipGrade.E_EG_NORMAL)
            return SpriteDefine._SPRITE_ID_EQUIP_GRADE_N_;
        else if (grade == (int)EquipGrade.E_EG_LEGENDARY_BEYOND)
            return SpriteDefine._SPRITE_ID_EQUIP_GRADE_L_BEYOND;
        // Fallback sprite name for every grade not matched above.
        return "ico_6";
    }

	/// <summary>
	/// Picks the character grade sprite. The comparisons are checked in order and the first match
	/// wins, so each listed grade maps to one sprite.
	/// </summary>
	public static string GetCharacterGradeIconName(int grade){
		if(grade == (int)GRADE.E_GRADE_7){
			return SpriteDefine._SPRITE_ID_CHAR_GRADE_7;
		}else if(grade == (int)GRADE.E_GRADE_BEYOND){
			return SpriteDefine._SPRITE_ID_CHAR_GRADE_BEYOUD;
		}else if(grade == (int)GRADE.E_GRADE_IMMORTAL_BEYOND) {
            return SpriteDefine._SPRITE_ID_CHAR_GRADE_IMMORTAL_BEYOND;
		}
		else if(grade == (int)GRADE.E_GRADE_ORIENTAL){
            return SpriteDefine._SPRITE_ID_CHAR_GRADE_ORIENTAL;
		}
		else if(grade == (int)GRADE.E_GRADE_DESTRUCTION){
            return SpriteDefine._SPRITE_ID_CHAR_GRADE_DESTRUCTION;
		}else if(grade == (int)GRADE.E_GRADE_DIMENTIONAL){
            return SpriteDefine._SPRITE_ID_CHAR_GRADE_DIMENTIONAL;
		}else if(grade == (int)GRADE.E_GRADE_NATURE){
            return SpriteDefine._SPRITE_ID_CHAR_GRADE_NATURE;
		}
        // Grades not listed, for example those below grade 7, get the evolve-able grade sprite.
        return SpriteDefine._SPRITE_ID_CHAR_GRADE_EVOLVE_ABLE;
	}

    /// <summary>
    /// Returns the prefab path of the reward effect for a character, equipment or enchant material
    /// reward, where value is the data id looked up in the matching data manager. Any other reward
    /// type, and any case that finds no rule, returns an empty string.
    /// </summary>
    public static string GetGradeRewardEffectPath(REWARD_TYPE type, int value)
    {
        if(type == REWARD_TYPE.CHARACTER)
        {
            // The result is used at once without a null check, unlike the equipment and material
            // branches below.
            sCharacterData cData = CharacterDataManager.GetCharacterData(value);
            // The class test runs before the grade test. A character of one of these four classes
            // therefore gets the oriental effect whatever its grade.
            if(cData.characterClass == CHARACTER_CLASS.ORIENTAL
                || cData.characterClass == CHARACTER_CLASS.DESTRUCTION
                || cData.characterClass == CHARACTER_CLASS.DIMENTIONAL
                || cData.characterClass == CHARACTER_CLASS.NATURE)
            {
                // string.Format with no arguments returns the literal unchanged, because the path
                // has no placeholders.
                return string.Format("effect_new/1 Project/Prefab09/ui_effect/btn_effect/ui_effect_btn_aura_game_success_result_orient_characte_get.prefab");
            }
            else if (cData.characterClass == CHARACTER_CLASS.ADVENTURER && cData.evolvekey > 0)
            {
                return string.Format("effect_new/1 Project/Prefab09/ui_effect/btn_effect/ui_effect_btn_aura_game_success_result_evolution_characte_get.prefab");
            }
            else if(cData.grade > 0 && cData.grade <= (int)GRADE.E_GRADE_7)
            {
                return string.Format("effect_new/1 Project/Prefab09/ui_effect/btn_effect/ui_effect_btn_aura_game_success_result_normal_characte_get.prefab");
            }
            // The error is only logged. Execution then falls through to the final return, so the
            // caller gets an empty path.
            Debug.LogError("character grade has " + cData.grade + ".  id : " + cData.id);
        }
        else if(type == REWARD_TYPE.EQUIPMENT)
        {
            // A null result skips the whole equipment block and gives an empty path.
            EquipData eData = EquipDataManager.GetEquipData(value);
            if(eData != null)
            {
                // The flags are tested from highest priority down. An item that is both character
                // equipment and legendary gets the yellow effect, because the first true branch
                // returns.
                if(eData.isCharacterEquipment)
                {
                    return "effect_new/1 Project/Prefab09/ui_effect/btn_effect/ui_effect_btn_aura_enchnat_result_Lstar_Yellow.prefab";
                }
                else if(eData.isBeyond)
                {
                    return "effect_new/1 Project/Prefab09/ui_effect/btn_effect/ui_effect_btn_aura_game_success_result_Lstar.prefab";
                }
                else if(eData.isLegendary)
                {
                    return "effect_new/1 Project/Prefab09/ui_effect/btn_effect/ui_effect_btn_aura_game_success_result_Lstar_Purple.prefab";
                }
                else if(eData.isPriraVioEquipments || eData.grade == EquipGrade.E_EG_NORMAL)
                {
                    return "effect_new/1 Project/Prefab09/ui_effect/btn_effect/ui_effect_btn_aura_game_success_result_1star.prefab";
                }
                else if(eData.grade == EquipGrade.E_EG_HIGH)
                {
                    return "effect_new/1 Project/Prefab09/ui_effect/btn_effect/ui_effect_btn_aura_game_success_result_2star.prefab";
                }
                else if(eData.grade == EquipGrade.E_EG_RARE)
                {
                    return "effect_new/1 Project/Prefab09/ui_effect/btn_effect/ui_effect_btn_aura_game_success_result_3star.prefab";
                }
            }
        }
        else if (type == REWARD_TYPE.ENCHANT_MATERIAL)
        {
            // Material grades come from GetGradeToNum and are compared as ints, so an EquipGrade
            // and a GRADE value can both be tested against the same number.
            MaterialData mData = EnchantMaterialDataManager.instance.GetEnchantMaterialData(value);
            if(mData != null)
            {
                // GetGradeToNum is called again in each condition, up to three times for one
                // material.
                if(mData.GetGradeToNum() == (int)EquipGrade.E_EG_LEGENDARY)
                {
                    return "effect_new/1 Project/Prefab09/ui_effect/btn_effect/ui_effect_btn_aura_game_success_result_Lstar_Purple.prefab";
                }
                else if(mData.GetGradeToNum() == (int)EquipGrade.E_EG_NORMAL)
                {
                    return "effect_new/1 Project/Prefab09/ui_effect/btn_effect/ui_effect_btn_aura_game_success_result_1star.prefab";
                }
                else if(mData.GetGradeToNum() == (int)GRADE.E_GRADE_7)
                {
                    return "effect_new/1 Project/Prefab09/ui_effect/btn_effect/ui_effect_btn_aura_game_success_result_3star.prefab";
                }
            }
        }

        // Shared fallback for unknown reward types, null data, and grades that no branch above
        // matched.
        return string.Empty;
    }

    /// <summary>
    /// Formats a character grade name by passing the grade as the only argument to the localized
    /// "GRADENAME01" pattern. For example, grade 5 is inserted into that pattern.
    /// </summary>
    public static string GetCharacterGradeName(int grade)
    {
        string grdName = string.Empty;
        // The four class grades (oriental, destruction, dimensional and nature) have no numeric
        // name and return an empty string.
        if (grade == (int)GRADE.E_GRADE_ORIENTAL || grade == (int)GRADE.E_GRADE_DESTRUCTION
            || grade == (int)GRADE.E_GRADE_DIMENTIONAL || grade == (int)GRADE.E_GRADE_NATURE)
            return string.Empty;
        else
            grdName = string.Format(Localization.Localize("GRADENAME01"), grade);
        // Holds the formatted name, since every path that reaches this line went through the
        // formatting branch.
        return grdName;
    }
}
