/*
 * Holds one character's battle statistics in wrapper fields read with get() and written with
 * set(), and turns them into effective values on demand. Most getters combine a stored base value
 * with the active buffs of the AI attached through setAI, and, for mob characters, with a boss
 * rate looked up from CharacterDataManager by boss type, game mode and stage difficulty. Buffs are
 * read through GetBuffParam and IsBuffExist, which ask that AI's _buffManager; each buff
 * contributes only the parameter slot (1 to 4) that a getter names. Values tied to equipment
 * abilities live in equipStatusData as whole percentages, and many equipment-derived getters
 * return 0 while the EquipPassiveLock buff is active. setAI has to run before atk, def,
 * IsBuffExist or the lock-checked getters are read, because they dereference the AI without a null
 * check.
 */
using TORRALOR;
using System;
using UnityEngine;

/**
* キャラクター基本ステータス
*/
public class CharacterStatus
{
    // Level
    public int      level;

    //　攻撃スパン
    public float    atk_delay;

    // PC、敵キャラ情報
    private AI      ai_;
    // HP調整用数値
    public long trsnformHp = 0;

    // 装備ステータス
    public EquipStatusData   equipStatusData = new EquipStatusData();
    // NMSSSV保護→別途タンパリング対策をしてあるからそのまま使う
    // Sticky HP
    private TorraLorLong hp_         = new TorraLorLong(0);
    // Attack
    private TorraLorInt  atk_        = new TorraLorInt(0);
    // Defense
    private TorraLorInt  def_        = new TorraLorInt(0);
    // MAX_HP
    private TorraLorLong maxhp_      = new TorraLorLong(0);
    // Attack Speed Upper Limit
    private TorraLorFloat  atk_speed_  = new TorraLorFloat(1);
    // Move Speed
    private TorraLorFloat  move_speed_ = new TorraLorFloat(1);
    // 補正前のMOVEスピード
    private TorraLorFloat  base_move_speed_ = new TorraLorFloat(1);

    // Critical Rate
    private TorraLorFloat  critical_        = new TorraLorFloat(0);
    // Critical Damage Rate
    private TorraLorFloat  criticalDamage_  = new TorraLorFloat(0);
    
    //超Critical Rate
    private TorraLorFloat  beyond_critical_        = new TorraLorFloat(0);
    //超Critical Damage Rate
    private TorraLorFloat  beyond_criticalDamage_  = new TorraLorFloat(0);
    //装備ステータスCRITICAL
    private TorraLorFloat equipCritical_ = new TorraLorFloat(0);

    //DODGE
    private TorraLorFloat  dodge_ = new TorraLorFloat(0);
    //粘り強さ
    private TorraLorFloat tenacity_ = new TorraLorFloat(0);
    //貫通
    private TorraLorFloat  penetration_ = new TorraLorFloat(0);

    // MELEE_ATK 物理攻撃力(EnemySkillbutton.csからのみ直接参照)
    private TorraLorFloat  melee_atk_   = new TorraLorFloat(0);
    // MELEE_DEF 物理防御力(CharacterStatusからのみ直接参照)
    private TorraLorFloat  melee_def_   = new TorraLorFloat(0);

    // RANGE_ATK 遠隔攻撃力(CharacterStatusからのみ直接参照)
    private TorraLorFloat  range_atk_   = new TorraLorFloat(0);
    // RANGE_DEF 遠隔防御力(CharacterStatusからのみ直接参照)
    private TorraLorFloat  range_def_   = new TorraLorFloat(0);

    // MAGIC_ATK　特殊攻撃力(EnemySkillbutton.csからのみ直接参照)
    private TorraLorFloat magic_atk_    = new TorraLorFloat(0);
    // MAGIC_DEF 特殊防御力(CharacterStatusからのみ直接参照)
    private TorraLorFloat magic_def_    = new TorraLorFloat(0);

    //超クリティカル回避率
    private TorraLorFloat equipBeyondCritical_special_        = new TorraLorFloat(0);
    //超クリティカルダメージ量
    private TorraLorFloat equipBeyondCriticalDamage_special_  = new TorraLorFloat(0);

    //ヒールスキル効果増加％割合
    private TorraLorFloat addHealSkillRate_special_ = new TorraLorFloat(0);
    //ヒールスキルのクールタイム短縮％割合
    private TorraLorFloat reduceHealSkillCool_special_ = new TorraLorFloat(0);
    //ヒールスキル発動短縮秒
    private TorraLorInt reduceHealSkillCoolSec_special_ = new TorraLorInt(0);

    //攻撃力アップの追加値
    private TorraLorInt atk_rate_value_special_ = new TorraLorInt(0);

    //攻撃速度アップ（スタックしない）
    private TorraLorFloat atk_speed_special_ = new TorraLorFloat(0);
    //タッグスキルのクールタイム短縮％
    private TorraLorFloat tag_reduce_cooltime_ = new TorraLorFloat(0);
    //ドロップストーンでの強化バフ獲得時間増加（秒）
    private TorraLorFloat dropbox_buff_increase_time_ = new TorraLorFloat(0);

    //超ダメージ軽減（ガード時効果なし）
    private TorraLorFloat _beyondDamageRedution = new TorraLorFloat(0);
    //ダメージ軽減（ガード時効果あり）
    private TorraLorFloat _damageRedution = new TorraLorFloat(0);

    //対弱点時クリティカル発生率
    private TorraLorFloat wcritical_  = new TorraLorFloat(0);
    //対弱点用クリティカルダメージ率
    private TorraLorFloat _weaknessCriDamageRedution = new TorraLorFloat(0);
    //対弱点時クリティカルダメージ
    private TorraLorFloat _weakness_criticalDamage = new TorraLorFloat(0);

    //AI設定システム用ID化処理。保存などしない。
    //ランダムで切り替える処理を入れるので、負荷対策でintで回す。
    int    m_aiPropIdx = -1;

    /**
	* デフォルトコンストラクタ
	*/
    public CharacterStatus()
    {
    }

