/*
 * Tracks the buffs and debuffs held by one unit, one entry per BuffType, and decides whether an
 * incoming buff lands. Static type tables classify each type as self-beneficial, damage-over-time,
 * movement-stopping, stackable, cleanse, cancel or heal, and those classes drive every later
 * decision. AddBuff handles delay, GuildShadow time clamping and SuperBarrier charges, then
 * AddBuffProcess runs the rejection checks (cleanse, cancel, resist, immune tables,
 * Debuff_Protection redirect) and the grade comparison. Accepted buffs are stored by AddBuffTable
 * and started by OnAddBuff, whose effects and coroutines read the stored entry back by type.
 * Update expires ended entries, and removal always runs OnRemoveBuff before RemoveBuffTable so
 * effect stops can still read the entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using CharacterCombo;
using Monster;


public class BuffManager : IComponentBase
{
    #region Fields
    /// <summary>
    /// The AI on the same GameObject, fetched in Awake; nearly every instance method dereferences
    /// it, so the manager only works on objects that carry an AI.
    /// </summary>
    private AI ai_;

    /// <summary>
    /// Holds the live buff of each type. A type maps to at most one entry, so a second application
    /// of the same type replaces the stored one or is dropped and never coexists with it. Created
    /// in Awake with BuffTypeComparer, which is why public readers guard against null.
    /// </summary>
    private Dictionary< BuffType, BuffData > bufTable_;
    /// <summary>
    /// Scratch list reused by RemoveBuff_Early to walk current buffs oldest first by orderIndex;
    /// SortedList.Add throws on a repeated key, so active entries must carry distinct orderIndex
    /// values.
    /// </summary>
    SortedList< int, BuffData > buffSortedList = new SortedList< int, BuffData >();     // Cancel2 Order by

    /// <summary>
    /// Types blocked while a plain Immune buff is held, filled from that buff's paramString by
    /// AddImmuneList and emptied by RemoveImmuneList; the sets below work the same way for
    /// Immune_P, Immune_Pet, Immune_E, Immune_Ani and Immune2.
    /// </summary>
    private HashSet< BuffType > immuneTable_;
    private HashSet< BuffType > immuneTable_P;
    private HashSet< BuffType > immuneTable_Pet;
	private HashSet< BuffType > immuneTable_E;
	private HashSet< BuffType > immuneTable_Ani;
	private HashSet< BuffType > immune2Table_;
    /// <summary>
    /// The type list read from ALL_Immune's paramString; IsImmuneState_byAllImmuneTable lets listed
    /// debuffs through when ALL_Immune's grade is higher.
    /// </summary>
    private HashSet< BuffType > immune3Table_;
    /// <summary>
    /// Debuff types still allowed while ResistCleanse is held; AddResistCleanseTable fills it and
    /// strips held debuffs of other types, and OnRemoveBuff clears it whole.
    /// </summary>
    private HashSet< BuffType > resistCleanseTable;

    /// <summary>
    /// Written by GetTargetHeal with the chosen party index when the heal buff carries no sub
    /// target of its own.
    /// </summary>
    private long subTargetCSN = -1;

    /// <summary>
    /// Reused by ClearBuffAtTag and created on first use, so repeated tag clears do not allocate a
    /// new list each time.
    /// </summary>
    private List< BuffType > removeTypes;

    /// <summary>
    /// Static, so one list serves every BuffManager in the scene. Each removal pass clears it
    /// before collecting and again after removing, so a pass must finish before another pass that
    /// uses it begins.
    /// </summary>
    private static List< BuffType > removeList_ = new List<BuffType>();
    /// <summary>
    /// Global counter behind GetOrderIndex; it keeps rising across units until ClearOrderIndex
    /// resets it to zero.
    /// </summary>
    static int _orderIndex = 0;

    /// <summary>
    /// Reused by RemoveComboBuff(int) and created on first use; emptied after each call.
    /// </summary>
    private List< BuffType > removeComboBuffList;
    #endregion


    #region Method
    /// <summary>
    /// Lists the types that count as beneficial to their holder when the buff names no explicit
    /// target. Any type not listed, including None and the cancel types, returns false and is then
    /// treated as a debuff by IsDebuff, the cleanse checks and the immune checks, so a new
    /// beneficial type has to be added here.
    /// </summary>
    private static bool _IsSelf( BuffType type )
    {
        switch (type)
        {
            case BuffType.Buff_AtkSpeed:
            case BuffType.Buff_Atk:
            case BuffType.Buff_Def:
            case BuffType.Heal:
            case BuffType.Reflection:
            case BuffType.Invincible:
            case BuffType.DoubleScore:
            case BuffType.BloodLust:
            case BuffType.Buff_MoveSpeed:
            case BuffType.Dodge:
            case BuffType.Cleanse:
            case BuffType.SuperArmor:
            case BuffType.Vampire:
            case BuffType.Boss_ProjReduceDamage:
            case BuffType.Boss_Fury:
            case BuffType.Buff_Speed:
            case BuffType.Buff_Critical:
            case BuffType.Shield:
            case BuffType.Barrier:
            case BuffType.MeleeAtkUp:
            case BuffType.MeleeDefUp:
            case BuffType.RangeAtkUp:
            case BuffType.RangeDefUp:
            case BuffType.MagicAtkUp:
            case BuffType.MagicDefUp:
            case BuffType.Buff_All:
            case BuffType.Berserk:
            case BuffType.ScaleUp:
            case BuffType.CoolTimeDown:
            case BuffType.Immune:
            case BuffType.RandomBuff:
            case BuffType.CoolTimeReduce:
            case BuffType.Summon:
            case BuffType.Congratu:
            case BuffType.Thank:
            case BuffType.Love:
            case BuffType.Suicide:
            case BuffType.Heal2:
            case BuffType.Immortal:
            case BuffType.AggroOff :
            case BuffType.Immune2:
            case BuffType.Awake:
            case BuffType.BleedSelf:
            case BuffType.BurnSelf:
            case BuffType.PoisonSelf:
            case BuffType.ShockSelf:
            case BuffType.Penetration:
            case BuffType.Cleanse_Legendary:
            case BuffType.DamageReduce_WeightByLvGap:
            case BuffType.PetrificationSelf:
            case BuffType.NoMiss:
            case BuffType.Shadow:
            case BuffType.Blessing1:
            case BuffType.Blessing2:
            case BuffType.NoDamage_Reflection:
            case BuffType.Berserk_Legendary:
            case BuffType.DamageReduce:
            case BuffType.Transform_Ready:
            case BuffType.Transform_State:
            case BuffType.Protection:
            case BuffType.Protection_Sub:
            case BuffType.Heal_Cleanse:
            case BuffType.Heal2_Cleanse:
            case BuffType.Ignore_ByDamageType:
            case BuffType.PetrificationHealSelf:
            case BuffType.Buff_BeyondCritical:
            case BuffType.RangeExpand:
            case BuffType.Invincible_TeamChange:
            case BuffType.Ignore_HitterPenetration:
            case BuffType.Invincible_Stun:
            case BuffType.Invincible_Ani:
            case BuffType.Shield2:
            case BuffType.ExtraDamage:
            case BuffType.KnockBackSelf:
            case BuffType.RandomBuff_EachType:
            case BuffType.Revival:
            case BuffType.Resist:
            case BuffType.Buff_Atk_L:
            case BuffType.Ignore_ByDamageType_L:
            case BuffType.Dodge_Legendary:
            case BuffType.Buff_Atk_Legendary:
            case BuffType.Tenacity_RateUp:
            case BuffType.Shadow2:
            case BuffType.MultiHit_DamageDownRate:
            case BuffType.TargetLock:
            case BuffType.Buff_Def_L:
            case BuffType.AtkUP_DefDown:
            case BuffType.NoMiss_L:
            case BuffType.Cleanse_Ani:
            case BuffType.DamageReduce_L:
            case BuffType.AttackToSelectedTarget:
            case BuffType.Ignore_Invincible:
            case BuffType.Invincible_Sys:
            case BuffType.Invincible_Box:
            case BuffType.Check_Over_HP:
            case BuffType.Shadow3:
            case BuffType.Ignore_HP_Rate_Damage:
            case BuffType.Wisdom:
            case BuffType.DamageReflection:
            case BuffType.HP_Rate_Damage_Down:
            case BuffType.Dodge100:
			case BuffType.Buff_Damage:
			case BuffType.DamageReduce_Type:
			case BuffType.ResistCleanse:
			case BuffType.Absol_Defense:
			case BuffType.Absol_Immortal:
			case BuffType.Debuff_Protection:
			case BuffType.Amuse:
			case BuffType.Melee_Invincible:
			case BuffType.Invincible_weakpoint:
			case BuffType.Ratedown_Limit:
			case BuffType.Fire_Condition:
			case BuffType.HP_Rate_buff:
			case BuffType.Check_Down_Hp:
			case BuffType.Dragon_Armor:
			case BuffType.Dragon_Fury:
			case BuffType.IGnore_Buffaction:
			case BuffType.Impregnable:
			case BuffType.Fortress:
			case BuffType.Ironwall:
			case BuffType.Limit_Damage:
			case BuffType.Buff_MaxHp:
			case BuffType.Attacktype_Damage_Reduce:
			case BuffType.Grace:
			case BuffType.Heal3:
			case BuffType.Protection_Mantra:
			case BuffType.Cancel_Transfrom:
			case BuffType.Ignore_Invincible_Ani:
			case BuffType.Seriesatk:
			case BuffType.HolySpirit:
			case BuffType.DamageReduce_Type2:
			case BuffType.SuperBarrier:
			case BuffType.GoodLuck:
			case BuffType.DamageReduce_Skill:
			case BuffType.Buff_Critical_L:
			case BuffType.Buff_All_L:
			case BuffType.Immune_LeaderSkillLock:
			case BuffType.TagCoolTimeReduce:
			case BuffType.Heal_L:
			case BuffType.ALL_Immune:
			case BuffType.Buff_Damage_L:
			case BuffType.Critical_Rate_0_L:
			case BuffType.Target_Add_Damage:
			case BuffType.Target_Add_Damage2:
			case BuffType.Cleanliness:
			case BuffType.Buff_AtkSpeed_P:
			case BuffType.Buff_AtkSpeed_Pet:
			case BuffType.Buff_AtkSpeed_E:
			case BuffType.Buff_AtkSpeed_Ani:
			case BuffType.Buff_Atk_P:
			case BuffType.Buff_Atk_Pet:
			case BuffType.Buff_Atk_E:
			case BuffType.Buff_Atk_Ani:
			case BuffType.Buff_Def_P:
			case BuffType.Buff_Def_Pet:
			case BuffType.Buff_Def_E:
			case BuffType.Buff_Def_Ani:
			case BuffType.Buff_MoveSpeed_P:
			case BuffType.Buff_MoveSpeed_Pet:
			case BuffType.Buff_MoveSpeed_E:
			case BuffType.Buff_MoveSpeed_Ani:
			case BuffType.Cleanse_P:
			case BuffType.Cleanse_Pet:
			case BuffType.Cleanse_E:
			case BuffType.SuperArmor_P:
			case BuffType.SuperArmor_Pet:
			case BuffType.SuperArmor_E:
			case BuffType.SuperArmor_Ani:
			case BuffType.Buff_Speed_P:
			case BuffType.Buff_Speed_Pet:
			case BuffType.Buff_Speed_E:
			case BuffType.Buff_Speed_Ani:
			case BuffType.Buff_All_P:
			case BuffType.Buff_All_Pet:
			case BuffType.Buff_All_E:
			case BuffType.Buff_All_Ani:
			case BuffType.Berserk_P:
			case BuffType.Berserk_Pet:
			case BuffType.Berserk_E:
			case BuffType.Berserk_Ani:
			case BuffType.Immune_P:
			case BuffType.Immune_Pet:
			case BuffType.Immune_E:
			case BuffType.Immune_Ani:
			case BuffType.Penetration_P:
			case BuffType.Penetration_Pet:
			case BuffType.Penetration_E:
			case BuffType.Penetration_Ani:
			case BuffType.DamageReduce_P:
			case BuffType.DamageReduce_Pet:
			case BuffType.DamageReduce_E:
			case BuffType.DamageReduce_Ani:
			case BuffType.WhiteHeat:
            case BuffType.Super_Cleanse:
            case BuffType.Die_Transform:
            case BuffType.Absorb:
            case BuffType.Blueflame:
            case BuffType.SpeedRatedown_Limit:
            case BuffType.Bless:
            case BuffType.Cure:
            case BuffType.Mystery:
            case BuffType.illusion:
            case BuffType.savetime:
            case BuffType.switchon:
            case BuffType.evasion:
            case BuffType.salvation:
                case BuffType.retribution:
            case BuffType.Ignore_Invincible_Ani_P:
            case BuffType.Ignore_Invincible_Ani_pet:
            case BuffType.Ignore_Invincible_Ani_E:
			case BuffType.Buff_Critical_P:
			case BuffType.Buff_Critical_Pet:
			case BuffType.Buff_Critical_E:
			case BuffType.Buff_Critical_Ani:
            case BuffType.DamageReduce_WeaknessCri:
            case BuffType.Immune_Retribution:
                return true;
        }

        return false;
    }

    /// <summary>
    /// A buff is a debuff when it is neither a cancel type nor None and IsSelf rejects it after its
    /// target override. Example: a Buff_Atk whose target is neither eBT_NONE nor eBT_SELF counts as
    /// a debuff here, because the explicit target beats the type table.
    /// </summary>
    public static bool IsDebuff( BuffData a_buffData )
    {
        // Cancel types are checked first because _IsSelf returns false for them, so without this
        // step every cancel would be classed as a debuff.
        if ( IsCancel( a_buffData.type ) )
            return false;

        switch ( a_buffData.type )
        {
            case BuffType.None:
                return false;
        }
        
        // Uses the ref overload so the buff's own target field can override the type table.
        return !IsSelf( ref a_buffData );
    }

    /// <summary>
    /// Types whose per-tick damage CalcDamageByDotBuff precomputes into tempParam1 or tempParam2
    /// before the buff is added; HasDot also reports these. pause and Weakness are also in
    /// IsMoveStop, so they both hurt and halt movement.
    /// </summary>
    public static bool IsDot( BuffType type )
    {
        switch ( type )
        {
        case BuffType.Freeze2:
        case BuffType.Shock2:
        case BuffType.Burn2:
        case BuffType.pause:
        case BuffType.Snare2:
        case BuffType.Burn:
        case BuffType.Poison:
        case BuffType.Bleed:
        case BuffType.Shock:
        case BuffType.Curse:
        case BuffType.Burn_DefDown:
        case BuffType.Brand:
        case BuffType.Charm:
        case BuffType.HP_Rate_Poison:
        case BuffType.Weakness:
		case BuffType.Venom:
		case BuffType.DryHeat:
		case BuffType.thunderbolt:
            return true;
        }

        return false;
    }

    /// <summary>
    /// Periodic damage the holder deals to itself. OnAddBuff calls CheckPrevTickTime for these, and
    /// their coroutines write the time of each tick into tempParam3 so a reapplied buff can time
    /// its first tick from the previous one.
    /// </summary>
    public static bool IsSelfDot( BuffType type )
    {
        switch ( type )
        {
        case BuffType.BleedSelf:
        case BuffType.BurnSelf:
        case BuffType.PoisonSelf:
        case BuffType.ShockSelf:
        case BuffType.Berserk_Legendary:
            return true;
        }

        return false;
    }

    /// <summary>
    /// OnAddBuff halts the nav agent when one of these lands; HasHitMotionSkip uses a similar but
    /// separate list.
    /// </summary>
    public static bool IsMoveStop( BuffType type )
    {
        switch ( type )
        {
        case BuffType.Freeze:
        case BuffType.Snare:
        case BuffType.Web:
        case BuffType.Holic:
        case BuffType.Imprison:
        case BuffType.pause:
        case BuffType.Snare2:
        case BuffType.Petrification:
        case BuffType.PetrificationSelf:
        case BuffType.Stun:
        case BuffType.PetrificationHealSelf:
        case BuffType.Invincible_Stun:
        case BuffType.Stun2:
        case BuffType.Freeze2:
        case BuffType.Sleep:
        case BuffType.Weakness:
        case BuffType.knockdown:
		case BuffType.retribution_stun:
            return true;
        }

        return false;
    }

    /// <summary>
    /// Stackable types that also have stackBuf set get a RaiseStackBuf coroutine from ProcessStack.
    /// AddBuffProcess checks this list against the held entry so that reapplying a stacking buff
    /// does not start a second raising loop.
    /// </summary>
    public static bool IsStackable( BuffType type )
    {
        switch ( type )
        {
		case BuffType.Buff_Critical_L:
		case BuffType.Buff_All_L:
		case BuffType.Buff_AtkSpeed_P:
		case BuffType.Buff_AtkSpeed_Pet:
		case BuffType.Buff_AtkSpeed_E:
		case BuffType.Buff_AtkSpeed_Ani:
		case BuffType.Buff_Atk_P:
		case BuffType.Buff_Atk_Pet:
		case BuffType.Buff_Atk_E:
		case BuffType.Buff_Atk_Ani:
		case BuffType.Buff_Def_P:
		case BuffType.Buff_Def_Pet:
		case BuffType.Buff_Def_E:
		case BuffType.Buff_Def_Ani:
		case BuffType.Buff_MoveSpeed_P:
		case BuffType.Buff_MoveSpeed_Pet:
		case BuffType.Buff_MoveSpeed_E:
		case BuffType.Buff_MoveSpeed_Ani:
		case BuffType.Buff_All_P:
		case BuffType.Buff_All_Pet:
		case BuffType.Buff_All_E:
		case BuffType.Buff_All_Ani:
		case BuffType.Buff_Critical_P:
		case BuffType.Buff_Critical_Pet:
		case BuffType.Buff_Critical_E:
		case BuffType.Buff_Critical_Ani:
        case BuffType.Buff_AtkSpeed:
        case BuffType.Buff_Atk:
        case BuffType.Buff_Def:
        case BuffType.illusion:
        case BuffType.savetime:
        case BuffType.Buff_MoveSpeed:
        case BuffType.Dodge:
        case BuffType.Buff_Critical:
        case BuffType.Buff_All:
        case BuffType.Buff_Def_L:
        case BuffType.Wisdom:
        case BuffType.Dodge100:
        case BuffType.evasion:
            return true;
        }

        return false;
    }

    /// <summary>
    /// Cleanse types: while one is held, isLowerCleanseGrade rejects incoming debuffs of equal or
    /// lower grade, and isLowerCancelGrade counts an incoming cleanse-type buff one grade higher
    /// when a cancel is held.
    /// </summary>
    public static bool IsCleanse( BuffType type )
    {
        switch ( type )
        {
        case BuffType.Transform_Ready:
        case BuffType.Heal_Cleanse:
        case BuffType.Heal2_Cleanse:
		case BuffType.Cleanse_P:
		case BuffType.Cleanse_Pet:
		case BuffType.Cleanse_E:
        case BuffType.Cleanse:
        case BuffType.Cleanse_Legendary:
        case BuffType.Resist:
        case BuffType.Cleanse_Ani:
        case BuffType.Wisdom:
        case BuffType.Amuse:
        case BuffType.Cleanliness:
		case BuffType.Super_Cleanse:
        case BuffType.Bless:
        case BuffType.savetime:
        case BuffType.salvation:
            return true;
        }

        return false;
    }

    /// <summary>
    /// The four cancel types; IsDebuff exempts them, AddBuffProcess drops them in Ordeal mode, and
    /// isLowerCleanseGrade counts them one grade higher.
    /// </summary>
    public static bool IsCancel( BuffType type )
    {
        switch ( type )
        {
        case BuffType.Cancel:
        case BuffType.Continue_Cancel:
        case BuffType.Cancel2:
        case BuffType.Cancel3:
            return true;
        }

        return false;
    }

    /// <summary>
    /// Heal types: AddBuffProcess drops them while the AI is in revive state, and applies them at
    /// once through ProcessHealImmediate when their time is zero.
    /// </summary>
    public static bool IsHeal( BuffType type )
    {
        switch ( type )
        {
        case BuffType.Heal_Cleanse:
        case BuffType.Heal2_Cleanse:
        case BuffType.Heal:
        case BuffType.Heal2:
        case BuffType.Dragon_Armor:
		case BuffType.Impregnable:
        case BuffType.Heal3:
        case BuffType.GoodLuck:
		case BuffType.Heal_L:
        case BuffType.Cleanliness:
        case BuffType.Cure:
        case BuffType.salvation:
            return true;
        }

        return false;
    }

    /// <summary>
    /// On reapplication these are removed through the full RemoveBuff path, so OnRemoveBuff runs
    /// (Polymorph's EndPolymorph) instead of a plain table removal.
    /// </summary>
    public static bool IsRemoveOverlapBuff( BuffType type )
    {
        switch ( type )
        {
        case BuffType.Polymorph:
            return true;
        }

        return false;
    }

    /// <summary>
    /// Types that survive ClearAllBuffRevive; only SkillLock_Leader is listed.
    /// </summary>
    public static bool IsTransitionBuff( BuffType type )
    {
        switch ( type )
        {
        case BuffType.SkillLock_Leader:
            return true;

        }
        return false;
    }


    /// <summary>
    /// Appends the text-effect name and the visual-effect name for a type to the two builders, each
    /// only when its flag is set. The default builds both from the lower-cased enum name, for
    /// example Stun becomes "stun_txt" and "stun". Callers pass fresh builders, and
    /// _HC_ParseBuffEffect, SetStaticEffName and SetChangeHitEffectName may replace the results
    /// afterwards, in that order.
    /// </summary>
    public static void parserBuff_Text(BuffType type, bool displayEff, bool displayText, ref StringBuilder a_textName, ref StringBuilder a_effName)
    {        
        switch (type)
        {
            case BuffType.Heal2:
                if (displayText)
                    a_textName.Append("heal_txt");
                if (displayEff)
                    a_effName.Append("heal");
                break;
            case BuffType.Bleed:
                if (displayEff)
                    a_effName.Append("bleed");
                break;
            case BuffType.BleedSelf:
                if (displayEff)
                    a_effName.Append("bleed");
                break;
            // The _P, _Pet, _E and _Ani variants share the base type's text name, so all of them
            // show the same text signal; these families append text only and leave the effect name
            // empty.
            case BuffType.Buff_Atk_P:
            case BuffType.Buff_Atk_Pet:
            case BuffType.Buff_Atk_E:
            case BuffType.Buff_Atk_Ani:
            case BuffType.Buff_Atk:
                if (displayText)
                    a_textName.Append("buff_atk_txt");
                break;
            case BuffType.Buff_MoveSpeed_P:
            case BuffType.Buff_MoveSpeed_Pet:
            case BuffType.Buff_MoveSpeed_E:
            case BuffType.Buff_MoveSpeed_Ani:
            case BuffType.Buff_MoveSpeed:
                if (displayText)
                    a_textName.Append("buff_movespeed_txt");
                break;
            case BuffType.Debuff_MoveSpeed:
                if (displayText)
                    a_textName.Append("debuff_movespeed_txt");
                break;
            case BuffType.Buff_AtkSpeed_P:
            case BuffType.Buff_AtkSpeed_Pet:
            case BuffType.Buff_AtkSpeed_E:
            case BuffType.Buff_AtkSpeed_Ani:
            case BuffType.Buff_AtkSpeed:
                if (displayText)
                    a_textName.Append("buff_atkspeed_txt");
                break;
            case BuffType.Debuff_AtkSpeed:
                if (displayText)
                    a_textName.Append("debuff_atkspeed_txt");
                break;
            case BuffType.Fright:
                if (displayText)
                    a_textName.Append("panic_txt");
                if (displayEff)
                    a_effName.Append("panic");
                break;
            case BuffType.BloodLust:
                if (displayText)
                    a_textName.Append("bloodlust_txt");
                break;
            case BuffType.DoubleScore:
                if (displayText)
                    a_textName.Append("doubleScore_txt");
                if (displayEff)
                    a_effName.Append("doubleScore");
                break;
            case BuffType.BurnSelf:
            case BuffType.Burn:
            case BuffType.Burn2:
                if (displayEff)
                    a_effName.Append("burn");
                break;
            case BuffType.Burn_DefDown:
                if (displayText)
                    a_textName.Append("Burn_DefDown_txt");
                if (displayEff)
                    a_effName.Append("Burn_DefDown");
                break;
            case BuffType.Poison:
                if (displayEff)
                    a_effName.Append("poison");
                break;
            case BuffType.PoisonSelf:
                if (displayEff)
                    a_effName.Append("poison");
                break;
            case BuffType.Shock:
            case BuffType.ShockSelf:
            case BuffType.Shock2:
                if (displayEff)
                    a_effName.Append("shock");
                break;
            case BuffType.Cleanse_P:
            case BuffType.Cleanse_Pet:
            case BuffType.Cleanse_E:
            case BuffType.Cleanse:
            case BuffType.Cleanse_Ani:
            case BuffType.Super_Cleanse:
                if (displayText)
                    a_textName.Append("cleanse_txt");
                break;
            case BuffType.Cleanse_Legendary:
                if (displayText)
                    a_textName.Append("cleanse_txt");
                break;
            // Resist appends nothing, so adding it shows neither text nor effect; OnRemoveBuff's
            // Resist case matches this by stopping nothing.
            case BuffType.Resist:
                break;
            case BuffType.Continue_Cancel:
                if (displayText)
                    a_textName.Append("cancel_txt");
                if (displayEff)
                    a_effName.Append("cancel");
                break;
            case BuffType.Vampire:
                if (displayText)
                    a_textName.Append("vampire_txt");
                break;
            // Boss_Fury also appends nothing; its visible result is the stat change applied in
            // OnAddBuff.
            case BuffType.Boss_Fury:

                break;
            case BuffType.Boss_ProjReduceDamage:
                if (displayEff)
                    a_effName.Append("projReduce");
                break;
            case BuffType.Buff_Critical_L:
            case BuffType.Buff_Critical:
            case BuffType.Buff_Critical_P:
            case BuffType.Buff_Critical_Pet:
            case BuffType.Buff_Critical_E:
            case BuffType.Buff_Critical_Ani:
                if (displayText)
                    a_textName.Append("buff_cri_txt");
                break;
			case BuffType.ScaleUp:
				if (displayText)
					a_textName.Append("scale_up_txt");
				if (displayEff)
					a_effName.Append("scale_up");
				break;
			case BuffType.ScaleDown:
				if (displayText)
					a_textName.Append("scale_down_txt");
				if (displayEff)
					a_effName.Append("scale_down");
				break;
			case BuffType.CoolTimeDown:
				if (displayText)
					a_textName.Append("cooltime_down_txt");
				if (displayEff)
					a_effName.Append("cooltime_down");
				break;
			case BuffType.CoolTimeUp:
				if (displayText)
					a_textName.Append("cooltime_up_txt");
				if (displayEff)
					a_effName.Append("cooltime_up");
				break;
			case BuffType.CoolTimeReduce:
				if (displayText)
					a_textName.Append("cooltimereduce_txt");
				if (displayEff)
					a_effName.Append("cooltimereduce");
				break;
            case BuffType.Immune2:
                if (displayText)
                    a_textName.Append("immune_txt");
                if (displayEff)
                    a_effName.Append("immune");
                break;
            // Congratu, Thank and Love reuse the effect names of other buffs, and OnRemoveBuff
            // stops those same names when they end.
            case BuffType.Congratu:
                if (displayText)
                    a_textName.Append("congratu_txt");
                if (displayEff)
                    a_effName.Append("invincible");
                break;
            case BuffType.Thank:
                if (displayText)
                    a_textName.Append("thank_txt");
                if (displayEff)
                    a_effName.Append("dodge");
                break;
            case BuffType.Love:
                if (displayText)
                    a_textName.Append("love_txt");
                if (displayEff)
                    a_effName.Append("buff_def");
                break;
            case BuffType.Curse:
                if (displayEff)
                    a_effName.Append("curse");
                break;
            case BuffType.Petrification:
            case BuffType.PetrificationSelf:
                if (displayText)
                    a_textName.Append("petrifaction_txt");
                if (displayEff)
                    a_effName.Append("petrifaction");
                break;
            case BuffType.PetrificationHealSelf:
                if (displayText)
                    a_textName.Append("petrifaction_txt");
                if (displayEff)
                    a_effName.Append("petrifaction");
                break;
            // Invincible_Sys and Invincible_Box share the plain invincible names; OnRemoveBuff
            // stops "invincible" for them only when plain Invincible is not also held.
            case BuffType.Invincible_Sys:
            case BuffType.Invincible_Box:
                if (displayText)
                    a_textName.Append("invincible_txt");
                if (displayEff)
                    a_effName.Append("invincible");
                break;
            // ResistCleanse reuses the immune text and shows no effect.
            case BuffType.ResistCleanse:
                if (displayText)
                    a_textName.Append("immune_txt");
                break;
            // Every type without its own case falls back to its lower-cased enum name, which
            // OnRemoveBuff's default case also uses to stop the effect.
            default:
                if (displayText)
                    a_textName.AppendFormat("{0}_txt", type.ToString().ToLower());
                if (displayEff)
                    a_effName.Append(type.ToString().ToLower());
                break;
        }

    }

    /// <summary>
    /// Post-increment, so the first call after ClearOrderIndex returns 0, the next 1, and so on;
    /// AddBuffProcess stamps each new buff with this value once.
    /// </summary>
    public static int GetOrderIndex()
    {
        return _orderIndex++;
    }

    /// <summary>
    /// Resets the shared counter for every unit at once.
    /// </summary>
    public static void ClearOrderIndex()
    {
        _orderIndex = 0;
    }

    /// <summary>
    /// Checks type and explicit target together through _processIsSelf; the BuffData overload below
    /// does the same.
    /// </summary>
    public static bool IsSelf( ref BuffData2 a_buffData )
    {
        return _processIsSelf( a_buffData.type, a_buffData.target );
    }

    public static bool IsSelf( ref BuffData a_buffData )
    {
        return _processIsSelf( a_buffData.type, a_buffData.target );
    }

    /// <summary>
    /// Uses the type table alone and ignores the target field; the Ordeal-mode branches and the
    /// shadow filters in AddBuffProcess use this form.
    /// </summary>
    public static bool IsSelf( BuffType type )
    {
        return _IsSelf(type);
    }

    /// <summary>
    /// Starts from the type table, then lets an explicit target win. Example: with target eBT_SELF
    /// even a Stun counts as self, and with any other non-NONE target a Heal counts as a debuff.
    /// </summary>
    private static bool _processIsSelf( BuffType a_type, BuffTarget a_target )
    {
        bool isSelf = false;

        isSelf = _IsSelf( a_type );

        if ( a_target != BuffTarget.eBT_NONE )
        {
            if ( a_target == BuffTarget.eBT_SELF )
                isSelf = true;
            else
                isSelf = false;
        }

        return isSelf;
    }

    /// <summary>
    /// Decides whether a cancel-like buff breaks through a Resist buff. resistBuff.paramString is a
    /// comma list of numeric BuffType values; the result is true when the incoming type is listed
    /// and its grade is at least Resist's. Example: Resist grade 2 listing the incoming type lets a
    /// grade 3 or grade 2 buff through and stops a grade 1 one. Null input is logged and returns
    /// false.
    /// </summary>
    public static bool IsCancelResistBuff( BuffData resistBuff, BuffData cancelBuff )
    {
        if ( resistBuff == null || cancelBuff == null )
        {
            Debug.LogError( "buffData has null." );
            return false;
        }

        // An unlisted type never matches, whatever its grade.
        List< int > buffList = CommonUtil.ParseStrToIntList( ",", resistBuff.paramString );

        int iListCnt = buffList.Count;
        for( int i = 0; i < iListCnt; i++ )
        {
            if ( (int)cancelBuff.type == buffList[ i ] )
            {
                if( cancelBuff.grade >= resistBuff.grade )
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Precomputes the per-tick damage of a DoT buff into buffData's tempParam1 and tempParam2,
    /// changing the object passed in, before the buff is added. Returns false only for a null
    /// buffData or caster AI; a non-DoT type passes through unchanged and returns true. Most
    /// computed values are raised to at least 1 and then capped by the target's GetLimitDamage.
    /// </summary>
    public static bool CalcDamageByDotBuff(BuffData buffData, AI ai, AI targetAi)
    {
        if (buffData == null)
        {
            Debug.LogError("buffData is Null at BuffManager::CalcDamageByDotBuff");
            return false;
        }

        if (null == ai)
        {
            return false;
        }

        // In PvE the caster's bonus is applied first, so boosted params feed the damage formulas
        // below.
        if (SharedData.IsPvEMode())
        {
            ai._buffManager.SetBonusBuffByBuffData(ref buffData);
        }

        if (IsDot(buffData.type))
        {
            if (buffData.type == BuffType.Curse)
            {
                // Curse deals param1 percent of the caster's attack. Example: param1 20 with atk
                // 1500 gives 20 × 1500 / 100 = 300 per tick, and the Curse coroutine also heals
                // the caster from this value.
                buffData.tempParam1 = Mathf.FloorToInt((float)(buffData.param1 * ai.status.atk / 100));
                if (buffData.tempParam1 < 1)
                    buffData.tempParam1 = 1;

                if (null != targetAi)
                {
                    // GetLimitDamage can return a value wider than int; reaching int.MaxValue is
                    // logged before the value is cast to int.
                    if (targetAi.GetLimitDamage(buffData.tempParam1) >= int.MaxValue)
                    {
                        Debug.LogError("GetLimitDamage is over of int.Max");
                    }

                    buffData.tempParam1 = (int)targetAi.GetLimitDamage(buffData.tempParam1);
                }
            }
            else if (buffData.type == BuffType.Snare2)
            {
                // Snare2 can carry both parts: param1 percent of caster attack into tempParam1,
                // and param2 percent of the target's max HP into tempParam2; its coroutine uses
                // tempParam1 when param1 is positive and otherwise tempParam2.
                if (buffData.param1 != 0)
                {
                    buffData.tempParam1 = Mathf.FloorToInt((float)(buffData.param1 * ai.status.atk / 100));
                    if (buffData.tempParam1 < 1)
                        buffData.tempParam1 = 1;

                    if (null != targetAi)
                    {
                        if (targetAi.GetLimitDamage(buffData.tempParam1) >= int.MaxValue)
                        {
                            Debug.LogError("GetLimitDamage is over of int.Max");
                        }

                        buffData.tempParam1 = (int)targetAi.GetLimitDamage(buffData.tempParam1);
                    }
                }

                if (buffData.param2 != 0)
                {
                    buffData.tempParam2 = Mathf.FloorToInt((float)(buffData.param2 * targetAi.status.maxhp / 100));
                    if (buffData.tempParam2 < 1)
                        buffData.tempParam2 = 1;

                    if (null != targetAi)
                    {
                        if (targetAi.GetLimitDamage(buffData.tempParam2) >= int.MaxValue)
                        {
                            Debug.LogError("GetLimitDamage is over of int.Max");
                        }

                        buffData.tempParam2 = (int)targetAi.GetLimitDamage(buffData.tempParam2);

                    }
                }
            }
            else if (buffData.type == BuffType.Charm)
            {
                // Charm takes param2 percent of caster attack into tempParam1 with no lower bound
                // of 1. param4 below is a plain fraction of the target's max HP: param4 0.05 with
                // maxhp 20000 gives 1000 into tempParam2, which the Charm coroutine adds only for
                // a matching sex.
                if (buffData.param2 != 0)
                {
                    buffData.tempParam1 = Mathf.FloorToInt((float)(buffData.param2 * ai.status.atk / 100));

                    if (null != targetAi)
                    {
                        if (targetAi.GetLimitDamage(buffData.tempParam1) >= int.MaxValue)
                        {
                            Debug.LogError("GetLimitDamage is over of int.Max");
                        }

                        buffData.tempParam1 = (int)targetAi.GetLimitDamage(buffData.tempParam1);
                    }
                }

                if (null != targetAi)
                {
                    if (buffData.param4 != 0)
                    {
                        buffData.tempParam2 = Mathf.FloorToInt((float)(buffData.param4 * targetAi.status.maxhp));
                        if (null != targetAi)
                        {
                            if (targetAi.GetLimitDamage(buffData.tempParam2) >= int.MaxValue)
                            {
                                Debug.LogError("GetLimitDamage is over of int.Max");
                            }

                            buffData.tempParam2 = (int)targetAi.GetLimitDamage(buffData.tempParam2);
                        }
                    }
                }
            }
            else if (buffData.type == BuffType.Weakness || buffData.type == BuffType.pause)
            {
                // Weakness and pause only use param2, a percent of the target's max HP, into
                // tempParam2; MaxHpRateDown deals exactly that each tick.
                if (buffData.param2 > 0)
                {
                    buffData.tempParam2 = Mathf.FloorToInt((float)(buffData.param2 * targetAi.status.maxhp / 100));
                    if (buffData.tempParam2 < 1)
                        buffData.tempParam2 = 1;

                    if (null != targetAi)
                    {
                        if (targetAi.GetLimitDamage(buffData.tempParam2) >= int.MaxValue)
                        {
                            Debug.LogError("GetLimitDamage is over of int.Max");
                        }

                        buffData.tempParam2 = (int)targetAi.GetLimitDamage(buffData.tempParam2);
                    }
                }
            }
            else
            {
                // Generic DoT: a positive param1 is a percent of caster attack and a negative one
                // is a flat amount. Example: param1 30 with atk 1000 gives 300; param1 -250 gives
                // 250.
                if (buffData.param1 != 0)
                {
                    buffData.tempParam1 = buffData.param1 > 0 ? Mathf.FloorToInt((float)(buffData.param1 * ai.status.atk / 100)) : Mathf.FloorToInt((float)(buffData.param1 * -1));
                    if (buffData.tempParam1 < 1)
                        buffData.tempParam1 = 1;

                    if (null != targetAi)
                    {
                        if (targetAi.GetLimitDamage(buffData.tempParam1) >= int.MaxValue)
                        {
                            Debug.LogError("GetLimitDamage is over of int.Max");
                        }

                        buffData.tempParam1 = (int)targetAi.GetLimitDamage(buffData.tempParam1);
                    }
                }
                else if (buffData.param2 > 0)
                {
                    if (null != targetAi &&
                        (buffData.type == BuffType.Burn ||
                         buffData.type == BuffType.Burn2 ||
                         buffData.type == BuffType.Freeze2))
                    {
                        buffData.tempParam2 = Mathf.FloorToInt((float)(buffData.param2 * targetAi.status.maxhp / 100));
                    }
                    else
                    {
                        buffData.tempParam2 = Mathf.FloorToInt((float)(buffData.param2 * ai.status.maxhp / 100));
                    }

                    if (buffData.tempParam2 < 1)
                        buffData.tempParam2 = 1;

                    if (null != targetAi)
                    {
                        if (targetAi.GetLimitDamage(buffData.tempParam2) >= int.MaxValue)
                        {
                            Debug.LogError("GetLimitDamage is over of int.Max");
                        }

                        buffData.tempParam2 = (int)targetAi.GetLimitDamage(buffData.tempParam2);
                    }
                }
            }

        }

        return true;
    }


    /// <summary> hitbuff中にこのtypeがあるならダメージ比に回避計算を無視するか判定 </summary>
    public static bool CheckIgnoreDodge( HitData hitData )
    {
        // Either type on the hit is enough; a hit carrying neither returns false.
        if ( hitData.HasBuffType( BuffType.UnableToTransforml ) ||
             hitData.HasBuffType( BuffType.UnableToRevival ) )
        {
            return true;
        }

        return false;
    }
    #endregion


    #region MonoBehaviour
    /// <summary>
    /// InitComponent runs first so the owning Unit knows this component; bufTable_ and the sets
    /// exist only after this, which is why readers called earlier see null and return defaults.
    /// </summary>
    void Awake()
    {
        InitComponent();
        ai_ = GetComponent< AI >();

        // BuffTypeComparer supplies key equality and hashing for the enum keys.
        bufTable_ = new Dictionary< BuffType, BuffData >( new BuffTypeComparer() );

        immuneTable_ = new HashSet< BuffType >();
        immuneTable_P = new HashSet<BuffType>();
        immuneTable_Pet = new HashSet<BuffType>();
        immuneTable_E = new HashSet<BuffType>();
        immuneTable_Ani = new HashSet<BuffType>();
        immune2Table_ = new HashSet< BuffType >();
        immune3Table_ = new HashSet<BuffType>();

        resistCleanseTable = new HashSet< BuffType >();
    }

    /// <summary>
    /// The list is static, so one manager being destroyed clears it for all of them.
    /// </summary>
    void OnDestroy()
    {
        removeList_.Clear();
    }

    /// <summary>
    /// Expires buffs once per frame, in two phases, because removing from bufTable_ while
    /// enumerating it throws. Nothing expires while the level UI is fading or the stage animation
    /// plays.
    /// </summary>
    void Update()
    {
        if ( LevelUIManager.IsFading() || StageAnimationUI.IsPlaying() )
        {
            return;
        }

        removeList_.Clear();

        //  Update Buffer Time
        foreach ( KeyValuePair< BuffType, BuffData > pair in bufTable_ )
        {
            // IsBuffEnd is decided inside BuffData; Anger combo buffs are reset through
            // ComboManager as they are collected.
            BuffData buffData = pair.Value;

            if ( buffData.IsBuffEnd() )
            {
                RemoveComboBuff( buffData.isComboBuff, buffData );
                removeList_.Add( buffData.type );
            }
        }

        BuffType type = BuffType.None;

        //  Delete End Buffer
        for ( int i = 0, max = removeList_.Count; i < max; i++ )
        {
            // OnRemoveBuff must come before RemoveBuffTable: it reads the entry through
            // GetBuffData for params, behavior and effect names, which are gone once the table
            // entry is removed.
            type = removeList_[ i ];
            OnRemoveBuff( type );
            RemoveBuffTable( type );
        }

        removeList_.Clear();
    }
    #endregion


    #region Buff Method
    public override void InitComponent()
    {
        // The owner is the Unit on the parent transform, so this component is expected to sit on a
        // child of the unit's root.
        ComponentOwner = transform.parent.GetComponent< Unit >();
        if ( null != ComponentOwner )
            ComponentOwner.SetCompoent< BuffManager >( this );
    }

    /// <summary>
    /// Applies a batch immediately: each element's delay is set to zero on the caller's own
    /// objects, which skips DelayBuffScheduler, and no failure callback is passed.
    /// </summary>
    public void AddBuff(BuffData[] buffList, bool isTag=false, bool a_isEnforce = false)
    {
        if (buffList == null)
            return;

        for (int i = 0, max = buffList.Length; i < max; i++)
        {
            BuffData buffData = buffList[i];
            buffData.delay = 0;
            AddBuff(buffData, isTag, null, a_isEnforce);
        }
    }

    public delegate void OnBuffFail(AI targetAI);
    /// <summary>
    /// Main entry for applying a buff. A GuildShadow unit first shortens the buff to its
    /// ShadowTimer's remaining time; a positive delay hands the buff to DelayBuffScheduler instead
    /// of applying it now; otherwise a SuperBarrier charge may absorb it before AddBuffProcess runs
    /// the full checks.
    /// </summary>
    public void AddBuff(BuffData buffData, bool isTag = false, OnBuffFail onBuffFail = null, bool a_isEnforce = false, bool a_isRandomType=false)
    {
        if (ai_.summonType == SummonType.GuildShadow && ai_.ShadowTimer)
        {
            // Example: 4 s left on the shadow timer and a 10 s buff gives a 4 s buff; a 3 s buff
            // stays 3 s.
            buffData.time = (buffData.time > ai_.ShadowTimer.remainTime) ? ai_.ShadowTimer.remainTime : buffData.time;
        }

        if (0 < buffData.delay)
        {
            // Monsters are scheduled by AI reference and everyone else by csn; the flags are
            // forwarded unchanged.
            if (ai_.CharType == CharacterType.Monster)
            {
                DelayBuffScheduler.instance.RegisterMonsterSchedule(ai_, buffData, isTag, onBuffFail, a_isEnforce);
            }
            else
            {
                DelayBuffScheduler.instance.RegisterPlayerSchedule(ai_.csn, buffData, isTag, onBuffFail, a_isEnforce);
            }
        }
        else
        {
            bool noRunOk = false;

            // SuperBarrier keeps param1 as its charge limit and tempParam1 as charges used. A
            // cancel or debuff spends one charge and is dropped. Example: param1 3 blocks three
            // such buffs; on the third, tempParam1 reaches 3, so the barrier is removed instead of
            // re-stored.
            if (IsExist(BuffType.SuperBarrier))
            {
				BuffData superBarrierBuff = GetBuffData(BuffType.SuperBarrier);
				if (superBarrierBuff != null && superBarrierBuff.param1 > superBarrierBuff.tempParam1)
				{
                    if ( IsCancel( buffData.type ) || IsDebuff( buffData ) )
                    {
						superBarrierBuff.tempParam1++;
						noRunOk = true;

                        // The block marker is not shown during replay playback.
                        if( SharedData.recordMode != RecordMode.Play )
						    DamageManager.Instance.SetDamagePoint( ai_.cachedRootTransform, "p", ai_.GetHeight(), null, Color.white, 0.2f );
					}
					if (superBarrierBuff.param1 <= superBarrierBuff.tempParam1)
					{
						RemoveBuff(superBarrierBuff.type);
					}
					else
					{
						// UpdateBuff re-stores the barrier with its raised count; this runs even
						// when the incoming buff was beneficial and spent no charge.
						UpdateBuff(superBarrierBuff);
					}
				}
			}

			// Only a buff that did not spend a charge continues to the full checks.
			if ( !noRunOk )
                AddBuffProcess(buffData, isTag, false, onBuffFail, a_isEnforce, a_isRandomType);
        }
    }

    /// <summary>
    /// Replay path: applies a recorded buff with no rejection checks, replacing any entry of the
    /// same type and showing both text and effect, with no earlier stacking entry assumed.
    /// </summary>
    public void AddBuff_PVPPlay( BuffData buffData )
    {
        RemoveBuffTable( buffData.type );
        AddBuffTable( buffData.type, buffData.Clone() );
        OnAddBuff( buffData.type, buffData, false, true, true, false );
    }

    /// <summary>
    /// Re-stores an existing entry without OnRemoveBuff or OnAddBuff, so no effect restarts.
    /// Heal-style coroutines that compare their held entry with GetBuffData end at their next check
    /// once the stored object changes. If the type is absent, this falls back to a full AddBuff.
    /// </summary>
    public void UpdateBuff(BuffData buffData)
    {
        if ( IsExist( buffData.type ) )
        {
            RemoveBuffTable( buffData.type );
            AddBuffTable( buffData.type, buffData.Clone() );
        }
        else
        {
            AddBuff( buffData );
        }
    }

    /// <summary>
    /// Drops every buff. OnRemoveBuff runs first for each when requested, stopping effects and
    /// undoing immune lists; cancel conditions are always unregistered. The table is cleared
    /// directly, so RemoveBuffTable's per-entry steps (behavior OnRemoveBuffTable, Chaos move-speed
    /// refresh) do not run here.
    /// </summary>
    public void ClearAllBuff( bool bOnRemoveBuff=true )
    {
        if ( null == bufTable_ )
            return;

        if( bOnRemoveBuff )
        {
            foreach ( KeyValuePair< BuffType, BuffData > pair in bufTable_ )
            {
                BuffData buffData = pair.Value;
                OnRemoveBuff( buffData.type );
            }
        }

        foreach( KeyValuePair< BuffType, BuffData > pair in bufTable_ )
        {
            BuffData buffData = pair.Value;
            if ( buffData.cancelCondition != CancelCondition.None )
            {
                ai_.RemoveBuffCnacelConditionTable( buffData );
            }
        }

        bufTable_.Clear();
    }

    /// <summary>
    /// Clears buffs on revive, keeping transition types; keys are collected first and removed after
    /// the loop, since removing during enumeration throws.
    /// </summary>
    public void ClearAllBuffRevive()
    {
        if ( null == bufTable_ )
            return;

        List< BuffType > removeBuffTypeList = new List< BuffType >();
        
        // さすがに削除しながらだと駄目だよな…
        foreach( KeyValuePair< BuffType, BuffData > pair in bufTable_ )
        {
            BuffData buffData = pair.Value;

            if ( IsTransitionBuff( buffData.type ) == false )
            {
                OnRemoveBuff( buffData.type );
                if ( buffData.cancelCondition != CancelCondition.None )
                    ai_.RemoveBuffCnacelConditionTable( buffData );

                removeBuffTypeList.Add( pair.Key );
            }
        }

        for ( int i = 0; i < removeBuffTypeList.Count; i++ )
        {
            bufTable_.Remove( removeBuffTypeList[ i ] );
        }
    }


	/// <summary>
	/// Clears buffs when tagging out, keeping only Revival, with the same collect-then-remove order
	/// as ClearAllBuffRevive.
	/// </summary>
	public void ClearBuffAtTag()
	{
		if ( null == bufTable_ )
			return;
		
		if( removeTypes == null )
			removeTypes = new List<BuffType>();
		removeTypes.Clear ();

		foreach( KeyValuePair< BuffType, BuffData > pair in bufTable_ )
		{
			BuffData buffData = pair.Value;
			if (buffData.type != BuffType.Revival)
			{
				OnRemoveBuff( buffData.type );
				if( buffData.cancelCondition != CancelCondition.None )
					ai_.RemoveBuffCnacelConditionTable( buffData );

				removeTypes.Add ( pair.Key );
			}
		}
		
		for (int i = 0; i < removeTypes.Count; i++ )
		{
			bufTable_.Remove( removeTypes[ i ] );
		}
	}



    /// <summary>
    /// Returns the live stored entry, so callers that change it (dotCnt, tempParam fields, the
    /// stack raise of param1) change the held buff. Null when absent or before Awake.
    /// </summary>
    public BuffData GetBuffData( BuffType type )
    {
        if ( null == bufTable_ || IsExist( type ) == false )
            return null;

        return bufTable_[ type ];
    }

    /// <summary>
    /// Stops at the first match, so the list holds at most one buff, the first whose comboBuffIndex
    /// equals the index in dictionary order.
    /// </summary>
    public List< BuffData > GetComboBuffList( int comboIndex )
    {
        List< BuffData > buffList = new List<BuffData>();

        foreach( KeyValuePair< BuffType, BuffData > pair in bufTable_ )
        {
            BuffData buffData = pair.Value;

            if ( null != buffData && comboIndex == buffData.comboBuffIndex )
            {
                buffList.Add( buffData );
                break;
            }
        }
            

        return buffList;
    }

    public bool IsExist(BuffType type)
    {
        if ( null == bufTable_ )
            return false;

        return bufTable_.ContainsKey( type );
    }

    /// <summary>
    /// Plain Invincible, or any of the types IsExistInvincibleType treats as invincible.
    /// </summary>
    public bool IsExistInvincible()
    {
        if ( null == bufTable_ )
            return false;
        
        if ( bufTable_.ContainsKey( BuffType.Invincible )
        ||   IsExistInvincibleType() )
        {
            return true;
        }
        
        return false;
    }

    public bool IsExistInvincibleType()
    {
        // Besides the invincible variants, Congratu, Awake, the self-petrification types, Resist
        // and WhiteHeat all count.
        if ( null == bufTable_ )
            return false;

        if ( bufTable_.ContainsKey( BuffType.Invincible_TeamChange )
        ||   bufTable_.ContainsKey( BuffType.Invincible_Sys )
        ||   bufTable_.ContainsKey( BuffType.Invincible_Box )
        ||   bufTable_.ContainsKey( BuffType.Congratu )
        ||   bufTable_.ContainsKey( BuffType.Awake )
        ||   bufTable_.ContainsKey( BuffType.PetrificationSelf )
        ||   bufTable_.ContainsKey( BuffType.PetrificationHealSelf )
        ||   bufTable_.ContainsKey( BuffType.Invincible_Stun )
		||   bufTable_.ContainsKey( BuffType.Invincible_Ani )
		||   bufTable_.ContainsKey( BuffType.Resist ) 
		|| bufTable_.ContainsKey( BuffType.WhiteHeat ) )
        {
            return true;
        }

        return false;
    }

    public bool IsExistIgnoreLeaderSkillLock()
    {
        if ( null == bufTable_ )
            return false;
        
        if ( bufTable_.ContainsKey( BuffType.Immune_LeaderSkillLock ) )
        {
            return true;
        }
        
        return false;
    }

    /// <summary>
    /// True only when the holder's sole invincibility is Invincible_Ani and the hitter holds
    /// IGnore_Buffaction or one of the Ignore_Invincible_Ani variants. Example: target with only
    /// Invincible_Ani, hitter with Ignore_Invincible_Ani_P gives true; add Invincible_Sys on the
    /// target and the result is false. _hitterAi must not be null.
    /// </summary>
    public bool ExclusionOfCertainUnlimitedBuffs( AI _hitterAi )
    {
        if ( null == bufTable_ )
            return false;

        // Any of these stronger states wins before the hitter is even checked.
        if ( true == bufTable_.ContainsKey( BuffType.Invincible ) ||
            true == bufTable_.ContainsKey( BuffType.Invincible_TeamChange ) ||
            true == bufTable_.ContainsKey( BuffType.Invincible_Sys ) ||
            true == bufTable_.ContainsKey( BuffType.Invincible_Box ) ||
            true == bufTable_.ContainsKey( BuffType.Congratu ) ||
            true == bufTable_.ContainsKey( BuffType.Awake ) ||
            true == bufTable_.ContainsKey( BuffType.PetrificationSelf ) ||
            true == bufTable_.ContainsKey( BuffType.PetrificationHealSelf ) ||
            true == bufTable_.ContainsKey( BuffType.Invincible_Stun ) ||
            true == bufTable_.ContainsKey( BuffType.Resist ) ||
            true == bufTable_.ContainsKey( BuffType.WhiteHeat ) )
        {
            return false;
        }


        if ( true == _hitterAi._buffManager.IsExist( BuffType.IGnore_Buffaction ) || 
            true == _hitterAi._buffManager.IsExist( BuffType.Ignore_Invincible_Ani ) ||
            true == _hitterAi._buffManager.IsExist( BuffType.Ignore_Invincible_Ani_P ) ||
            true == _hitterAi._buffManager.IsExist(BuffType.Ignore_Invincible_Ani_pet) ||
            true == _hitterAi._buffManager.IsExist(BuffType.Ignore_Invincible_Ani_E) )

        {
            if ( true == bufTable_.ContainsKey( BuffType.Invincible_Ani ) )
            {
                return true;
            }
        }
        return false;
    }

    public bool IsExistSilence()
    {
        if ( null == bufTable_ )
            return false;

        // Burn2 and several non-silence types also count as silence.
        if ( bufTable_.ContainsKey( BuffType.Silence )
        ||   bufTable_.ContainsKey( BuffType.Raid_Silence )
        ||   bufTable_.ContainsKey( BuffType.Burn2 )
        ||   bufTable_.ContainsKey( BuffType.All_Panic )
        ||   bufTable_.ContainsKey( BuffType.RangeReduce2 )
        ||   bufTable_.ContainsKey( BuffType.Pollution )
        ||   bufTable_.ContainsKey( BuffType.DisinFection )
		||   bufTable_.ContainsKey( BuffType.Explosive_Fire ) )
        {
            return true;
        }
        
        return false;
    }

    public bool IsExistPetrification()
    {
        if ( null == bufTable_ )
            return false;

        if ( bufTable_.ContainsKey( BuffType.Petrification )
        ||   bufTable_.ContainsKey( BuffType.PetrificationSelf ) 
        ||   bufTable_.ContainsKey( BuffType.PetrificationHealSelf ) )
        {
            return true;
        }

        return false;
    }

    public bool IsExistPetrificationSelf()
    {
        if ( null == bufTable_ )
            return false;

        if ( bufTable_.ContainsKey( BuffType.PetrificationSelf ) 
        ||   bufTable_.ContainsKey( BuffType.PetrificationHealSelf ) )
        {
            return true;
        }

        return false;
    }

    public bool IsExistReflection()
    {
        if ( null == bufTable_ )
            return false;

        if ( bufTable_.ContainsKey( BuffType.Reflection ) 
        ||   bufTable_.ContainsKey( BuffType.NoDamage_Reflection ) 
		||   bufTable_.ContainsKey( BuffType.HolySpirit ) )
        {
            return true;
        }

        return false;
    }

    public bool IsExistNoDamage()
    {
        if ( null == bufTable_ )
            return false;

        if ( bufTable_.ContainsKey( BuffType.NoDamage_Reflection ) 
        ||   bufTable_.ContainsKey( BuffType.Transform_Ready ) 
        ||   bufTable_.ContainsKey( BuffType.Melee_Invincible )
        ||   bufTable_.ContainsKey( BuffType.Impregnable ) )
        {
            return true;
        }

        return false;
    }

    public bool IsExistEquipPassiveLock()
    {
        if ( null == bufTable_ )
            return false;

        if ( bufTable_.ContainsKey( BuffType.EquipPassiveLock ) )
        {
            return true;
        }

        return false;
    }

    /// <summary> バフタイプチェック用 </summary>
    public bool IsExistSuperArmor()
    {
        // Besides the super-armor variants, every invincible, berserk and petrification state and
        // several defensive buffs count as super armor.
        if ( null == bufTable_ )
            return false;

        if ( bufTable_.ContainsKey( BuffType.SuperArmor ) 
		|| bufTable_.ContainsKey( BuffType.SuperArmor_P )        
		|| bufTable_.ContainsKey( BuffType.SuperArmor_Pet )
		|| bufTable_.ContainsKey( BuffType.SuperArmor_E )
		|| bufTable_.ContainsKey( BuffType.SuperArmor_Ani )
		|| bufTable_.ContainsKey( BuffType.Invincible )
		|| bufTable_.ContainsKey( BuffType.Invincible_TeamChange )
		|| bufTable_.ContainsKey( BuffType.Invincible_Ani )
		|| bufTable_.ContainsKey( BuffType.Invincible_Sys )
		|| bufTable_.ContainsKey( BuffType.Invincible_Box )
		|| bufTable_.ContainsKey( BuffType.Congratu )
		|| bufTable_.ContainsKey( BuffType.Berserk )
		|| bufTable_.ContainsKey( BuffType.Berserk_P )
		|| bufTable_.ContainsKey( BuffType.Berserk_Pet )
		|| bufTable_.ContainsKey( BuffType.Berserk_E )
		|| bufTable_.ContainsKey( BuffType.Berserk_Ani )
		|| bufTable_.ContainsKey( BuffType.Awake )
		|| bufTable_.ContainsKey( BuffType.Petrification )
		|| bufTable_.ContainsKey( BuffType.PetrificationSelf )
		|| bufTable_.ContainsKey( BuffType.PetrificationHealSelf )
		|| bufTable_.ContainsKey( BuffType.NoDamage_Reflection )
		|| bufTable_.ContainsKey( BuffType.Berserk_Legendary ) 
		|| bufTable_.ContainsKey( BuffType.Resist ) 
		|| bufTable_.ContainsKey( BuffType.Amuse ) 
		|| bufTable_.ContainsKey( BuffType.Melee_Invincible ) 
		|| bufTable_.ContainsKey( BuffType.Dragon_Fury ) 
		|| bufTable_.ContainsKey( BuffType.Impregnable ) 
		|| bufTable_.ContainsKey( BuffType.WhiteHeat )
        || bufTable_.ContainsKey(BuffType.switchon))
        {
            return true;
        }

        return false;
    }

    public bool IsExistNoMiss()
    {
        if ( null == bufTable_ )
            return false;

        // Seriesatk counts as no-miss too.
        if ( bufTable_.ContainsKey( BuffType.NoMiss )
        || bufTable_.ContainsKey( BuffType.NoMiss_L )
		|| bufTable_.ContainsKey( BuffType.Seriesatk ) )
        {
            return true;
        }

        return false;
    }

    public bool IsExistSkillLock()
    {
        if ( null == bufTable_ )
            return false;

        if ( bufTable_.ContainsKey( BuffType.SkillLock )
        ||   bufTable_.ContainsKey( BuffType.SkillLock_Heal ) )
        {
            return true;
        }

        return false;
    }

    /// <summary> 絶えず死に続ける状態を保つ可能性のあるタイプチェック </summary>
    public bool IsImmortalType()
    {
        // Cure counts alongside the two immortal types.
        if ( null == bufTable_ )
            return false;

        if ( bufTable_.ContainsKey( BuffType.Immortal )
			|| bufTable_.ContainsKey( BuffType.Absol_Immortal )
		    || bufTable_.ContainsKey( BuffType.Cure ) )
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Spends a SuperBarrier charge for a passive skill rather than for a buff, using the same
    /// counting as AddBuff, and returns true whenever SuperBarrier is held, even with no charges
    /// left. When passiveData is given, a new timer entry puts that passive on cooldown as if it
    /// had fired.
    /// </summary>
    public bool IsSuperBarrier(PassiveSkillData passiveData, int passiveindex)
    {
        if(IsExist(BuffType.SuperBarrier))
        {
            BuffData superBarrierBuff = GetBuffData(BuffType.SuperBarrier);
            if (superBarrierBuff != null && superBarrierBuff.param1 > superBarrierBuff.tempParam1)
            {
                superBarrierBuff.tempParam1++;
                if (SharedData.recordMode != RecordMode.Play)
                    DamageManager.Instance.SetDamagePoint(ai_.cachedRootTransform, "p", ai_.GetHeight(), null, Color.white, 0.2f);
                if (superBarrierBuff.param1 <= superBarrierBuff.tempParam1)
                {
                    RemoveBuff(superBarrierBuff.type);
                }
                else
                {
                    UpdateBuff(superBarrierBuff);
                }
            }

            if (passiveData != null)
            {
                //パッシブクールタイムを進める
                float coolTimeBase = passiveData.coolTime;
                //バフアクションディレイで調整されているバフは、クールタイムにバフアクションディレイを反映しておく
                float delayTime_ByBuffAction = passiveData.GetDelayTime_byBuffData();
                // Example: coolTime 10 and a buff-action delay of 2 give remainTime 12 with
                // delayTime 2 for the new timer entry.
                SkillTimeData passiveTimerData = new SkillTimeData();
                passiveTimerData.skillIndex = passiveindex;
                passiveTimerData.remainTime = coolTimeBase + delayTime_ByBuffAction;
                passiveTimerData.delayTime = delayTime_ByBuffAction;
                passiveTimerData.passiveOff = false;
                ai_._skillManager.passiveTimeTable.Add(passiveTimerData);
            }

            return true;
        }
        return false;
    }

	#endregion

	#region Add Buff
    /// <summary>
    /// Runs the gate checks in a fixed order; any early return drops the buff silently, and only
    /// the immune-style rejection calls onBuffFail. Then it resolves same-type overlap by grade,
    /// stores the buff, and calls OnAddBuff. a_isServer is true only from AddBuff_Raid and switches
    /// the immunity branch.
    /// </summary>
    private void AddBuffProcess(BuffData buffData, bool isTag, bool a_isServer = false, OnBuffFail onBuffFail = null, bool a_isEnforce = false, bool a_isRandomType=false)
    {
        if ( true == ai_.IsDead() )
        {
            return;
        }

        // Units in the NPC party slot never take buffs.
        if( ai_.partyIndex == CommonData.NpcIndex )
            return;

		// A GuildShadow ignores buffs whose caster is on the opposite side by IsEnemy.
		if( ai_.summonType == SummonType.GuildShadow && 
            buffData.casterAI != null && 
            ai_.IsEnemy () != buffData.casterAI.IsEnemy() )
		{
			return;
		}

        if (SharedData.IsPvEMode())
        {
            // buffData is passed by ref, so the bonus may change or replace the caller's object
            // before the checks below read it.
            SetBonusBuffByBuffData(ref buffData);
        }

        // During PvP replay playback buffs arrive through AddBuff_PVPPlay instead, so this path
        // ignores them.
        if ( SharedData.GetGameMode() == GameMode.PvP && SharedData.recordMode == RecordMode.Play )
            return;

        BuffType bufType = BuffType.None;

        // bufType is the resolved type and becomes the table key; the random kinds are resolved
        // here, the per-type one using the character's attack type.
        if ( buffData.IsRandomBuffType() )
        {
            // ランダム型バフなので、ここで決定する
            bufType = buffData.SetTypeAtRandomValue();
        }
        else if (buffData.IsRandomBuffType_EachType())
        {
            // ランダム型バフ（各タイプ）なので、ここで決定する
            bufType = buffData.SetTypeAtRandomValue_EachType(CharacterDataManager.GetCharacterAttackType(ai_.characterId));
        }
        else
        {
            bufType = buffData.type;
        }

        if( BuffType.None == bufType )
            return;

        if( ai_.IsReviveState() )
        {
            // A unit in revive state takes no heal type.
            if ( IsHeal( bufType ) )
                 return;
        }

		// Shadow3 accepts only self-type buffs, and the next check drops non-leader self buffs for
		// all shadows. Combined, Shadow3 takes only leader self buffs, while Shadow and Shadow2
		// take debuffs and leader self buffs.
		if( ai_.summonType == SummonType.Shadow3 ){
			if(!IsSelf(buffData.type)) return;
		}

		if( ai_.summonType == SummonType.Shadow || 
		    ai_.summonType == SummonType.Shadow2 || 
		    ai_.summonType == SummonType.Shadow3 ){
			if ( buffData.isLeaderBuff == false && IsSelf(buffData.type) ) return;
		}

        // UnableToRevival only lands on a unit that currently holds Revival.
        if ( buffData.type == BuffType.UnableToRevival && !IsExist( BuffType.Revival ) )
            return;

        if ( buffData.type == BuffType.SkillLock_Leader )
        {
            if( IsExistIgnoreLeaderSkillLock() )
                return;
        }

		//防御無効化条件付き厳禁チェック
		if (IsExist (BuffType.Invincible_weakpoint)) {
			AI hitterAI = buffData.casterAI;
			if( hitterAI != null && ai_.GetMyTeam()!=hitterAI.GetMyTeam() ){
				BuffData invincible_weakpoint = GetBuffData (BuffType.Invincible_weakpoint);
				if (invincible_weakpoint != null) {

					bool hasWeakPoint = false;
					List< int > parameterList = CommonUtil.ParseStrToIntList( ",", invincible_weakpoint.paramString );
					int size = parameterList.Count;
					for( int i = 0; i < size; i++ )
					{
						BuffType buffType = (BuffType)parameterList[ i ];
						if (hitterAI._buffManager.IsExist (buffType)) {
							hasWeakPoint = true;
							break;
						}
					}
					
					if( !hasWeakPoint ){
						return;
					}
				}
			}
		}

        // Ordeal mode drops every cancel type.
        if ( SharedData.GetGameMode() == GameMode.Ordeal &&
             IsCancel( bufType ) )
        {
            return;
        }

        // When buffActive ends up true the buff is rejected. Only the first matching else-if
        // branch below decides it.
        bool buffActive = false;

        // Held cleanse-type buffs reject debuffs first, then held cancels reject self buffs.
        if ( IsImmuneStateOfDebuff_byBuffCleanse( buffData ) )
        {
            buffActive = true;
        }
        else if (IsImmuneStateOfBuff_byDebuffCancel(buffData))
        {
            buffActive = true;
        }
		else if( IsExist(BuffType.retribution) )
		{
			// With retribution held, the buff is rejected when the caster's current target holds
			// Immune_Retribution of a higher grade than the buff. The check looks at the caster's
			// target, not at the holder.
			AI casterAI = buffData.casterAI;
			if (casterAI != null)
			{
				AI targetAI = casterAI._targetAI;
				if (targetAI != null)
				{
					BuffData immuneRetributionBuff = targetAI._buffManager.GetBuffData(BuffType.Immune_Retribution);

					if (immuneRetributionBuff != null && immuneRetributionBuff.grade > buffData.grade)
					{
						buffActive = true;
					}
				}
			}
		}
		else if( !IsSelf( ref buffData ) && IsExist( BuffType.ResistCleanse ) &&
			!resistCleanseTable.Contains( buffData.type ) )
		{
			// Under ResistCleanse, debuffs not in the allowed set are rejected; in BossRaid and
			// AWRaid a marker is shown unless Invincible_Sys is held.
			if( SharedData.GetGameMode() == GameMode.BossRaid || SharedData.GetGameMode() == GameMode.AWRaid )
			{
				if( !IsExist( BuffType.Invincible_Sys ) ) // 解呪防御無敵がかかってる場合表示しない
                    DamageManager.Instance.SetDamagePoint( ai_.cachedRootTransform, "i", ai_.GetHeight(), null, Color.white, 0.2f );
			}
			buffActive = true;
		}
        else if ( !a_isServer )
        {
            // Every immune table is checked even after one already matched, so several chance
            // rolls, markers and log entries can happen for one buff.
            if( IsImmuneState_byImmuneTable( buffData, BuffType.Immune, immuneTable_ ) )
                buffActive = true;
			if( IsImmuneState_byImmuneTable( buffData, BuffType.Immune_P, immuneTable_P ) )
				buffActive = true;
			if( IsImmuneState_byImmuneTable( buffData, BuffType.Immune_Pet, immuneTable_Pet ) )
				buffActive = true;
			if( IsImmuneState_byImmuneTable( buffData, BuffType.Immune_E, immuneTable_E ) )
				buffActive = true;
			if( IsImmuneState_byImmuneTable( buffData, BuffType.Immune_Ani, immuneTable_Ani ) )
				buffActive = true;
			if( IsImmuneState_byImmuneTable( buffData, BuffType.Immune2, immune2Table_ ) )
                buffActive = true;

			// For a debuff under ALL_Immune this assignment replaces the table results above.
			// Example: ALL_Immune grade 3 listing Stun lets a grade 2 Stun land, rejects a grade 3
			// Stun, and rejects an unlisted Poison.
			if( IsDebuff(buffData) && IsExist (BuffType.ALL_Immune) )
			{
				buffActive = IsImmuneState_byAllImmuneTable( buffData, BuffType.ALL_Immune, immune3Table_ );
			}
		}
        else
        {
			// Raid path: a buff whose caster holds any Ignore_Invincible_Ani variant is rejected.
			if( buffData.casterAI != null )
			{
				if( buffData.casterAI._buffManager.IsExist( BuffType.Ignore_Invincible_Ani ) ||
					buffData.casterAI._buffManager.IsExist( BuffType.Ignore_Invincible_Ani_P ) ||
					buffData.casterAI._buffManager.IsExist( BuffType.Ignore_Invincible_Ani_pet ) ||
					buffData.casterAI._buffManager.IsExist( BuffType.Ignore_Invincible_Ani_E ) )
				{
					buffActive = true;
				}
			}
        }

		if(buffActive)
        {
            // Die_Transform is never rejected here; any other rejected buff calls onBuffFail with
            // this AI.
            if( buffData.type != BuffType.Die_Transform )
            {
                if ( onBuffFail != null )
                    onBuffFail( ai_ );
                return;
            }
        }


        // A debuff on a character under Debuff_Protection is passed to AddBuff of
        // the live protector, so the receiver's delay, barrier and immunity rules apply there. The
        // protector is checked against its transformAI or previousAI when hidden. If none is
        // active and alive, the debuff lands here.
        if (!IsSelf(ref buffData) && IsExist(BuffType.Debuff_Protection ) )
        {
            // The debuff is passed to the protector's own AddBuff, so it runs the protector's full
            // checks, including another Debuff_Protection there.
            BuffData protect = GetBuffData(BuffType.Debuff_Protection);
            if( protect != null && protect.casterAI!=null )
            {// かばえる対象がいた
                AI protectAI = protect.casterAI; 
                if( protectAI.cachedRootGameObject.activeInHierarchy == false  )//透明になってる場合
                {
                    //本来であれば死んで、次のタグキャラにおいて変身しているはずです、
                    if( protectAI.transformAI!=null )
                    {
                        protectAI = protectAI.transformAI;
                    }
                    else if( protectAI.previousAI!=null)
                    {
                        // 自身が変身の場合
                        protectAI = protectAI.previousAI;
                    }

                    if( protectAI.cachedRootGameObject.activeInHierarchy == false  )
                        protectAI = null; //間違ってるので、かばえるキャラがいなくする
                }

                if( protectAI!=null && protectAI.IsDead()==false )
                {//全ての死亡条件
                    protectAI._buffManager.AddBuff ( buffData );


                    // protect.paramString names the effect played on the protected unit when the
                    // redirect happens.
                    if (protect.displayEff && !ai_.hide_buffEffect && !string.IsNullOrEmpty(protect.paramString))
                    {
                        ai_._aniCtrl.SendEffectSignal( protect.paramString );
                    }
                    
                    return;//もどす
                }
            }
        }


        if ( SharedData.recordMode == RecordMode.Record )
        {
            // Logged after the rejection checks but before the grade comparison, so a buff later
            // dropped for its lower grade is still recorded.
            PvPLogRecorder.AddBuff( LevelManager.instance.ElapsedPlayTime, ai_.pvpIndex, bufType, buffData.time, buffData.param1, buffData.param2 );
        }


        // runRemoveBuff marks that a same-type entry was replaced and reaches OnAddBuff as
        // bExtended. DoT cases then skip starting another coroutine, because the running one looks
        // the type up every tick and continues on the new entry.
        bool runRemoveBuff = false;
        bool needPrevStackBuff = false;

        // Overwritten below with the duration SetCalculateBuffTime computes for this AI.
        float buffTime = buffData.time;

        // 処理前にタイプ別処理
        if ( IsExist( bufType ) )
        {
            //  持続回復は継続型のみ回復
            if ( bufType == BuffType.salvation || bufType == BuffType.Heal || bufType == BuffType.Heal_Cleanse || bufType == BuffType.Heal3 || bufType == BuffType.Heal_L  )
            {
                // A single-tick heal (tick equal to time) on top of an existing one is applied
                // once now and not stored, so the continuous heal keeps its entry and coroutine.
                if( buffData.tick == buffData.time )
                {
                    if ( SetAntiHeal( buffData ) )
                        ProcessHeal( buffData );
                    return;
                }
            }
            else if ( bufType == BuffType.Heal2 || bufType == BuffType.Heal2_Cleanse )
            {
                if( buffData.tick == buffData.time )
                {
                    // Heal2 targets the weakest party member; with maintainTag the HP-rate
                    // threshold passed is 1.
                    long targetIndex = -1;

                    if ( !buffData.maintainTag )
                    {
                        targetIndex = LevelManager.instance.GetLowestParty( ai_.GetHPRate() );
                    }
                    else
                    {
                        targetIndex = LevelManager.instance.GetLowestParty( 1f );
                    }

                    if ( SetAntiHeal( buffData ) )
                        ProcessHeal2( ref buffData, targetIndex );

                    return;
                }
            }

            // Duration as adjusted for this AI; the stored clone gets this value below.
            buffTime = buffData.SetCalculateBuffTime( ai_ );

            BuffData prevBuffData = bufTable_[ bufType ];

            if ( null != prevBuffData )
            {
                // A stacking entry that is still stacking means the running RaiseStackBuf will
                // continue on the new entry, so ProcessStack is skipped in OnAddBuff.
                if ( IsStackable( bufType ) && prevBuffData.stackBuf == true )
				{
                    needPrevStackBuff = true;
                }
                
                // Equal or higher grade replaces the held buff; lower grade drops the new one.
                // Example: held grade 2 is replaced by grade 2 or 3 and kept against grade 1.
                if ( prevBuffData.grade <= buffData.grade )
                {
                    if ( prevBuffData.displayEff && !ai_.hide_buffEffect )
                    {
                        // The name is rebuilt through the same steps OnAddBuff used, so the stop
                        // signal matches the effect that was started.
                        StringBuilder effTextName = new StringBuilder( 128 );
                        StringBuilder effName = new StringBuilder( 128 );

                        parserBuff_Text( bufType, prevBuffData.displayEff, prevBuffData.displayTxt, ref effTextName, ref effName );

                        _HC_ParseBuffEffect( bufType, prevBuffData.displayEff, ref effName );
                        SetStaticEffName( prevBuffData, prevBuffData.displayEff, prevBuffData.displayTxt, ref effTextName, ref effName );
                        SetChangeHitEffectName( ai_, prevBuffData, prevBuffData.displayEff, ref effName );

                        ai_._aniCtrl.SendEffectStopSignal( effName.ToString() );
                    }

                    // 状態異常式は例外　上書き自体がキャンセルなので上書きと同時にリムーブもしたら何も残らん
                    if ( IsRemoveOverlapBuff( bufType ) )
                    {
                        // The full RemoveBuff path also runs OnRemoveBuff before the entry leaves
                        // the table.
                        RemoveBuff( bufType );
                    }
                    else
                    {
                        // Table-only removal sends no stop signals and runs no OnRemoveBuff case
                        // for the replaced entry.
                        RemoveBuffTable( bufType );
                    }
                    
                    runRemoveBuff = true;
                }
                else
                {
                    return;
                }
            }
        }
        else
        {
            buffTime = buffData.SetCalculateBuffTime( ai_ );
        }


        // Set once per buff and kept by later clones; RemoveBuff_Early removes the lowest index
        // first.
        if ( buffData.orderIndex == -1 )
            buffData.orderIndex = GetOrderIndex();


        // A zero-time heal is applied immediately and never stored; a zero-time cancel is not
        // stored but still reaches OnAddBuff, which performs the cancel. Everything else is stored
        // as buffData.Clone() with the computed time.
        if( IsHeal( bufType ) && buffData.time == 0 )
        {
            ProcessHealImmediate( buffData );
        }
        else if ( IsCancel( bufType ) && buffData.time == 0 )
        {}
        else
        {
            BuffData clonBuffData = buffData.Clone();
            clonBuffData.time = buffTime;
            AddBuffTable( bufType, clonBuffData );
        }
        
        //  以下バフが2重で書けっていると発動しないので注意！
        //  buffDataで定義した param1, param2, param3, param4, paramString は BuffManager.csで参照して欲しい
        //  わかりやすくなるように変数名を書く

        bool displayEff = ( true == buffData.displayEff && false == ai_.hide_buffEffect ) ? true : false;
        // Text is hidden when the buff comes from a tag.
        bool displayText = (false == isTag && buffData.displayTxt) ? true : false;

        // OnAddBuff receives buffData itself while the table holds the clone; side effects that
        // need the stored entry read it back with GetBuffData.
        OnAddBuff( bufType, buffData, runRemoveBuff, displayEff, displayText, needPrevStackBuff );
    }

    /// <summary>
    /// Shows the buff's text and effect, stops movement for move-stop types, runs the type's side
    /// effect or coroutine, notifies material and UI, starts stacking, and finally lets a
    /// qualifying cancel break through Resist.
    /// </summary>
    private void OnAddBuff( BuffType type, BuffData data, bool bExtended, bool displayEff, bool displayText, bool bPrevStackBuf )
    {
        StringBuilder effTextName = new StringBuilder( 128 );
        StringBuilder effName = new StringBuilder( 128 );

        // Name building order: base names, then shared-family names, then the buff's static
        // override, then the AI's hit-effect rename; each later step may replace the earlier
        // result.
        parserBuff_Text( type, displayEff, displayText, ref effTextName, ref effName );

        _HC_ParseBuffEffect( type, displayEff, ref effName );
        SetStaticEffName( data, displayEff, displayText, ref effTextName, ref effName );
        SetChangeHitEffectName( ai_, data, displayEff, ref effName );    

        if ( displayText && !string.IsNullOrEmpty( effTextName.ToString() ) )
            ai_._aniCtrl.SendEffectSignal( effTextName.ToString() );

        if( type == BuffType.UnableToTransforml )
        {
		
            // In free-pass stages UnableToTransforml shows its text but no effect.
            if ( SharedData.IsFreePassStage() )
                displayEff = false;
        }

        if ( displayEff && !string.IsNullOrEmpty( effName.ToString() ) && !ai_.hide_buffEffect )
            ai_._aniCtrl.SendEffectSignal( effName.ToString() );


        // Self-DoT types adjust tempParam3 from the previous tick time before any coroutine
        // starts.
        if ( IsSelfDot( type ) )
            CheckPrevTickTime( data );

        // With an active path the agent stops and a walk or dash animation is replaced by "hit",
        // or "hit01" when the controller has no "hit".
        if ( IsMoveStop( type ) && null != ai_._navAgent && ai_._navAgent.hasPath )
        {
            ai_._navAgent.Stop();
            if ( ai_._aniCtrl.IsPlaying( "walk" ) || ai_._aniCtrl.IsPlaying( "dash" ) )
            {
                if ( ai_._aniCtrl.IsExist( "hit" ) )
                {
                    ai_._aniCtrl.Play( "hit", false, false );
                }
                else
                {
                    ai_._aniCtrl.Play( "hit01", false, false );
                }
            }
        }
        else if ( IsMoveStop( type ) && null != ai_._navAgent 
            && ( ai_._aniCtrl.IsPlaying( "walk" ) || ai_._aniCtrl.IsPlaying( "dash" ) ) )
        {
            ai_._navAgent.Stop();
        }

        // prevBuffData is the entry now stored for this type, the clone AddBuffTable just added,
        // or null for an instant heal or a zero-time cancel.
        BuffData prevBuffData = GetBuffData( type );


        switch ( type )
        {
		case BuffType.salvation:
			// Each heal case resets the stored entry's DoT counters before starting its loop.
			if( prevBuffData!=null ) prevBuffData.InitDotData ();
			StartCoroutine(Heal( type ));
            // salvation also removes debuffs of its grade or lower, except those marked
            // ignoreCleanse.
            RemoveBuffCleanse( false, data );
			break;
		case BuffType.Cure:
            case BuffType.Heal:
                if( prevBuffData!=null ) prevBuffData.InitDotData ();
                StartCoroutine(Heal( type ));
                break;
			case BuffType.Heal3:
				if( prevBuffData!=null ) prevBuffData.InitDotData ();
				StartCoroutine(Heal3 ());
				break;
			case BuffType.Heal_L:
				if( prevBuffData!=null ) prevBuffData.InitDotData ();
				StartCoroutine(Heal_L ());
				break;
			case BuffType.Heal_Cleanse:
				// Unlike RemoveBuffCleanse, this removes every non-self buff of equal or lower
				// grade, including those marked ignoreCleanse.
				RemoveBuff( false, data );
                if( prevBuffData!=null ) prevBuffData.InitDotData ();
				StartCoroutine(Heal_Cleanse ());
				break;
            case BuffType.Heal2:
                if( prevBuffData!=null ) prevBuffData.InitDotData ();
                StartCoroutine(Heal2());
                break;
			case BuffType.Heal2_Cleanse:
				RemoveBuff( false, data );
                if( prevBuffData!=null ) prevBuffData.InitDotData ();
				StartCoroutine(Heal2_Cleanse());
				break;
            case BuffType.Fright:
                // Control coroutines start only on first application; a replacement keeps the
                // running one, which checks the type each pass.
                if ( !bExtended )
					StartCoroutine("Fright");
                break;
			case BuffType.Confusion:
				if ( !bExtended)
					StartCoroutine("Confusion");
				break;
			case BuffType.Trance:
				// Trance reuses the fright loop, keyed by the stored entry's type.
				if ( !bExtended)
					StartCoroutine("FrightWithBuffData", prevBuffData);
				break;
            case BuffType.Freeze:
                if ( !bExtended )
                    StartCoroutine( "Freeze" );
                break;
            case BuffType.Freeze2:
                if ( !bExtended )
                    StartCoroutine( "Freeze2" );
                break;
            case BuffType.Bleed:
                if ( !bExtended )
				{
					// Each DoT case resets the stored entry's DoT counters and starts its loop
					// only on first application.
					if( prevBuffData!=null ) prevBuffData.InitDotData ();
                    StartCoroutine( "Bleed" );
				}
                break;
            case BuffType.BleedSelf:
                if ( !bExtended )
				{
					if( prevBuffData!=null ) prevBuffData.InitDotData ();
                StartCoroutine( "BleedSelf" );
				}
                break;
            case BuffType.Burn:
                if ( !bExtended )
				{
					if( prevBuffData!=null ) prevBuffData.InitDotData ();
                StartCoroutine( "Burn" );
				}
                break;
            case BuffType.Burn2:
                if ( !bExtended )
				{
					if( prevBuffData!=null ) prevBuffData.InitDotData ();
                StartCoroutine( "Burn2" );
				}
                break;
            case BuffType.BurnSelf:
                if ( !bExtended )
				{
					if( prevBuffData!=null ) prevBuffData.InitDotData ();
                    StartCoroutine("BurnSelf");
				}
                break;
            case BuffType.Burn_DefDown:
                if ( !bExtended )
				{
					if( prevBuffData!=null ) prevBuffData.InitDotData ();
                    StartCoroutine("Burn_DefDown");
				}
                break;
            case BuffType.Poison:
                if ( !bExtended )
                {
                    // Poison stops any loop started by name before starting a new one.
                    StopCoroutine( "Poison" );
					if( prevBuffData!=null ) prevBuffData.InitDotData ();
                    StartCoroutine( "Poison" );
                }
                break;
            case BuffType.PoisonSelf:
                if ( !bExtended )
				{
					if( prevBuffData!=null ) prevBuffData.InitDotData ();
                StartCoroutine( "PoisonSelf" );
				}
                break;
            case BuffType.Snare2:
                if ( !bExtended )
				{
					if( prevBuffData!=null ) prevBuffData.InitDotData ();
                StartCoroutine("Snare2");
				}
                break;
			case BuffType.thunderbolt:
				if ( !bExtended ){
					if( prevBuffData!=null ) prevBuffData.InitDotData ();
					// thunderbolt also shrinks the unit by its param2; OnRemoveBuff resets the
					// scale.
					ai_.SetScaleDown( GetBuffParam(BuffType.thunderbolt ,2) );
					StartCoroutine ("Thunderbolt");
				}
				break;
            case BuffType.Shock:
                if ( !bExtended )
				{
					if( prevBuffData!=null ) prevBuffData.InitDotData ();
                StartCoroutine("Shock");
				}
                break;
            case BuffType.Shock2:
                if ( !bExtended )
				{
					if( prevBuffData!=null ) prevBuffData.InitDotData ();
                StartCoroutine("Shock2");
				}
                break;
            case BuffType.ShockSelf:
                if ( !bExtended )
				{
					if( prevBuffData!=null ) prevBuffData.InitDotData ();
                StartCoroutine("ShockSelf");
				}
                break;
			case BuffType.savetime:
                RemoveBuffCleanse( false, data );				
                // savetime removes debuffs of its grade or lower, then reduces cooldowns using its
                // paramString and params 1 to 3.
                ai_.ReduceCooltime( GetBuffParamString(BuffType.savetime), GetBuffParam( BuffType.savetime, 1 ), GetBuffParam( BuffType.savetime, 2 ), GetBuffParam( BuffType.savetime, 3 ) );
				break;

            case BuffType.Cleanse_Legendary:
			case BuffType.Bless:
            case BuffType.Wisdom:
            case BuffType.Amuse:
            case BuffType.Cleanse:
			case BuffType.Cleanse_P:
			case BuffType.Cleanse_Pet:
			case BuffType.Cleanse_E:
			case BuffType.Super_Cleanse:
            case BuffType.Resist:
            case BuffType.Cleanse_Ani:
                // Each of these strips debuffs of equal or lower grade, skipping those marked
                // ignoreCleanse.
                RemoveBuffCleanse( false, data );
                break;
            case BuffType.Cleanliness:
                if( prevBuffData!=null ) prevBuffData.InitDotData ();
				StartCoroutine(Heal( type ));
				RemoveBuffCleanse( false, data );
                break;
            case BuffType.Continue_Cancel:
            case BuffType.Cancel:
                // Cancel and Continue_Cancel clear passive-skill buff icons up to this grade,
                // reset ContinueCanceled passive timers, then remove every self buff of equal or
                // lower grade.
                LevelUIManager.instance.CancelBuffIconGrade(ai_._skillManager.PassiveSkillList, ai_._skillManager.projMgr, data.grade, ai_.csn);
                CheckContinueCanceledPassiveSkill(ai_._skillManager.PassiveSkillList);
                RemoveBuff( true, data );
                break;
            case BuffType.Cancel2:
                {
                    // Cancel2 removes only the oldest qualifying self buff and restarts the timer
                    // of the passive skill that produced it.
                    BuffData removeBuffData = RemoveBuff_Early( data );
                    CheckContinuePassiveSkillWithRemoveData(removeBuffData);
                }
                break;
            case BuffType.Cancel3:
                {
                    // Cancel3 removes only the types listed in its paramString, each checked
                    // against its grade.
                    List<BuffData> removeBuffData = RemoveBuffWithType(data);
                    for (int i = 0, ie = removeBuffData.Count; i < ie; i++)
                    {
                        CheckContinuePassiveSkillWithRemoveData(removeBuffData[i]);
                    }
                }
                break;
            case BuffType.Boss_Fury:
                // Attack grows by param3 as a fraction, only when the result fits an int; both
                // speeds grow by param4. Example: atk 1000 with param3 0.5 becomes 1500.
                if ( ai_.status.atk * ( 1 + GetBuffParam( BuffType.Boss_Fury, 3 ) ) < int.MaxValue )
                {
                    ai_.status.atk = System.Convert.ToInt32(ai_.status.atk * ( 1 + GetBuffParam( BuffType.Boss_Fury, 3 ) ));
                }
                ai_.status.atk_speed = ai_.status.atk_speed * ( 1 + GetBuffParam( BuffType.Boss_Fury, 4 ) );
                ai_.status.move_speed = ai_.status.move_speed * ( 1 + GetBuffParam( BuffType.Boss_Fury, 4 ) );
                break;
            case BuffType.Polymorph:
                ai_.StartPolymorph();
                break;
            case BuffType.ScaleUp:
                ai_.SetScaleUp(GetBuffParam(BuffType.ScaleUp, 1));
                break;
			case BuffType.ScaleDown:
				ai_.SetScaleDown(GetBuffParam(BuffType.ScaleDown, 1));
				break;
			case BuffType.CoolTimeUp:
				ai_.SetCooltimeUp(GetBuffParam(BuffType.CoolTimeUp, 1));
				break;
			case BuffType.fancy:
				ai_.SetCooltimeUp(GetBuffParam(BuffType.fancy, 4));
				break;
			case BuffType.CoolTimeDown:
				ai_.SetCooltimeDown(GetBuffParam(BuffType.CoolTimeDown, 1));
				break;
			case BuffType.Immune:
                // Immune lists are not kept during PvP replay playback; AddImmuneList also removes
                // held buffs of the listed types right away.
                if ( SharedData.GetGameMode() != GameMode.PvP || SharedData.recordMode != RecordMode.Play )
                {
					AddImmuneList ( GetBuffParamString( BuffType.Immune ), immuneTable_ );
				}
				break;

			case BuffType.Immune_P:
				if ( SharedData.GetGameMode() != GameMode.PvP || SharedData.recordMode != RecordMode.Play )
				{
					AddImmuneList (GetBuffParamString (type) , immuneTable_P);
				}
				break;
			case BuffType.Immune_Pet:
				if ( SharedData.GetGameMode() != GameMode.PvP || SharedData.recordMode != RecordMode.Play )
				{
					AddImmuneList (GetBuffParamString (type) , immuneTable_Pet);
				}
				break;
			case BuffType.Immune_E:
				if ( SharedData.GetGameMode() != GameMode.PvP || SharedData.recordMode != RecordMode.Play )
				{
					AddImmuneList (GetBuffParamString (type) , immuneTable_E);
				}
				break;
			case BuffType.Immune_Ani:
				if ( SharedData.GetGameMode() != GameMode.PvP || SharedData.recordMode != RecordMode.Play )
				{
					AddImmuneList (GetBuffParamString (type) , immuneTable_Ani);
				}
				break;
			case BuffType.Immune2:
                if ( SharedData.GetGameMode() != GameMode.PvP || SharedData.recordMode != RecordMode.Play )
                {
                    AddImmuneList ( GetBuffParamString( BuffType.Immune2 ), immune2Table_ );
                }
                break;
            case BuffType.ALL_Immune:
                if (SharedData.GetGameMode() != GameMode.PvP || SharedData.recordMode != RecordMode.Play)
                {
                    AddImmuneList(GetBuffParamString(BuffType.ALL_Immune), immune3Table_);
                }
                break;
            case BuffType.ResistCleanse:
                AddResistCleanseTable ( GetBuffParamString( BuffType.ResistCleanse ) );
                break;
            case BuffType.CoolTimeReduce:
                ai_.ReduceCooltime( GetBuffParamString( BuffType.CoolTimeReduce ), GetBuffParam( BuffType.CoolTimeReduce, 1 ), GetBuffParam( BuffType.CoolTimeReduce, 2 ), GetBuffParam( BuffType.CoolTimeReduce, 3 ) );
                break;
            case BuffType.Suicide:
                // Suicide kills the holder as soon as it lands.
                ai_.GotoDie( true );
                break;
            case BuffType.Curse:
                if ( !bExtended )
				{
					if( prevBuffData!=null ) prevBuffData.InitDotData ();
                StartCoroutine("Curse");
				}
                break;
            case BuffType.SkillLock:
            case BuffType.SkillLock_Heal:
                // The stored entry carries the locked-skill data; the leader and passive locks run
                // for the stored entry's time.
                ai_.SetLockedSkillList( prevBuffData );
                break;
            case BuffType.SkillLock_Leader:
                ai_.SetLeaderSkillLock( true, false, prevBuffData.time );
                break;
            case BuffType.SkillLock_Passive:
                ai_.SetLeaderSkillLock( true, true, prevBuffData.time );
                break;
            case BuffType.Awake:
                // Awake removes every debuff of grade 1 or lower and turns on fever mode.
                RemoveBuff( false, 1.0f );
                LevelUIManager.instance.OnFevermode( true );
                break;
            case BuffType.Petrification:
            case BuffType.PetrificationSelf:
                // The shader starts at once; the coroutine freezes navigation and animation 0.1 s
                // later.
                StartPetrification();
                StartCoroutine( "Petrification" );
                break;
            case BuffType.PetrificationHealSelf:
                StartPetrification();
                StartCoroutine( "Petrification" );
					if( prevBuffData!=null ) prevBuffData.InitDotData ();
                // PetrificationHealSelf also starts a heal loop that runs while the type is held.
                StartCoroutine( PetrificationHeal() );
                break;
            case BuffType.Shadow:
			case BuffType.Shadow3:
			case BuffType.Shadow2:
			{
				// param2 and param3 scale the shadow's attack and max HP; the skill index is
				// passed only for passive buffs and -1 otherwise.
				float shadowAttackBaseRate = data.param2;
				float shadowMaxHpBaseRate = data.param3;

				LevelManager.instance.SummonShadow( shadowAttackBaseRate, shadowMaxHpBaseRate, ai_ , data.isPassiveBuff ? data.skillIndex : -1);
			}
		        break;
            case BuffType.Berserk_Legendary:
                if ( !bExtended )
				{
					if( prevBuffData!=null ) prevBuffData.InitDotData ();
                StartCoroutine( "Berserk_Legendary" );
				}
                break;

            case BuffType.Invincible_Stun:
                // Animation stops only when the paramString contains "AniStop".
                if( data.paramString.Contains( "AniStop" ) )
                    ai_._aniCtrl.Stop();
                break;

            case BuffType.TargetLock:
                ai_.SetLockTarget();
                break;

            case BuffType.Brand:
                if ( !bExtended )
				{
					if( prevBuffData!=null ) prevBuffData.InitDotData ();
                StartCoroutine( "Brand" );
				}
                break;

			case BuffType.Charm:
				if ( !bExtended )
				{
					if( prevBuffData!=null ) prevBuffData.InitDotData ();
					StartCoroutine( "Charm" );
				}
				break;

            case BuffType.UnableToTransforml:
                if ( null != ai_ )
                    ai_.SetUnableToTransforma();
                break;
			

            case BuffType.Dragon_Armor:
				if( prevBuffData!=null ) prevBuffData.InitDotData ();
				StartCoroutine( Dragon_Armor_Heal() );
				break;

			case BuffType.Impregnable:
				if( prevBuffData!=null ) prevBuffData.InitDotData ();
				StartCoroutine( Impregnable_Heal() );
				break;

            case BuffType.HP_Rate_Poison:
				if( prevBuffData!=null ) prevBuffData.InitDotData ();
                StartCoroutine( HpRatePoison() );
                break;

			case BuffType.Venom:
				if( !bExtended )
				{
					StopCoroutine( Venom() );
					if( prevBuffData!=null ) prevBuffData.InitDotData ();
					StartCoroutine( Venom() );
				}
				break;

            case BuffType.pause:
            case BuffType.Weakness:
                if ( !bExtended )
				{
					if( prevBuffData!=null ) prevBuffData.InitDotData ();
				StartCoroutine(MaxHpRateDown( type ));
				}
                break;
			case BuffType.CoolTimeUp2:
				if( null != ai_ && null != ai_._skillManager )
				{
					ai_._skillManager.SetCooltimeUp2( GetBuffParamString( BuffType.CoolTimeUp2 ) );
				}
                break;
            case BuffType.GoodLuck:
                // GoodLuck heals once, using the stored entry.
                if ( SetAntiHeal( prevBuffData ) )
                    ProcessHeal(prevBuffData);
                break;
			case BuffType.Debuff_MoveSpeed:
				if( SharedData.GetGameMode() == GameMode.Chaos && null != ai_ && null != ai_._navAgent )
				{
					// In Chaos mode the agent speed is recomputed from walk speed plus bonus times
					// the move-speed status; RemoveBuffTable recomputes it again on removal.
					ai_._navAgent.speed = ( ai_.data.walkSpeed + ai_.data.addSpeed ) * ai_.status.move_speed;
				}
				break;
			case BuffType.DryHeat:
				if ( !bExtended )
				{
					if( prevBuffData!=null ) prevBuffData.InitDotData ();
					StartCoroutine( "DryHeat" );
				}
				break;
            default:
                // Types without a case delegate to their behavior object, passing whether the buff
                // replaced an entry and whether that entry was stacking.
                BuffData buffData = prevBuffData;
                if ( null != buffData && null != buffData.buffBehavior )
                {
                    buffData.buffBehavior.OnAddBuff( bExtended, bPrevStackBuf );
                }
                break;
        }

        if ( null != prevBuffData )
        {
            // Material swaps use the entry's materialName; OnRemoveBuff reverts them.
            if ( prevBuffData.useMaterialChange )
                SetMaterialChange( true, prevBuffData.materialName );

            if( null != LevelUIManager.instance )
                LevelUIManager.instance.OnAddBuff( ai_, data );
        }

        // 通常更新
        if ( !bPrevStackBuf )
            ProcessStack( type );

        // If the just-added buff is listed in Resist's paramString with grade at least Resist's,
        // it breaks through: passive icons and timers are reset and every self buff of that grade
        // or lower is removed, Resist included when its grade is not higher.
        if( IsExist( BuffType.Resist ) )
        {
            BuffData resistBuff = GetBuffData( BuffType.Resist );
            if ( resistBuff != null )
            {
                if ( IsCancelResistBuff( resistBuff, data ) )
                {
                    LevelUIManager.instance.CancelBuffIconGrade(ai_._skillManager.PassiveSkillList, ai_._skillManager.projMgr, data.grade, ai_.csn);
                    CheckContinueCanceledPassiveSkill(ai_._skillManager.PassiveSkillList);
                    RemoveBuff( true, data.grade );
                }
            }
            else
            {
                Debug.LogError( "resistBuff has null." );
            }
        }
    }

    /// <summary>
    /// Undoes the visible and table-side effects of one type. It must run while the entry is still
    /// in bufTable_, because it reads params, behavior and names through GetBuffData; every caller
    /// calls it before RemoveBuffTable.
    /// </summary>
    private void OnRemoveBuff( BuffType type, BuffData removeBuffData = null )
    {
        if ( SharedData.recordMode == RecordMode.Record )
        {
            // Record mode logs the type with params 1 and 2, read before the entry goes away.
            float val1 = GetBuffParam( type, 1 );
            float val2 = GetBuffParam( type, 2 );
            PvPLogRecorder.RemoveBuff( LevelManager.instance.ElapsedPlayTime, ai_.pvpIndex, type, val1, val2 );
        }

        BuffData removedBuffData = GetBuffData( type );

        switch ( type )
        {
		case BuffType.Buff_Atk_P:
		case BuffType.Buff_Atk_Pet:
		case BuffType.Buff_Atk_E:
		case BuffType.Buff_Atk_Ani:
		case BuffType.Buff_Atk:
                // Shared effects stop only when no other holder remains. Example: when Buff_Atk
                // ends while BloodLust is held, "buff_atk" keeps playing.
                if ( !IsExist( BuffType.BloodLust ) )
                    ai_._aniCtrl.SendEffectStopSignal( "buff_atk" );
                break;
		case BuffType.Buff_AtkSpeed_P:
		case BuffType.Buff_AtkSpeed_Pet:
		case BuffType.Buff_AtkSpeed_E:
		case BuffType.Buff_AtkSpeed_Ani:
		case BuffType.Buff_AtkSpeed:
                if ( !IsExist( BuffType.Buff_Speed ) && !IsExist( BuffType.Buff_Speed_P ) && !IsExist(BuffType.Buff_Speed_Pet)
					&& !IsExist(BuffType.Buff_Speed_E) && !IsExist(BuffType.Buff_Speed_Ani) && !IsExist( BuffType.BloodLust ) )
                    ai_._aniCtrl.SendEffectStopSignal( "buff_atkspeed" );
                break;
		case BuffType.Debuff_AtkSpeed:
                if ( !IsExist( BuffType.Debuff_Speed ) )
                    ai_._aniCtrl.SendEffectStopSignal( "debuff_atkspeed" );
                break;
		case BuffType.Buff_MoveSpeed_P:
		case BuffType.Buff_MoveSpeed_Pet:
		case BuffType.Buff_MoveSpeed_E:
		case BuffType.Buff_MoveSpeed_Ani:
		case BuffType.Buff_MoveSpeed:
                if ( !IsExist( BuffType.Buff_Speed ) && !IsExist( BuffType.Buff_Speed_P ) && !IsExist( BuffType.Buff_Speed_E ) && !IsExist(BuffType.Buff_Speed_Pet) && !IsExist(BuffType.Buff_Speed_Ani) )
                    ai_._aniCtrl.SendEffectStopSignal( "buff_movespeed" );
                break;
            case BuffType.Debuff_MoveSpeed:
                if ( !IsExist( BuffType.Debuff_Speed ) )
                    ai_._aniCtrl.SendEffectStopSignal( "debuff_movespeed" );
                break;
            case BuffType.Fright:
                ai_._aniCtrl.SendEffectStopSignal( "panic" );
                break;
            case BuffType.BloodLust:
                // BloodLust shares three effects; each is stopped only if none of the buffs
                // sharing it remain, and savetime also keeps "buff_atk".
                if ( !IsExist( BuffType.Buff_Atk ) && !IsExist( BuffType.Buff_Atk_P ) && !IsExist(BuffType.Buff_Atk_Pet) && !IsExist(BuffType.Buff_Atk_E) && !IsExist(BuffType.Buff_Atk_Ani) && !IsExist( BuffType.savetime ) )
                    ai_._aniCtrl.SendEffectStopSignal( "buff_atk" );
                if ( !IsExist( BuffType.Buff_AtkSpeed ) && !IsExist( BuffType.Buff_AtkSpeed_P )  && !IsExist(BuffType.Buff_AtkSpeed_Pet) && !IsExist(BuffType.Buff_AtkSpeed_E)
					&& !IsExist(BuffType.Buff_AtkSpeed_Ani) && !IsExist( BuffType.Buff_Speed ) && !IsExist( BuffType.Buff_Speed_P ) && !IsExist(BuffType.Buff_Speed_Pet) && !IsExist(BuffType.Buff_Speed_E) && !IsExist(BuffType.Buff_Speed_Ani) )
                    ai_._aniCtrl.SendEffectStopSignal( "buff_atkspeed" );
                if ( !IsExist( BuffType.Buff_Critical ) && !IsExist( BuffType.Buff_Critical_L ) && !IsExist( BuffType.Buff_Critical_P )  && !IsExist(BuffType.Buff_Critical_Pet) && !IsExist(BuffType.Buff_Critical_E) && !IsExist(BuffType.Buff_Critical_Ani) )
                    ai_._aniCtrl.SendEffectStopSignal( "buff_cri" );
                break;
            case BuffType.DoubleScore:
                ai_._aniCtrl.SendEffectStopSignal( "doubleScore" );
                break;
            case BuffType.BleedSelf:
            case BuffType.Bleed:
                ai_._aniCtrl.SendEffectStopSignal( "bleed" );
                break;
            case BuffType.BurnSelf:
            case BuffType.Burn:
            case BuffType.Burn2:
                ai_._aniCtrl.SendEffectStopSignal( "burn" );
                break;
            case BuffType.Burn_DefDown:
                ai_._aniCtrl.SendEffectStopSignal("Burn_DefDown");
                break;
            case BuffType.PoisonSelf:
            case BuffType.Poison:
                ai_._aniCtrl.SendEffectStopSignal( "poison" );
                break;
            case BuffType.Shock:
            case BuffType.ShockSelf:
            case BuffType.Shock2:
                ai_._aniCtrl.SendEffectStopSignal( "shock" );
                break;
            case BuffType.Cleanse_P:
            case BuffType.Cleanse_Pet:
            case BuffType.Cleanse_E:
            case BuffType.Cleanse:
            case BuffType.Cleanse_Ani:
            case BuffType.Super_Cleanse:
                if ( !IsExist( BuffType.Cleanse_Legendary ) )
                    ai_._aniCtrl.SendEffectStopSignal( "cleanse" );
                break;
            case BuffType.Cleanse_Legendary:
                if ( !IsExist( BuffType.Cleanse ) )
                    ai_._aniCtrl.SendEffectStopSignal( "cleanse" );
                break;
            case BuffType.Resist:
                //display nothing
                break;
            case BuffType.Continue_Cancel:
            case BuffType.Cancel:
                ai_._aniCtrl.SendEffectStopSignal( "cancel" );
                break;
            case BuffType.Vampire:
                //display nothing
                break;
            case BuffType.Boss_ProjReduceDamage:
                ai_._aniCtrl.SendEffectStopSignal( "projReduce" );
                break;
            case BuffType.Buff_Critical_L:
			case BuffType.Buff_Critical:
			case BuffType.Buff_Critical_P:
			case BuffType.Buff_Critical_Pet:
			case BuffType.Buff_Critical_E:
			case BuffType.Buff_Critical_Ani:
                if ( !IsExist( BuffType.BloodLust ) )
                    ai_._aniCtrl.SendEffectStopSignal( "buff_cri" );
                break;
            case BuffType.Polymorph:
                // Polymorph plays its effect again as it ends.
                ai_._aniCtrl.SendEffectSignal("polymorph");
                ai_.EndPolymorph();
                break;
            case BuffType.ScaleUp:
                ai_._aniCtrl.SendEffectStopSignal("scale_up");
                // Scale and cooldown changes are reset to 0 when their buff ends.
                ai_.ResetScaleUp(0);
                break;
			case BuffType.thunderbolt:
				ai_._aniCtrl.SendEffectStopSignal("thunderbolt");
				ai_.ResetScaleDown(0);
				break;
			case BuffType.ScaleDown:
				ai_._aniCtrl.SendEffectStopSignal("scale_down");
				ai_.ResetScaleDown(0);
				break;
			case BuffType.CoolTimeUp:
				ai_._aniCtrl.SendEffectStopSignal("cooltime_up");
				ai_.SetCooltimeUp(0);
				break;
			case BuffType.fancy:
				ai_.SetCooltimeUp(0);
				break;
			case BuffType.CoolTimeDown:
				ai_._aniCtrl.SendEffectStopSignal("cooltime_down");
				ai_.SetCooltimeDown(0);
				break;
			case BuffType.Immune:
				ai_._aniCtrl.SendEffectStopSignal("immune");
                if ( SharedData.GetGameMode() != GameMode.PvP || SharedData.recordMode != RecordMode.Play )
                {
					// Removes this buff's listed types from its immune set, except during PvP
					// replay playback, matching how the add side filled it.
					RemoveImmuneList ( GetBuffParamString( BuffType.Immune ), immuneTable_ );
				}
				break;

			case BuffType.Immune_P:
				ai_._aniCtrl.SendEffectStopSignal("immune");
				if ( SharedData.GetGameMode() != GameMode.PvP || SharedData.recordMode != RecordMode.Play )
				{
					RemoveImmuneList (GetBuffParamString (type), immuneTable_P);
				}
				break;
			case BuffType.Immune_Pet:
				ai_._aniCtrl.SendEffectStopSignal("immune");
				if ( SharedData.GetGameMode() != GameMode.PvP || SharedData.recordMode != RecordMode.Play )
				{
					RemoveImmuneList (GetBuffParamString (type), immuneTable_Pet);
				}
				break;
			case BuffType.Immune_E:
				ai_._aniCtrl.SendEffectStopSignal("immune");
				if ( SharedData.GetGameMode() != GameMode.PvP || SharedData.recordMode != RecordMode.Play )
				{
					RemoveImmuneList (GetBuffParamString (type), immuneTable_E);
				}
				break;
			case BuffType.Immune_Ani:
				ai_._aniCtrl.SendEffectStopSignal("immune");
				if ( SharedData.GetGameMode() != GameMode.PvP || SharedData.recordMode != RecordMode.Play )
				{
					RemoveImmuneList (GetBuffParamString (type), immuneTable_Ani);
				}
				break;
			case BuffType.Immune2:
                ai_._aniCtrl.SendEffectStopSignal("immune");
				if ( SharedData.GetGameMode() != GameMode.PvP || SharedData.recordMode != RecordMode.Play )
				{
					RemoveImmuneList ( GetBuffParamString( BuffType.Immune2 ), immune2Table_ );
				}
				break;
			case BuffType.ALL_Immune:
				ai_._aniCtrl.SendEffectStopSignal("immune");
				if ( SharedData.GetGameMode() != GameMode.PvP || SharedData.recordMode != RecordMode.Play )
				{
					RemoveImmuneList ( GetBuffParamString( BuffType.ALL_Immune ), immune3Table_ );
				}
				break;
            case BuffType.ResistCleanse:
                // The whole allowed set is dropped, whichever buff filled it.
                resistCleanseTable.Clear();
                break;
			case BuffType.RandomBuff:
				break;
			case BuffType.RandomDebuff:
				break;
            case BuffType.Congratu:
                ai_._aniCtrl.SendEffectStopSignal( "invincible" );
                break;
            case BuffType.Thank:
                ai_._aniCtrl.SendEffectStopSignal( "dodge" );
                break;
            case BuffType.Love:
                ai_._aniCtrl.SendEffectStopSignal( "buff_def" );
                break;
            case BuffType.SkillLock:
            case BuffType.SkillLock_Heal:
                ai_._aniCtrl.SendEffectStopSignal( "skilllock" );
                ai_.ClearLockedSkillList( type );
                break;
            case BuffType.SkillLock_Leader:
                ai_.SetLeaderSkillLock( false, false, 0 );
                break;
            case BuffType.SkillLock_Passive:
                ai_.SetLeaderSkillLock( false, true, 0 );
                break;
            case BuffType.Awake:
                ai_._aniCtrl.SendEffectStopSignal( "awake" );
                LevelUIManager.instance.OnFevermode( false );
                break;
            case BuffType.Petrification:
            case BuffType.PetrificationSelf:
                StopPetrification();
                break;
            case BuffType.PetrificationHealSelf:
                StopPetrification();
                StopCoroutine( PetrificationHeal() );
                break;
			case BuffType.TargetLock:
				ai_.StopLockTarget();
			break;
            case BuffType.Invincible:
				if ( !IsExist( BuffType.Invincible_Box ) || !IsExist( BuffType.Invincible_Sys ) )
				{
					ai_._aniCtrl.SendEffectStopSignal( "invincible" );
				}
                break;
            case BuffType.Invincible_Sys:
            case BuffType.Invincible_Box:
				// Invincible_Sys and Invincible_Box stop the shared "invincible" effect only when
				// plain Invincible is not held.
				if ( !IsExist( BuffType.Invincible ) )
				{
					ai_._aniCtrl.SendEffectStopSignal( "invincible" );
				}
                break;
            default:
				// Default path: the behavior object handles its own teardown, and the effect
				// started under the lower-cased enum name is stopped.
				if (removedBuffData != null)
				{

                    BuffData buffData = removedBuffData;
                    if ( null != buffData )
                    {
                        if ( null != buffData.buffBehavior )
                        {
                            buffData.buffBehavior.OnRemoveBuff();
						}
						
						if ( buffData.displayEff && !ai_.hide_buffEffect )
						{
							ai_._aniCtrl.SendEffectStopSignal( type.ToString().ToLower() );
						}
                    }

				}
                break;
        }

		// A static effect-name override, a material swap and the UI icon are undone for every type
		// that has them.
		if (removedBuffData != null)
		{
			if( !string.IsNullOrEmpty( removedBuffData.staticDisplayEffName ) && removedBuffData.displayEff && !ai_.hide_buffEffect )
				ai_._aniCtrl.SendEffectStopSignal( removedBuffData.staticDisplayEffName );

            if ( removedBuffData.useMaterialChange )
                SetMaterialChange( false, string.Empty );

			if( null != LevelUIManager.instance )
				LevelUIManager.instance.OnRemoveBuff( ai_, removedBuffData );
		}

        // These four effects are stopped whenever any buff is removed, even if the unit never
        // showed them.
        ai_._aniCtrl.SendEffectStopSignal( "bigHeal_txt" );
        ai_._aniCtrl.SendEffectStopSignal( "bigHeal" );
        ai_._aniCtrl.SendEffectStopSignal( "humanBomb_txt" );
        ai_._aniCtrl.SendEffectStopSignal( "humanBomb" );
    }
    #endregion


    #region AddBuff Process
    /// <summary>
    /// Gives shared-family buffs a common effect name, but only when no other buff already showing
    /// that effect is held. parserBuff_Text leaves the effect name empty for these families, so
    /// when the condition fails the name stays empty and OnAddBuff starts nothing.
    /// </summary>
    private void _HC_ParseBuffEffect( BuffType type, bool displayEff, ref StringBuilder a_effName )
    {
        switch ( type )
        {
            case BuffType.Buff_Atk_P:
		       case BuffType.Buff_Atk_Pet:
		       case BuffType.Buff_Atk_E:
		       case BuffType.Buff_Atk_Ani:
            case BuffType.Buff_Atk:
                if ( displayEff && !IsExist( BuffType.BloodLust ) )
                {
                    a_effName.Remove( 0, a_effName.Length );
                    a_effName.Append( "buff_atk" );
                }
                break;
            case BuffType.Buff_MoveSpeed_P:
            case BuffType.Buff_MoveSpeed_Pet:
            case BuffType.Buff_MoveSpeed_E:
			case BuffType.Buff_MoveSpeed_Ani:
            case BuffType.Buff_MoveSpeed:

                // Any Buff_Speed variant already covers the move-speed effect.
                if (displayEff && !IsExist (BuffType.Buff_Speed) && !IsExist (BuffType.Buff_Speed_P) && !IsExist(BuffType.Buff_Speed_Pet) && !IsExist(BuffType.Buff_Speed_E) && !IsExist(BuffType.Buff_Speed_Ani)) {
					a_effName.Remove (0, a_effName.Length);
					a_effName.Append ("buff_movespeed");
				}
                break;
            case BuffType.Debuff_MoveSpeed:
                if ( displayEff && !IsExist( BuffType.Debuff_Speed ) )
                {
                    a_effName.Remove( 0, a_effName.Length );
                    a_effName.Append( "debuff_movespeed" );
                }
                break;
			case BuffType.Buff_AtkSpeed_P:
			case BuffType.Buff_AtkSpeed_Pet:
			case BuffType.Buff_AtkSpeed_E:
			case BuffType.Buff_AtkSpeed_Ani:
			case BuffType.Buff_AtkSpeed:
                if ( displayEff && !IsExist( BuffType.Buff_Speed ) && !IsExist( BuffType.Buff_Speed_P )  && !IsExist(BuffType.Buff_Speed_Pet) && !IsExist(BuffType.Buff_Speed_E)
                &&  !IsExist(BuffType.Buff_Speed_Ani) && !IsExist( BuffType.BloodLust ) )
                {
                    a_effName.Remove( 0, a_effName.Length );
                    a_effName.Append( "buff_atkspeed" );
                }
                break;
            case BuffType.Debuff_AtkSpeed:
                if ( displayEff && !IsExist( BuffType.Debuff_Speed ) )
                {
                    a_effName.Remove( 0, a_effName.Length );
                    a_effName.Append( "debuff_atkspeed" );
                }
                break;
            case BuffType.BloodLust:
                if ( displayEff )
                {
                    if ( !IsExist( BuffType.Buff_Atk ) && !IsExist( BuffType.Buff_Atk_P ) && !IsExist(BuffType.Buff_Atk_Pet) && !IsExist(BuffType.Buff_Atk_E)
						&& !IsExist(BuffType.Buff_Atk_Ani) && !IsExist( BuffType.savetime ) )
                    {
                        a_effName.Remove( 0, a_effName.Length );
                        a_effName.Append( "buff_atk" );
                    }
                    if ( !IsExist( BuffType.Buff_AtkSpeed ) && !IsExist( BuffType.Buff_AtkSpeed_P )  && !IsExist(BuffType.Buff_AtkSpeed_Pet) && !IsExist(BuffType.Buff_AtkSpeed_E)
						&& !IsExist(BuffType.Buff_AtkSpeed_Ani) 
						&& !IsExist( BuffType.Buff_Speed )    && !IsExist( BuffType.Buff_Speed_P ) && !IsExist(BuffType.Buff_Speed_Pet) && !IsExist(BuffType.Buff_Speed_E) && !IsExist(BuffType.Buff_Speed_Ani))
                    {
                        a_effName.Append( "buff_atkspeed" );
                    }
                    if ( !IsExist( BuffType.Buff_Critical ) && !IsExist( BuffType.Buff_Critical_L ) && !IsExist( BuffType.Buff_Critical_P )  && !IsExist(BuffType.Buff_Critical_Pet) && !IsExist(BuffType.Buff_Critical_E) && !IsExist(BuffType.Buff_Critical_Ani) )
                    {
                        a_effName.Remove( 0, a_effName.Length );
                        a_effName.Append( "buff_cri" );
                    }
                }
                break;
            case BuffType.Resist:
                if ( displayEff )
                {
                }
                break;
			case BuffType.Cleanse_P:
			case BuffType.Cleanse_Pet:
			case BuffType.Cleanse_E:
            case BuffType.Cleanse:
            case BuffType.Cleanse_Ani:
			case BuffType.Super_Cleanse:
                // Cleanse_Legendary and the plain cleanses share one "cleanse" effect, so
                // whichever arrives second adds no new effect.
                if ( !IsExist( BuffType.Cleanse_Legendary ) && displayEff )
                {
                    a_effName.Remove( 0, a_effName.Length );
                    a_effName.Append( "cleanse" );
                }
                break;
            case BuffType.Cleanse_Legendary:
                if ( !IsExist( BuffType.Cleanse ) && displayEff )
                {
                    a_effName.Remove( 0, a_effName.Length );
                    a_effName.Append( "cleanse" );
                }
                break;			
			case BuffType.Buff_Critical_L:
			case BuffType.Buff_Critical_P:
			case BuffType.Buff_Critical_Pet:
			case BuffType.Buff_Critical_E:
			case BuffType.Buff_Critical_Ani:
            case BuffType.Buff_Critical:
                if ( displayEff && !IsExist( BuffType.BloodLust ) )
                {
                    a_effName.Remove( 0, a_effName.Length );
                    a_effName.Append( "buff_cri" );
                }
                break;
        }
    }

    private void SetChangeHitEffectName( AI ai, BuffData data, bool displayEff, ref StringBuilder effName )
    {
        // The AI's _changeeffectname component may rewrite the effect name for this type; it runs
        // only when effects are displayed.
        if ( displayEff && null != ai && null != data && null != ai._changeeffectname )
            ai._changeeffectname.SetChangeHitEffectName( data.type, ref effName );
    }

    private void SetStaticEffName( BuffData data, bool displayEff, bool displayText, ref StringBuilder effTextName, ref StringBuilder effName )
    {
        // Per-buff names from the data replace whatever the earlier steps produced.
        if ( displayEff && !string.IsNullOrEmpty( data.staticDisplayEffName ) )
        {
            effName.Remove( 0, effName.Length );
            effName.Append( data.staticDisplayEffName );
        }

        if ( displayText && !string.IsNullOrEmpty( data.staticDisplayTxtName ) )
        {
            effTextName.Remove( 0, effTextName.Length );
            effTextName.Append( data.staticDisplayTxtName );
        }
    }

    private void SetBonusBuffByBuffData( ref BuffData buffData )
    {
        // The bonus applies only when the caster's Unit AI is a player; LevelManager changes
        // buffData through the ref.
        if ( null != buffData.caster )
        {
            AI casterAI = buffData.caster.GetComponent< Unit >().AI;
            if ( null != casterAI && casterAI.IsPlayer() )
            {
                LevelManager.instance.SetBonusBuff( ref buffData );
            }
        }
    }
    #endregion


    #region Remove Buff
    /// <summary>
    /// Cancel2's removal: buffs are ordered by orderIndex, oldest first, retribution subtypes are
    /// skipped, and the first self buff with grade at or below the cancel grade is removed and
    /// returned. Example: Buff_Atk at index 4 with grade 1 and Dodge at index 7 with grade 3 under
    /// a grade 2 Cancel2 loses Buff_Atk.
    /// </summary>
    private BuffData RemoveBuff_Early( BuffData cancelData )
    {
        buffSortedList.Clear();
        foreach ( KeyValuePair< BuffType, BuffData > pair in bufTable_ )
        {
            BuffData buffData = pair.Value;

            if ( null != buffData )
                buffSortedList.Add( buffData.orderIndex, buffData );
        }

        BuffData removeBuffData = null;

        foreach ( KeyValuePair< int, BuffData > buffData_pair in buffSortedList )
        {
            removeBuffData = buffData_pair.Value;

			if( removeBuffData.subType == BuffType.retribution ){
				continue;
			}

            if ( removeBuffData != null && IsSelf( ref removeBuffData ) )
            {
                if ( removeBuffData.grade <= cancelData.grade )
                {
                    RemoveBuff( removeBuffData, removeBuffData.type );
                    return removeBuffData;
                }
            }
        }

        return removeBuffData;
    }

    /// <summary>
    /// Cancel3's removal: each type in paramString that is held, is not a retribution subtype, is
    /// self, and has grade at or below the cancel grade is removed. Missing types are logged and
    /// skipped.
    /// </summary>
    private List< BuffData > RemoveBuffWithType( BuffData cancelData )
    {
        List< BuffData > removeBuffDataList = new List< BuffData >();

        List< int > buffList = CommonUtil.ParseStrToIntList( ",", cancelData.paramString );

        int iListCnt = buffList.Count;
        for ( int i = 0; i < iListCnt; i++ )
        {
            BuffData removeBuffData = GetBuffData( ( BuffType )buffList[ i ] );

            if ( removeBuffData == null )
            {
                Debug.Log( string.Format( "Character : {0} ,  BuffData is Null : {1}", ai_.name, ( BuffType )buffList[ i ] ) );
                continue;
            }

			if( removeBuffData.subType == BuffType.retribution ){
				continue;
			}

            if ( removeBuffData != null && IsSelf( ref removeBuffData ) )
            {
                if ( removeBuffData.grade <= cancelData.grade )
                {
                    removeBuffDataList.Add( removeBuffData );
                    RemoveBuff( removeBuffData,removeBuffData.type );
                }
            }
        }

        return removeBuffDataList;
    }

    /// <summary>
    /// Only buffs from a passive skill restart that skill's ContinueCanceled timer.
    /// </summary>
    private void CheckContinuePassiveSkillWithRemoveData(BuffData removeBuffData)
    {
        if (removeBuffData != null)
        {
            if (removeBuffData.isPassiveBuff)
            {
                CheckContinueCanceledPassiveSkillByIndex(ai_._skillManager.PassiveSkillList, removeBuffData.skillIndex);
            }
        }
    }
    #endregion


    #region IsExist Method
    /// <summary>
    /// For each passive with the ContinueCanceled condition at list index i, sets the timer entries
    /// whose skillIndex equals i to condParam, so timer indices must match list positions.
    /// </summary>
    public void CheckContinueCanceledPassiveSkill(List<PassiveSkillData> passiveSkillData)
    {
        if (passiveSkillData != null)
        {
            PassiveSkillData passiveData = null;
            for (int i = 0, ie = passiveSkillData.Count; i < ie; i++)
            {
                passiveData = passiveSkillData[i];
                if (passiveData.condition == SkillCondition.ContinueCanceled)
                {
                    List<SkillTimeData> passiveTimeTable = ai_._skillManager.GetPassiveTimeTable();
                    for (int ti = 0, te = passiveTimeTable.Count; ti < te; ti++)
                    {
                        if (passiveTimeTable[ti].skillIndex == i)
                        {
                            passiveTimeTable[ti].remainTime = passiveData.condParam;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same reset for one passive; an index past the list's end does nothing.
    /// </summary>
    public void CheckContinueCanceledPassiveSkillByIndex(List<PassiveSkillData> passiveSkillData, int passiveSkillIndex)
    {
        if (passiveSkillData != null &&
            passiveSkillData.Count > passiveSkillIndex)
        {
            PassiveSkillData passiveData = passiveSkillData[passiveSkillIndex];
            if (passiveData != null &&
                passiveData.condition == SkillCondition.ContinueCanceled)
            {
                List<SkillTimeData> passiveTimeTable = ai_._skillManager.GetPassiveTimeTable();
                for (int ti = 0, te = passiveTimeTable.Count; ti < te; ti++)
                {
                    if (passiveTimeTable[ti].skillIndex == passiveSkillIndex)
                    {
                        passiveTimeTable[ti].remainTime = passiveData.condParam;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Raid entry: skips delay and SuperBarrier and takes the caster-based branch of the rejection
    /// checks.
    /// </summary>
    public void AddBuff_Raid( BuffData buffData )
    {
        AddBuffProcess( buffData, false, true );
    }

    /// <summary>
    /// Types are collected first and removed afterwards through RemoveBuff, which also cancels
    /// passive icons and runs OnRemoveBuff.
    /// </summary>
    public void RemoveComboBuff(int comboIndex)
    {
        if (removeComboBuffList == null)
            removeComboBuffList = new List<BuffType>();

        foreach ( KeyValuePair< BuffType, BuffData > pair in bufTable_ )
        {
            BuffData buffData = pair.Value;
            if ( buffData.comboBuffIndex == comboIndex )
            {
                removeComboBuffList.Add(buffData.type);
            }
        }

        for (int i = 0, ie = removeComboBuffList.Count; i < ie; i++)
        {
            RemoveBuff(removeComboBuffList[i]);
        }
        removeComboBuffList.Clear();
    }
    #endregion


    #region Get Method
    /// <summary>
    /// Priority is NoDamage_Reflection, then Reflection, then HolySpirit; null when none is held.
    /// </summary>
    public BuffData GetReflectionData()
    {
        var reflection = GetBuffData(BuffType.Reflection);
        var noDamageRef = GetBuffData(BuffType.NoDamage_Reflection);
        var holyReflection = GetBuffData(BuffType.HolySpirit);

        if (reflection != null && noDamageRef != null)
        {
            return noDamageRef;
        }
        else if (reflection != null)
        {
            return reflection;
        }
        else if (noDamageRef != null)
        {
            return noDamageRef;
        }
        else if (holyReflection != null)
        {
            return holyReflection;
        }
        return null;
    }

    /// <summary>
    /// Appends the live entries to the caller's list without clearing it first.
    /// </summary>
    public void GetBuffList( ref List< BuffData > list )
    {
        foreach ( KeyValuePair< BuffType, BuffData > pair in bufTable_ )
        {
            BuffData data = pair.Value;

            if ( data != null )
                list.Add( data );
        }
    }

    /// <summary>
    /// Positive damage shrinks by Absorb's param1 fraction, truncated to int. Example: 1000 with
    /// rate 0.25 gives 750; zero or negative damage comes back unchanged.
    /// </summary>
    public long GetAbsorb( long damage )
    {
        if ( 0 < damage )
        {
            float rate = GetBuffParam( BuffType.Absorb, 1 );

            if ( 0 < rate )
                damage -= ( int )( damage * rate );
        }

        return damage;
    }

    /// <summary>
    /// Finds the Anger buff belonging to the given combo index.
    /// </summary>
    public BuffData GetAngerTimer( int comboIndex )
    {
        foreach ( KeyValuePair< BuffType, BuffData > pair in bufTable_ )
        {
            BuffData data = pair.Value;

            if ( data.comboBuffIndex == comboIndex && data.type == BuffType.Anger )
                return data;
        }

        return null;
    }
    #endregion


    #region Remove Immediately
    /// <summary>
    /// Removes the entry after unregistering its cancel condition and letting its behavior tear
    /// down. It sends no effect stops; that is OnRemoveBuff's job, which must run first.
    /// </summary>
    public void RemoveBuffTable( BuffType type )
    {
        if ( bufTable_.ContainsKey( type ) )
        {
            if ( bufTable_[ type ].cancelCondition != CancelCondition.None )
            {
                ai_.RemoveBuffCnacelConditionTable( bufTable_[ type ] );
            }

            if ( bufTable_[ type ].buffBehavior != null )
            {
                bufTable_[ type ].buffBehavior.OnRemoveBuffTable();
            }

            bufTable_.Remove( type );
        }
		// In Chaos mode, ending Debuff_MoveSpeed recomputes agent speed from the current status,
		// even when the type was not held.
		if( SharedData.GetGameMode() == GameMode.Chaos && type == BuffType.Debuff_MoveSpeed &&
			null != ai_ && null != ai_._navAgent )
		{
			ai_._navAgent.speed = ( ai_.data.walkSpeed + ai_.data.addSpeed ) * ai_.status.move_speed;
		}
    }

    /// <summary>
    /// Buffs marked maintainTag and not combo buffs, returned as the stored objects themselves.
    /// </summary>
    public BuffData[] GetMainTainBuff()
    {
        if ( null == bufTable_ )
            return null;

        List< BuffData > newBufData = new List< BuffData >();

        BuffData bufData = null;

        //get All buff for copy Tag it need time check
        foreach ( KeyValuePair< BuffType, BuffData > pair in bufTable_ )
        {
            bufData = pair.Value;

            if ( true == bufData.maintainTag && false == bufData.isComboBuff )
                newBufData.Add( bufData );
        }
        
        return newBufData.ToArray();
    }

    /* remove target  side*/
    public void RemoveBuff( bool isSelfBuff, BuffData removeBuffData )
    {
        // Removes every non-retribution buff whose self-ness equals isSelfBuff and whose grade is
        // at or below removeBuffData's grade. ignoreCleanse is not considered here. Matches are
        // collected first and removed afterwards.
        if ( null == bufTable_ || removeBuffData == null )
            return;

        removeList_.Clear();

        foreach ( KeyValuePair<BuffType, BuffData> pair in bufTable_ )
        {
            BuffData buffData = pair.Value;

			if( buffData.subType == BuffType.retribution ){
				continue;
			}
            
            if ( buffData != null )
            {
                if ( IsSelf( ref buffData ) == isSelfBuff 
                &&   buffData.grade <= removeBuffData.grade )
                {
                    RemoveComboBuff( buffData.isComboBuff, buffData );
                    removeList_.Add( buffData.type );
                }
            }
        }

        BuffType type = BuffType.None;
        for ( int i = 0, max = removeList_.Count; i < max; i++ )
        {
            type = removeList_[ i ];
            OnRemoveBuff( type, removeBuffData );
            RemoveBuffTable( type );
        }

        removeList_.Clear();
    }

    /// <summary>
    /// Like RemoveBuff(bool, BuffData) but spares buffs marked ignoreCleanse. In Ordeal mode
    /// self-ness comes from the type alone, so a buff's explicit target does not protect it there.
    /// </summary>
    public void RemoveBuffCleanse( bool isSelfBuff, BuffData removeBuffData )
    {
        if ( null == bufTable_ || removeBuffData == null )
            return;

        removeList_.Clear();
        
        foreach ( KeyValuePair<BuffType, BuffData> pair in bufTable_ )
        {
            BuffData buffData = pair.Value;

			if( buffData.subType == BuffType.retribution ){
				continue;
			}
            if ( SharedData.GetGameMode() == GameMode.Ordeal )
            {
                if ( buffData != null 
                && IsSelf( buffData.type ) == isSelfBuff
                && buffData.ignoreCleanse == false
                && buffData.grade <= removeBuffData.grade )
                {
                    RemoveComboBuff( buffData.isComboBuff, buffData );
                    removeList_.Add( buffData.type );
                }
            }
            else
            {
                if ( buffData != null 
                && IsSelf( ref buffData ) == isSelfBuff
                && buffData.ignoreCleanse == false
                && buffData.grade <= removeBuffData.grade )
                {
                    RemoveComboBuff( buffData.isComboBuff, buffData );
                    removeList_.Add( buffData.type );
                }
            }
        }

        BuffType type = BuffType.None;
        for ( int i = 0, max = removeList_.Count; i < max; i++ )
        {
            type = removeList_[ i ];
            OnRemoveBuff( type, removeBuffData );
            RemoveBuffTable( type );
        }
        
        removeList_.Clear();
    }

    /// <summary>
    /// Removes by explicit grade. Unlike the two methods above, retribution subtypes are not
    /// skipped here.
    /// </summary>
    public void RemoveBuff( bool isSelfBuff, float grade )
    {
        if ( null == bufTable_ )
            return;

        removeList_.Clear();

        foreach ( KeyValuePair< BuffType, BuffData > pair in bufTable_ )
        {
            BuffData buffData = pair.Value;

            if ( buffData != null 
            && IsSelf( ref buffData ) == isSelfBuff
            && buffData.grade <= grade )
            {
                RemoveComboBuff( buffData.isComboBuff, buffData );
                removeList_.Add( buffData.type );
            }
        }

        BuffType type = BuffType.None;

        for( int i = 0, max = removeList_.Count; i < max; i++ )
        {
            type = removeList_[ i ];
            OnRemoveBuff( type );
            RemoveBuffTable( type );
        }
        
        removeList_.Clear();
    }

    /// <summary>
    /// Single-type removal; works on an absent type too, which still reaches OnRemoveBuff.
    /// </summary>
    public void RemoveBuff( BuffType buffType )
    {
        if( null == bufTable_ )
            return;

        BuffData removeBuff = GetBuffData( buffType );
        RemoveBuff( removeBuff, buffType );
    }

    public void RemoveBuff(BuffData buffData, BuffType buffType)
    {
        // A passive self buff also removes its icon from the passive-skill UI.
        if (buffData != null && IsSelf(ref buffData) && buffData.isPassiveBuff)
        {
            LevelUIManager.instance.CancelBuffIcon(ai_._skillManager.PassiveSkillList, ai_._skillManager.projMgr, false, ai_.csn, buffType);
        }
        OnRemoveBuff(buffType);
        RemoveBuffTable(buffType);
    }

    /// <summary>
    /// Removes every buff whose trigger is the given object.
    /// </summary>
    public void RemoveBuff(GameObject trigger)
    {
        if ( null == bufTable_ )
            return;

        List< BuffData > trashList = new List< BuffData >();

        foreach ( KeyValuePair< BuffType, BuffData > pair in bufTable_ )
        {
            BuffData buffData = pair.Value;

            if ( buffData.trigger == trigger )
            {
                trashList.Add( buffData );
            }
        }

        BuffData tempData = null;

        for ( int i = 0, max = trashList.Count; i < max; i++ )
        {
            tempData = trashList[ i ];
            RemoveBuff( tempData.type );
        }
    }

	#endregion


    #region Utility
    /// <summary>
    /// Only debuffs with grade at or below the argument count, so the default of 0 finds grade 0 or
    /// lower. Example: HasDebuff(2) is true for any held debuff of grade 2 or less.
    /// </summary>
    public bool HasDebuff( float grade = 0 )
    {
        if ( null == bufTable_ )
            return false;

        bool retValue = false;

        foreach ( KeyValuePair< BuffType, BuffData > pair in bufTable_ )
        {
            BuffData buffData = pair.Value;

            if ( SharedData.GetGameMode() == GameMode.Ordeal )
            {
                if ( !IsSelf( buffData.type ) && grade >= buffData.grade )
                {
                    retValue = true;
                    break;
                }
            }
            else
            {
                if ( !IsSelf( ref buffData ) && grade >= buffData.grade )
                {
                    retValue = true;
                    break;
                }
            }
        }

        return retValue;
    }

    /// <summary>
    /// Same grade rule for self buffs, ignoring the transform-state types.
    /// </summary>
    public bool HasBuff( float grade = 0 )
    {
        if ( null == bufTable_ )
            return false;

        bool retValue = false;

        foreach ( KeyValuePair< BuffType, BuffData > pair in bufTable_ )
        {
            BuffData buffData = pair.Value;

            if ( null != buffData && IsSelf( ref buffData ) 
            &&   !IsIgnoreBuffinHasBuff( ref buffData )
            &&   grade >= buffData.grade )
            {
                retValue = true;
                break;
            }
        }

        return retValue;
    }

    public bool HasDot()
    {
        if ( null == bufTable_ )
            return false;

        bool retValue = false;

        foreach ( KeyValuePair< BuffType, BuffData > pair in bufTable_ )
        {
            BuffData buffData = pair.Value;

            if ( true == IsDot( buffData.type ) )
            {
                retValue = true;
                break;
            }
        }

        return retValue;
    }

    private bool IsIgnoreBuffinHasBuff( ref BuffData data )
    {
        switch ( data.type )
        {
            case BuffType.Transform_Ready:
            case BuffType.Transform_State:
                return true;
        }

        return false;
    }

    /// <summary>
    /// True when the held cleanse's grade covers the incoming buff; incoming cancel types count one
    /// grade higher. Example: Cleanse grade 2 against a grade 2 Cancel compares with 3 and returns
    /// false. A non-cleanse type is logged and returns false.
    /// </summary>
    public bool isLowerCleanseGrade( BuffData buffData, BuffType cleanseType )
    {
        if ( IsCleanse( cleanseType ) )
        {
            BuffData cleanseData = GetBuffData( cleanseType );

            if ( null != buffData )
            {
                float buffTypeCalcGrade = buffData.grade;

                if ( IsCancel( buffData.type ) )
                {
                    buffTypeCalcGrade++;
                }

                if ( null != cleanseData && cleanseData.grade >= buffTypeCalcGrade )
                {
                    return true;
                }
            }
        }
        else
        {
            
            Debug.LogError( "Only BuffType Cleanse or Cleanse_Legendary" );
        }

        return false;
    }

    /// <summary>
    /// Accepts only Cancel, Cancel2 and Continue_Cancel. An incoming cleanse type counts one grade
    /// higher. Example: Cancel grade 3 covers a grade 3 Buff_Atk but not a grade 3 Cleanse, which
    /// compares as 4.
    /// </summary>
    public bool isLowerCancelGrade( BuffData buffData, BuffType cancelType )
    {
        if ( BuffType.Cancel == cancelType || BuffType.Cancel2 == cancelType || BuffType.Continue_Cancel == cancelType )
        {
            BuffData cancelData = GetBuffData( cancelType );

            float buffTypeCalcGrade = buffData.grade;

            if ( IsCleanse( buffData.type ) )
            {
                buffTypeCalcGrade++;
            }

            if ( null != cancelData && null != buffData && cancelData.grade >= buffTypeCalcGrade )
            {
                return true;
            }
        }
        else
        {
            
            Debug.LogError( "Only BuffTYpe Cancel or Continue_Cancel" );
        }

        return false;
    }

    /// <summary>
    /// 1, 2 and 3 select those params and any other number returns param4; 0 when the type is not
    /// held.
    /// </summary>
    public float GetBuffParam( BuffType buffType, int param = 1 )
    {
        BuffData buffData = GetBuffData( buffType );

        if ( null != buffData )
        {
            switch ( param )
            {
                case 1:
                    return buffData.param1;
                case 2:
                    return buffData.param2;
                case 3:
                    return buffData.param3;
                default:
                    return buffData.param4;
            }
        }

        return 0;
    }

    public string GetBuffParamString( BuffType buffType )
    {
        BuffData buffData = GetBuffData( buffType );

        if ( null != buffData )
            return buffData.paramString;

        return string.Empty;
    }

    /// <summary>
    /// Stun-like and snare-like types for which this returns true; the list differs slightly from
    /// IsMoveStop.
    /// </summary>
    public bool HasHitMotionSkip()
    {
        if ( null != bufTable_ )
        {
            if ( bufTable_.ContainsKey( BuffType.Stun )
            || bufTable_.ContainsKey( BuffType.retribution_stun )
            || bufTable_.ContainsKey( BuffType.Snare )
            || bufTable_.ContainsKey( BuffType.Web )
            || bufTable_.ContainsKey( BuffType.Holic )
            || bufTable_.ContainsKey( BuffType.Stun2 )
            || bufTable_.ContainsKey( BuffType.Sleep )
            || bufTable_.ContainsKey( BuffType.Weakness )
            || bufTable_.ContainsKey( BuffType.Imprison ) 
            || bufTable_.ContainsKey( BuffType.pause )
            || bufTable_.ContainsKey( BuffType.Snare2 )
            || bufTable_.ContainsKey( BuffType.knockdown ) )
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Forces the entry's type to the key, which matters for randomly resolved types, binds its
    /// behavior to this AI, initialises it, and registers its cancel condition. It adds only when
    /// the key is absent, so callers remove any existing entry first.
    /// </summary>
    public void AddBuffTable( BuffType a_buffType, BuffData a_buffData )
    {
        if ( a_buffData.type != a_buffType )
        {
            a_buffData.type = a_buffType;
        }

        a_buffData.SetBehavior();
        a_buffData.InitBuffData();

        if(a_buffData.buffBehavior != null )
        {
            a_buffData.buffBehavior.ai = ai_;
        }

        if ( a_buffData.cancelCondition != CancelCondition.None )
        {
            ai_.AddBuffCancelConditionTable( a_buffData );
        }

        if ( !bufTable_.ContainsKey( a_buffType ) )
        {
            bufTable_.Add( a_buffType, a_buffData );
        }
    }

    /// <summary>
    /// Starts the stack-raising loop for a stackable type whose stored entry has stackBuf set.
    /// </summary>
    private void ProcessStack( BuffType bufType )
    {
        if ( !IsStackable( bufType ) )
            return;

        BuffData buffData = GetBuffData( bufType );

        if ( !buffData.stackBuf )
            return;

        StartCoroutine( RaiseStackBuf( bufType ) );
    }

    /// <summary>
    /// paramString is a comma list of numeric BuffType values; empty items are skipped and a
    /// non-numeric item makes int.Parse throw. Each listed type held right now is removed before
    /// being added to the set. Example: "3,,7" yields two types.
    /// </summary>
    private void AddImmuneList( string immuneList, HashSet<BuffType> immuneTable )
    {
        string[] separators = { "," };
        string[] result = immuneList.Split( separators, System.StringSplitOptions.RemoveEmptyEntries );

        for ( int i = 0, max = result.Length; i < max; i++ )
        {
            BuffType immuneType = ( BuffType )( int.Parse( result[ i ] ) );
            if ( IsExist( immuneType ) )
                RemoveBuff( immuneType );

            immuneTable.Add( immuneType );
        }
    }

    private void RemoveImmuneList( string immuneList, HashSet<BuffType> immuneTable )
    {
        string[] separators = { "," };
        string[] result = immuneList.Split( separators, System.StringSplitOptions.RemoveEmptyEntries );

        for ( int i = 0, max = result.Length; i < max; i++ )
        {
            immuneTable.Remove( ( BuffType )( int.Parse( result[ i ] ) ) );
        }
    }

    /// <summary>
    /// Adds the listed types to the allowed set, then removes every held debuff whose type is not
    /// in it, so the list says which debuffs may remain.
    /// </summary>
    private void AddResistCleanseTable( string buffTypeString )
    {
        string[] separators = { "," };
        string[] result = buffTypeString.Split( separators, System.StringSplitOptions.RemoveEmptyEntries );

        for ( int i = 0, max = result.Length; i < max; i++ )
        {
            resistCleanseTable.Add( ( BuffType )( int.Parse( result[ i ] ) ) );
        }

        List< BuffType > expiredEffects = new List<BuffType>();

        foreach ( KeyValuePair< BuffType, BuffData > pair in bufTable_ )
        {
            BuffData buffData = pair.Value;
            if ( !IsSelf( ref buffData ) && !resistCleanseTable.Contains( buffData.type ) )
            {
                expiredEffects.Add( buffData.type );
            }
        }

        for ( int i = 0, iMax = expiredEffects.Count; i < iMax; i++ )
        {
            RemoveBuff(expiredEffects[i]);
        }
    }

    /// <summary>
    /// Immediate heal for zero-time heals. Other IsHeal types, such as Dragon_Armor or Cure, do
    /// nothing here.
    /// </summary>
    private void ProcessHealImmediate( BuffData buffData )
    {
        if ( null == buffData )
            return;

        if ( buffData.type == BuffType.salvation || buffData.type == BuffType.Heal || buffData.type == BuffType.Heal_Cleanse || buffData.type == BuffType.Heal3 || buffData.type == BuffType.Heal_L  )
        {
            if ( SetAntiHeal( buffData ))
                ProcessHeal( buffData );
        }
        else if ( buffData.type == BuffType.Heal2 )
        {
            long targetIndex = GetTargetHeal( buffData );
            if ( SetAntiHeal( buffData ) )
                ProcessHeal2( ref buffData, targetIndex );
        }
    }

    /// <summary>
    /// Heal ticks pause during stage animation or a fade, though the coroutine still waits its
    /// tick.
    /// </summary>
    private bool IsDotHealEnable()
    {
        if ( StageAnimationUI.IsPlaying() )
            return false;
        if ( LevelUIManager.IsFading() == false )
            return true;
        return false;
    }

    /// <summary>
    /// DoT ticks pause during stage animation, fades and waits for the next round. An
    /// Ignore_ByDamageType behavior with DoT damage disabled blocks the tick and shows a marker
    /// every time it does.
    /// </summary>
    private bool IsDotDamageEnable()
    {
        if( StageAnimationUI.IsPlaying() )
            return false;

		BuffData ignoreDamageTypeBuffData = GetBuffData( BuffType.Ignore_ByDamageType );
		if( ignoreDamageTypeBuffData == null )
			ignoreDamageTypeBuffData = GetBuffData( BuffType.Ignore_ByDamageType_L );
		if ( ignoreDamageTypeBuffData != null )
		{
			BuffBehavior.Ignore_ByDamageType buffBehavior = ignoreDamageTypeBuffData.buffBehavior
				as BuffBehavior.Ignore_ByDamageType;

			if ( null != buffBehavior )
			{
				if ( buffBehavior.bEnable_Dot_Damage == false )
				{
                    DamageManager.Instance.SetDamagePoint( ai_.cachedRootTransform, "n", ai_.GetHeight(), null, Color.white, 0.2f );
					return false;
				}
			}
		}

        if ( LevelUIManager.IsFading() == false 
        && false == LevelManager.instance.waitNextRound )
        {
            return true;
        }

        Debug.LogError( "IsDotDamageEnable false" );
        
        return false;
    }

    /// <summary>
    /// The shader starts only when a character material is present.
    /// </summary>
    private void StartPetrification()
    {
        if ( null != ai_._charMaterial )
            ai_._charMaterial.StartPetrificationShader();
    }

    /// <summary>
    /// Also clears the previous AI, which covers a transformed unit whose earlier form was
    /// petrified.
    /// </summary>
    public void StopPetrification()
    {
        ai_._aniCtrl.SendEffectStopSignal( "petrifaction" );

        ClearPertification( ai_ );

        if ( null != ai_.previousAI )
        {
            ClearPertification( ai_.previousAI );
        }
    }

    /// <summary>
    /// Without an argument it clears this unit. Avoidance priority goes back to 50 after the
    /// Petrification coroutine set it to 49.
    /// </summary>
    public void ClearPertification( AI ai = null )
    {
        if ( null == ai )
            ai = ai_;

        if ( null != ai 
        && null != ai._navAgent && null != ai._charMaterial )
        {
            ai._charMaterial.StopPetrificationShader();
            ai._navAgent.avoidancePriority = 50;
        }
    }
    #endregion


    #region Immune Utility
    /// <summary>
    /// Rejection of incoming debuffs by the holder's own buffs. With Resist held, a debuff lands
    /// only when Resist lists its type and its grade is at least Resist's. Example: Resist grade 2
    /// listing Stun admits a grade 2 Stun and blocks a grade 1 Stun or any Poison. Without Resist,
    /// any held cleanse type whose grade covers the debuff blocks it.
    /// </summary>
    private bool IsImmuneStateOfDebuff_byBuffCleanse( BuffData buffData )
    {
        if ( !IsSelf( ref buffData ) )
        {
            if ( IsExist( BuffType.Resist ) )
            {
                BuffData resistBuff = GetBuffData( BuffType.Resist );

                if ( resistBuff != null )
                {
                    if ( !IsCancelResistBuff( resistBuff, buffData ) ||
                        ( IsCancelResistBuff( resistBuff, buffData ) && resistBuff.grade > buffData.grade ) )
                    {
                        return true;
                    }
                }
                else
                {
                    Debug.LogError( "resistBuff has null." );
                }
            }
            else
            {
				if ( IsExist( BuffType.salvation ) && isLowerCleanseGrade( buffData, BuffType.salvation )  )
                {
                    return true;
                }
                
				if ( IsExist( BuffType.savetime ) && isLowerCleanseGrade( buffData, BuffType.savetime )  )
                {
                    return true;
                }
                
                if ( IsExist( BuffType.Cleanse ) && isLowerCleanseGrade( buffData, BuffType.Cleanse ) )
                {
                    return true;
                }
                
                if ( IsExist( BuffType.Cleanse_Legendary ) && isLowerCleanseGrade( buffData, BuffType.Cleanse_Legendary ) )
                {
                    return true;
                }

				if ( IsExist( BuffType.Cleanse_P ) && isLowerCleanseGrade( buffData, BuffType.Cleanse_P ) )
				{
					return true;
				}

				if ( IsExist( BuffType.Cleanse_Pet ) && isLowerCleanseGrade( buffData, BuffType.Cleanse_Pet ) )
				{
					return true;
				}

				if ( IsExist( BuffType.Cleanse_E ) && isLowerCleanseGrade( buffData, BuffType.Cleanse_E ) )
				{
					return true;
				}

				if ( IsExist( BuffType.Cleanse_Ani ) && isLowerCleanseGrade( buffData, BuffType.Cleanse_Ani ) )
				{
					return true;
				}

				if ( IsExist( BuffType.Super_Cleanse ) && isLowerCleanseGrade( buffData, BuffType.Super_Cleanse ) )
				{
					return true;
				}

				if ( IsExist( BuffType.Wisdom ) && isLowerCleanseGrade( buffData, BuffType.Wisdom ) )
				{
					return true;
				}

				if ( IsExist( BuffType.Amuse ) && isLowerCleanseGrade( buffData, BuffType.Amuse ) )
				{
					return true;
				}

                if( IsExist( BuffType.Heal_Cleanse ) && isLowerCleanseGrade( buffData, BuffType.Heal_Cleanse ) )
                {
                    return true;
                }
            
                if( IsExist( BuffType.Heal2_Cleanse ) && isLowerCleanseGrade( buffData, BuffType.Heal2_Cleanse ) )
                {
                    return true;
                }
                
                if ( IsExist( BuffType.Transform_Ready ) && isLowerCleanseGrade( buffData, BuffType.Transform_Ready ) )
                {
                    return true;
                }

				if ( IsExist( BuffType.Bless ) && isLowerCleanseGrade( buffData, BuffType.Bless ) )
				{
					return true;
				}
            }
        }

        return false;
    }

    /// <summary>
    /// Rejection of incoming self buffs by held cancels. Cancel2 blocks only when its param1 is 1.
    /// An incoming Resist is also rejected while any type it lists is held.
    /// </summary>
    private bool IsImmuneStateOfBuff_byDebuffCancel(BuffData buffData)
    {
        if (IsSelf(ref buffData))
        {
            if (IsExist(BuffType.Cancel) && isLowerCancelGrade(buffData, BuffType.Cancel))
            {
                return true;
            }

            if (IsExist(BuffType.Cancel2) && isLowerCancelGrade(buffData, BuffType.Cancel2))
            {
                BuffData cancelData2 = GetBuffData(BuffType.Cancel2);
                if( null != cancelData2 && cancelData2.param1 == 1.0f )
                    return true;
            }

            if (IsExist(BuffType.Continue_Cancel) && isLowerCancelGrade(buffData, BuffType.Continue_Cancel))
            {
                return true;
            }

            if (buffData.type == BuffType.Resist)
            {
                List< int > buffList = CommonUtil.ParseStrToIntList( ",", buffData.paramString );

                for ( int i = 0, max = buffList.Count; i < max; i++ )
                {
                    if ( IsExist( ( BuffType )buffList[ i ] ) )
                    {
                        return true;
                    }
                }

            }
        }

        return false;
    }

    /// <summary>
    /// A listed type is rejected outright when the immune buff's grade is at least its grade.
    /// Otherwise param1 is a chance: Random.Range(1, 101) yields 1 to 100, so param1 0.3 blocks
    /// rolls of 30 or less, 30 percent, with a marker and a record-mode log.
    /// </summary>
    private bool IsImmuneState_byImmuneTable(BuffData buffData, BuffType immuneType, HashSet<BuffType> immuneTable)
    {
        if (immuneTable.Contains(buffData.type))
        {
            BuffData buffType = GetBuffData(immuneType);

            if (buffType != null)
            {
                if(buffType.grade >= buffData.grade)
                {
                    return true;
                }

                float randomNum = GetBuffParam(immuneType, 1);
                if (Random.Range(1, 101) <= System.Convert.ToInt32(randomNum * 100))
                {
                    DamageManager.Instance.SetDamagePoint( ai_.cachedRootTransform, "i", ai_.GetHeight(), null, Color.white, 0.2f );

                    if (SharedData.recordMode == RecordMode.Record)
                    {
                        PvPLogRecorder.Immune(LevelManager.instance.ElapsedPlayTime, ai_.pvpIndex);
                    }

                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Returns false, letting the debuff land, only when its type is listed and ALL_Immune's grade
    /// is strictly higher; every other case returns true, including when ALL_Immune is absent.
    /// </summary>
    bool IsImmuneState_byAllImmuneTable(BuffData buffData, BuffType immuneType, HashSet<BuffType> immuneTable)
    {
        BuffData allImmune_data = GetBuffData(immuneType);

        if (allImmune_data != null )
        {
            if ( immuneTable.Contains(buffData.type) && allImmune_data != null && allImmune_data.grade > buffData.grade ) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Non-debuffs, and debuffs while ALL_Immune is absent, return true; otherwise it returns the
    /// table check above.
    /// </summary>
    public bool IsAllImmune( BuffData buffData )
    {
        if (IsDebuff(buffData) && IsExist(BuffType.ALL_Immune))
        {
            return IsImmuneState_byAllImmuneTable(buffData, BuffType.ALL_Immune, immune3Table_);
        }

        return true;
    }

	void CheckPrevTickTime( BuffData data )
	{
		// tempParam3 stores a time times 10000 as an int. Seconds since that time are computed,
		// and when positive and shorter than the tick they are written back the same way. Example:
		// tempParam3 100000 (10.0 s), now 10.4 s, tick 1.0 gives 4000.
		if( data != null && data.tempParam3 != 0 ){
			float fixedTime = LevelScoreData.instance.elapsedTime;
            float prevTick = fixedTime - data.tempParam3 / 10000f;
            if( data.tick > prevTick && prevTick > 0 ) {
                //チックタイムの前回打たれてから経過時間をセット
                data.tempParam3 = System.Convert.ToInt32(prevTick*10000f);
            }
		}

     
	}

	void SetMaterialChange( bool tf, string paramString = "" )
	{
        // Signals are sent as plain strings; the on signal carries the material name after a
        // comma.
        if ( tf == true )
        {
			ai_._aniCtrl.SendShaderSignal( string.Format( "101,{0}", paramString ) );
        }
        else
        {
            ai_._aniCtrl.SendShaderSignal( "102" );
        }
    }
    #endregion


    #region Heal Process
    /// <summary>
    /// Returns true when the heal should proceed. Under Anti_Heal the heal is turned into damage
    /// and false is returned. Example: maxhp 10000, param1 5, no skill bonus or HealRateDown gives
    /// 500, times Anti_Heal param1 0.5 is 250 damage. The holder dies if this leaves HP at zero or
    /// below.
    /// </summary>
    private bool SetAntiHeal( BuffData buffData )
    {
        if( IsExist( BuffType.Anti_Heal ) )
        {
            BuffData antiBuff = GetBuffData( BuffType.Anti_Heal );
            if( antiBuff != null )
            {
                float healRate = buffData.param1;
                if( !buffData.isPassiveBuff )
                {
                    healRate += AddHealSkillRate( buffData );
                }

                if( IsExist( BuffType.HealRateDown ) )
                {
                    BuffData healRateDownBuff = GetBuffData( BuffType.HealRateDown );
                    if( healRateDownBuff != null )
                        healRate *= healRateDownBuff.param1;
                }

                int amount = Mathf.RoundToInt( ai_.status.maxhp * healRate / 100.0f );
                int damage = Mathf.RoundToInt( amount * antiBuff.param1 );
                ai_.AddAbsoluteHp( damage * -1, buffData.casterAI );

                if( ai_.status.hp <= 0 )
                    ai_.GotoDie( false );
            }
                
            return false;
        }

        return true;
    }
    #endregion


    #region Coroutine Method
    /// <summary>
    /// The first tick is immediate. A positive dotMaxCnt ends the loop after that many ticks. The
    /// wait still runs while healing is paused. The loop ends once its entry is replaced, as a
    /// re-applied buff starts a coroutine of its own; the other heal coroutines do the same.
    /// </summary>
    private IEnumerator Heal( BuffType type )
    {
		BuffData buffData = GetBuffData( type );
        while ( IsExist( type ) && buffData == GetBuffData( type ) )
        {
            buffData = GetBuffData( type );
            if ( IsDotHealEnable() && null != buffData )
            {
                if ( SetAntiHeal( buffData ) )
                    ProcessHeal( buffData );
                Debug.Log(string.Format( "character {0} hp : {1} / {2} ({3}/{4})", ai_.characterId, ai_.status.hp, ai_.status.maxhp, buffData.time, buffData.tick ) );

                // 回数指定時
                if ( 0 < buffData.dotMaxCnt )
                {
                    buffData.dotCnt++;
                    if ( buffData.dotMaxCnt <= buffData.dotCnt )
                        yield break;
                }
            }
			yield return new WaitForSeconds( buffData.tick );
        }
    }

	/// <summary>
	/// Same loop as Heal, fixed to Heal_L.
	/// </summary>
	private IEnumerator Heal_L()
	{
		BuffData buffData = GetBuffData( BuffType.Heal_L );
		while ( IsExist( BuffType.Heal_L ) && buffData == GetBuffData( BuffType.Heal_L ) )
		{
			buffData = GetBuffData( BuffType.Heal_L );
			if ( IsDotHealEnable() )
			{
                if(buffData != null)
                {
                    if ( SetAntiHeal( buffData ) )
                        ProcessHeal( buffData );
                    Debug.Log(string.Format( "character {0} hp : {1} / {2} ({3}/{4})", ai_.characterId, ai_.status.hp, ai_.status.maxhp, buffData.time, buffData.tick ) );
				
                    // 回数指定時
                    if ( 0 < buffData.dotMaxCnt )
                    {
                        buffData.dotCnt++;
                        if ( buffData.dotMaxCnt <= buffData.dotCnt )
                            yield break;
                    }
                }
			}
			yield return new WaitForSeconds( buffData.tick );
		}
	}

	/// <summary>
	/// Same loop as Heal, fixed to Heal3.
	/// </summary>
	private IEnumerator Heal3()
	{
		BuffData buffData = GetBuffData( BuffType.Heal3 );
		while ( IsExist( BuffType.Heal3 ) && buffData == GetBuffData( BuffType.Heal3 ) )
		{
			buffData = GetBuffData( BuffType.Heal3 );
			if ( IsDotHealEnable() )
			{
                if(buffData != null)
                {
                    if ( SetAntiHeal( buffData ) )
                        ProcessHeal( buffData );
                    Debug.Log(string.Format( "character {0} hp : {1} / {2} ({3}/{4})", ai_.characterId, ai_.status.hp, ai_.status.maxhp, buffData.time, buffData.tick ) );
				
                    // 回数指定時
                    if ( 0 < buffData.dotMaxCnt )
                    {
                        buffData.dotCnt++;
                        if ( buffData.dotMaxCnt <= buffData.dotCnt )
                            yield break;
                    }
                }
			}
			yield return new WaitForSeconds( buffData.tick );
		}
	}

	/// <summary>
	/// Same loop as Heal, fixed to Heal_Cleanse; the cleanse itself ran once in OnAddBuff.
	/// </summary>
	private IEnumerator Heal_Cleanse()
	{
		BuffData buffData = GetBuffData( BuffType.Heal_Cleanse );
		while ( IsExist( BuffType.Heal_Cleanse ) && buffData == GetBuffData( BuffType.Heal_Cleanse ) )
		{
			buffData = GetBuffData( BuffType.Heal_Cleanse );
			if ( IsDotHealEnable() && null != buffData )
			{
                if ( SetAntiHeal( buffData ) )
                    ProcessHeal(buffData );
                Debug.Log(string.Format( "character {0} hp : {1} / {2} ({3}/{4})",ai_.characterId, ai_.status.hp, ai_.status.maxhp, buffData.time, buffData.tick ) );

                // 回数指定時
                if ( 0 < buffData.dotMaxCnt )
                {
                    buffData.dotCnt++;
                    if ( buffData.dotMaxCnt <= buffData.dotCnt )
                        yield break;
                }
            }
			yield return new WaitForSeconds( buffData.tick );
		}
	}

	private IEnumerator Heal2_Cleanse()
	{
		BuffData buffData = GetBuffData( BuffType.Heal2_Cleanse );
		if ( null == buffData )
			yield break;
		// The target is chosen once before the loop, so every tick heals the same party slot.
		long idx = GetTargetHeal( buffData );
		
		while ( IsExist( BuffType.Heal2_Cleanse ) && buffData == GetBuffData( BuffType.Heal2_Cleanse ) )
		{
			buffData = GetBuffData( BuffType.Heal2_Cleanse );
			if ( IsDotHealEnable() && null != buffData )
			{
                if ( SetAntiHeal( buffData ) )
                    ProcessHeal2( ref buffData, idx );
                
                if ( 0 < buffData.dotMaxCnt )
                {
                    buffData.dotCnt++;
                    if ( buffData.dotMaxCnt <= buffData.dotCnt )
                        yield break;
                }
            }
			yield return new WaitForSeconds( buffData.tick );
		}
	}

    /// <summary>
    /// Loops while PetrificationHealSelf is held, until the type leaves the table or dotMaxCnt is
    /// reached.
    /// </summary>
    private IEnumerator PetrificationHeal()
    {
		BuffData buffData = null;
        while ( IsExist( BuffType.PetrificationHealSelf ) )
        {
			buffData = GetBuffData( BuffType.PetrificationHealSelf );
            if ( IsDotHealEnable() && null != buffData )
            {
                if ( SetAntiHeal( buffData ) )
                    ProcessHeal( buffData );
                Debug.Log(string.Format( "character {0} hp : {1} / {2} ({3}/{4})", ai_.characterId, ai_.status.hp, ai_.status.maxhp, buffData.time, buffData.tick ) );

                // 回数指定時
                if ( 0 < buffData.dotMaxCnt )
                {
                    buffData.dotCnt++;
                    if ( buffData.dotMaxCnt <= buffData.dotCnt )
                        yield break;
                }
            }
            yield return new WaitForSeconds( buffData.tick );
        }
    }

    /// <summary>
    /// Dragon_Armor heals by param2, not param1, and calls AddHP with different flags from
    /// ProcessHeal.
    /// </summary>
    private IEnumerator Dragon_Armor_Heal()
    {
		BuffData buffData = GetBuffData( BuffType.Dragon_Armor );
        while ( IsExist( BuffType.Dragon_Armor ) && buffData == GetBuffData( BuffType.Dragon_Armor ) )
        {
			buffData = GetBuffData( BuffType.Dragon_Armor );
            if ( IsDotHealEnable() && null != buffData )
            {
                float healRate = buffData.param2;
                if( !buffData.isPassiveBuff )
                {
                    healRate += AddHealSkillRate( buffData );
                }

                if( IsExist( BuffType.HealRateDown ) )
                {
                    BuffData healRateDownBuff = GetBuffData( BuffType.HealRateDown );
                    if( healRateDownBuff != null )
                        healRate *= healRateDownBuff.param1;
                }

                ai_.AddHP( healRate, false, true );
                Debug.Log(string.Format( "character {0} hp : {1} / {2} ({3}/{4})", ai_.characterId, ai_.status.hp, ai_.status.maxhp, buffData.time, buffData.tick ) );

                // 回数指定時
                if ( 0 < buffData.dotMaxCnt )
                {
                    buffData.dotCnt++;
                    if ( buffData.dotMaxCnt <= buffData.dotCnt )
                        yield break;
                }
            }
            yield return new WaitForSeconds( buffData.tick );
        }
    }

    /// <summary>
    /// The rate is param1 plus the skill bonus for non-passive buffs, times HealRateDown's param1.
    /// Example: 10 plus 2 with HealRateDown 0.5 heals 6. param4 equal to 0 sets AddHP's third flag.
    /// </summary>
    private void ProcessHeal( BuffData a_buffData )
    {
        List< long > listHealAmount = null;
        if ( SharedData.isGuildOccupy )
            listHealAmount = new List<long>( 3 );

        float healRate = a_buffData.param1;
        if( !a_buffData.isPassiveBuff )
        {
            healRate += AddHealSkillRate( a_buffData );
        }

        if( IsExist( BuffType.HealRateDown ) )
        {
            BuffData healRateDownBuff = GetBuffData( BuffType.HealRateDown );
            if( healRateDownBuff != null )
                healRate *= healRateDownBuff.param1;
        }
        
        long lAddHP = ai_.AddHP( healRate, true, 0 == a_buffData.param4 );

        if ( null != listHealAmount )
        {
            if ( 0 < lAddHP )
            {
                if ( lAddHP > ai_.status.maxhp )
                    Debug.LogError( "****************** addHP > maxHP : " + lAddHP.ToString() + ", " + ai_.status.maxhp );

                listHealAmount.Add( lAddHP );
            }
        }

        // For the local player outside party play, a maintainTag heal also heals deck slots 0 and
        // 1 and refreshes their shared HP and tag bars.
        if ( a_buffData.maintainTag && !SharedData.IsPartyPlayMode() && ai_.IsMyPlayer() )
        {
            for ( int i = 0; i < 2; i++ )
            {
                AI tempAI = LevelManager.instance.GetDeckPlayerAI( i );
                if ( null == tempAI )
                    continue;

                lAddHP = tempAI.AddHP( healRate, true, 0 == a_buffData.param4 );

                if ( null != listHealAmount )
                {
                    if ( 0 < lAddHP )
                    {
                        if ( lAddHP > ai_.status.maxhp )
                            Debug.LogError( "****************** addHP > maxHP : " + lAddHP.ToString() + ", " + ai_.status.maxhp );

                        listHealAmount.Add( lAddHP );
                    }
                }

                SharedData.UpdatePartyHP( i, tempAI.status.hp );
                LevelUIManager.instance.AddTagHPbar( i, healRate / 100.0f );
            }
        }

        // In guild occupation, heals on an enemy are collected and sent as a list.
        if ( SharedData.isGuildOccupy && ai_.IsEnemy() 
        && null != listHealAmount && listHealAmount.Count > 0 )
        {
            Monster.TManager< GuildOccupyClient >.Instance.SendHealList( listHealAmount );
        }
    }

    private IEnumerator Heal2()
    {
        BuffData buffData = GetBuffData( BuffType.Heal2 );
        if ( null == buffData )
            yield break;

        long idx = GetTargetHeal( buffData );
        
        while ( IsExist( BuffType.Heal2 ) && buffData == GetBuffData( BuffType.Heal2 ) )
        {
            buffData = GetBuffData( BuffType.Heal2 );
            if ( IsDotHealEnable() && null != buffData )
            {
                if ( SetAntiHeal( buffData ) )
                    ProcessHeal2( ref buffData, idx );

                // 回数指定時
                if ( 0 < buffData.dotMaxCnt )
                {
                    buffData.dotCnt++;
                    if ( buffData.dotMaxCnt <= buffData.dotCnt )
                        yield break;
                }
            }
            yield return new WaitForSeconds( buffData.tick );
        }
    }

    /// <summary>
    /// In party play only this unit is healed. For the local player, this unit is healed when
    /// maintainTag is set or no target was chosen, and a chosen deck slot is healed too. Any other
    /// unit outside party play gets no heal here.
    /// </summary>
    private void ProcessHeal2( ref BuffData a_buffData, long index )
    {
        List< long > listHealAmount = null;
        if ( SharedData.isGuildOccupy )
            listHealAmount = new List<long>();

        float healRate = a_buffData.param1;
        if( !a_buffData.isPassiveBuff )
        {
            healRate += AddHealSkillRate( a_buffData );
        }

        if( IsExist( BuffType.HealRateDown ) )
        {
            BuffData healRateDownBuff = GetBuffData( BuffType.HealRateDown );
            if( healRateDownBuff != null )
                healRate *= healRateDownBuff.param1;
        }

        bool maintainTag = a_buffData.maintainTag;
        if ( SharedData.IsPartyPlayMode() )
        {
            long lAddHP = ai_.AddHP( healRate, true, 0 == a_buffData.param4 );
            if ( null != listHealAmount )
            {
                listHealAmount.Add( lAddHP );
            }
        }
        else if ( ai_.IsMyPlayer() )
        {
            if ( maintainTag || index == -1 )
            {
                long lAddHP = ai_.AddHP( healRate, true, 0 == a_buffData.param4 );
                if ( null != listHealAmount && 0 < lAddHP )
                {
                    if ( lAddHP > ai_.status.maxhp )
                        Debug.LogError( "****************** addHP > maxHP : " + lAddHP.ToString() + ", " + ai_.status.maxhp );

                    listHealAmount.Add( lAddHP );
                }
            }

            if ( index != -1 )
            {
                AI tempAI = LevelManager.instance.GetDeckPlayerAI( ( int )index );
                if ( null != tempAI )
                {
                    long lAddHP = tempAI.AddHP( healRate, true, 0 == a_buffData.param4 );
                    if ( null != listHealAmount && 0 < lAddHP )
                    {
                        if ( lAddHP > ai_.status.maxhp )
                            Debug.LogError( "****************** addHP > maxHP : " + lAddHP.ToString() + ", " + ai_.status.maxhp );
                        
                        listHealAmount.Add( lAddHP );
                    }

                    SharedData.UpdatePartyHP( (int)index, tempAI.status.hp );
                    LevelUIManager.instance.AddTagHPbar( (int)index, healRate / 100.0f );
                }
            }
        }

        if ( SharedData.isGuildOccupy && ai_.IsEnemy() 
        && null != listHealAmount && listHealAmount.Count > 0 )
        {
            Monster.TManager< GuildOccupyClient >.Instance.SendHealList( listHealAmount );
        }
    }

    /// <summary>
    /// Spreads status.addHealSkillRate over the ticks of the skill's base buff: time divided by
    /// tick, floored, or 1 when both are zero. Example: rate 12 over time 10 and tick 2 adds 2.4
    /// per tick. It returns 0 when the base buff is missing, the rate is not positive, or the count
    /// is not positive.
    /// </summary>
    private float AddHealSkillRate( BuffData buffData )
    {
        float addhealskill = 0.0f;
        int handingCount = 0;

        BuffData basebuff = ai_._skillManager.GetBuffData( buffData.skillIndex, buffData.type );
        if( basebuff == null)
        {
            return 0.0f;
        }

        if( basebuff.time == 0.0f && basebuff.tick == 0.0f )
        {
            handingCount = 1;
        }
        else if( basebuff.time > 0.0f && basebuff.tick > 0.0f )
        {
            handingCount = Mathf.FloorToInt( basebuff.time / basebuff.tick );
        }

        if( basebuff == null )
        {
            return 0.0f;
        }

        if( ai_.status.addHealSkillRate <= 0.0f )
        {
            return 0.0f;
        }

        if( handingCount <= 0 )
        {
            return 0.0f;
        }

        if (!basebuff.isPassiveBuff)
        {
            addhealskill = ai_.status.addHealSkillRate / handingCount;
        }

        return addhealskill;


    }

    /// <summary>
    /// Party play returns -1, meaning self only. Otherwise the weakest party member is picked, and
    /// a sub target already set on the buff overrides it.
    /// </summary>
    private long GetTargetHeal( BuffData buffData )
    {
        long targetIndex = -1;

        if ( !SharedData.IsPartyPlayMode() )
        {
            if ( !buffData.maintainTag )
            {
                targetIndex = LevelManager.instance.GetLowestParty( ai_.GetHPRate() );
            }
            else
            {
                targetIndex = LevelManager.instance.GetLowestParty( 1f );
            }

            if ( buffData.subTargetCSN == -1 )
            {
                subTargetCSN = targetIndex;
            }
            else
            {
                targetIndex = buffData.subTargetCSN;
            }
        }

        return targetIndex;
    }

    /// <summary>
    /// Same loop as Heal for Impregnable, healing by param1 with Dragon_Armor's AddHP flags.
    /// </summary>
    private IEnumerator Impregnable_Heal()
    {
		BuffData buffData = GetBuffData( BuffType.Impregnable );
        while ( IsExist( BuffType.Impregnable ) && buffData == GetBuffData( BuffType.Impregnable ) )
        {
			buffData = GetBuffData( BuffType.Impregnable );
            if ( IsDotHealEnable() && null != buffData )
            {
                float healRate = buffData.param1;
                if( !buffData.isPassiveBuff )
                {
                    healRate += AddHealSkillRate( buffData );
                }

                if( IsExist( BuffType.HealRateDown ) )
                {
                    BuffData healRateDownBuff = GetBuffData( BuffType.HealRateDown );
                    if( healRateDownBuff != null )
                        healRate *= healRateDownBuff.param1;
                }

                ai_.AddHP( healRate, false, true );
                Debug.Log(string.Format( "character {0} hp : {1} / {2} ({3}/{4})", ai_.characterId, ai_.status.hp, ai_.status.maxhp, buffData.time, buffData.tick ) );

                // 回数指定時
                if ( 0 < buffData.dotMaxCnt )
                {
                    buffData.dotCnt++;
                    if ( buffData.dotMaxCnt <= buffData.dotCnt )
                        yield break;
                }
            }
            yield return new WaitForSeconds( buffData.tick );
        }
    }

    /// <summary>
    /// The branch matches CalcDamageByDotBuff: positive param1 uses tempParam1, otherwise positive
    /// param2 uses tempParam2. Death is checked after each tick.
    /// </summary>
    private IEnumerator Bleed()
    {
		BuffData buffData = null;
        while ( IsExist( BuffType.Bleed ) )
        {
			buffData = GetBuffData( BuffType.Bleed );
            if ( IsDotDamageEnable() && null != buffData )
            {
				if ( buffData.param1 > 0 )
				{
					ai_.AddAbsoluteHp( -buffData.tempParam1, buffData.casterAI );
				}
				else if ( buffData.param2 > 0 )
				{
					ai_.AddAbsoluteHp( -buffData.tempParam2, buffData.casterAI );
				}

                if ( ai_.status.hp <= 0 )
                    ai_.GotoDie( false );

                // 回数指定時
                if ( 0 < buffData.dotMaxCnt )
                {
                    buffData.dotCnt++;
                    if ( buffData.dotMaxCnt <= buffData.dotCnt )
                        yield break;
                }
                
            }
			yield return new WaitForSeconds( buffData.tick );
        }
    }

    /// <summary>
    /// Each tick damages the holder by tempParam1 and heals a living caster by tempParam1 times
    /// param2, capped at the caster's missing HP. A positive param3 caps the total healed over the
    /// curse at param3 times caster max HP, tracked in tempParam2. Example: cap 500 with 450 used
    /// and 100 due heals 50.
    /// </summary>
    private IEnumerator Curse()
    {
        BuffData buffData = GetBuffData( BuffType.Curse );
        while ( IsExist( BuffType.Curse ) )
        {
			buffData = GetBuffData( BuffType.Curse );
            if ( IsDotDamageEnable() && null != buffData )
            {
                ai_.AddAbsoluteHp( -buffData.tempParam1, buffData.casterAI );

                //except dead scene
                AI casterAI = null;
                if ( null != buffData.caster )
                    casterAI = buffData.caster.GetComponent< Unit >().AI;

                if ( null != casterAI && !casterAI.IsDead() )
                {
                    long absoluteHP = System.Convert.ToInt64(buffData.tempParam1 * buffData.param2);

                    CharacterStatus casterState = casterAI.status;
                    if ( casterState.hp + absoluteHP > casterState.maxhp )
                    {
                        absoluteHP = casterState.maxhp - casterState.hp;
                    }

                    //limit MaxHP % count
                    float maxHPStillRate = buffData.param3;
                    if ( maxHPStillRate > 0 )
                    {
                        if ( maxHPStillRate * casterState.maxhp > buffData.tempParam2 )
                        {
                             if ( absoluteHP >= int.MaxValue )
                             {
                                 Debug.LogError("absoluteHP is over of int.Max");
                             }

                            buffData.tempParam2 += (int)absoluteHP;
                            if ( System.Convert.ToInt64( maxHPStillRate * casterState.maxhp ) < buffData.tempParam2 )
                            {
                                absoluteHP -= buffData.tempParam2 - System.Convert.ToInt32(maxHPStillRate * casterState.maxhp);
                            }

                            casterAI.AddAbsoluteHp( absoluteHP, buffData.casterAI );
                        }
                    }
                    else
                    {
                        casterAI.AddAbsoluteHp( absoluteHP, buffData.casterAI );
                    }
                }

                if ( ai_.status.hp <= 0 )
                    ai_.GotoDie( false );

				// 回数指定時
				if ( 0 < buffData.dotMaxCnt )
				{
					buffData.dotCnt++;
					if ( buffData.dotMaxCnt <= buffData.dotCnt )
						yield break;
				}
            }
			yield return new WaitForSeconds( buffData.tick );
        }
    }

	/// <summary>
	/// Damage is tempParam1, plus tempParam2 when paramString is 0 or equals the holder's sex. Hit
	/// state and the hit list run every tick, even after the caster dies.
	/// </summary>
	private IEnumerator Charm()
	{
		BuffData buffData = null;
		while ( IsExist( BuffType.Charm ) )
		{
			buffData = GetBuffData( BuffType.Charm );
			if ( IsDotDamageEnable() && null != buffData )
			{
				AI casterAI = buffData.caster.GetComponent< Unit >().AI;
				if ( null != casterAI && !casterAI.IsDead() )
				{
					int totla = buffData.tempParam1;
					int sex = ai_.GetCharacterData().sex;
					int tempSex = System.Convert.ToInt32(buffData.paramString);

					if ( tempSex == 0 || sex == tempSex )
					{
						totla += buffData.tempParam2;
					}
					ai_.AddAbsoluteHp( -totla, buffData.casterAI );
				}

				ai_.GotoHitState();
				ai_._skillManager.SendHitList();

				if ( ai_.status.hp <= 0 )
					ai_.GotoDie( false );

				// 回数指定時
				if ( 0 < buffData.dotMaxCnt )
				{
					buffData.dotCnt++;
					if ( buffData.dotMaxCnt <= buffData.dotCnt )
						yield break;
				}
			}
			yield return new WaitForSeconds( buffData.tick );
		}
	}

    /// <summary>
    /// Snare2 damage follows the Bleed rule, with hit state forced every tick.
    /// </summary>
    private IEnumerator Snare2()
    {
		BuffData buffData = null;
        while ( IsExist( BuffType.Snare2 ) )
        {
			buffData = GetBuffData( BuffType.Snare2 );
            if ( IsDotDamageEnable() && null != buffData )
            {
                if ( buffData.param1 > 0 )
                {
                    ai_.AddAbsoluteHp( -buffData.tempParam1, buffData.casterAI );
                }
                else if ( buffData.param2 > 0 )
                {
                    ai_.AddAbsoluteHp( -buffData.tempParam2, buffData.casterAI);
                }

                ai_.GotoHitState();
                ai_._skillManager.SendHitList();

                if ( ai_.status.hp <= 0 )
                    ai_.GotoDie( false );

                // 回数指定時
                if ( 0 < buffData.dotMaxCnt )
                {
                    buffData.dotCnt++;
                    if ( buffData.dotMaxCnt <= buffData.dotCnt )
                        yield break;
                }
            }
			yield return new WaitForSeconds( buffData.tick );
        }
    }

	/// <summary>
	/// Poison uses tempParam1 for any non-zero param1, including a negative flat amount.
	/// </summary>
	private IEnumerator Poison()
	{
		BuffData buffData = null;
		while ( IsExist( BuffType.Poison ) )
		{
			buffData = GetBuffData( BuffType.Poison );
			if ( IsDotDamageEnable() && null != buffData )
			{
				if ( buffData.param1 != 0 )
				{
					ai_.AddAbsoluteHp( -buffData.tempParam1, buffData.casterAI );
				}
				else if ( buffData.param2 > 0 )
				{
					ai_.AddAbsoluteHp( -buffData.tempParam2, buffData.casterAI );
				}
				
				if ( ai_.status.hp <= 0 )
					ai_.GotoDie( false );
				
				// 回数指定時
				if ( 0 < buffData.dotMaxCnt )
				{
					buffData.dotCnt++;
					if ( buffData.dotMaxCnt <= buffData.dotCnt )
						yield break;
				}
			}

			yield return new WaitForSeconds( buffData.tick );
		}
	}

    /// <summary>
    /// Burn, Burn2 and Burn_DefDown follow the Bleed rule.
    /// </summary>
    private IEnumerator Burn()
    {
		BuffData buffData = null;
        while ( IsExist( BuffType.Burn ) )
        {
			buffData = GetBuffData( BuffType.Burn );
            if ( IsDotDamageEnable() && null != buffData )
            {
                if ( buffData.param1 > 0 )
                {
                    ai_.AddAbsoluteHp( -buffData.tempParam1, buffData.casterAI );
                }
                else if ( buffData.param2 > 0 )
                {
                    ai_.AddAbsoluteHp( -buffData.tempParam2, buffData.casterAI );
                }

                if ( ai_.status.hp <= 0 )
                    ai_.GotoDie( false );

                // 回数指定時
                if ( 0 < buffData.dotMaxCnt )
                {
                    buffData.dotCnt++;
                    if ( buffData.dotMaxCnt <= buffData.dotCnt )
                        yield break;
                }
            }
			yield return new WaitForSeconds( buffData.tick );
        }
    }

    private IEnumerator Burn2()
    {
        BuffData buffData = null;
        while ( IsExist( BuffType.Burn2 ) )
        {
			buffData = GetBuffData( BuffType.Burn2 );
            if ( IsDotDamageEnable() && null != buffData )
            {
                if ( buffData.param1 > 0 )
                {
                    ai_.AddAbsoluteHp( -buffData.tempParam1, buffData.casterAI );
                }
                else if ( buffData.param2 > 0 )
                {
                    ai_.AddAbsoluteHp( -buffData.tempParam2, buffData.casterAI );
                }

                if ( ai_.status.hp <= 0 )
                    ai_.GotoDie( false );

                // 回数指定時
                if ( 0 < buffData.dotMaxCnt )
                {
                    buffData.dotCnt++;
                    if ( buffData.dotMaxCnt <= buffData.dotCnt )
                        yield break;
                }
            }
			yield return new WaitForSeconds( buffData.tick );
        }
    }

    private IEnumerator Burn_DefDown()
    {
        BuffData buffData = null;
        while ( IsExist( BuffType.Burn_DefDown ) )
        {
			buffData = GetBuffData( BuffType.Burn_DefDown );
            if ( IsDotDamageEnable() && null != buffData )
            {
                if ( buffData.param1 > 0 )
                {
                    ai_.AddAbsoluteHp( -buffData.tempParam1, buffData.casterAI );
                }
                else if ( buffData.param2 > 0 )
                {
                    ai_.AddAbsoluteHp( -buffData.tempParam2, buffData.casterAI );
                }

                if ( ai_.status.hp <= 0 )
                    ai_.GotoDie( false );

                // 回数指定時
                if ( 0 < buffData.dotMaxCnt )
                {
                    buffData.dotCnt++;
                    if ( buffData.dotMaxCnt <= buffData.dotCnt )
                        yield break;
                }
            }
            yield return new WaitForSeconds(buffData.tick);
        }
    }

	/// <summary>
	/// thunderbolt follows the Bleed rule and forces hit state every tick.
	/// </summary>
	private IEnumerator Thunderbolt()
	{
		BuffData buffData = null;
		while ( IsExist( BuffType.thunderbolt ) )
		{
			buffData = GetBuffData( BuffType.thunderbolt );
			if ( IsDotDamageEnable() && null != buffData )
			{
				if ( buffData.param1 > 0 )
				{
					ai_.AddAbsoluteHp( -buffData.tempParam1, buffData.casterAI );
				}
				else if ( buffData.param2 > 0 )
				{
					ai_.AddAbsoluteHp( -buffData.tempParam2, buffData.casterAI );
				}
				
				ai_.GotoHitState();
				ai_._skillManager.SendHitList();
				
				if ( ai_.status.hp <= 0 )
					ai_.GotoDie( false );
				
				// 回数指定時
				if ( 0 < buffData.dotMaxCnt )
				{
					buffData.dotCnt++;
					if ( buffData.dotMaxCnt <= buffData.dotCnt )
						yield break;
				}

			}
			yield return new WaitForSeconds( buffData.tick );
		}
	}
	
    /// <summary>
    /// Shock and Shock2 follow the Bleed rule with hit state forced every tick.
    /// </summary>
    private IEnumerator Shock()
    {
		BuffData buffData = null;
        while ( IsExist( BuffType.Shock ) )
        {
			buffData = GetBuffData( BuffType.Shock );
            if ( IsDotDamageEnable() && null != buffData )
            {
                if ( buffData.param1 > 0 )
                {
                    ai_.AddAbsoluteHp( -buffData.tempParam1, buffData.casterAI );
                }
                else if ( buffData.param2 > 0 )
                {
                    ai_.AddAbsoluteHp( -buffData.tempParam2, buffData.casterAI );
                }

                ai_.GotoHitState();
                ai_._skillManager.SendHitList();

                if ( ai_.status.hp <= 0 )
                    ai_.GotoDie( false );

                // 回数指定時
                if ( 0 < buffData.dotMaxCnt )
                {
                    buffData.dotCnt++;
                    if ( buffData.dotMaxCnt <= buffData.dotCnt )
                        yield break;
                }
            }

			yield return new WaitForSeconds( buffData.tick );
        }
    }

    private IEnumerator Shock2()
    {
        BuffData buffData = null;
        while ( IsExist( BuffType.Shock2 ) )
        {
			buffData = GetBuffData( BuffType.Shock2 );
            if ( IsDotDamageEnable() && null != buffData )
            {
                if ( buffData.param1 > 0 )
                {
                    ai_.AddAbsoluteHp( -buffData.tempParam1, buffData.casterAI );
                }
                else if ( buffData.param2 > 0 )
                {
                    ai_.AddAbsoluteHp( -buffData.tempParam2, buffData.casterAI );
                }

                ai_.GotoHitState();
                ai_._skillManager.SendHitList();

                if ( ai_.status.hp <= 0 )
                    ai_.GotoDie( false );

                // 回数指定時
                if ( 0 < buffData.dotMaxCnt )
                {
                    buffData.dotCnt++;
                    if ( buffData.dotMaxCnt <= buffData.dotCnt )
                        yield break;
                }
            }

			yield return new WaitForSeconds( buffData.tick );
        }
    }

    /// <summary>
    /// Brand deals only tempParam1.
    /// </summary>
    private IEnumerator Brand()
    {
		BuffData buffData = null;
        while ( IsExist( BuffType.Brand ) )
        {
			buffData = GetBuffData( BuffType.Brand );
            if ( IsDotDamageEnable() && null != buffData )
            {
                if ( buffData.param1 > 0 )
                {
                    ai_.AddAbsoluteHp( -buffData.tempParam1, buffData.casterAI );
                }

                ai_.GotoHitState();
                ai_._skillManager.SendHitList();

                if ( ai_.status.hp <= 0 )
                    ai_.GotoDie( false );

                // 回数指定時
                if ( 0 < buffData.dotMaxCnt )
                {
                    buffData.dotCnt++;
                    if ( buffData.dotMaxCnt <= buffData.dotCnt )
                        yield break;
                }
            }
			yield return new WaitForSeconds( buffData.tick );
        }
    }

    /// <summary>
    /// Before the first tick, a recorded tempParam3 shorter than one tick is waited out. Every
    /// pass, even one with damage disabled, writes the current time times 10000 into tempParam3.
    /// The loop ends at game over.
    /// </summary>
    private IEnumerator BleedSelf()
    {
		BuffData buffData = GetBuffData( BuffType.BleedSelf );
		if ( buffData != null && buffData.tempParam3 != 0 ) {
			float fixedTime = LevelScoreData.instance.elapsedTime;
            float prevTick = fixedTime - buffData.tempParam3 / 10000f;
            if ( prevTick < buffData.tick && prevTick > 0 ) {
                yield return new WaitForSeconds( prevTick );
            }
		}

        while ( IsExist( BuffType.BleedSelf ) )
        {
			buffData = GetBuffData( BuffType.BleedSelf );
			if( LevelManager.instance.IsGameOver() ) { //ゲーム終了→処理終了
				yield break;
			}
            if( buffData != null )
			{
				if ( IsDotDamageEnable() )
				{
					if ( buffData.param1 > 0 )
					{
						ai_.AddAbsoluteHp( -buffData.tempParam1, buffData.casterAI );
					}
					else if ( buffData.param2 > 0 )
					{
						ai_.AddAbsoluteHp( -buffData.tempParam2, buffData.casterAI );
					}
					
					if ( ai_.status.hp <= 0 )
						ai_.GotoDie( false );
					
					// 回数指定時
					if ( 0 < buffData.dotMaxCnt )
					{
						buffData.dotCnt++;
						if ( buffData.dotMaxCnt <= buffData.dotCnt )
							yield break;
					}

				}
				buffData.tempParam3 = System.Convert.ToInt32(LevelScoreData.instance.elapsedTime*10000f);
			}
			yield return new WaitForSeconds( buffData.tick );
        }
    }

    /// <summary>
    /// Same timing and damage rules as BleedSelf, for PoisonSelf.
    /// </summary>
    private IEnumerator PoisonSelf()
    {
		BuffData buffData = GetBuffData( BuffType.PoisonSelf );
		if ( buffData != null && buffData.tempParam3 != 0 ) {
			float fixedTime = LevelScoreData.instance.elapsedTime;
            float prevTick = fixedTime - buffData.tempParam3 / 10000f;
            if ( prevTick < buffData.tick && prevTick > 0 ) {
                yield return new WaitForSeconds( prevTick );
            }
		}

        while ( IsExist( BuffType.PoisonSelf ) )
        {
			buffData = GetBuffData( BuffType.PoisonSelf );
			if( LevelManager.instance.IsGameOver() ) { //ゲーム終了→処理終了
				yield break;
			}
            if( buffData != null )
			{
				if ( IsDotDamageEnable() )
				{
					if ( buffData.param1 > 0 )
					{
						ai_.AddAbsoluteHp( -buffData.tempParam1, buffData.casterAI );
					}
					else if ( buffData.param2 > 0 )
					{
						ai_.AddAbsoluteHp( -buffData.tempParam2, buffData.casterAI );
					}
					
					if ( ai_.status.hp <= 0 )
						ai_.GotoDie( false );

					// 回数指定時
					if ( 0 < buffData.dotMaxCnt )
					{
						buffData.dotCnt++;
						if ( buffData.dotMaxCnt <= buffData.dotCnt )
							yield break;
					}
				}

				buffData.tempParam3 = System.Convert.ToInt32(LevelScoreData.instance.elapsedTime*10000f);
			}
			yield return new WaitForSeconds( buffData.tick );
        }
    }

    /// <summary>
    /// Same timing and damage rules as BleedSelf, for BurnSelf.
    /// </summary>
    private IEnumerator BurnSelf()
    {
		BuffData buffData = GetBuffData( BuffType.BurnSelf );
		if ( buffData != null && buffData.tempParam3 != 0 ) {
			float fixedTime = LevelScoreData.instance.elapsedTime;
            float prevTick = fixedTime - buffData.tempParam3 / 10000f;
            if ( prevTick < buffData.tick && prevTick > 0 ) {
                yield return new WaitForSeconds( prevTick );
            }
		}

        while ( IsExist( BuffType.BurnSelf ) )
        {
			buffData = GetBuffData( BuffType.BurnSelf );
			if( LevelManager.instance.IsGameOver() ) { //ゲーム終了→処理終了
				yield break;
			}
            if( buffData != null )
			{
				if ( IsDotDamageEnable() )
				{
					if ( buffData.param1 > 0 )
					{
						ai_.AddAbsoluteHp( -buffData.tempParam1, buffData.casterAI );
					}
					else if ( buffData.param2 > 0 )
					{
						ai_.AddAbsoluteHp( -buffData.tempParam2, buffData.casterAI );
					}
					
					if ( ai_.status.hp <= 0 )
						ai_.GotoDie( false );

					// 回数指定時
					if ( 0 < buffData.dotMaxCnt )
					{
						buffData.dotCnt++;
						if ( buffData.dotMaxCnt <= buffData.dotCnt )
							yield break;
					}

				}
				buffData.tempParam3 = System.Convert.ToInt32(LevelScoreData.instance.elapsedTime*10000f);
			}
			yield return new WaitForSeconds( buffData.tick );
        }
    }
    
    /// <summary>
    /// Same as BleedSelf, with hit state forced each damaging tick.
    /// </summary>
    private IEnumerator ShockSelf()
    {
        BuffData buffData = GetBuffData( BuffType.ShockSelf );
		if ( buffData != null && buffData.tempParam3 != 0 ) {
			float fixedTime = LevelScoreData.instance.elapsedTime;
            float prevTick = fixedTime - buffData.tempParam3 / 10000f;
            if ( prevTick < buffData.tick && prevTick > 0 ) {
                yield return new WaitForSeconds( prevTick );
            }
		}
        while ( IsExist( BuffType.ShockSelf ) )
        {
			buffData = GetBuffData( BuffType.ShockSelf );

			if( LevelManager.instance.IsGameOver() ) { //ゲーム終了→処理終了
				yield break;
			}

            if( buffData != null )
			{
				if ( IsDotDamageEnable() )
				{
					if ( buffData.param1 > 0 )
					{
						ai_.AddAbsoluteHp( -buffData.tempParam1, buffData.casterAI );
					}
					else if ( buffData.param2 > 0 )
					{
						ai_.AddAbsoluteHp( -buffData.tempParam2, buffData.casterAI );
					}
					
					ai_.GotoHitState();
					ai_._skillManager.SendHitList();
					
					if ( ai_.status.hp <= 0 )
						ai_.GotoDie( false );

					// 回数指定時
					if ( 0 < buffData.dotMaxCnt )
					{
						buffData.dotCnt++;
						if ( buffData.dotMaxCnt <= buffData.dotCnt )
							yield break;
					}
				}
				buffData.tempParam3 = System.Convert.ToInt32(LevelScoreData.instance.elapsedTime*10000f);
			}

			yield return new WaitForSeconds( buffData.tick );
        }
    }

    /// <summary>
    /// Same as BleedSelf, but the stored entry is read without a null check, and AddAbsoluteHp gets
    /// two extra flags.
    /// </summary>
    private IEnumerator Berserk_Legendary()
    {
		BuffData buffData = GetBuffData( BuffType.Berserk_Legendary );
		if ( buffData.tempParam3 != 0 ) {
			float fixedTime = LevelScoreData.instance.elapsedTime;
            float prevTick = fixedTime - buffData.tempParam3 / 10000f;
            if ( prevTick < buffData.tick && prevTick > 0 ) {
                yield return new WaitForSeconds( prevTick );
            }
		}

        while ( IsExist( BuffType.Berserk_Legendary ) )
        {

			buffData = GetBuffData( BuffType.Berserk_Legendary );

			if( LevelManager.instance.IsGameOver() ) { //ゲーム終了→処理終了
				yield break;
			}

            if( buffData != null )
			{
				if ( IsDotDamageEnable() )
				{
					if ( buffData.param1 > 0 )
					{
						ai_.AddAbsoluteHp( -buffData.tempParam1, buffData.casterAI, true, false );
					}
					else if ( buffData.param2 > 0 )
					{
						ai_.AddAbsoluteHp( -buffData.tempParam2, buffData.casterAI, true, false );
					}
					
					if ( ai_.status.hp <= 0 )
						ai_.GotoDie( false );

					// 回数指定時
					if ( 0 < buffData.dotMaxCnt )
					{
						buffData.dotCnt++;
						if ( buffData.dotMaxCnt <= buffData.dotCnt )
							yield break;
					}

				}
				buffData.tempParam3 = System.Convert.ToInt32(LevelScoreData.instance.elapsedTime*10000f);
			}
			yield return new WaitForSeconds( buffData.tick );
        }
    }

    /// <summary>
    /// Forces fright once a second unless a move-stop effect holds the unit, then polls every fixed
    /// update; one WaitForSeconds instance is reused.
    /// </summary>
    private IEnumerator Fright()
    {
        BuffData buffData = GetBuffData( BuffType.Fright );
        if ( buffData == null )
            yield break;

        WaitForSeconds delay = new WaitForSeconds( 1.0f );

        while ( buffData != null && IsExist( BuffType.Fright ) )
        {
            if ( !ai_.HasMoveStopBuff() )
            {
                ai_.GotoFright();
                yield return delay;
            }
            else
            {
                yield return new WaitForFixedUpdate();
            }
        }
    }

	/// <summary>
	/// Same loop keyed by the given entry's type, used for Trance.
	/// </summary>
	private IEnumerator FrightWithBuffData( BuffData buffData )
	{
		if (buffData == null)
			yield break;
		
		WaitForSeconds delay = new WaitForSeconds( 1.0f );
		
		while (buffData != null && IsExist(buffData.type))
		{
			if ( !ai_.HasMoveStopBuff() )
			{
				ai_.GotoFright();
				yield return delay;
			}
			else
			{
				yield return new WaitForFixedUpdate();
			}
		}
	}
	
	/// <summary>
	/// Same loop as Fright, for Confusion.
	/// </summary>
	private IEnumerator Confusion()
	{
		BuffData buffData = GetBuffData( BuffType.Confusion );
		if ( buffData == null )
			yield break;
		
		WaitForSeconds delay = new WaitForSeconds( 1.0f );
		
		while ( buffData != null && IsExist( BuffType.Confusion ) )
		{
			if ( !ai_.HasMoveStopBuff() )
			{
				ai_.GotoFright();
				yield return delay;
			}
			else
			{
				yield return new WaitForFixedUpdate();
			}
		}
	}

    /// <summary>
    /// After 0.1 s the animation stops if the unit is in hit state; there is no loop.
    /// </summary>
    private IEnumerator Freeze()
    {
        yield return new WaitForSeconds( 0.1f );

        if ( ai_.IsHitState() )
        {
            ai_._aniCtrl.Stop();
        }
    }

    /// <summary>
    /// Same freeze as Freeze, followed by a DoT loop using the generic damage rule.
    /// </summary>
    private IEnumerator Freeze2()
    {
        yield return new WaitForSeconds( 0.1f );

        if ( ai_.IsHitState() )
        {
            ai_._aniCtrl.Stop();
        }

        BuffData buffData = null;
        while ( IsExist( BuffType.Freeze2 ) )
        {
            buffData = GetBuffData( BuffType.Freeze2 );
            if ( IsDotDamageEnable() && null != buffData )
            {
                if ( buffData.param1 != 0 )
                {
                    ai_.AddAbsoluteHp( -buffData.tempParam1, buffData.casterAI );
                }
                else if ( buffData.param2 > 0 )
                {
                    ai_.AddAbsoluteHp( -buffData.tempParam2, buffData.casterAI );
                }

                if ( ai_.status.hp <= 0 )
                    ai_.GotoDie( false );

                // 回数指定時
                if ( 0 < buffData.dotMaxCnt )
                {
                    buffData.dotCnt++;
                    if ( buffData.dotMaxCnt <= buffData.dotCnt )
                        yield break;
                }
            }
			yield return new WaitForSeconds( buffData.tick );
        }
    }

    /// <summary>
    /// After 0.1 s a living unit's avoidance priority is set to 49, its destination to its own
    /// position, and its animation is stopped.
    /// </summary>
    private IEnumerator Petrification()
    {
        yield return new WaitForSeconds( 0.1f );

        if ( ai_ != null && !ai_.IsDead() && null != ai_._navAgent
        && null != ai_._aniCtrl )
        {
            ai_._navAgent.avoidancePriority = 49;
            ai_._navAgent.SetDestination( ai_.GetPosition() );
            ai_._aniCtrl.Stop();
        }
    }

    /// <summary>
    /// Each pass adds param2 to the live entry's param1, then waits a tick and refetches the entry,
    /// so a replacement keeps raising. Example: param1 10, param2 5, tick 2 gives 15 at once and 20
    /// after 2 s. Text shows on every raise after the first.
    /// </summary>
    private IEnumerator RaiseStackBuf( BuffType type )
    {
        if ( !IsStackable( type ) )
            yield return null;

        BuffData buffData = GetBuffData( type );
        bool bFirst = true;

        while ( null != buffData && buffData.stackBuf )
        {
            if ( true == buffData.displayTxt && false == bFirst )
            {
                switch ( type )
                {
				case BuffType.Buff_Atk_P:
				case BuffType.Buff_Atk_Pet:
				case BuffType.Buff_Atk_E:
				case BuffType.Buff_Atk_Ani:
					case BuffType.Buff_Atk:
                        ai_._aniCtrl.SendEffectSignal( "buff_atk_txt" );
                        break;
				case BuffType.Buff_Def_P:
				case BuffType.Buff_Def_Pet:
				case BuffType.Buff_Def_E:
				case BuffType.Buff_Def_Ani:
					case BuffType.Buff_Def:
                        ai_._aniCtrl.SendEffectSignal( "buff_def_txt" );
                        break;
                    case BuffType.Buff_Def_L:
                        ai_._aniCtrl.SendEffectSignal( "buff_def_l_txt" );
                        break;
				case BuffType.Buff_AtkSpeed_P:
				case BuffType.Buff_AtkSpeed_Pet:
				case BuffType.Buff_AtkSpeed_E:
				case BuffType.Buff_AtkSpeed_Ani:
					case BuffType.Buff_AtkSpeed:
                        ai_._aniCtrl.SendEffectSignal( "buff_atkspeed_txt" );
                        break;
				case BuffType.Buff_MoveSpeed_P:
				case BuffType.Buff_MoveSpeed_Pet:
				case BuffType.Buff_MoveSpeed_E:
				case BuffType.Buff_MoveSpeed_Ani:
					case BuffType.Buff_MoveSpeed:
                        ai_._aniCtrl.SendEffectSignal( "buff_movespeed_txt" );
                        break;
				case BuffType.Buff_Critical_L:
				case BuffType.Buff_Critical_P:
				case BuffType.Buff_Critical_Pet:
				case BuffType.Buff_Critical_E:
				case BuffType.Buff_Critical_Ani:
					case BuffType.Buff_Critical:
                        ai_._aniCtrl.SendEffectSignal( "buff_cri_txt" );
                        break;
                    case BuffType.Dodge:
                        ai_._aniCtrl.SendEffectSignal( "dodge_txt" );
                        break;
                    case BuffType.Dodge100:
                        ai_._aniCtrl.SendEffectSignal( "dodge_txt" );
                        break;
				case BuffType.Buff_All_L:
				case BuffType.Buff_All_P:
				case BuffType.Buff_All_Pet:
				case BuffType.Buff_All_E:
				case BuffType.Buff_All_Ani:
					case BuffType.Buff_All:
                        ai_._aniCtrl.SendEffectSignal( "buff_all_txt" );
                        break;
                }
            }

            bFirst = false;

            buffData.param1 += buffData.param2;

            yield return new WaitForSeconds( buffData.tick );

            buffData = GetBuffData( type );
        }
    }

    /// <summary>
    /// Each tick deals param1 times max HP while the caster lives. Example: maxhp 40000 with 0.02
    /// gives 800.
    /// </summary>
    private IEnumerator HpRatePoison()
    {
        BuffData bufData = null;
        while ( IsExist( BuffType.HP_Rate_Poison ) )
        {
            bufData = GetBuffData( BuffType.HP_Rate_Poison );
            if ( null != bufData && IsDotDamageEnable() )
            {
                AI casterAI = bufData.caster.GetComponent< Unit >().AI;
                if ( null != casterAI && !casterAI.IsDead() )
                {
                    int rate = Mathf.RoundToInt( ai_.status.maxhp * GetBuffParam( BuffType.HP_Rate_Poison, 1 ) );
                    ai_.AddAbsoluteHp( -rate, bufData.casterAI );

                    ai_._skillManager.SendHitList();

                    if ( ai_.status.hp <= 0 )
                        ai_.GotoDie( false );

					// 回数指定時
					if ( 0 < bufData.dotMaxCnt )
					{
						bufData.dotCnt++;
						if ( bufData.dotMaxCnt <= bufData.dotCnt )
							yield break;
					}
				}
            }
            yield return new WaitForSeconds( bufData.tick );
        }
    }

	/// <summary>
	/// Same as HpRatePoison for Venom, also requiring a caster object.
	/// </summary>
	private IEnumerator Venom()
	{
		BuffData bufData = null;
		while ( IsExist( BuffType.Venom ) )
		{
			bufData = GetBuffData( BuffType.Venom );
			if ( null != bufData && IsDotDamageEnable() && null != bufData.caster )
			{
				AI casterAI = bufData.caster.GetComponent< Unit >().AI;
				if ( null != casterAI && !casterAI.IsDead() )
				{
					float rate = GetBuffParam( BuffType.Venom, 1 );
					int amount = Mathf.RoundToInt( ai_.status.maxhp * rate );

					ai_.AddAbsoluteHp( -amount, bufData.casterAI );
					
					ai_._skillManager.SendHitList();
					
					if ( ai_.status.hp <= 0 )
						ai_.GotoDie( false );
					
					// 回数指定時
					if ( 0 < bufData.dotMaxCnt )
					{
						bufData.dotCnt++;
						if ( bufData.dotMaxCnt <= bufData.dotCnt )
							yield break;
					}
				}
			}
			yield return new WaitForSeconds( bufData.tick );
		}
	}


    /// <summary>
    /// Weakness and pause deal tempParam2 each tick.
    /// </summary>
    private IEnumerator MaxHpRateDown( BuffType type )
    {
		BuffData buffData = null;
        while ( IsExist( type ) )
        {
			buffData = GetBuffData( type );
            if ( IsDotDamageEnable() && null != buffData )
            {
                if ( buffData.param2 > 0 )
                {
                    ai_.AddAbsoluteHp( -buffData.tempParam2, buffData.casterAI );
                }

                if ( ai_.status.hp <= 0 )
                    ai_.GotoDie( false );

                // 回数指定時
                if ( 0 < buffData.dotMaxCnt )
                {
                    buffData.dotCnt++;
                    if ( buffData.dotMaxCnt <= buffData.dotCnt )
                        yield break;
                }
            }
			yield return new WaitForSeconds( buffData.tick );
        }
    }

	/// <summary>
	/// DryHeat deals only tempParam1.
	/// </summary>
	private IEnumerator DryHeat()
	{
		BuffData buffData = null;
		while ( IsExist( BuffType.DryHeat ) )
		{
			buffData = GetBuffData( BuffType.DryHeat );
			if ( IsDotDamageEnable() && null != buffData )
			{
				if ( buffData.param1 > 0 )
				{
					ai_.AddAbsoluteHp( -buffData.tempParam1, buffData.casterAI );
				}
				
				if ( ai_.status.hp <= 0 )
					ai_.GotoDie( false );
				
				// 回数指定時
				if ( 0 < buffData.dotMaxCnt )
				{
					buffData.dotCnt++;
					if ( buffData.dotMaxCnt <= buffData.dotCnt )
						yield break;
				}
			}
			yield return new WaitForSeconds( buffData.tick );
		}
	}
    #endregion


    /// <summary>
    /// Only Anger combo buffs reset their combo through ComboManager.
    /// </summary>
    private void RemoveComboBuff(bool isComboBuff, BuffData data)
    {
        if (isComboBuff)
        {
            if (data.type == BuffType.Anger)
            {
                ComboManager.instance.Buff_Reset(ai_, data);
            }
        }
    }
}
