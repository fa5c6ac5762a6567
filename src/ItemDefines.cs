/// <summary>
/// Item enumerations: a halidom item range, give types, price types, item type indexes, monthly and
/// one-shot item types, purchase log types and ItemType. Values are explicit, and several sets have
/// gaps or negative entries, so casting an arbitrary int can give a value with no name. HalidomItem
/// holds only the two bounds of a range, Begin = 800 and End = 804.
/// </summary>
public enum HalidomItem
{
    Begin                   = 800,
    End                     = 804,
}

/// <summary>
/// BONUS_MILEAGE is -1, below NONE = 0, and 4 has no member; a cast from 4 still succeeds but
/// yields an unnamed value.
/// </summary>
public enum ITEM_GIVE_TYPE
{
    BONUS_MILEAGE           = -1,
    NONE                    = 0,
    MONTHLY_TYPE_5          = 1,
    BONUS_CASH_TYPE         = 2,
    LAST_DAY_BONUS_TYPE     = 3,
    MONTHLY_CRISTAL_1       = 5,
    MONTHLY_CRISTAL_2       = 6,
    MONTHLY_TYPE_1          = 7,
    DAILY_ADV_BONUS         = 8,
    ITEM                    = 9,
}

/// <summary>
/// NONE is -1 and sits last even though FREE = 0 comes first; the values are not contiguous, for
/// example 4 and 6 to 10 have no member.
/// </summary>
public enum ITEM_PRICE_TYPE
{
    FREE                    = 0,
    COIN                    = 1,
    CASH                    = 2,
    FRIENDPOINT             = 3,
    KEY                     = 5,
    CURRENCY_KRW            = 11,
    CURRENCY_USD            = 12,
    RAID                    = 40,
    MILEAGE                 = 72,
    RUBY                    = 89,
    GUILD_RUBY              = 90,
    NONE                    = -1,
}

/// <summary>
/// Values are explicit and not in order: Soulstone_Gacha_Special = 47 comes before Grow_Package =
/// 45, and 14, 48 and 60 to 99 have no member.
/// </summary>
public enum ITEM_TYPE_INDEX
{
    None                    = 0,
    Coin                    = 1,
    Key                     = 2,
    Exp_Boost               = 3,
    Monster_Pack_Premium    = 4,
    Monster_Pack_High       = 5,
    Monster_Gacha_Premium   = 6,
    Monster_Gacha_High      = 7,
    Monster_Gacha_Normal    = 8,
    Legend_Halidom_Select   = 9,
    DailyBoxGrowup          = 10,
    DailyBoxExp             = 11,
    ChangeNick              = 12,
    ExtendMaxKey            = 13,
    NewbieSupportBox        = 15,
    NewbieSupportExp        = 16,
    Exp_Boost_50            = 17,
    Key_Freepass            = 18,
    GrowUp_LV30             = 19,
    Tower_Pass              = 20,
    VIP_CharBox             = 21,
    VIP_EquipBox            = 22,
    NewbieSupportGold       = 23,
    NewbieSupportKey        = 24,
    Common_Item             = 25,
    Spot_Item               = 26,
    Cash                    = 27,
    Cash_Monthly            = 28,
    SequencePakage          = 29,
    BillingPackage          = 30,
    ItemHonorPoint          = 31,
    ItemConquestPoint       = 32,
    ItemVictoryPoint        = 33,
    ItemRaidPoint           = 34,
    DailyBoxPran            = 35,
    Material_Monthly        = 36,
    BeyondPackage           = 37,
    Beyond_LuckyBox         = 38,
    VIP_Key                 = 39,
    ItemMileagePoint        = 40,
    EventShop               = 41,
    Monster_Pack_Quest      = 42,
    Monster_Gacha_Special   = 43,
    Equipment_Gacha_Special = 44,
    Soulstone_Gacha_Special = 47,
    Grow_Package            = 45,
    Cristal_Monthly         = 46,
    Friend_LuckyBox         = 49,
    Crack_bless_item        = 50,
    Auto_Enchant_Char_Item  = 51,
    Guild_Private_Buff      = 52,
    Guild_Common_Buff       = 53,
    GuildMonster_Eat        = 54,
    AdvBoost_Monthly        = 55,
    Premium_Monthly         = 56,
    Exchange_Gacha          = 57,
    Monthly_Magical_165     = 58,
    TimeLimit_Costume       = 59,
    Newbie_Package          = 100,
    LuckyBox                = 101,
    LuckyBox2               = 102,
    LuckyBox3               = 103,
    LuckyBox4               = 104,
    OneyearBox              = 105,
    FiremanBox              = 106,
    LuckyBox7               = 107,
    LuckyBox8               = 108,
    LuckyBox9               = 109,
    LuckyBox10              = 110,
    LuckyBox11              = 111,
    PetGacha                = 950,
    PetPackage              = 951,
}

/// <summary>
/// NONE is -1; the other members count up from 0 to 6.
/// </summary>
public enum MONTHLY_ITEM_TYPE
{
    NONE                    = -1,
    MonthlyShopItem         = 0,
    MonthlyCristal_1        = 1,
    MonthlyMaterial28       = 2,
    MonthlyMagical_165      = 3,
    AdvBoost                = 4,
    Premium_700             = 5,
    AutoEnchant             = 6,
}

/// <summary>
/// Values are grouped by hundreds: 1 to 5, then 101 to 103, then 201 to 204.
/// </summary>
public enum ONESHOT_ITEM_TYPE
{
    NONE                    = 0,
    VIT_5                   = 1,
    AUTO_REPLAY             = 2,
    AUTO_REPLAY_PVP_USE_CASH = 3,
    NUM_MAX_NORMAL_ITEM     = 4,
    AUTO_CHANT_ENCHAT       = 5,
    DEF_10                  = 101,
    ATK_10                  = 102,
    HEAL_15                 = 103,
    SKIP_5                  = 201,
    SKIP_10                 = 202,
    SKIP_15                 = 203,
    SKIP_20                 = 204,
    /// <summary>
    /// The range of the items kept in SharedData's one-shot bit mask that GetOneshotItemPrice sums:
    /// from the first priced item up to, not including, MAX.
    /// </summary>
    SUPER_DROP              = VIT_5,
    /// <summary>
    /// Evaluates to 6 (AUTO_CHANT_ENCHAT = 5 plus one), so MAX bounds only the 1 to 5 group; the
    /// 101+ and 201+ members lie above it.
    /// </summary>
    MAX                     = AUTO_CHANT_ENCHAT + 1,
}

/// <summary>
/// Three log kinds numbered 0 to 2.
/// </summary>
public enum PURCHASE_LOG_TYPE
{
    TYPE_PURCHASE_ERROR     = 0,
    TYPE_VERIFY_ERROR       = 1,
    TYPE_VERIFY_ERROR_CONSUME = 2,
}

/// <summary>Item kinds, as indexes of SharedData.isManageClear (the manage list that shows them).</summary>
public enum ItemType
{
    /// <summary>
    /// Takes whatever value ManageSubMenu.MATERIAL holds, so it changes along with that constant.
    /// </summary>
    ENCHANT_MATERIAL = ManageSubMenu.MATERIAL,
}