	/**
	* コピーコンストラクタ
	* @param status コピー元ステータス
	* @param isDefault バフ情報をコピーするかどうか
	*/
    public CharacterStatus(CharacterStatus status, bool isDefault = false)
    {
        // With isDefault true the raw stored values are copied, so the new object gets the
        // unbuffed base stats. With false the source's public getters are used, so any buff,
        // boss-rate or HP-rate adjustment active on the source at this moment is baked into the
        // new object's stored values. For example, a source with atk_ 100 and a +0.5 attack buff
        // gives a stored atk of 100 in the first case and 150 in the second.
        if( isDefault )
        {
            // These assignments go through the setters, which store the given value unchanged, so
            // reading them back here later still applies this object's own buffs on top.
            hp = status.hp_.get();
            atk = status.atk_.get();
            def = status.def_.get();
            maxhp = status.maxhp_.get();
            atk_speed = status.atk_speed_.get();
            move_speed = status.move_speed_.get();
            critical = status.critical_.get();
            beyond_critical = status.beyond_critical_.get();
            beyond_criticalDamage = status.beyond_criticalDamage_.get();
            melee_atk_.set(status.melee_atk_.get());
            melee_def_.set(status.melee_def_.get());
            range_atk_.set(status.range_atk_.get());
            range_def_.set(status.range_def_.get());
            magic_atk_.set(status.magic_atk_.get());
            magic_def_.set(status.magic_def_.get());
            
            // The source's field is read directly, which bypasses the EquipPassiveLock check that
            // the equipBeyondCritical getter would apply.
            equipBeyondCritical = status.equipBeyondCritical_special_.get();
            equipBeyondCriticalDamage = status.equipBeyondCriticalDamage_special_.get();

            wcritical = status.wcritical_.get();
            weakness_criticalDamage = status._weakness_criticalDamage.get();
        }
        else
        {

            // This branch reads the source's getters, and atk, def, IsBuffExist and the
            // lock-checked getters dereference the source's AI without a null check. The source
            // therefore needs setAI to have been called.
            hp = status.hp;
            atk = status.atk;
            def = status.def;
            maxhp = status.maxhp;
            atk_speed = status.atk_speed;
            move_speed = status.move_speed;
            critical = status.critical;
            beyond_critical = status.beyond_critical;
            beyond_criticalDamage = status.beyond_criticalDamage;

            // The meleeAtk-style getters return only the net buff bonus computed from atk or def,
            // not melee_atk_ and its siblings. This branch therefore stores that bonus, which is 0
            // when no such buff is active, into the new object's fields.
            meleeAtk = status.meleeAtk;
            meleeDef = status.meleeDef;
            rangeAtk = status.rangeAtk;
            rangeDef = status.rangeDef;
            magicAtk = status.magicAtk;
            magicDef = status.magicDef;

            equipBeyondCritical = status.equipBeyondCritical;
            equipBeyondCriticalDamage = status.equipBeyondCriticalDamage;

            wcritical = status.wcritical;
            weakness_criticalDamage = status.weakness_criticalDamage;
        }
        // Both branches continue here through the getters. Because of that, equipCritical is
        // copied as 0 whenever the source has Critical_Rate_0_L active.
        base_move_speed = status.base_move_speed;

        criticalDamage = status.criticalDamage;

        equipCritical = status.equipCritical;
        dodge = status.dodge;
        tenacity = status.tenacity;
        penetration = status.penetration;

        // These two are assigned as wrapper fields, not through get/set. Fields not assigned
        // anywhere in this constructor, such as ai_, level, atk_delay, m_aiPropIdx,
        // _damageRedution and the heal, tag and dropbox values, keep their initial values.
        _beyondDamageRedution = status._beyondDamageRedution;
        _weaknessCriDamageRedution = status._weaknessCriDamageRedution;
        
        // When the source has no equipment data, the fresh EquipStatusData created by the field
        // initializer is kept.
        if (status.equipStatusData != null)
        {
            equipStatusData.Copy(status.equipStatusData);
        }
    }

    /// <summary>
    /// This is an index into ai_.attachInfoList that the def getter uses. The default of -1 makes
    /// def skip the attached-trait lookup entirely.
    /// </summary>
    public int AIPropIdx
    {
        set { m_aiPropIdx = value; }
        get { return m_aiPropIdx; }
    }

    /// <summary>
    /// 補正前のAttackの値
    /// </summary>
    public int defalutAtk { get{ return atk_.get(); } }

    /// <summary>
    /// 補正前のDefenseの値
    /// </summary>
    public int defalutDef { get{ return def_.get(); } }

    /// <summary>
    /// 補正前の体力の値
    /// </summary>
    public long defalutMaxHp { get{ return maxhp_.get(); } }

    /**
	* 親AI情報の格納
	* @param ai 親AI
	*/
    public void setAI( AI ai )
    {
        // This AI supplies the buff manager, the character id and the mob checks used by most
        // getters. The copy constructor does not carry it over, so each copy needs its own call.
        ai_ = ai;
    }

    /**
	* 攻撃形態取得
	* @return CharacterAttackType 攻撃形態
	*/
    public CharacterAttackType characterAttackType
    {
        get
        {
            if( null != ai_ )
            {
                // The attack type is looked up again from the character id on every read. It is
                // None while no AI is attached.
                return CharacterDataManager.GetCharacterAttackType(ai_.characterId);
            }
            return CharacterAttackType.None;
        }
    }

    public SummonType summonType
    {
        get
        {
            if ( null != ai_ )
            {
                // This is passed straight through from the AI; it is None when no AI is attached.
                return ai_.summonType;
            }
            return SummonType.None;
        }
    }

    /**
	* 職業取得
	* @return CHARACTER_CLASS キャラクター職業
	*/
    public CHARACTER_CLASS characterclass
    {
        get
        {
            if( null != ai_ )
            {
                // The class is looked up from the character id on every read, and is NONE without
                // an AI.
                return CharacterDataManager.GetCharacterClass( ai_.characterId );
            }
            return CHARACTER_CLASS.NONE;
        }
    }
    
	/**
	* ダメージ計算式用Attack取得
	* @return ダメージ計算式用攻撃力
	*/
    public int atk
    {
        // Every term is a fraction of the stored base, added before the mob multipliers. Worked
        // example with base 100, atkDownRate 0.2, atkUpRate 0.5, BloodLust active and no HP-rate
        // or special bonus: 100 - 20 + 50 + 20 = 150. A mob with statusRate.atk 1.5 and a power-up
        // rate of 0.1 then gives 150 × 1.5 × 1.1 = 247.5 before rounding.
        get
        {
            // Buff Attack Reduce
            float dAtkRate = this.atk_.get() * this.atkDownRate;

            // Buff ATK UP
            float dAtkUpRate = this.atk_.get() * this.atkUpRate;

            //　追加のATKUP効果（企画側でバフ用意するのがめんどくさいやつ）
            float dExtraAtk = 0;
            //　bloodlustの20％ATK
            if( IsBuffExist( BuffType.BloodLust ) )
            {
                // BloodLust adds a flat 20% of the base, separate from the buff rates, so it
                // stacks additively with atkUpRate.
                dExtraAtk = atk_.get() * 0.2f;
            }

            // HP割合によるATKバフ
            float dHpRateAtk = this.atk_.get() * getHPRateBuff( 1 );

            // ミッションクリア後バトル用
            float dConditionAtkFix = 1.0f;

            // 電光予想図シミュレータ的な扱い
            float dConditionUpper = 1.0f;
            // ai_ is dereferenced here without a null check, so reading atk requires setAI to have
            // been called. For non-mobs both multipliers stay at 1.
            if( ai_.IsMob() )
            {
                // The boss rate is fetched on every read, using the boss type together with the
                // game mode and difficulty reported by SharedData for -1.
                sStatusRate statusRate = CharacterDataManager.GetBossRateData( ai_.data.bossType, SharedData.GetGameMode( -1 ), SharedData.GetStageDifficulty( -1 ) );
                dConditionAtkFix *= statusRate.atk;
                dConditionUpper  += LevelManager.instance.GetPowerUpRate();
            }
            
            // ダメージ計算時ここ参照
            return CommonUtil.RoundToInt( (this.atk_.get() - dAtkRate + dAtkUpRate + dExtraAtk + dHpRateAtk + atk_rate_value_special ) * dConditionAtkFix * dConditionUpper );
        }
        // The setter stores the base value. The getter never returns it unchanged unless no buff
        // or mob scaling applies.
        set { atk_.set(value); }
    }

