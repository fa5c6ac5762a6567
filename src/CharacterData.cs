/*
 * Holds one character's state and derives most of its facts on request: grade, class, name, price,
 * level and the beyond and immortal rules come from CharacterDataManager tables keyed by the
 * character id. Scalar fields sit in TorraLorInt/TorraLorLong wrappers and are read through
 * properties. Each of the five equipment slots keeps a stored item id, a stored enchant level and
 * an inventory serial, and the getters merge these with lookups in FriendManager's inventory. Soul
 * stones are cached per slot direction and refreshed from the inventory each time one is read by
 * index. Clone copies the resolved values into a new instance, and Clear resets the object for
 * reuse.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using TORRALOR;


/// <summary>
/// One character owned by the player. Scalar state is held in TorraLorInt/TorraLorLong wrappers and
/// read or written only through get()/set(). Equipment is tracked twice: once as item ids and once
/// as inventory serials (isn). Whenever an isn is set, the live inventory wins over the stored
/// value.
/// </summary>
public class CharacterData : ICloneable, ICharacterData
{
    /// <summary>
    /// Each wrapper starts at 0 except skin_grade_; code reads and writes them only through
    /// get()/set(), so every property accessor goes through the wrapper.
    /// </summary>
    private TorraLorLong csn_ = new TorraLorLong(0);
    private TorraLorInt character_ = new TorraLorInt(0);
    private TorraLorInt exp_ = new TorraLorInt(0);
    private TorraLorInt enchant_lv_ = new TorraLorInt(0);
    private TorraLorInt enchant_pnt_ = new TorraLorInt(0);
    private TorraLorInt skinIdx_ = new TorraLorInt(0);
    private TorraLorInt skin_grade_ = new TorraLorInt(CommonConst.SKIN_GRADE_DEFAULT);
    /// <summary>
    /// Unlike its neighbours this flag is a plain int, exposed unchanged through
    /// IsArousalCharacter.
    /// </summary>
    private int isArousal = 0;
    /// <summary>
    /// Experience threshold behind maxLevel. The parameterless constructor overwrites this 0, but
    /// the bool constructor and Clear leave or set it to 0.
    /// </summary>
    private TorraLorInt _maxExp = new TorraLorInt(0);
    /// <summary>
    /// Stored item ids per slot. A non-zero value here takes priority over the inventory lookup in
    /// the matching *_item_id getter.
    /// </summary>
    private TorraLorInt weapon_item_id_ = new TorraLorInt(0);
    private TorraLorInt armor_item_id_ = new TorraLorInt(0);
    private TorraLorInt necklace_item_id_ = new TorraLorInt(0);
    private TorraLorInt ring_item_id_ = new TorraLorInt(0);
    private TorraLorInt orb_item_id_ = new TorraLorInt(0);
    /// <summary>
    /// Stored enchant levels. These are read only while the slot's isn is 0; once an isn is set,
    /// the getter returns the inventory item's level instead.
    /// </summary>
    private TorraLorInt _weapon_enchant_lv = new TorraLorInt(0);
    private TorraLorInt _armor_enchant_lv = new TorraLorInt(0);
    private TorraLorInt _necklace_enchant_lv = new TorraLorInt(0);
    private TorraLorInt _ring_enchant_lv = new TorraLorInt(0);
    private TorraLorInt _orb_enchant_lv = new TorraLorInt(0);
    /// <summary>
    /// Stored flag only. isOrbSlotOpen derives its answer from class and level and does not read
    /// this value.
    /// </summary>
    private bool _orb_slot_enable = false;
    /// <summary>
    /// Inventory serials of the equipped items; 0 marks an empty slot, and the item id and enchant
    /// getters branch on that value.
    /// </summary>
    private TorraLorLong weapon_isn_ = new TorraLorLong(0);
    private TorraLorLong armor_isn_ = new TorraLorLong(0);
    private TorraLorLong necklace_isn_ = new TorraLorLong(0);
    private TorraLorLong ring_isn_ = new TorraLorLong(0);
    private TorraLorLong orb_isn_ = new TorraLorLong(0);

    /// <summary>
    /// All three strategies default to ATTACK_MAX and are restored to it by Clear.
    /// </summary>
    public StrategyType strategyType = StrategyType.ATTACK_MAX;
    public StrategyType strategyTypeGuildBattle = StrategyType.ATTACK_MAX;
    public StrategyType strategyTypeBattleField = StrategyType.ATTACK_MAX;
    /// <summary>
    /// Recomputed on every read from the current character id, so it follows any change to
    /// character.
    /// </summary>
    public CharacterAttackType characterAttackType { get { return CharacterDataManager.GetCharacterAttackType(character); } }
    public int dbid = 0;
    public bool isSupported = false;
    public int randomSeed = 0;
    public bool isNew = false;
    /// <summary>
    /// Both slot numbers start at 1; Clear puts them back to 1, and Clone does not copy them.
    /// </summary>
    public int itemSlotNo = 1;
    public int soulstoneSlotNo = 1;
    private string _skillChange = "0"; // 진화 스킬레벨

    /// <summary>
    /// Used by Clone as well, so every copy briefly gets this default threshold before Clone
    /// assigns the source's maxExp.
    /// </summary>
    public CharacterData()
    {        
        // Asks for the threshold of DefaultMaxCharacterLevel - 1, the same minus-one convention
        // the level and maxLevel setters use.
        _maxExp.set(CharacterDataManager.GetMaxExpByLevel(CommonConst.DefaultMaxCharacterLevel - 1));
    }

    /// <summary>
    /// Runs only the field initializers, so _maxExp stays 0 and maxLevel is whatever GetLevel
    /// returns for 0.
    /// </summary>
    public CharacterData(bool isPet)
    {
    }

    /// <summary>
    /// 캐릭터 고유 인덱스 isn
    /// </summary>
    public long csn { get { return csn_.get(); } set { csn_.set(value); } }
    public int character { get { return character_.get(); } set { character_.set(value); } }
    /// <summary>
    /// True only for the exact top grade; higher grade values such as those tested by
    /// isOrientCharacter do not count.
    /// </summary>
    public bool isSevenStarCharacter { get { return grade == CommonConst.MaxCharacterGrade; } }
    public bool isOrientCharacter { get { return grade >= 100; } }
    public int grade { get { return CharacterDataManager.GetCharacterGrade(character); } }
    public string name { get { return CharacterDataManager.GetCharacterName(character, 0); } }
    /// <summary>
    /// The grade, name and price properties above read the table on every access and store nothing
    /// in this object.
    /// </summary>
    public int price { get { return CharacterDataManager.GetCharacterPrice(character); } }

    /// <summary>
    /// Level is not stored; it is derived from exp, so writing level overwrites exp.
    /// </summary>
    public int level
    {
        get { return CharacterDataManager.GetLevel(exp); }
        // Setting level N stores the threshold returned for N - 1; for example, level 1 asks
        // GetMaxExpByLevel for 0.
        set { exp = CharacterDataManager.GetMaxExpByLevel(value - 1); }
    }
    public int sex { get { return CharacterDataManager.IsCharacterSex(character); } } //-1, 0, 1
    /// <summary>
    /// Plain pass-through to the int field, with no validation of the value.
    /// </summary>
    public int IsArousalCharacter
    {
        set { isArousal = value; }
        get { return this.isArousal; }
    }

    public int beyondCharacter
    {
        get
        {
            // Adds a fixed 100000 to the current id when the character qualifies, so 2005 maps to
            // 102005; otherwise the result is -1.
            if (possibleBeyondCharacter)
                return (100000 + character);
            else
                return -1;
        }
    }

    public int beforeCharacter
    {
        get
        {
            // The inverse of beyondCharacter: 102005 maps back to 2005 when CheckBeyondCharacter
            // accepts the id, and anything else gives -1.
            if (isBeyondCharacter)
                return (character - 100000);
            else
                return -1;
        }
    }

    /// <summary>
    /// Compares the table grade with the enum's integer value.
    /// </summary>
    public bool CheckGrade(CHARACTER_GRADE grade)
    {
        if (this.grade == (int)grade)
            return true;
        else
            return false;
    }

    public int exp { get { return exp_.get(); } set { exp_.set(value); } }
    public int enchant_lv { get { return enchant_lv_.get(); } set { enchant_lv_.set(value); } }
    public int enchant_pnt { get { return enchant_pnt_.get(); } set { enchant_pnt_.set(value); } }
    public int skinIdx { get { return skinIdx_.get(); } set { skinIdx_.set(value); } }
    /// <summary>
    /// A skin grade is reported only while a skin is selected.
    /// </summary>
    public int skin_grade {
        get {
            // With a skin, the stored grade is raised to at least SKIN_GRADE_DEFAULT. Without one,
            // the result is 0 whatever is stored, which is also what Clone copies across.
            if (skinIdx > 0)
                return Mathf.Max(skin_grade_.get(), CommonConst.SKIN_GRADE_DEFAULT);
            else
                return 0;
        }
        set { skin_grade_.set(value); }
    }
    /// <summary>
    /// Same minus-one convention as level, applied to maxExp instead of exp.
    /// </summary>
    public int maxLevel { get { return CharacterDataManager.GetLevel(maxExp); } set { maxExp = CharacterDataManager.GetMaxExpByLevel(value - 1); } }
    public int maxExp { get { return _maxExp.get(); } set { _maxExp.set(value); } }

    /// <summary>
    /// The same pattern is repeated for armor, necklace, ring and orb below.
    /// </summary>
    public int weapon_item_id {
        get {
            // A stored non-zero id wins even when the isn points at a different inventory item.
            if (weapon_item_id_.get() != 0)
                return weapon_item_id_.get();

            // Only reached when no id is stored, so a slot known only by its serial still reports
            // the item id found in FriendManager's inventory.
            return FriendManager.instance.FindInventoryItemId(weapon_isn);
        }
        set { weapon_item_id_.set(value); }
    }
    public int armor_item_id {
        get
        {
            if (armor_item_id_.get() != 0)
                return armor_item_id_.get();

            return FriendManager.instance.FindInventoryItemId(armor_isn);
        }
        set { armor_item_id_.set(value); }
    }
    public int necklace_item_id {
        get
        {
            if (necklace_item_id_.get() != 0)
                return necklace_item_id_.get();
            
            return FriendManager.instance.FindInventoryItemId(necklace_isn);
        }
        set { necklace_item_id_.set(value); }
    }
    public int ring_item_id {
        get
        {
            if (ring_item_id_.get() != 0)
                return ring_item_id_.get();

            return FriendManager.instance.FindInventoryItemId(ring_isn);
        }
        set { ring_item_id_.set(value); }
    }
    public int orb_item_id {
        get
        {
            if (orb_item_id_.get() != 0)
                return orb_item_id_.get();

            return FriendManager.instance.FindInventoryItemId(orb_isn);
        }
        set { orb_item_id_.set(value); }
    }
    /// <summary>
    /// Priority runs the other way from the item id getters: the inventory comes first, and the
    /// stored level is a fallback. The same holds for all five slots.
    /// </summary>
    public int weapon_enchant_lv {
        get
        {
            // Reads the wrapper directly, with the same value as weapon_isn.
            long new_isn = weapon_isn_.get();
            if (new_isn != 0)
            {
                InventoryData data = FriendManager.instance.FindInventoryItem(new_isn);
                if (data != null)
                {
                    return data.enchant_lv;
                }
                else
                {
                    // The serial is set but no longer found in the inventory, so the result is 0
                    // rather than the stored level.
                    return 0;
                }
            }
            else
            {
                // With no serial, the stored level is returned, for example one set directly or by
                // Clone.
                return _weapon_enchant_lv.get();
            }
        }
        set { _weapon_enchant_lv.set(value); }
    }
    public int armor_enchant_lv {
        get
        {
            long new_isn = armor_isn_.get();
            if (new_isn != 0)
            {
                InventoryData data = FriendManager.instance.FindInventoryItem(new_isn);
                if (data != null)
                {
                    return data.enchant_lv;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return _armor_enchant_lv.get();
            }
        }
        set { _armor_enchant_lv.set(value); }
    }
    public int necklace_enchant_lv {
        get
        {
            long new_isn = necklace_isn_.get();
            if (new_isn != 0)
            {
                InventoryData data = FriendManager.instance.FindInventoryItem(new_isn);
                if (data != null)
                {
                    return data.enchant_lv;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return _necklace_enchant_lv.get();
            }
        }
        set { _necklace_enchant_lv.set(value); }
    }
    public int ring_enchant_lv {
        get
        {
            long new_isn = ring_isn_.get();
            if (new_isn != 0)
            {
                InventoryData data = FriendManager.instance.FindInventoryItem(new_isn);
                if (data != null)
                {
                    return data.enchant_lv;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return _ring_enchant_lv.get();
            }
        }
        set { _ring_enchant_lv.set(value); }
    }
    public int orb_enchant_lv {
        get
        {
            long new_isn = orb_isn_.get();
            if (new_isn != 0)
            {
                InventoryData data = FriendManager.instance.FindInventoryItem(new_isn);
                if (data != null)
                {
                    return data.enchant_lv;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return _orb_enchant_lv.get();
            }
        }
        set { _orb_enchant_lv.set(value); }
    }
    /// <summary>
    /// The isn properties below are plain pass-throughs. Setting one to 0 switches the matching
    /// enchant getter back to its stored level.
    /// </summary>
    public bool orb_slot_enable { get { return _orb_slot_enable; } set { _orb_slot_enable = value; } }
    public long weapon_isn { get { return weapon_isn_.get(); } set { weapon_isn_.set(value); } }
    public long armor_isn { get { return armor_isn_.get(); } set { armor_isn_.set(value); } }
    public long necklace_isn { get { return necklace_isn_.get(); } set { necklace_isn_.set(value); } }
    public long ring_isn { get { return ring_isn_.get(); } set { ring_isn_.set(value); } }
    public long orb_isn { get { return orb_isn_.get(); } set { orb_isn_.set(value); } }
    public string skillChange { get { return _skillChange; } set { _skillChange = value; } }

    /// <summary>
    /// Decided entirely by CharacterDataManager from the id.
    /// </summary>
    public bool isBeyondCharacter {
        get { return CharacterDataManager.CheckBeyondCharacter(character); }
    }

    /// <summary>
    /// Recomputed from table data, level and enchant level on each read; see
    /// CheckPossibleBeyondCharacter.
    /// </summary>
    public bool possibleBeyondCharacter {
        get { return CheckPossibleBeyondCharacter(); }
    }

    /// <summary>
    /// Indexed by slot_direction - 1. Entries stay null until a stone is first set into that slot,
    /// and Clear empties them in place without setting them back to null.
    /// </summary>
    private SoulStone[] equipedSoulStones = new SoulStone[CommonConst.SoulStoneSlotCount];
    private E_PVPTAB _pvpTab = E_PVPTAB.E_PT_NONE;

    /// <summary>
    /// Both lists are emptied by Clear. Clone copies their entries into new lists.
    /// </summary>
    public List<TrainingMaterialCharData> training_info = new List<TrainingMaterialCharData>();
    public List<TrainingMaterialCharData> trainingEquip_info = new List<TrainingMaterialCharData>();

    /// <summary>
    /// Derived from class and level alone, independent of orb_slot_enable.
    /// </summary>
    public bool isOrbSlotOpen
    {
        get
        {
            // Beyond characters that are not immortal always have the slot open.
            if (!isImmortalCharacter && isBeyondCharacter)              //-1차 중 오브 슬롯 오픈(정복자, 수호자)
            {
                return true;
            }

            // Immortal characters, beyond or not, need maxLevel at or above
            // OrbLimitMaxLevel_Immortal.
            if (isImmortalCharacter && maxLevel >= CommonConst.OrbLimitMaxLevel_Immortal) //베타, 감마 오픈
            {
                return true;
            }
            return false;
        }
    }

    public bool HasDarkEnchanted
    {
        get
        {
            // Delegates to CommonUtil with class, grade and the character's own enchant level.
            return CommonUtil.isDarkEnchanted(this.characterClass, this.grade, this.enchant_lv);
        }
    }

    public bool isBeyondImmortalCharacter
    {
        get
        {
            return isBeyondCharacter && isImmortalCharacter;
        }
    }

    public bool isImmortalCharacter
    {
        get
        {
            return CHARACTER_CLASS.IMMORTAL == characterClass;
        }
    }

    public bool isGuardianCharacter
    {
        get
        {
            return CHARACTER_CLASS.GUARDIAN == characterClass;
        }
    }

    public bool isOrientalCharacter
    {
        get
        {
            return CHARACTER_CLASS.ORIENTAL == characterClass;
        }
    }

    public bool isDestructionCharacter
    {
        get
        {
            return CHARACTER_CLASS.DESTRUCTION == characterClass;
        }
    }
    public bool isDimentionalCharacter
    {
        get
        {
            return CHARACTER_CLASS.DIMENTIONAL == characterClass;
        }
    }
    public bool isNatureCharacter
    {
        get
        {
            return CHARACTER_CLASS.NATURE == characterClass;
        }
    }

    /// <summary>
    /// Four classes count as training classes. IsPassibleEnchant and
    /// IsFusionSourceInTrainingCharacter branch on this.
    /// </summary>
    public bool isTrainingCharacter
    {
        get
        {
            return characterClass == CHARACTER_CLASS.ORIENTAL
                || characterClass == CHARACTER_CLASS.DESTRUCTION
                || characterClass == CHARACTER_CLASS.DIMENTIONAL
                || CHARACTER_CLASS.NATURE == characterClass;
        }
    }

    public bool isSilverStarCharacter
    {
        get
        {
            // True for characters below the top grade whose table entry says they cannot evolve.
            return (grade < CommonConst.MaxCharacterGrade && !CharacterDataManager.IsCharacterPossibleEvolve(character));
        }
    }

    public CHARACTER_CLASS characterClass
    {
        get
        {
            // Skin variants resolve to their base id first, so a skinned character reports the
            // same class as its base.
            int charInfoIndex = CharacterDataManager.GetCharacterIDWithoutSkin(character);
            return CharacterDataManager.GetCharacterClass(charInfoIndex);
        }
    }

    public CHARACTER_GROUP characterGroup
    {
        get
        {
            int charInfoIndex = CharacterDataManager.GetCharacterIDWithoutSkin(character);
            return CharacterDataManager.GetCharacterGroup(charInfoIndex);
        }
    }

    public E_PVPTAB pvpGrade
    {
        get { return _pvpTab; }
        set { _pvpTab = value; }
    }

    bool _locked = false;
    public bool locked { get { return _locked; } set { _locked = value; } } //편성에서탈거 할때 이 캐릭터는 거래소에 등록 불가

    bool _participant = false; //이번 소드마스터로얄에 참가해봤는지
    public bool participant { get { return _participant; } set { _participant = value; } }

    /// <summary>
    /// Places the stone by its table data, not by a caller-given slot. An unknown item id or an
    /// out-of-range direction is silently ignored.
    /// </summary>
    public void SetEquipedSoulStone(long ssn, int item_id, int enchant_lv, EquipAbilityType type, int value)
    {
        SoulStoneData data = SoulStoneDataManager.GetData(item_id);
        if (data != null)
        {
            // slot_direction is 1-based; for example, direction 1 lands in index 0.
            int index = data.slot_direction - 1;
            if (0 <= index && equipedSoulStones.Length > index)
            {
                // Slot objects are created lazily and then reused, so references held elsewhere
                // see the new contents.
                if (equipedSoulStones[index] == null)
                {
                    equipedSoulStones[index] = new SoulStone();
                }

                // Clear runs before the fields are set, so values from the previous stone in this
                // slot do not carry over.
                equipedSoulStones[index].Clear();
                equipedSoulStones[index].ssn = ssn;
                equipedSoulStones[index].item_id = item_id;
                equipedSoulStones[index].enchant_lv = enchant_lv;
                equipedSoulStones[index].option_type = type;
                equipedSoulStones[index].option_value = value;
            }
        }
    }

    /// <summary>A stone with no enchant and no option.</summary>
    public void SetEquipedSoulStone(long ssn, int item_id)
    {
        SetEquipedSoulStone(ssn, item_id, 0, EquipAbilityType.NONE, 0);
    }

    /// <summary>
    /// Copies into this object's own slot instance through Set rather than storing the caller's
    /// object. A stone without table data is ignored.
    /// </summary>
    public void SetEquipedSoulStone(SoulStone soulStone)
    {
        if (soulStone != null && soulStone.data != null)
        {
            int index = soulStone.data.slot_direction - 1;
            if (0 <= index && equipedSoulStones.Length > index)
            {
                if (equipedSoulStones[index] == null)
                {
                    equipedSoulStones[index] = new SoulStone();
                }

                equipedSoulStones[index].Clear();
                equipedSoulStones[index].Set(soulStone);
            }
        }
    }

    /// <summary>
    /// Empties each existing slot in place; null slots stay null.
    /// </summary>
    public void ClearEquipedSoulStone()
    {
        for (int i = 0; i < equipedSoulStones.Length; ++i)
        {
            if (equipedSoulStones[i] != null)
            {
                equipedSoulStones[i].Clear();
            }
        }
    }

    /// <summary>
    /// Returns the slot capacity, empty slots included, not the number of stones equipped.
    /// </summary>
    public int GetEpuipedSoulStoneCount()
    {
        return equipedSoulStones.Length;
    }

    /// <summary>
    /// Returns null for a bad index, a never-used slot or an ssn of 0; otherwise the result of the
    /// inventory lookup.
    /// </summary>
    public SoulStoneItem GetEpuipedSoulStoneItem(int index)
    {
        if (0 <= index && equipedSoulStones.Length > index)
        {
            if (equipedSoulStones[index] != null && equipedSoulStones[index].ssn != 0)
            {
                return FriendManager.instance.FindSoulStoneItem(equipedSoulStones[index].ssn);
            }
        }

        return null;
    }

    /// <summary>
    /// Reading by index also refreshes the cached stone from the live inventory item, so callers
    /// see current enchant and option values.
    /// </summary>
    public SoulStone GetEpuipedSoulStone(int index)
    {
        if (0 <= index && equipedSoulStones.Length > index)
        {
            if (equipedSoulStones[index] != null && equipedSoulStones[index].ssn != 0)
            {
                SoulStoneItem item = FriendManager.instance.FindSoulStoneItem(equipedSoulStones[index].ssn);
                if (item != null)
                {
                    // This overwrites the cached slot in place; the refresh persists after this
                    // call returns.
                    equipedSoulStones[index].Set(item);
                }
            }
            // The cached stone is returned even when its ssn is 0 or no inventory item was found,
            // so callers must check item_id or data themselves.
            return equipedSoulStones[index];
        }
        return null;
    }

    /// <summary>
    /// Null when the index is out of range or the slot was never created. Otherwise the stone's
    /// data, which the stone itself may report as null.
    /// </summary>
    public SoulStoneData GetEpuipedSoulStoneData(int index)
    {
        SoulStone stone = GetEpuipedSoulStone(index);
        if (stone != null)
        {
            return stone.data;
        }

        return null;
    }

    /// <summary>
    /// Linear scan over all slots with no inventory refresh, returning the first slot whose ssn
    /// matches.
    /// </summary>
    public SoulStone GetEpuipedSoulStoneBySSN(long ssn)
    {
        for (int i = 0; i < equipedSoulStones.Length; ++i)
        {
            if (equipedSoulStones[i] != null && equipedSoulStones[i].ssn == ssn)
            {
                return equipedSoulStones[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Takes the 1-based direction and converts it to the array index. An empty or cleared slot
    /// counts as unequipped through item_id == 0.
    /// </summary>
    public bool IsEquipedSoulStonSlot(int direction)
    {
        int index = direction - 1;
        SoulStone stone = GetEpuipedSoulStone(index);
        if (stone != null)
        {
            if (stone.item_id != 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Goes through GetEpuipedSoulStone, so counting also refreshes every slot from the inventory.
    /// </summary>
    public int GetSoulStoneEquipedCnt(StageTheme theme)
    {
        int count = 0;
        for (int i = 0; i < GetEpuipedSoulStoneCount(); ++i)
        {
            SoulStone stone = GetEpuipedSoulStone(i);
            if (stone != null && stone.data != null && stone.data.theme == theme)
            {
                ++count;
            }
        }
        return count;
    }

    /// <summary>
    /// Only the adventurer and guardian classes have a price here. Any other case, including an
    /// immortal character that can go beyond, logs an error and returns -1.
    /// </summary>
    public int GetBeyondPrice()
    {       
        if (possibleBeyondCharacter)
        {
            if (this.characterClass == CHARACTER_CLASS.ADVENTURER)
                return CommonData.BeyondAdventurePrice;
            else if (this.characterClass == CHARACTER_CLASS.GUARDIAN)
                return CommonData.BeyondGuardianPrice;
        }
        Debug.LogError("Don't beyond. plz check this character : " + character);

        return -1;
    }

    /// <summary>
    /// Returns an empty list when the character cannot go beyond or its class has no entry. The
    /// immortal case needs two entries, the other classes one.
    /// </summary>
    public List<RewardData> GetBeyondMaterials()
    {      
        List<RewardData> needItems = new List<RewardData>();
        if (possibleBeyondCharacter)
        {
            if (this.characterClass == CHARACTER_CLASS.ADVENTURER)
            {
                needItems.Add(new RewardData(45, 10001, CommonData.BeyondAdventurePrice, null));
            }
            else if (this.characterClass == CHARACTER_CLASS.GUARDIAN)
            {
                needItems.Add(new RewardData(45, 10001, CommonData.BeyondGuardianPrice, null));
            }
            else if (this.characterClass == CHARACTER_CLASS.IMMORTAL)
            {
                needItems.Add(new RewardData(45, 10002, CommonData.BeyondImmortalPrice, null));
                needItems.Add(new RewardData(45, 10100, CommonData.BeyondImmortalSubPrice, null));
            }
        }
        return needItems;
    }

    /// <summary>
    /// Three checks in order: a table entry with possible_beyond, then level, then the character's
    /// own enchant level. A missing table entry fails the first check.
    /// </summary>
    public bool CheckPossibleBeyondCharacter()
    {
        sCharacterData data = CharacterDataManager.GetCharacterData(this.character);
        if (data != null)
        {
            if (!data.possible_beyond)
            {
                return false;
            }
        }
        else
        {
            return false;
        }

        // Level comes from exp, so this compares derived level with the default cap.
        if (this.level < CommonConst.DefaultMaxCharacterLevel)
        {
            return false;
        }

        if (this.enchant_lv < CommonConst.MaxEnchantLevel)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Same result as GetSoulStoneEquipedCnt for the given theme.
    /// </summary>
    public int GetSoulStoneEquipedItemIdCnt(StageTheme theme)
    {
        return GetSoulStoneEquipedCnt(theme);
    }

    /// <summary>
    /// Counts complete theme sets as they would be if equipItem were equipped. equipItem and its
    /// data must be non-null whenever any slot holds a stone with data.
    /// </summary>
    public int GetSoulStoneSetCnt(SoulStoneItem equipItem)
    {
        int setCnt = 0;
        // Per-theme tally built for this call only, compared with StageThemeComparer.
        Dictionary<StageTheme, int> cntTable = new Dictionary<StageTheme, int>(new StageThemeComparer());
        bool bEquipItemSlotDirFound = false;
        //현재 장착중인것들
        for (int i = 0; i < GetEpuipedSoulStoneCount(); ++i)
        {
            SoulStone stone = GetEpuipedSoulStone(i);
            if (stone != null && stone.data != null)
            {
                // A stone in the same direction as equipItem is counted as equipItem instead,
                // which models the swap.
                if (equipItem.data.slot_direction == stone.data.slot_direction)
                {
                    bEquipItemSlotDirFound = true;
                    AddSoulStoneSetCountWithTable(equipItem.data, ref cntTable);
                }
                else
                {
                    AddSoulStoneSetCountWithTable(stone.data, ref cntTable);
                }
            }
        }

        // If no current stone shares equipItem's direction, equipItem is added as an extra stone.
        if (bEquipItemSlotDirFound == false)
            AddSoulStoneSetCountWithTable(equipItem.data, ref cntTable);


        // Themes without set data in SoulStoneDataManager add nothing.
        foreach (StageTheme theme in cntTable.Keys)
        {
            SoulStoneSetData data = SoulStoneDataManager.Instance.GetSetData(theme);
            if (data != null && cntTable[theme] >= data.equipCount)
            {
                // Integer division counts whole sets only; for example, 5 stones of a theme whose
                // equipCount is 2 give 2 sets.
                setCnt += (cntTable[theme] / data.equipCount);
            }
        }
        return setCnt;
    }

    /// <summary>
    /// Null data is logged and skipped, so it adds no count to any theme.
    /// </summary>
    private void AddSoulStoneSetCountWithTable(SoulStoneData data, ref Dictionary<StageTheme, int> table)
    {
        if (data == null)
        {
            Debug.Log("SoulStoneData has null.");
            return;
        }

        if (table.ContainsKey(data.theme))
        {
            table[data.theme]++;
        }
        else
        {
            table.Add(data.theme, 1);
        }
    }

    /// <summary>
    /// Picks the first slot whose EquipData flag is set and whose serial is non-zero. If that slot
    /// is empty, the method returns null.
    /// </summary>
    public InventoryData getInventoryDataWithEquipData(EquipData equip)
    {
        InventoryData invenData = null;

        // The checks run in weapon, armor, necklace, ring, orb order, so only one lookup is ever
        // made.
        if (equip.isWeapon && weapon_isn != 0)
        {
            invenData = FriendManager.instance.FindInventoryItem(weapon_isn);
        }
        else if (equip.isArmor && armor_isn != 0)
        {
            invenData = FriendManager.instance.FindInventoryItem(armor_isn);
        }
        else if (equip.isNecklace && necklace_isn != 0)
        {
            invenData = FriendManager.instance.FindInventoryItem(necklace_isn);
        }
        else if (equip.isRing && ring_isn != 0)
        {
            invenData = FriendManager.instance.FindInventoryItem(ring_isn);
        }
        else if (equip.isOrb && orb_isn != 0)
        {
            invenData = FriendManager.instance.FindInventoryItem(orb_isn);
        }

        return invenData;
    }

    /// <summary>
    /// Checks four slots; the orb is not part of this test. Each found item's data is dereferenced
    /// without a null check.
    /// </summary>
    public bool isEquipLegendaryEquipment()
    {
        InventoryData weaponInven = FriendManager.instance.FindInventoryItem(weapon_isn);
        InventoryData armorInven = FriendManager.instance.FindInventoryItem(armor_isn);
        InventoryData necklaceInven = FriendManager.instance.FindInventoryItem(necklace_isn);
        InventoryData ringInven = FriendManager.instance.FindInventoryItem(ring_isn);
        return (weaponInven != null && weaponInven.data.isLegendaryWeapon) ||
            (armorInven != null && armorInven.data.isLegendaryArmor) ||
            (necklaceInven != null && necklaceInven.data.isLegendaryNecklace) ||
            (ringInven != null && ringInven.data.isLegendaryRing);
    }

    public bool isEquipAncientEquipment()
    {
        InventoryData weaponInven = FriendManager.instance.FindInventoryItem(weapon_isn);
        InventoryData armorInven = FriendManager.instance.FindInventoryItem(armor_isn);
        InventoryData necklaceInven = FriendManager.instance.FindInventoryItem(necklace_isn);
        InventoryData ringInven = FriendManager.instance.FindInventoryItem(ring_isn);
        return (weaponInven != null && weaponInven.data.isAncientWeapon) ||
            (armorInven != null && armorInven.data.isAncientArmor) ||
            (necklaceInven != null && necklaceInven.data.isAncientNecklace) ||
            (ringInven != null && ringInven.data.isAncientRing);
    }

    /// <summary>
    /// True when at least one of the five equipped inventory items has locked set.
    /// </summary>
    public bool IsEquipItemLock()
    {
        // Fixed at true, so each comparison below is a plain test of locked.
        bool bLock = true;
        InventoryData weaponInven = FriendManager.instance.FindInventoryItem(weapon_isn);
        InventoryData armorInven = FriendManager.instance.FindInventoryItem(armor_isn);
        InventoryData necklaceInven = FriendManager.instance.FindInventoryItem(necklace_isn);
        InventoryData ringInven = FriendManager.instance.FindInventoryItem(ring_isn);
        InventoryData orbInven = FriendManager.instance.FindInventoryItem(orb_isn);

        return ((weaponInven != null && weaponInven.locked == bLock) ||
                (armorInven != null && armorInven.locked == bLock) ||
                (necklaceInven != null && necklaceInven.locked == bLock) ||
                (ringInven != null && ringInven.locked == bLock) ||
                (orbInven != null && bLock == orbInven.locked));
    }


    /// <summary>
    /// Clears the first slot whose serial equals isn, zeroing both its serial and its stored id.
    /// With isn 0 this matches the first empty slot.
    /// </summary>
    public void setEquipOffWithIsn(long isn)
    {    
        if (weapon_isn == isn)
        {
            weapon_isn = 0;
            weapon_item_id = 0;
        }
        else if (armor_isn == isn)
        {
            armor_isn = 0;
            armor_item_id = 0;
        }
        else if (necklace_isn == isn)
        {
            necklace_isn = 0;
            necklace_item_id = 0;
        }
        else if (ring_isn == isn)
        {
            ring_isn = 0;
            ring_item_id = 0;
        }
        else if (orb_isn == isn)
        {
            orb_isn = 0;
            orb_item_id = 0;
        }
        else
        {
            Debug.LogWarning("isn(" + isn + ") item is not equip.");
        }
    }

    /// <summary>
    /// Logs a warning whenever the serial is not in any slot, including for callers that are only
    /// asking.
    /// </summary>
    public bool IsEquiped(long isn)
    {
        if (weapon_isn == isn)
            return true;
        else if (armor_isn == isn)
            return true;
        else if (necklace_isn == isn)
            return true;
        else if (ring_isn == isn)
            return true;
        else if (orb_isn == isn)
            return true;
        else
            Debug.LogWarning("isn(" + isn + ") item is not equip.");

        return false;
    }

    /// <summary>
    /// Returns true when some slot other than the one for cate holds raid equipment. For example,
    /// with cate eSC_RAID_WEAPON, a raid weapon alone gives false but a raid ring gives true.
    /// </summary>
    public bool IsEquipedRaidItem(E_SUB_CATE cate)
    {
        // Uses the item id getters, so a slot known only by its serial is resolved through the
        // inventory first.
        if (EquipDataManager.instance.IsRaidCharacterEquipment(weapon_item_id) && E_SUB_CATE.eSC_RAID_WEAPON != cate)
            return true;
        else if (EquipDataManager.instance.IsRaidCharacterEquipment(armor_item_id) && E_SUB_CATE.eSC_RAID_ARMOR != cate)
            return true;
        else if (EquipDataManager.instance.IsRaidCharacterEquipment(necklace_item_id) && E_SUB_CATE.eSC_RAID_NECKLACE != cate)
            return true;
        else if (EquipDataManager.instance.IsRaidCharacterEquipment(ring_item_id) && E_SUB_CATE.eSC_RAID_RING != cate)
            return true;                
        else if (EquipDataManager.instance.IsRaidCharacterEquipment(orb_item_id) && E_SUB_CATE.eSC_RAID_ORB != cate)
            return true;
        
        return false;
    }

    /// <summary>
    /// Groups equipped EquipData by setOptionIndex, optionally leaving one slot type out. For
    /// example, weapon and armor sharing set index 7 give {7: [weapon, armor]}.
    /// </summary>
    public Dictionary<int, List<EquipData>> GetEquipSetInfo(EQUIP_ITEM_TYPE ignoreType = EQUIP_ITEM_TYPE.NONE)
    {
        Dictionary<int, List<EquipData>> setCoutSort = new Dictionary<int, List<EquipData>>();
        if (EQUIP_ITEM_TYPE.WEAPON != ignoreType)
            CollectSetItemIndex(ref setCoutSort, EquipDataManager.GetEquipData(weapon_item_id));
        if (EQUIP_ITEM_TYPE.ARMOR != ignoreType)
            CollectSetItemIndex(ref setCoutSort, EquipDataManager.GetEquipData(armor_item_id));
        if (EQUIP_ITEM_TYPE.NECKLACE != ignoreType)
            CollectSetItemIndex(ref setCoutSort, EquipDataManager.GetEquipData(necklace_item_id));
        if (EQUIP_ITEM_TYPE.RING != ignoreType)
            CollectSetItemIndex(ref setCoutSort, EquipDataManager.GetEquipData(ring_item_id));
        if (EQUIP_ITEM_TYPE.ORB != ignoreType)
            CollectSetItemIndex(ref setCoutSort, EquipDataManager.GetEquipData(orb_item_id));

        return setCoutSort;
    }

    /// <summary>
    /// Skips null data, so empty slots or unknown ids add nothing. Entries for an index are kept in
    /// the order the slots were visited.
    /// </summary>
    public void CollectSetItemIndex(ref Dictionary<int, List<EquipData>> dic, EquipData setEquipData)
    {
        if (null != setEquipData)
        {            
            if (dic.ContainsKey(setEquipData.setOptionIndex))
            {
                dic[setEquipData.setOptionIndex].Add(setEquipData);
            }
            else
            {
                List<EquipData> addSetEquipList = new List<EquipData>();
                addSetEquipList.Add(setEquipData);
                dic.Add(setEquipData.setOptionIndex, addSetEquipList);
            }            
        }        
    }

    /// <summary>
    /// Only the character's own enchant level is tested, not its equipment.
    /// </summary>
    public bool IsCharacterEnchanted()
    {
        if (enchant_lv == 0)
            return false;

        return true;
    }

    public bool IsEquipedWeapon()
    {
        if (weapon_item_id == 0)
            return false;

        return true;
    }

    public bool IsEquipedArmor()
    {
        if (armor_item_id == 0)
            return false;

        return true;
    }

    public bool IsEquipedNecklace()
    {
        if (necklace_item_id == 0)
            return false;

        return true;
    }

    public bool IsEquipedRing()
    {
        if (ring_item_id == 0)
            return false;

        return true;
    }

    public bool IsEquipedOrb()
    {
        if (orb_item_id == 0)
            return false;

        return true;
    }

    /// <summary>
    /// Each check goes through the item id getters, so a serial with no stored id can still count
    /// as equipped.
    /// </summary>
    public bool IsEquipedAnyItem()
    {
        if (IsEquipedWeapon())
            return true;

        if (IsEquipedArmor())
            return true;

        if (IsEquipedNecklace())
            return true;

        if (IsEquipedRing())
            return true;

        if (IsEquipedOrb())
            return true;

        return false;
    }

    /// <summary>
    /// Tests only whether anything is equipped; enchant levels are not read.
    /// </summary>
    public bool IsAnyEquipmentEnchantedInTrainingCharcter()
    {
        if (IsEquipedAnyItem())//어떤 장비라도 장착하면 수련 불가
            return true;
        return false;
    }
    /// <summary>
    /// 수련을 시키려할때 수련되는캐릭터가 강화나 장비장착여부에 따라 가능여부 리턴
    /// </summary>
    /// <returns></returns>
    public bool IsFusionSourceInTrainingCharacter()
    {
        // Checks run in order: a non-training class fails, then the four exception characters,
        // then any enchant, then any equipment.
        if (this.isTrainingCharacter)//수련캐릭터
        {
            //수련 불가 예외캐릭터
            if ((CommonData.OrientalFusionableExceptionChar == this.character) || (CommonData.DestructionFusionableExceptionChar == this.character)
                || (CommonData.BorderLineFusionableExceptionChar == this.character) || (CommonData.NatureFusionableExceptionChar == this.character))//수련 불가
                return false;

            //강화되어 있는 캐릭터 수련불가
            if (this.IsCharacterEnchanted())
                return false;

            //장비를 하나라도 장착하면 수련불가
            if (this.IsAnyEquipmentEnchantedInTrainingCharcter())
                return false;

            return true;
        }
        return false;
    }

    /// <summary>
    /// 수련하려는 캐릭터에 더할 캐릭터가 수련 가능한 캐릭터 인가 아닌가
    /// </summary>
    /// <returns></returns>
    public bool IsFusionSubjectInTrainingCharacter()
    {
        //수련 불가 예외캐릭터
        if ((CommonData.OrientalFusionableExceptionChar == this.character) || (CommonData.DestructionFusionableExceptionChar == this.character)
            || (CommonData.BorderLineFusionableExceptionChar == this.character) || (CommonData.NatureFusionableExceptionChar == this.character))//수련 불가
            return false;
        else
            return true;
    }

    /// <summary>
    /// The cap is chosen before the training test, but training classes return true regardless of
    /// that cap.
    /// </summary>
    public bool IsPassibleEnchant()
    {
        int maxEnchantLv = CommonConst.MaxEnchantLevel;
        // Immortal is tested first, so a beyond immortal character uses the immortal cap, not the
        // beyond cap.
        if (isImmortalCharacter)
        {
            maxEnchantLv = CommonConst.BreakLimitImmortalEnchantLevel;
        }
        else if (isBeyondCharacter)
            maxEnchantLv = CommonConst.MaxBeyondEnchantLevel;

        if (isTrainingCharacter)//수련캐릭터 강화 무제한
            return true;

        // At or above the cap the character cannot be enchanted further; for example, a level
        // equal to MaxEnchantLevel returns false.
        if (enchant_lv >= maxEnchantLv)
            return false;

        return true;
    }

    /// <summary>
    /// Requires a beyond or immortal character whose own enchant level has reached
    /// UseableEnchantAssistItemLevel.
    /// </summary>
    public bool IsUseableEnchantAssistItem()
    {
        if (!isBeyondCharacter && !isImmortalCharacter)
            return false;

        if (enchant_lv < CommonConst.UseableEnchantAssistItemLevel)
            return false;

        return true;
    }

    public List<InventoryData> GetAllEquipedData()
    {
        // Searches the player's own inventory list in FriendManager.myData, so the items of
        // another player's character are not found here.
        List<InventoryData> eqipedItemList = FriendManager.instance.myData.inventory_list.FindAll(data => (data.isn == weapon_isn || data.isn == armor_isn || data.isn == necklace_isn || data.isn == ring_isn || data.isn == orb_isn));
        
        return eqipedItemList;
    }

    /// <summary>
    /// Maps a main category, and for accessories a sub or event category, to one slot serial, then
    /// looks it up in the inventory.
    /// </summary>
    public InventoryData GetEquipedDataWithCategory(E_MAIN_CATE a_mainCate, E_SUB_CATE a_subCate, E_SUB_EVENT_CATE a_subEventCate)
    {
        long equipItemIsn = 0;

        if (a_mainCate == E_MAIN_CATE.eMC_WEAPON)       //무기인 경우
        {
            equipItemIsn = this.weapon_isn;
        }
        else if (a_mainCate == E_MAIN_CATE.eMC_ARMOR)   //방어구인경우
        {
            equipItemIsn = this.armor_isn;
        }
        else if (a_mainCate == E_MAIN_CATE.eMC_ORB)     //구슬인 경우
        {
            equipItemIsn = this.orb_isn;
        }
        else if (a_mainCate == E_MAIN_CATE.eMC_ACC)     //악세서리 경우
        {
            // Sub categories are checked before event categories. An accessory matching neither
            // keeps the serial at 0.
            if (a_subCate == E_SUB_CATE.eSC_RING || a_subCate == E_SUB_CATE.eSC_CHAR_RING)
            {
                equipItemIsn = this.ring_isn;
            }
            else if (a_subCate == E_SUB_CATE.eSC_NECKLACE || a_subCate == E_SUB_CATE.eSC_CHAR_NECKLACE)
            {
                equipItemIsn = this.necklace_isn;
            }
            else if (a_subEventCate == E_SUB_EVENT_CATE.eSEC_RING || a_subEventCate == E_SUB_EVENT_CATE.eSEC_NC_RING)
            {
                equipItemIsn = this.ring_isn;
            }
            else if(a_subEventCate ==E_SUB_EVENT_CATE.eSEC_NECKLACE || a_subEventCate == E_SUB_EVENT_CATE.eSEC_NC_NECKLACE)
            {
                equipItemIsn = this.necklace_isn;
            }
        }

        // A category that matches no slot reaches this lookup with a serial of 0.
        return FriendManager.instance.FindInventoryItem(equipItemIsn);
    }

    /// <summary>
    /// Passes the whole object to CommonUtil and is evaluated on each read.
    /// </summary>
    public bool CheckLockStateAll { get { return CommonUtil.CheckLockStateAll(this); } }

    /// <summary>
    /// A selected skin supplies the thumbnail id; otherwise the base character id is used.
    /// </summary>
    public int GetThumbnailIndex()
    {
        if (skinIdx > 0)
            return skinIdx;

        return character;
    }

    /// <summary>
    /// Builds a new instance through the public properties, so the copy receives resolved values,
    /// not always the raw stored ones.
    /// </summary>
    public virtual object Clone()
    {
        // The parameterless constructor's maxExp default is overwritten a few lines below.
        CharacterData data = new CharacterData();
        data.csn = this.csn;
        data.character = this.character;
        data.exp = this.exp;
        data.maxExp = this.maxExp;
        data.enchant_lv = this.enchant_lv;
        data.enchant_pnt = this.enchant_pnt;
        data.skinIdx = this.skinIdx;
        // If the source has no skin, this copies 0; the copy also has no skin, so its getter
        // reports 0 either way.
        data.skin_grade = this.skin_grade;
        data.orb_slot_enable = this.orb_slot_enable;
        // The item id getters may return an id resolved from the inventory, which the copy then
        // stores as a fixed id.
        data.weapon_item_id = this.weapon_item_id;
        data.armor_item_id = this.armor_item_id;
        data.necklace_item_id = this.necklace_item_id;
        data.ring_item_id = this.ring_item_id;
        data.orb_item_id = this.orb_item_id;
        // When a serial is set, the live inventory level is copied as the stored level. The copy
        // gets the same serials below, so its getters read the inventory again.
        data.weapon_enchant_lv = this.weapon_enchant_lv;
        data.armor_enchant_lv = this.armor_enchant_lv;
        data.necklace_enchant_lv = this.necklace_enchant_lv;
        data.ring_enchant_lv = this.ring_enchant_lv;
        data.orb_enchant_lv = this.orb_enchant_lv;
        data.weapon_isn = this.weapon_isn;
        data.armor_isn = this.armor_isn;
        data.necklace_isn = this.necklace_isn;
        data.ring_isn = this.ring_isn;
        data.orb_isn = this.orb_isn;
        data.strategyType = this.strategyType;
        data.strategyTypeGuildBattle = this.strategyTypeGuildBattle;
        data.strategyTypeBattleField = this.strategyTypeBattleField;
        data.dbid = this.dbid;
        data.isSupported = this.isSupported;
        data.randomSeed = this.randomSeed;
        data.isNew = this.isNew;
        data.skillChange = this.skillChange;

        // Each stone is copied into the clone's own slot objects by its data's direction. Stones
        // without data are not copied.
        for (int i = 0; i < equipedSoulStones.Length; ++i)
        {
            if (equipedSoulStones[i] != null)
            {
                data.SetEquipedSoulStone(equipedSoulStones[i]);
            }
        }
        data.pvpGrade = this.pvpGrade;
        data.locked = this.locked;

        // New lists, so adding or removing entries on the copy does not change the source lists.
        data.training_info.AddRange(this.training_info);
        data.trainingEquip_info.AddRange(this.trainingEquip_info);

        data.participant = this.participant;

        return data;
    }

    /// <summary>
    /// Returns the object to the state of the field initializers, except that maxExp becomes 0
    /// instead of the constructor's threshold.
    /// </summary>
    public virtual void Clear()
    {
        csn = 0;
        character = 0;
        exp = 0;
        // The parameterless constructor sets maxExp to the default threshold, but here it is set
        // to 0.
        maxExp = 0;
        enchant_lv = 0;
        enchant_pnt = 0;
        skinIdx = 0;
        skin_grade = CommonConst.SKIN_GRADE_DEFAULT;
        orb_slot_enable = false;
        // Writes the wrappers directly, leaving both stored ids and serials at 0, so the getters
        // have nothing to look up afterwards.
        weapon_item_id_.set(0);
        armor_item_id_.set(0);
        necklace_item_id_.set(0);
        ring_item_id_.set(0);
        orb_item_id_.set(0);
        _weapon_enchant_lv.set(0);
        _armor_enchant_lv.set(0);
        _necklace_enchant_lv.set(0);
        _ring_enchant_lv.set(0);
        _orb_enchant_lv.set(0);
        weapon_isn_.set(0);
        armor_isn_.set(0);
        necklace_isn_.set(0);
        ring_isn_.set(0);
        orb_isn_.set(0);
        strategyType = StrategyType.ATTACK_MAX;
        strategyTypeGuildBattle = StrategyType.ATTACK_MAX;
        strategyTypeBattleField = StrategyType.ATTACK_MAX;
        dbid = 0;
        isSupported = false;
        randomSeed = 0;
        isNew = false;
        itemSlotNo = 1;
        soulstoneSlotNo = 1;
        _skillChange = "0";
        // Slots are emptied in place, so SoulStone references held elsewhere stay valid but show
        // cleared values.
        for (int i = 0; i < equipedSoulStones.Length; ++i)
        {
            if (equipedSoulStones[i] != null)
            {
                equipedSoulStones[i].Clear();
            }
        }
        _pvpTab = E_PVPTAB.E_PT_NONE;
        _orb_slot_enable = false;
        _locked = false;
        _participant = false;

        training_info.Clear();
        trainingEquip_info.Clear();
    }
}