    /// <summary>
    /// 攻撃力上昇値のバフ倍率取得
    /// </summary>
    public float atkUpRate
    {
        get
        {
            // This is the sum of chosen parameter slots of all listed buffs. GetBuffParam returns
            // 0 for buffs that are not active, so only active ones contribute. The same buff can
            // feed different slots into different stats; ScaleUp, for instance, uses slot 2 here
            // and slot 1 in move_speedUpRate.
            return GetBuffParam(BuffType.Buff_Atk, 1)
                 + GetBuffParam(BuffType.Buff_Atk_L, 1)
                 + GetBuffParam(BuffType.Buff_Atk_Legendary, 1)
                 + GetBuffParam(BuffType.Boss_Fury, 1)
                 + GetBuffParam( BuffType.Buff_All, 1 )
                 + GetBuffParam( BuffType.Buff_All_L, 1 )
                 + GetBuffParam( BuffType.Berserk, 1 )
                 + GetBuffParam( BuffType.Berserk_P, 1 )
                 + GetBuffParam( BuffType.Berserk_Pet, 1 )
                 + GetBuffParam( BuffType.Berserk_E, 1 )
                 + GetBuffParam( BuffType.Berserk_Ani, 1 )
                 + GetBuffParam( BuffType.ScaleUp, 2 )
                 + GetBuffParam( BuffType.Awake, 1 )
                 + GetBuffParam( BuffType.Blessing1, 2 )
                 + GetBuffParam( BuffType.Blessing2, 2 )
                 + GetBuffParam( BuffType.Berserk_Legendary, 3 )
                 + GetBuffParam( BuffType.AtkUP_DefDown, 1 )
                 + GetBuffParam( BuffType.Wisdom, 1 )
                 + GetBuffParam( BuffType.Absol_Immortal, 2 )
                 + GetBuffParam( BuffType.Amuse, 1 )
                 + GetBuffParam( BuffType.Melee_Invincible, 1 )
                 + GetBuffParam( BuffType.Dragon_Fury, 1 )
                 + GetBuffParam( BuffType.Buff_Atk_P, 1 )
                 + GetBuffParam( BuffType.Buff_Atk_Pet, 1 )
                 + GetBuffParam( BuffType.Buff_Atk_E, 1 )
                 + GetBuffParam( BuffType.Buff_Atk_Ani, 1 )
                 + GetBuffParam( BuffType.Buff_All_P, 1 )
                 + GetBuffParam( BuffType.Buff_All_Pet, 1 )
                 + GetBuffParam( BuffType.Buff_All_E, 1 )
                 + GetBuffParam( BuffType.Buff_All_Ani, 1 )
                 + GetBuffParam( BuffType.WhiteHeat, 1 )
                 + GetBuffParam( BuffType.Mystery, 2 )
                 + GetBuffParam( BuffType.savetime, 4 )
                 + GetBuffParam( BuffType.switchon, 1 )
                 ;
        }
    }

    /// <summary>
    /// 攻撃力減少率のバフ倍率取得
    /// </summary>
    public float atkDownRate
    {
        get
        {
            // This sum works like atkUpRate but is subtracted from the base in atk. There is no
            // lower clamp, so a total above 1 can push atk below zero.
            float result = GetBuffParam( BuffType.Debuff_Atk, 1 )
                + GetBuffParam( BuffType.Debuff_All, 1 )
                + GetBuffParam( BuffType.ScaleDown, 2 )
                + GetBuffParam( BuffType.Taunt, 1 )
                + GetBuffParam( BuffType.Weaken1, 2 )
                + GetBuffParam( BuffType.Weaken2, 2 )
                + GetBuffParam( BuffType.Debuff_Atk_L, 1 )
                + GetBuffParam( BuffType.All_Down, 4 )
                + GetBuffParam( BuffType.Rust, 2 )
                + GetBuffParam( BuffType.Trance, 1 )
                + GetBuffParam( BuffType.All_Panic, 1 )
                + GetBuffParam( BuffType.RangeReduce2, 3 )
                + GetBuffParam( BuffType.DryHeat, 2 )
                + GetBuffParam( BuffType.SlowDown, 3 )
                + GetBuffParam( BuffType.fancy, 3 )
                + GetBuffParam( BuffType.thunderbolt, 3 )
                + GetBuffParam( BuffType.durability, 1 )
                ;
            // While Ratedown_Limit is active its slot 1 caps the reduction. For example, a summed
            // 0.8 with a limit of 0.5 returns 0.5, while a sum below the limit is returned as is.
            if( IsBuffExist( BuffType.Ratedown_Limit ) )
            {
                return Mathf.Min( GetBuffParam( BuffType.Ratedown_Limit, 1 ), result );
            }
            return result;
        }
    }
	

    /**
	* ダメージ計算式用Defense取得
	* @return ダメージ計算式用Defense
	*/
	public int def
    {
        get
        {
            // The working value starts from the stored base, and every later rate is applied to
            // this value after any trait multiplier.
            float dDef = def_.get();

            // キャラクター特性Defense
            if( AIPropIdx > -1 && ai_ )
            {
                if (ai_.attachInfoList != null && ai_.attachInfoList.Length > 0)
                {
                    try
                    {
                        // AIPropIdx selects the attached entry. An index beyond the array raises
                        // IndexOutOfRangeException, which is caught below, and an entry that is
                        // not an AIProp is skipped.
                        AIProp prop = ai_.attachInfoList[AIPropIdx].ai as AIProp;
                        if (null != prop)
                        {
                            if (prop.GetAdditionalDef > 0.0f)
                            {
                                // GetAdditionalDef is treated as a percentage of the base: 150
                                // gives 1.5 × def and 50 halves it. Values of 0 or below leave def
                                // unchanged.
                                dDef *= (prop.GetAdditionalDef / 100f);
                            }
                        }
                    }
                    catch(System.IndexOutOfRangeException _exception)
                    {
                        // The exception is only logged, and the calculation carries on with the
                        // untraited base.
                        Debug.LogError(_exception.ToString());
                    }
                }
            }

            // Buff Defense Reduce
            float dDefRate = dDef * this.defDownRate;

            // Buff Defense UP
            float dDefUpRate = dDef * this.defUpRate;

            //　HP割合
            float dHpRateDef = dDef * getHPRateBuff( 2 );

            // ミッションクリア後バトル用
            float dConditionDefFix = 1.0f;

            // This multiplier stays at 1 for non-mobs and becomes 1 plus LevelManager's power-up
            // rate for mobs.
            float dConditionUpper = 1.0f;

            // Like atk, this dereferences ai_ without a null check, so setAI must have been called
            // before def is read.
            if( ai_.IsMob() )
            {
                // Mobs take the def field of the same boss-rate record that atk uses.
                sStatusRate statusRate = CharacterDataManager.GetBossRateData( ai_.data.bossType, SharedData.GetGameMode( -1 ), SharedData.GetStageDifficulty( -1 ) );
                dConditionDefFix *= statusRate.def;
                dConditionUpper  += LevelManager.instance.GetPowerUpRate();
            }

            // ダメージ計算時ここ参照
            return CommonUtil.RoundToInt( ( dDef - dDefRate + dDefUpRate + dHpRateDef ) * dConditionDefFix * dConditionUpper );
        }
        // The setter stores the base, which the getter then multiplies by the trait and buff
        // rates.
        set { def_.set(value); }
    }

    /// <summary>
    /// 防御力上昇値のバフ倍率取得
    /// </summary>
    public float defUpRate
    {
        get
        {
            // This adds up the slots of all active defense-raising buffs. Some buffs read a
            // different slot here than in atkUpRate, such as Blessing1 using slot 3 here and slot
            // 2 there.
            return GetBuffParam(BuffType.Buff_Def, 1)
                 + GetBuffParam(BuffType.Buff_Def_L, 1)
                 + GetBuffParam(BuffType.SuperArmor, 1)
                 + GetBuffParam( BuffType.Buff_All, 1 )
                 + GetBuffParam( BuffType.Buff_All_L, 1 )
                 + GetBuffParam( BuffType.ScaleUp, 2 )
                 + GetBuffParam( BuffType.Love, 1 )
                 + GetBuffParam( BuffType.Blessing1, 3 )
                 + GetBuffParam( BuffType.Blessing2, 3 )
                 + GetBuffParam( BuffType.Wisdom, 2 )
                 + GetBuffParam( BuffType.Dragon_Fury, 3 )
                 + GetBuffParam( BuffType.Fortress, 2 )
                 + GetBuffParam( BuffType.Grace, 2 )
                 + GetBuffParam( BuffType.Protection_Mantra, 1 )
                 + GetBuffParam( BuffType.Buff_Def_P, 1 )
                 + GetBuffParam( BuffType.Buff_Def_Pet, 1 )
                 + GetBuffParam( BuffType.Buff_Def_E, 1 )
                 + GetBuffParam( BuffType.Buff_Def_Ani, 1 )
                 + GetBuffParam( BuffType.SuperArmor_P, 1 )
                 + GetBuffParam( BuffType.SuperArmor_Pet, 1 )
                 + GetBuffParam( BuffType.SuperArmor_E, 1 )
                 + GetBuffParam( BuffType.SuperArmor_Ani, 1 )
                 + GetBuffParam( BuffType.Buff_All_P, 1 )
                 + GetBuffParam( BuffType.Buff_All_Pet, 1 )
                 + GetBuffParam( BuffType.Buff_All_E, 1 )
                 + GetBuffParam( BuffType.Buff_All_Ani, 1 )
                 + GetBuffParam( BuffType.WhiteHeat, 2 )
                 + GetBuffParam( BuffType.Mystery, 2 )
                 ;
        }
    }

    /// <summary>
    /// 防御力減少率のバフ倍率取得
    /// </summary>
    public float defDownRate
    {
        get
        {
            // This adds up the slots of all active defense-lowering buffs. There is no clamp, so a
            // total above 1 makes the computed def negative before the mob multipliers are
            // applied.
            float result = GetBuffParam( BuffType.Debuff_Def, 1 )
                + GetBuffParam( BuffType.Holic, 1 )
                + GetBuffParam( BuffType.Debuff_All, 1 )
                + GetBuffParam( BuffType.ScaleDown, 2 )
                + GetBuffParam( BuffType.Burn_DefDown, 3 )
                + GetBuffParam( BuffType.Weaken1, 3 )
                + GetBuffParam( BuffType.Weaken2, 3 )
                + GetBuffParam( BuffType.AtkUP_DefDown, 2 )
                + GetBuffParam( BuffType.All_Down, 3 )
                + GetBuffParam( BuffType.Confusion, 1 )
                + GetBuffParam( BuffType.Brand, 2 )
                + GetBuffParam( BuffType.Trance, 1 )
                + GetBuffParam( BuffType.All_Panic, 2 )
                + GetBuffParam( BuffType.Melancholy, 2 )
                + GetBuffParam( BuffType.Horror, 2 )
                + GetBuffParam( BuffType.Pollution, 3 )
                + GetBuffParam( BuffType.Weakness, 1 )
                + GetBuffParam( BuffType.Venom, 3 )
                + GetBuffParam( BuffType.Taunt_Def, 1 )
                + GetBuffParam( BuffType.Anger, 2 )
                + GetBuffParam( BuffType.Imprison, 2 )
                + GetBuffParam( BuffType.knockdown, 2 )
                + GetBuffParam( BuffType.thunderbolt, 3 )
                + GetBuffParam( BuffType.durability, 2 );

            // Ratedown_Limit caps defense reduction with its slot 2, whereas attack reduction uses
            // slot 1 of the same buff.
            if( IsBuffExist( BuffType.Ratedown_Limit ) )
            {
                return Mathf.Min( GetBuffParam( BuffType.Ratedown_Limit, 2 ), result );
            }
            return result;
        }
    }

    /**
	* HP取得
	* @return HP
	*/
	public long hp
    {
        // HP is stored and returned without buffs or clamping, so hp can exceed maxhp or go
        // negative if callers set it that way.
        get { return hp_.get(); }
        set { hp_.set(value); }
    }
    
	/**
	* HP割合取得
	* @return HP割合
	*/
	public int hpRate
    {
        // The raw hp is divided by the scaled maxhp and the percentage is truncated: 333 of 1000
        // gives 33.3, which becomes 33. maxhp needs to be positive for this to be meaningful.
        get { return (int)((float)hp / (float)maxhp * 100f); }
    }

    /**
    * HP割合取得
    * @return HP割合
    */
    public double hpRateDouble
    {
        // This is the same ratio as hpRate without truncation, so 333 of 1000 gives 33.3.
        get { return (double)hp / (double)maxhp * 100d; }
    }

    /**
	* Attack Speed取得
	* @return Attack Speed
	*/
    public float atk_speed
    {
        // Every term is a fraction of the stored base. With base 1.0, an up rate of 0.3, a down
        // rate of 0.1 and BloodLust active: 1.0 + 0.3 - 0.1 + 0.5 = 1.7. atk_speed_special is then
        // added as a flat amount. Unlike move_speed, the result is not clamped.
        get
        {
            // Status UP
            float dUpRate = this.atk_speed_.get() * this.atk_speedUpRate;

            // Status DOWN
            float dDownRate = this.atk_speed_.get() * this.atk_speedDownRate;
            
            float extra = 0;
            if( IsBuffExist( BuffType.BloodLust ) )
            {
                // BloodLust adds a flat 50% of the base attack speed on top of the buff rates.
                extra = atk_speed_.get() * 0.5f;
            }
            
            // ダメージ計算時ここ参照
            return (this.atk_speed_.get() + dUpRate - dDownRate + extra + atk_speed_special);
        }
        set { atk_speed_.set(value); }
    }

    /// <summary>
    /// 攻撃速度上昇値のバフ倍率取得
    /// </summary>
    public float atk_speedUpRate
    {
        get
        {
            // This adds up the slots of active attack-speed buffs. Buff_Speed and its variants
            // contribute slot 2 here and slot 1 to movement speed.
            return GetBuffParam(BuffType.Buff_AtkSpeed, 1)
                 + GetBuffParam(BuffType.Boss_Fury, 2)
                 + GetBuffParam(BuffType.Buff_Speed, 2)
                 + GetBuffParam( BuffType.Berserk, 1 )
                 + GetBuffParam( BuffType.Berserk_P, 1 )
                 + GetBuffParam( BuffType.Berserk_Pet, 1 )
                 + GetBuffParam( BuffType.Berserk_E, 1 )
                 + GetBuffParam( BuffType.Berserk_Ani, 1 )
                 + GetBuffParam( BuffType.Awake, 2 )
                 + GetBuffParam( BuffType.Blessing1, 1 )
                 + GetBuffParam( BuffType.Blessing2, 1 )
                 + GetBuffParam( BuffType.Berserk_Legendary, 3 )
                 + GetBuffParam( BuffType.Wisdom, 4 )
                 + GetBuffParam( BuffType.Amuse, 1 )
                 + GetBuffParam( BuffType.Fire_Condition, 3 )
                 + GetBuffParam( BuffType.Dragon_Fury, 1 )
                 + GetBuffParam( BuffType.Buff_AtkSpeed_P, 1 )
                 + GetBuffParam( BuffType.Buff_AtkSpeed_Pet, 1 )
                 + GetBuffParam( BuffType.Buff_AtkSpeed_E, 1 )
                 + GetBuffParam( BuffType.Buff_AtkSpeed_Ani, 1 )
                 + GetBuffParam( BuffType.Buff_Speed_P, 2 )
                 + GetBuffParam( BuffType.Buff_Speed_Pet, 2 )
                 + GetBuffParam( BuffType.Buff_Speed_E, 2 )
                 + GetBuffParam( BuffType.Buff_Speed_Ani, 2 )
                 + GetBuffParam( BuffType.Bless, 2 )
                 + GetBuffParam( BuffType.switchon, 1 )
                 ;
        }
    }

    /// <summary>
    /// 攻撃速度減少値のバフ倍率取得
    /// </summary>
    public float atk_speedDownRate
    {
        get
        {
            // This adds up the slots of active attack-speed debuffs before any cap is applied.
            float result = GetBuffParam( BuffType.Debuff_AtkSpeed, 1 )
                 + GetBuffParam( BuffType.Debuff_Speed, 2 )
                 + GetBuffParam( BuffType.Weaken1, 1 )
                 + GetBuffParam( BuffType.Weaken2, 1 )
                 + GetBuffParam( BuffType.All_Down, 2 )
                 + GetBuffParam( BuffType.Pollution, 2 )
                 + GetBuffParam( BuffType.DisinFection, 2 )
                 + GetBuffParam( BuffType.fancy, 2 )
                ;

            // While SpeedRatedown_Limit is active, its slot 1 caps the attack-speed reduction.
            // move_speedDownRate uses slot 2 of the same buff.
            if( IsBuffExist( BuffType.SpeedRatedown_Limit ) )
            {
                return Mathf.Min( GetBuffParam( BuffType.SpeedRatedown_Limit, 1 ), result );
            }
            return result;
        }
    }

    /**
	* Move Speed取得
	* @return Move Speed
	*/
    public float move_speed
    {
        // The buff rates scale only move_speed_, while base_move_speed multiplies the unbuffed
        // part.
        get
        {
            // Status UP
            float dUpRate = this.move_speed_.get() * this.move_speedUpRate;
            
            // Status DOWN
            float dDownRate = this.move_speed_.get() * this.move_speedDownRate;
            
            // For example, base_move_speed 2, move_speed_ 1, an up rate of 0.5 and a down rate of
            // 0.2 give 2 + 0.5 - 0.2 = 2.3.
            float result = base_move_speed * this.move_speed_.get() + dUpRate - dDownRate;
            // 負数にならないようにしておく
            if( result < 0 )
            {
                // With the same inputs but a down rate of 3, the result would be -0.5, and it is
                // returned as 0 instead.
                result = 0;
            }

            // ダメージ計算時ここ参照
            return result;
        }
        set { move_speed_.set(value); }
    }

    /// <summary>
    /// 移動速度上昇値のバフ倍率取得
    /// </summary>
    public float move_speedUpRate
    {
        get
        {
            // This adds up the slots of active movement buffs. Awake, for instance, feeds slot 3
            // here, slot 2 into attack speed and slot 1 into attack.
            return GetBuffParam(BuffType.Buff_MoveSpeed, 1)
                 + GetBuffParam(BuffType.Buff_Speed, 1)
                 + GetBuffParam(BuffType.Boss_Fury, 2)
                 + GetBuffParam( BuffType.Berserk, 1 )
                 + GetBuffParam( BuffType.Berserk_P, 1 )
                 + GetBuffParam( BuffType.Berserk_E, 1 )
                 + GetBuffParam( BuffType.Berserk_Pet, 1 )
                 + GetBuffParam( BuffType.Berserk_Ani, 1 )
                 + GetBuffParam( BuffType.ScaleUp, 1 )
                 + GetBuffParam( BuffType.Awake, 3 )
                 + GetBuffParam( BuffType.Berserk_Legendary, 3 )
                 + GetBuffParam( BuffType.Wisdom, 3 )
                 + GetBuffParam( BuffType.Amuse, 1 )
                 + GetBuffParam( BuffType.Fire_Condition, 4 )
                 + GetBuffParam( BuffType.Dragon_Fury, 1 )
                 + GetBuffParam( BuffType.Buff_MoveSpeed_P, 1 )
                 + GetBuffParam( BuffType.Buff_MoveSpeed_Pet, 1 )
                 + GetBuffParam( BuffType.Buff_MoveSpeed_E, 1 )
                 + GetBuffParam( BuffType.Buff_MoveSpeed_Ani, 1 )
                 + GetBuffParam( BuffType.Buff_Speed_P, 1 )
                 + GetBuffParam( BuffType.Buff_Speed_Pet, 1 )
                 + GetBuffParam( BuffType.Buff_Speed_E, 1 )
                 + GetBuffParam( BuffType.Buff_Speed_Ani, 1 )
                 + GetBuffParam( BuffType.Bless, 1 )
                 + GetBuffParam( BuffType.switchon, 1 )
                 ;
        }
    }

    /// <summary>
    /// 移動速度減少値のバフ倍率取得
    /// </summary>
    public float move_speedDownRate
    {
        get
        {
            // This adds up the slots of active movement debuffs before the SpeedRatedown_Limit cap
            // is applied.
            float result = GetBuffParam( BuffType.Debuff_MoveSpeed, 1 )
                 + GetBuffParam( BuffType.Debuff_Speed, 1 )
                 + GetBuffParam( BuffType.ScaleDown, 1 )
                 + GetBuffParam( BuffType.All_Down, 1 )
                 + GetBuffParam( BuffType.Shock2, 3 )
                 + GetBuffParam( BuffType.Pollution, 1 )
                 + GetBuffParam( BuffType.DisinFection, 1 )
                 + GetBuffParam( BuffType.SlowDown, 2 )
                 + GetBuffParam( BuffType.fancy, 1 )
                 + GetBuffParam( BuffType.thunderbolt, 2 )
                ;

            // The movement reduction is capped by slot 2 of SpeedRatedown_Limit while that buff is
            // active.
            if( IsBuffExist( BuffType.SpeedRatedown_Limit ) )
            {
                return Mathf.Min( GetBuffParam( BuffType.SpeedRatedown_Limit, 2 ), result );
            }
            return result;
        }
    }
    

    /**
	* バフによる移動速度補正前値取得
	* @return Base Move Speed
	*/
    public float base_move_speed
    {
        // This factor multiplies the stored move_speed_ in the move_speed getter; it starts at 1.
        get { return base_move_speed_.get(); }
        set { base_move_speed_.set( value ); }
    }

	/**
	* MAX_HP取得
	* @return 最大HP
	*/
	public long maxhp
    {
        // The rate stays 1 for a missing AI or a non-mob, which leaves the stored value unchanged.
        get
        {
            float dRate = 1.0f;
            if( null != ai_ && ai_.IsMob() )
            {
                // A positive limitmaxhp on a mob wins outright, so the stored value and the boss
                // rate are both ignored.
                if( 0 < ai_.limitmaxhp )
                {
                    return ai_.limitmaxhp;
                }
                sStatusRate statusRate = CharacterDataManager.GetBossRateData( ai_.data.bossType, SharedData.GetGameMode( -1 ), SharedData.GetStageDifficulty( -1 ) );
                // Mobs otherwise scale by the hp field of the boss rate. For example, a stored
                // 1000 with a rate of 2.5 gives 2500.
                dRate *= statusRate.hp;
            }
            // hp is never rescaled here, so hpRate and getHPRateBuff compare raw HP against this
            // scaled maximum.
            return CommonUtil.RoundToLong( maxhp_.get() * dRate );
        }
        set { maxhp_.set(value); }
    }

    /// <summary>
    /// ターゲット側の計算用なので、乱数を掛けていないのが必要。
    /// </summary>
    public long maxhpordeal { get { return maxhp_.get(); } set{ maxhp_.set( value ); } }

    /**
	* Critical Rate取得
	* @return Critical Rate
	*/
    public float critical
    {
        get
        {
            // Critical_Rate_0_L is checked first, so it overrides the forced 100 from BloodLust or
            // Awake.
            if( IsBuffExist( BuffType.Critical_Rate_0_L ) )
            {
                return 0;
            }

            // Either of these buffs forces 100 and ignores the stored rate.
            if( IsBuffExist( BuffType.BloodLust )
             || IsBuffExist( BuffType.Awake )
            )
            {
                return 100;
            }
            return critical_.get();
        }
        set { critical_.set(value); }
    }

    public float equipCritical
    {
        get
        {
            // The same Critical_Rate_0_L buff also zeroes the equipment critical rate. The stored
            // value is kept and reappears once the buff ends.
            if (IsBuffExist(BuffType.Critical_Rate_0_L))
            {
                return 0;
            }
            return equipCritical_.get();
        }
        set { equipCritical_.set(value); }
    }

    /**
	* Critical Damage Rate取得
	* @return Critical Damage Rate
	*/
    public float criticalDamage
    {
        get
        {
            
            // The stored value is returned with no buff adjustment.
            return criticalDamage_.get();
        }
        set{ criticalDamage_.set(value);}
    }

	/**
	* 超Critical Rate取得
	* @return Beyond Critical Rate
	*/
	public float beyond_critical
    {
        // Beyond-critical values are returned as stored, with no lock or buff check.
        get { return beyond_critical_.get(); }
        set { beyond_critical_.set(value); }
    }

    public float beyond_criticalDamage
    {
        get { return beyond_criticalDamage_.get(); }
        set { beyond_criticalDamage_.set(value); }
    }

    public float wcritical
    {
        get { return wcritical_.get(); }
        set { wcritical_.set(value); }
    }

    public float weakness_criticalDamage
    {
        get { return _weakness_criticalDamage.get(); }
        set { _weakness_criticalDamage.set(value); }
    }

    /// <summary>
    /// バフ効果のみのクリティカル発生率
    /// </summary>
    public int buffCriticalRate
    {
        // Unlike critical, this getter is not forced to 100 by BloodLust; only Critical_Rate_0_L
        // zeroes it.
        get
        {
            if( IsBuffExist( BuffType.Critical_Rate_0_L ) )
            {
                return 0;
            }
            // Buff fractions are summed and converted to percent, and ExtraDamage slot 3 is then
            // added unscaled. For example, 0.15 plus 5 gives 20. Convert.ToInt32 rounds to the
            // nearest integer, with halves going to even.
            return Convert.ToInt32(
                ( GetBuffParam( BuffType.Buff_Critical,1 )
                + GetBuffParam( BuffType.Buff_Critical_L,1 )
                + GetBuffParam( BuffType.Seriesatk,1 )
                + GetBuffParam( BuffType.Berserk,2 )
                + GetBuffParam( BuffType.Berserk_P, 2 )
                + GetBuffParam( BuffType.Berserk_Pet, 2 )
                + GetBuffParam( BuffType.Berserk_E, 2 )
                + GetBuffParam( BuffType.Berserk_Ani, 2 )
                + GetBuffParam( BuffType.Berserk_Legendary, 4 )
                + GetBuffParam( BuffType.Amuse, 2 )
                + GetBuffParam( BuffType.Dragon_Fury, 2 )
                + GetBuffParam( BuffType.WhiteHeat, 3 )
                + GetBuffParam( BuffType.illusion, 1 )
                + GetBuffParam( BuffType.switchon, 2 )
                + GetBuffParam( BuffType.Buff_Critical_P, 1 )
                + GetBuffParam( BuffType.Buff_Critical_Pet, 1 )
                + GetBuffParam( BuffType.Buff_Critical_E, 1 )
                + GetBuffParam( BuffType.Buff_Critical_Ani, 1 )
               ) * 100f + GetBuffParam( BuffType.ExtraDamage, 3 )
            );
        }
    }

    /**
	* DODGE取得
	* @return Dodge Rate
	*/
	public float dodge
    {
        get { return dodge_.get(); }
        set { dodge_.set(value); }
    }

    /**
	* Tenacity取得
	* @return Tenacity
	*/
    public float tenacity
    {
        get { return tenacity_.get(); }
        set { tenacity_.set( value ); }
    }

    /**
	* Penetration取得
	* @return Penetration
	*/
    public float penetration
    {
        get { return penetration_.get(); }
        set { penetration_.set(value); }
    }

	//-----------------------------------------------------------------------------
	//-----------------------------------------------------------------------------
	//----------------------★★ Attach Status★★----------------------
	//  HP + Defense　は高速化のため使われていないがデータは残しておく
	//-----------------------------------------------------------------------------
	//-----------------------------------------------------------------------------

	/**
	* MELEE_ATK取得
	* @return MELEE_ATK
	*/
	public int meleeAtk
    {
        // The result is only the net melee buff, with slot 1 as a rate on the computed atk and
        // slot 2 as a flat amount. It returns 0 when neither buff is active. The stored melee_atk_
        // is not read.
        get
        {
            // For example, atk 200 with MeleeAtkUp slot 1 at 0.1 and slot 2 at 5 gives 25; with no
            // down buff the result is 25.
            float atk_up = atk * GetBuffParam( BuffType.MeleeAtkUp, 1 ) + GetBuffParam( BuffType.MeleeAtkUp, 2 );
            float atk_down = atk * GetBuffParam( BuffType.MeleeAtkDown, 1 ) + GetBuffParam( BuffType.MeleeAtkDown, 2 );
            return CommonUtil.RoundToInt( atk_up - atk_down );
        }
        set { melee_atk_.set(value); }
    }

    /**
	* MELEE_DEF取得
	* @return MELEE_DEF
	*/
	public int meleeDef
    {
        get
        {
            // The same rate-plus-flat scheme as meleeAtk is used here, applied to the computed
            // def.
            float def_up = def * GetBuffParam( BuffType.MeleeDefUp,1 ) + GetBuffParam( BuffType.MeleeDefUp, 2 );
            float def_down = def * GetBuffParam( BuffType.MeleeDefDown,1 ) + GetBuffParam( BuffType.MeleeDefDown, 2 );
            return CommonUtil.RoundToInt( def_up - def_down );
        }
        set { melee_def_.set(value); }
    }

    /**
	* RANGE_ATK取得
	* @return RANGE_ATK
	*/
    public int rangeAtk
    {
        get
        {
            // Ranged attack follows the melee pattern, using the RangeAtk buffs.
            float atk_up = atk * GetBuffParam( BuffType.RangeAtkUp, 1 ) + GetBuffParam( BuffType.RangeAtkUp, 2 );
            float atk_down = atk * GetBuffParam( BuffType.RangeAtkDown, 1 ) + GetBuffParam( BuffType.RangeAtkDown, 2 );
            return CommonUtil.RoundToInt( atk_up - atk_down );
        }
        set { range_atk_.set(value); }
    }

    /**
	* RANGE_DEF取得
	* @return RANGE_DEF
	*/
    public int rangeDef
    {
        get
        {
            // Ranged defense follows the same pattern on def, using the RangeDef buffs.
            float def_up = def * GetBuffParam( BuffType.RangeDefUp, 1 ) + GetBuffParam( BuffType.RangeDefUp, 2 );
            float def_down = def * GetBuffParam( BuffType.RangeDefDown, 1 ) + GetBuffParam( BuffType.RangeDefDown, 2 );
            return CommonUtil.RoundToInt( def_up - def_down );
        }
        set { range_def_.set(value); }
    }

    /**
	* MAGIC_ATK取得
	* @return MAGIC_ATK
	*/
    public int magicAtk
    {
        get
        {
            // Magic attack follows the same pattern, using the MagicAtk buffs.
            float atk_up = atk * GetBuffParam( BuffType.MagicAtkUp, 1 ) + GetBuffParam( BuffType.MagicAtkUp, 2 );
            float atk_down = atk * GetBuffParam( BuffType.MagicAtkDown, 1 ) + GetBuffParam( BuffType.MagicAtkDown, 2 );
            return CommonUtil.RoundToInt( atk_up - atk_down );
        }
        set { magic_atk_.set(value); }
    }

    /**
	* MAGIC_DEF取得
	* @return MAGIC_DEF
	*/
    public int magicDef
    {
        get
        {
            // Magic defense follows the same pattern on def, using the MagicDef buffs.
            float def_up = def * GetBuffParam( BuffType.MagicDefUp, 1  ) + GetBuffParam( BuffType.MagicDefUp, 2 );
            float def_down = def * GetBuffParam( BuffType.MagicDefDown, 1 ) + GetBuffParam( BuffType.MagicDefDown, 2 );
            return CommonUtil.RoundToInt( def_up - def_down );
        }
        set { magic_def_.set(value); }
    }


    /// <summary>
    /// クリティカルとヒット属性を無視するか
    /// </summary>
    public bool isIgnoreHitType
    {
        // The flag is stored as 1 or 0 in the equipment ability table. The getter treats only
        // exactly 1 as true.
        set { equipStatusData[ EquipAbilityType.IGNORE_HIT_TYPE ] = value ? 1 : 0; }
        get { return 1 == equipStatusData[ EquipAbilityType.IGNORE_HIT_TYPE ]; }
    }

    /// <summary>
    /// 相手の貫通を無視するか(0.0f ~ 1.0f)
    /// </summary>
    public float ignoreHitterPenetration
    {
        // The fraction is stored as a whole percentage: setting 0.25 stores 25, and reading it
        // gives back 0.25. Anything finer than 0.01 is lost to rounding.
        set { equipStatusData[ EquipAbilityType.IGNORE_HITTER_PENETRATION ] = CommonUtil.RoundToInt( value * 100 ); }
        get { return equipStatusData[ EquipAbilityType.IGNORE_HITTER_PENETRATION ] * 0.01f; }
    }

    /// <summary>
    /// クリティカルダメージ%軽減分(0.0f ~ 1.0f)
    /// </summary>
    public float criDamageReduce
    {
        // This uses the same whole-percent storage as ignoreHitterPenetration.
        set { equipStatusData[ EquipAbilityType.CRIDAMAGE__REDUCE ] = CommonUtil.RoundToInt( value * 100 ); }
        get { return equipStatusData[ EquipAbilityType.CRIDAMAGE__REDUCE ] * 0.01f; }
    }

    /// <summary>
    /// 超クリティカルダメージ%軽減分(0.0f ~ 1.0f)
    /// </summary>
    public float beyondCriDamageReduce
    {
        // Stored as a whole percentage in the equipment table, read back as a fraction.
        set { equipStatusData[ EquipAbilityType.BEYOND_CRIDAMAGE_REDUCE ] = CommonUtil.RoundToInt( value * 100 ); }
        get { return equipStatusData[ EquipAbilityType.BEYOND_CRIDAMAGE_REDUCE ] * 0.01f; }
    }

    /// <summary>
    /// 相手の最大HPに対して割合ダメージ(0.0f ~ 1.0f)
    /// </summary>
    public float damageRateByMaxHPReduce
    {
        // Stored as a whole percentage in the equipment table, read back as a fraction.
        set { equipStatusData[ EquipAbilityType.DAMAGE_RATE_BY_MAX_HP_REDUCE ] = CommonUtil.RoundToInt( value * 100 ); }
        get { return equipStatusData[ EquipAbilityType.DAMAGE_RATE_BY_MAX_HP_REDUCE ] * 0.01f; }
    }

    /// <summary>
    /// 装備による超クリティカル回避率
    /// </summary>
    public float equipBeyondCritical
    {
        get
        {
            // While EquipPassiveLock is active this returns 0 but keeps the stored value. ai_ and
            // its _buffManager must both be non-null here.
            if ( ai_._buffManager.IsExist( BuffType.EquipPassiveLock ) )
            {
                return 0;
            }
            return equipBeyondCritical_special_.get();
        }
        set { equipBeyondCritical_special_.set(value); }
    }

    /// <summary>
    /// 装備による超クリティカルダメージ量
    /// </summary>
    public float equipBeyondCriticalDamage
    {
        get
        {
            if (ai_._buffManager.IsExist(BuffType.EquipPassiveLock))
            {
                return 0;
            }
            return equipBeyondCriticalDamage_special_.get();
        }
        set { equipBeyondCriticalDamage_special_.set(value); }
    }

    /// <summary>
    /// バフ効果のみの超クリティカル発生率
    /// </summary>
    public int buffBeyondCriticalRate
    {
        get
        {
            // Slot 1 of Buff_BeyondCritical is converted to percent and ExtraDamage slot 4 is
            // added unscaled. Critical_Rate_0_L does not zero this value.
            return Convert.ToInt32(GetBuffParam( BuffType.Buff_BeyondCritical,1 ) * 100f + GetBuffParam( BuffType.ExtraDamage, 4 ) );
        }
    }

    /// <summary>
    /// ヒールスキルの効果増加％割合
    /// </summary>
    public float addHealSkillRate
    {
        get
        {
            if (ai_._buffManager.IsExist(BuffType.EquipPassiveLock))
            {
                return 0;
            }
            return addHealSkillRate_special_.get();
        }
        set { addHealSkillRate_special_.set(value); }
    }

    /// <summary>
    /// ヒールスキルのクールタイム短縮％
    /// </summary>
    public float reduceHealSkillCool
    {
        get
        {
            if (ai_._buffManager.IsExist(BuffType.EquipPassiveLock))
            {
                return 0;
            }
            return reduceHealSkillCool_special_.get();
        }
        set { reduceHealSkillCool_special_.set(value); }
    }

    /// <summary>
    /// ヒールスキル発動短縮秒
    /// </summary>
    public int reduceHealSkillCoolSec
    {
        get
        {
            if (ai_._buffManager.IsExist(BuffType.EquipPassiveLock))
            {
                return 0;
            }
            return reduceHealSkillCoolSec_special_.get();

        }
        set { reduceHealSkillCoolSec_special_.set(value); }
    }

    /// <summary>
    /// 攻撃力アップの追加値
    /// </summary>
    public int atk_rate_value_special
    {
        get {
            // Unlike the other lock checks, this one first tests the buff manager, so a missing
            // manager returns the stored value instead of failing. ai_ itself still must be set.
            if( ai_._buffManager && ai_._buffManager.IsExist( BuffType.EquipPassiveLock ) )
            {
                return 0;
            }
            return atk_rate_value_special_.get();
        }
        set { atk_rate_value_special_.set( value ); }
    }
    
    /// <summary>
    /// 攻撃速度アップ（スタックしない）
    /// </summary>
    public float atk_speed_special
    {
        get {
            if (ai_._buffManager.IsExist(BuffType.EquipPassiveLock))
            {
                return 0;
            }
            return atk_speed_special_.get();
        }
        set { atk_speed_special_.set(value); }
    }

        
    /// <summary>
    /// タッグスキルのクールタイム短縮％
    /// </summary>
    public float tag_reduce_cooltime
    {
        get {
            if (ai_._buffManager.IsExist(BuffType.EquipPassiveLock))
            {
                return 0;
            }
            return tag_reduce_cooltime_.get();
        }
        set { tag_reduce_cooltime_.set(value); }
    }


    /// <summary>
    /// ドロップストーンでの強化バフ獲得時間増加（秒）
    /// </summary>
    public float dropbox_buff_increase_time
    {
        get {
            if( ai_._buffManager.IsExist(BuffType.EquipPassiveLock))
            {
                return 0;
            }
            return dropbox_buff_increase_time_.get();
        }
        set { dropbox_buff_increase_time_.set(value); }
    }

//----------------------------------------------------
//		CharacterStatusのラッパー関数群
//----------------------------------------------------

    public float GetBuffParam( BuffType buffType, int param = 1 )
    {
        // A missing AI or buff manager yields 0, so every buff sum in this class reads as 0 before
        // setAI is called.
        if (ai_ != null && ai_._buffManager != null)
        {
            var buffData = ai_._buffManager.GetBuffData(buffType);
            if (buffData == null)
            {
                return 0;
            }
            if (param == 1)
            {
                return buffData.param1;
            }
            else if (param == 2)
            {
                return buffData.param2;
            }
            else if (param == 3)
            {
                return buffData.param3;
            }
            // Any slot number other than 1, 2 or 3, including 0 or 5, reads param4.
            return buffData.param4;
        }
        return 0f;
    }

    public bool IsBuffExist( BuffType buffType )
    {
        // Only the manager is null-checked here; ai_ is dereferenced first, so setAI must have
        // been called.
        if( null != ai_._buffManager )
        {
            return ai_._buffManager.IsExist( buffType );
        }
        return false;
    }

    /// <summary>
    /// 超ダメージ軽減（ガード時効果無し）
    /// </summary>
    public float beyondDamageRedution
    {
        get { return _beyondDamageRedution.get(); }
        set { _beyondDamageRedution.set(value); }
    }

    /// <summary>
    /// ダメージ軽減（ガード時効果あり）
    /// </summary>
    public float DamageRedution
    {
        get { return _damageRedution.get(); }
        set { _damageRedution.set(value); }
    }

    /// <summary>
    /// 弱点用クリティカルダメージ軽減
    /// </summary>
    public float weaknessCriDamageRedution
    {
        get { return _weaknessCriDamageRedution.get(); }
        set { _weaknessCriDamageRedution.set(value); }
    }

    /// <summary>
    /// This returns a bonus rate that grows with missing HP. The param argument selects the
    /// per-step bonus, which atk reads from slot 1 and def from slot 2, and slot 4 holds the step
    /// size in percent. It returns 0 at full HP, at 0 HP, or when either setting is not positive.
    /// </summary>
    float getHPRateBuff( int param )
    {
        if( IsBuffExist( BuffType.HP_Rate_buff ) )
        {
            float dBuffRate = GetBuffParam( BuffType.HP_Rate_buff, param );
            int dIntervalRate = (int)GetBuffParam( BuffType.HP_Rate_buff, 4 );
            
            if( 0.001f < dBuffRate
             && 0 < dIntervalRate
             && 0 < hp
             && hp < maxhp )
            {
                // For example, hp 550 of maxhp 1000 gives 45 percent missing.
                int dMissedHpRate = Mathf.FloorToInt( ( 1f - (float)hp / (float)maxhp ) * 100f );
                // Both operands are ints, so the division truncates before CeilToInt runs. With 45
                // missing and a step of 10, the result is 4.
                int dIntervalCount = Mathf.CeilToInt( dMissedHpRate / dIntervalRate );
                if( 0 < dIntervalCount )
                {
                    // With a per-step bonus of 0.05 and 4 steps, the result is 0.2, which atk or
                    // def then multiplies by its base.
                    return dBuffRate * dIntervalCount;
                }
            }
        }
        return 0;
    }
}
