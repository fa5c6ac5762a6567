/*
 * Holds client-side state for the chance land mode as a lazily created singleton: the server's
 * info packet, the registered characters and pets, one battle deck, and the current stage
 * position. Server replies enter through the ProcessNetData overloads. These overwrite marble
 * counts, buffs and character entries, and a lobby reply flagged for initialization first resets
 * the characters, the deck and the stage fields. Read-side properties derive costs, affordability,
 * stage names, mob lists and ban checks from the stored info and from the ChanceLandUseBead and
 * ChanceLandData tables, which are looked up on each access. Destructor tears all of it down and
 * releases the singleton, so the next access builds a fresh one.
 */
using System.Collections.Generic;
using System.Text;
using Monster;

public class ChanceLandDataManager : IDataManager
{
    private const int START_REVIVAL_BEAD_COUNT = 3;
    private const int START_RECOVERY_BEAD_COUNT = 1;
    private const int START_BLESS_BEAD_COUNT = 2;
    /// <summary>
    /// Per-buff multipliers used only by GetChallengeInfoData: each ATK or DEF buff counts 2.5 and
    /// each HP buff counts 5, so two ATK buffs display 5.
    /// </summary>
    private const float BLESS_ATK_AMOUNT = 2.5f;
    private const float BLESS_DEF_AMOUNT = 2.5f;
    private const float BLESS_HP_AMOUNT = 5f;

    /// <summary>
    /// Every deck operation in this class addresses deck 0 of mBattleDeck.
    /// </summary>
    private const int DECK_INDEX = 0;

    public int lastPointBonusDiceNum = 0;

    public int userSelectDiceNum = 0;

    public int userSelectPercent = 0;

    public CHANCELAND_LOBBY_STATE nowLobbyState = CHANCELAND_LOBBY_STATE.NONE;

    /// <summary>
    /// Reset to -1 by ClearWorldData; mCurStageData looks up the stage table with this ID.
    /// </summary>
    public int curStageID = -1;

    /// <summary>
    /// Zero-based; the point name properties display it plus one.
    /// </summary>
    public int curStagePosition = -1;

    public int curBattleRound = -1;

    public WWWPacket.DiceMoveHistory[] moveHistories;

    public bool isInGameStared = false;

    private WWWPacket.ChanceLandInfo mChanceLandInfo;

    private List<WWWPacket.ChanceLandCharacterData> mCharList = new List<WWWPacket.ChanceLandCharacterData>();

    private List<WWWPacket.ChanceLandPetData> mPetList = new List<WWWPacket.ChanceLandPetData>();

    /// <summary>
    /// Built with the same (1, 3) arguments that BattleDeckClear passes to Init;
    /// isRegistedBanCharacter checks slots 0 to 2.
    /// </summary>
    private DeckInfo mBattleDeck = new DeckInfo(1, 3);

    /// <summary>
    /// Copied from each server reply's detail; when a lobby reply sets it, ProcessNetData resets
    /// characters, the deck and the stage fields before applying the reply.
    /// </summary>
    public bool needToInitialize;

    static ChanceLandDataManager _instance = null;
    /// <summary>
    /// Created on first access and registered once with DataManagerHelper; Destructor nulls it, so
    /// a later access creates and registers a new instance.
    /// </summary>
    public static ChanceLandDataManager instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = new ChanceLandDataManager();
                DataManagerHelper.Instance.Add(_instance);
            }
            return _instance;
        }
    }

    /// <summary>
    /// Converts each packet reward into a RewardData in the same order, passing null as the last
    /// constructor argument; an empty list gives an empty result.
    /// </summary>
    public List<RewardData> RewardInfoToRewardData(List<WWWPacket.RewardInfo> rewardList)
    {
        List<RewardData> reward = new List<RewardData>();

        for (int i = 0; i < rewardList.Count; i++)
        {
            reward.Add(new RewardData(rewardList[i].reward_type, rewardList[i].reward_id, rewardList[i].reward_qty, null));
        }
        return reward;
    }

    /// <summary>
    /// Returns the charData of the first registered entry, or null when no characters are
    /// registered.
    /// </summary>
    public CharacterData GetChanceLandFirstCharData()
    {
        if (mCharList.IsNullOrEmpty())
        {
            return null;
        }

        return mCharList[0].charData;
    }

    public int chanceMarbleCount
    {
        get
        {
            if(mChanceLandInfo == null)
            {
                return 0;
            }

            return mChanceLandInfo.marble;
        }
    }

    /// <summary>
    /// Bead cost of the next revival, looked up in ChanceLandUseBead by the revival count the info
    /// records; 0 while no info is stored. The recovery cost below works the same way with
    /// recoverCount.
    /// </summary>
    public int needRevivalMarbleCount
    {
        get
        {
            if(mChanceLandInfo == null)
            {
                return 0;
            }
            return Monster.GenericData<ChanceLandUseBead>.instance.GetNeedRevivalBead(mChanceLandInfo.revivalCount);
        }
    }

    public int needRecoveryMarbleCount
    {
        get
        {
            if(mChanceLandInfo == null)
            {
                return 0;
            }
            return Monster.GenericData<ChanceLandUseBead>.instance.GetNeedRecoverBead(mChanceLandInfo.recoverCount);
        }
    }

    /// <summary>
    /// Not guarded by mChanceLandInfo, so it reads the table even before any info arrives.
    /// </summary>
    public int needBlessMarbleCount
    {
        get
        {
            return Monster.GenericData<ChanceLandUseBead>.instance.GetNeedBlessBead();
        }
    }

    /// <summary>
    /// Affordability compares cost to the current marble count, e.g. a cost of 3 with 5 marbles
    /// gives true. With no info, the revival and recovery costs and the count are all 0, so those
    /// two report true.
    /// </summary>
    public bool isEnoughMarbleForRevival
    {
        get
        {
            return needRevivalMarbleCount <= chanceMarbleCount;
        }
    }

    public bool isEnoughMarbleForRecovery
    {
        get
        {
            return needRecoveryMarbleCount <= chanceMarbleCount;
        }
    }

    public bool isEnoughMarbleForBless
    {
        get
        {
            return needBlessMarbleCount <= chanceMarbleCount;
        }
    }

    /// <summary>
    /// Clears stage fields, empties and drops the deck, clears both lists, then releases the
    /// singleton.
    /// </summary>
    public void Destructor()
    {
        ClearWorldData();

        if(mBattleDeck != null)
        {
            mBattleDeck.Clear();
            mBattleDeck = null;
        }

        Monster.Utility.SafeClear(ref mCharList);
        Monster.Utility.SafeClear(ref mPetList);

        _instance = null;
    }

    /// <summary>
    /// Resets the stage, round and dice-selection fields to their starting values; nowLobbyState,
    /// moveHistories, isInGameStared and needToInitialize keep their values.
    /// </summary>
    private void ClearWorldData()
    {
        curStageID = -1;
        curStagePosition = -1;
        curBattleRound = -1;
        lastPointBonusDiceNum = 0;

        userSelectDiceNum = 0;
        userSelectPercent = 0;
    }

    /// <summary>
    /// Looked up in the ChanceLandData table on every access, so properties such as curStageName
    /// query the table twice per read.
    /// </summary>
    private  ChanceLandData.ChanceLandStageData mCurStageData
    {
        get
        {
            return Monster.GenericData<ChanceLandData>.instance.GetStageDataWithID(curStageID);
        }
    }

    /// <summary>
    /// Passes the zero-based position plus one to the localized format, so position 0 shows as
    /// point 1.
    /// </summary>
    public string curPointName
    {
        get
        {
            return string.Format(Localization.Localize("CHANCELAND_BATTLESTAGE_NO"), curStagePosition + 1);
        }
    }

    public string curPointNameShort
    {
        get
        {
            return string.Format(Localization.Localize("CHANCELAND_BATTLESTAGE_NO_SHORT"), curStagePosition + 1);
        }
    }

    public string curStageName
    {
        get
        {
            if (mCurStageData == null)
            {
                return string.Empty;
            }

            return mCurStageData.name;
        }
    }

    public string curStageHint
    {
        get
        {
            if (mCurStageData == null)
            {
                return string.Empty;
            }

           return mCurStageData.bonus_text;
        }

    }

    /// <summary>
    /// Null when curStageID matches no stage in the table.
    /// </summary>
    public List<int> curStageMobList
    {
        get
        {
            if (mCurStageData == null)
            {
                return null;
            }

            return mCurStageData.GetStageMobList();
        }
    }

    public CharacterBanContainer curBanContainer
    {
        get
        {
            if(mCurStageData == null)
            {
                return null;
            }

            return mCurStageData.GetBanContainer();
        }
    }

    /// <summary>
    /// True as soon as any of deck slots 0 to 2 holds a character that the current stage's ban
    /// container matches; an empty slot or an unknown stage yields no condition.
    /// </summary>
    public bool isRegistedBanCharacter
    {
        get
        {
            for(int i = 0; i < 3; i++)
            {
                if(GetCharacterBanCondition(GetBattleDeckCharacterData(i)) != null)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Stores the packet, merges its character and pet lists into the existing ones, then rebuilds
    /// the battle deck from it. The lists are not cleared first, so entries absent from the packet
    /// remain. A null packet is stored as null and nothing else changes.
    /// </summary>
    public void SetChanceLandInfo(WWWPacket.ChanceLandInfo chanceLandInfo)
    {
        mChanceLandInfo = chanceLandInfo;

        if(mChanceLandInfo == null)
        {
            Debug.Log("ChanceLandInfo is Null");
            return;
        }

        RegistCharacter(mChanceLandInfo.charList);
        RegistPet(mChanceLandInfo.petList);
        SetBattleDeck(mChanceLandInfo.battleDeck);
    }

    public WWWPacket.ChanceLandInfo GetChanceLandInfo()
    {
        return mChanceLandInfo;
    }

    public void SetChanceLandPosition(int position)
    {
        if (mChanceLandInfo == null)
        {
            return;
        }

        mChanceLandInfo.position = position;
    }

    public string GetStageMobInfo(int mobIndex)
    {
        if (mCurStageData == null)
        {
            return string.Empty;
        }

        return mCurStageData.GetStageMobInfo(mobIndex);
    }

    /// <summary>
    /// Builds the multi-line summary shown to the player: character and pet counts, alive and dead
    /// characters, battle participants, dice and marbles, then either the no-buff text or the bless
    /// header with ATK, DEF and HP totals.
    /// </summary>
    public string GetChallengeInfoData()
    {
        StringBuilder infoData = new StringBuilder(256);

        infoData.Append(Localization.Localize("CHANCELAND_INFO3")).Append(" : ").Append(mCharList != null? mCharList.Count : 0).AppendLine();
        infoData.Append(Localization.Localize("CHANCELAND_INFO4")).Append(" : ").Append(mPetList != null ? mPetList.Count : 0).AppendLine();

        infoData.AppendLine();

        // Alive is total minus dead, e.g. 6 registered with 2 dead shows 4.
        infoData.Append(Localization.Localize("CHANCELAND_INFO5")).Append(" : ").Append(mCharList != null ? (mCharList.Count - GetDeadCharacterCount()) : 0).AppendLine();
        infoData.Append(Localization.Localize("CHANCELAND_INFO6")).Append(" : ").Append(GetDeadCharacterCount()).AppendLine();

        infoData.AppendLine();

        infoData.Append(Localization.Localize("CHANCELAND_INFO7")).Append(" : ").Append(GetBattleParticipationCharacterCount()).AppendLine();
        infoData.Append(Localization.Localize("CHANCELAND_INFO8")).Append(" : ").Append(mChanceLandInfo != null ? mChanceLandInfo.dice : 0).AppendLine();

        infoData.AppendLine();

        infoData.Append(Localization.Localize("CHANCELAND_INFO9")).Append(" : ").Append(mChanceLandInfo != null ? mChanceLandInfo.marble : 0);

        if(mChanceLandInfo != null)
        {
            if (mChanceLandInfo.buffs.IsNullOrEmpty())
            {
                infoData.AppendLine().AppendLine().Append(Localization.Localize("CHANCELAND_INFO14"));
            }
            else
            {
                infoData.AppendLine().AppendLine().Append(Localization.Localize("CHANCELAND_INFO10"));
                // Each total is the buff count times its constant, e.g. 3 DEF buffs format as 7.5.
                infoData.AppendLine().AppendLine().Append(string.Format(Localization.Localize("CHANCELAND_INFO11"), GetCountBuffATK() * BLESS_ATK_AMOUNT)).AppendLine();
                infoData.Append(string.Format(Localization.Localize("CHANCELAND_INFO12"), GetCountBuffDEF() * BLESS_DEF_AMOUNT)).AppendLine();
                infoData.Append(string.Format(Localization.Localize("CHANCELAND_INFO13"), GetCountBuffHP() * BLESS_HP_AMOUNT));
            }
        }
        return infoData.ToString();
    }

    /// <summary>
    /// Returns null when the stage has no ban container or the data is null; otherwise returns
    /// whatever condition TryBanType reports through its out parameter.
    /// </summary>
    public CharacterBanCondition GetCharacterBanCondition(CharacterData data)
    {
        if(curBanContainer == null)
        {
            return null;
        }
        
        CharacterBanCondition banCondition = null;
        if(data != null)
        {
            curBanContainer.TryBanType(data, out banCondition);
        }
        return banCondition;
    }

    /// <summary>
    /// Unlike SetChanceLandInfo, this replaces the lists: both are emptied and then filled from the
    /// deck's characters and pets. A null deck leaves them untouched.
    /// </summary>
    public void SetDeck(WWWPacket.ChanceLandDeck landDeck)
    {
        if (landDeck == null)
        {
            return;
        }

        RemoveAllCharacter();
        RemoveAllPet();
        
        RegistCharacter(landDeck.charList);
        RegistPet(landDeck.petList);
    }

    public List<WWWPacket.ChanceLandCharacterData> GetCharacterList()
    {      
        return mCharList;
    }

    /// <summary>
    /// Null entries are skipped, so the result can be shorter than the list.
    /// </summary>
    public List<long> GetCharacterCSNList()
    {
        List<long> csnList = new List<long>();
        WWWPacket.ChanceLandCharacterData data = null;

        for(int i = 0; i < mCharList.Count; i++)
        {
            data = mCharList[i];
            if(data == null)
            {
                continue;
            }

            csnList.Add(data.csn);
        }
        return csnList;
    }

    public void RegistCharacter(List<WWWPacket.ChanceLandCharacterData> list)
    {
        if (list.IsNullOrEmpty())
        {
            return;
        }

        for (int i = 0; i < list.Count; i++)
        {
            RegistCharacter(list[i]);
        }
    }

    /// <summary>
    /// Matches by csn. An existing entry keeps its object and charData but takes the new hp, status
    /// and battleCount; an unknown csn is added as the given object.
    /// </summary>
    public void RegistCharacter(WWWPacket.ChanceLandCharacterData data)
    {
        if (data == null)
        {
            return;
        }

        if (mCharList == null)
            return;

        WWWPacket.ChanceLandCharacterData find = mCharList.Find((c) => c.csn == data.csn);
        if (find != null)
        {
            find.hp = data.hp;
            find.status = data.status;
            find.battleCount = data.battleCount;
        }
        else
        {
            mCharList.Add(data);
        }
    }

    /// <summary>
    /// A csn of 0 is ignored; otherwise the first entry with that csn is removed, if one exists.
    /// </summary>
    public void RemoveCharacter(long csn)
    {
        if(csn == 0)
        {
            return;
        }

        WWWPacket.ChanceLandCharacterData wwwChanceChar = mCharList.Find((c) => c.csn == csn);
        if (wwwChanceChar != null)
        {
            mCharList.Remove(wwwChanceChar);
        }
    }

    public void RemoveAllCharacter()
    {
        if (mCharList.IsNullOrEmpty())
        {
            return;
        }
        mCharList.Clear();
    }

    public bool IsRegistedCharacter(long csn)
    {
        if (mCharList.IsNullOrEmpty())
        {
            return false;
        }

        return (mCharList.Find((c) => c.csn == csn) == null) == false;
    }

    public CharacterData GetCharacterData(long csn)
    {
        WWWPacket.ChanceLandCharacterData data = GetChanceLandCharacterData(csn);

        if (data == null)
        {
            return null;
        }

        return data.charData;
    }

    public WWWPacket.ChanceLandCharacterData GetChanceLandCharacterData(long csn)
    {
        if (mCharList.IsNullOrEmpty())
        {
            return null;
        }

        return mCharList.Find((c) => c.csn == csn);
    }

    /// <summary>
    /// Calls ResetData on each non-null entry; every entry stays registered.
    /// </summary>
    public void ResetChanceLandCharacterData()
    {
        if(mCharList.IsNullOrEmpty())
        {
            return;
        }

        WWWPacket.ChanceLandCharacterData data = null;
        for(int i = 0; i < mCharList.Count; i++)
        {
            data = mCharList[i];
            if(data == null)
            {
                continue;
            }
            data.ResetData();
        }
    }

    /// <summary>
    /// Collects the charData of entries whose isBattleParticipation is set, skipping null entries;
    /// GetBattleParticipationCharacterCount counts this list.
    /// </summary>
    public List<CharacterData> GetBattleParticipationCharacterList()
    {
        List<CharacterData> battleList = new List<CharacterData>();
        WWWPacket.ChanceLandCharacterData data = null;

        for(int i = 0; i < mCharList.Count; i++)
        {
            data = mCharList[i];
            if(data == null)
            {
                continue;
            }

            if(data.isBattleParticipation)
            {
                battleList.Add(data.charData);
            }
        }

        return battleList;
    }

    public int GetBattleParticipationCharacterCount()
    {
        List<CharacterData> battleList = GetBattleParticipationCharacterList();

        if(battleList.IsNullOrEmpty())
        {
            return 0;
        }

        return battleList.Count;
    }

    /// <summary>
    /// Built anew on each call; GetChallengeInfoData triggers it twice through
    /// GetDeadCharacterCount.
    /// </summary>
    public List<CharacterData> GetDeadCharacterList()
    {
        List<CharacterData> deadList = new List<CharacterData>();
        WWWPacket.ChanceLandCharacterData data = null;

        for (int i = 0; i < mCharList.Count; i++)
        {
            data = mCharList[i];
            if (data == null)
            {
                continue;
            }

            if (data.isDead)
            {
                deadList.Add(data.charData);
            }
        }

        return deadList;
    }

    public int GetDeadCharacterCount()
    {
        List<CharacterData> damageList = GetDeadCharacterList();

        if (damageList.IsNullOrEmpty())
        {
            return 0;
        }

        return damageList.Count;
    }

    public List<CharacterData> GetDamagedCharacterList()
    {
        List<CharacterData> damageList = new List<CharacterData>();
        WWWPacket.ChanceLandCharacterData data = null;

        for (int i = 0; i < mCharList.Count; i++)
        {
            data = mCharList[i];
            if (data == null)
            {
                continue;
            }

            if (data.isDamaged)
            {
                damageList.Add(data.charData);
            }
        }

        return damageList;
    }

    public int GetDamageCharacterCount()
    {
        List<CharacterData> damageList = GetDamagedCharacterList();

        if (damageList.IsNullOrEmpty())
        {
            return 0;
        }

        return damageList.Count;
    }

    public List<WWWPacket.ChanceLandPetData> GetPetList()
    {
        return mPetList;
    }

    public List<long> GetPetCSNList()
    {
        List<long> csnList = new List<long>();
        WWWPacket.ChanceLandPetData data = null;

        for (int i = 0; i < mPetList.Count; i++)
        {
            data = mPetList[i];
            if (data == null)
            {
                continue;
            }

            csnList.Add(data.csn);
        }
        return csnList;
    }

    public void RegistPet(List<WWWPacket.ChanceLandPetData> list)
    {
        if (list.IsNullOrEmpty())
        {
            return;
        }

        for (int i = 0; i < list.Count; i++)
        {
            RegistPet(list[i]);
        }
    }

    /// <summary>
    /// Adds only pets whose csn is not listed yet; unlike RegistCharacter, an existing entry is not
    /// updated.
    /// </summary>
    public void RegistPet(WWWPacket.ChanceLandPetData data)
    {
        if (data == null)
        {
            return;
        }

        if (mPetList == null)
            return;

        WWWPacket.ChanceLandPetData find = mPetList.Find((p) => p.csn == data.csn);
        if (find == null)
        {
            mPetList.Add(data);
        }
    }

    /// <summary>
    /// Ignores a csn of 0 or an empty list, then removes the first entry with that csn, if one
    /// exists.
    /// </summary>
    public void RemovePet(long csn)
    {
        if (csn == 0)
        {
            return;
        }

        if (mPetList.IsNullOrEmpty())
        {
            return;
        }

        WWWPacket.ChanceLandPetData wwwPet = mPetList.Find((p) => p.csn == csn);
        if(wwwPet != null)
        {
            mPetList.Remove(wwwPet);
        }
    }

    public void RemoveAllPet()
    {
        if(mPetList.IsNullOrEmpty())
        {
            return;
        }
        mPetList.Clear();
    }

    public bool IsRegistedPet(long csn)
    {
        if (mPetList.IsNullOrEmpty())
        {
            return false;
        }

        return (mPetList.Find((p) => p.csn == csn) == null) == false;
    }

    public PetData GetPetData(long csn)
    {
        if(mPetList.IsNullOrEmpty())
        {
            return null;
        }

        WWWPacket.ChanceLandPetData data = mPetList.Find((p) => p.csn == csn);
        if(data == null)
        {
            return null;
        }

        return data.petData;
    }
  
    /// <summary>
    /// Empties every slot of deck 0, then writes the packet's csns into slots in list order with
    /// StrategyType.ATTACK_MAX, e.g. two csns fill slots 0 and 1. The pet is set only when petNo is
    /// above 0; otherwise the deck's pet stays as it was.
    /// </summary>
    public void SetBattleDeck(WWWPacket.BattleDeck battleDeck)
    {
        if (battleDeck == null)
        {
            return;
        }

        if (mBattleDeck == null)
        {
            return;
        }

        DeckInfo.Deck oldDeck = GetBattleDeck();

        if (oldDeck != null)
        {
            for (int i = 0; i < oldDeck.csns.Length; i++)
            {
                mBattleDeck.RemoveCharacterData(DECK_INDEX, i);
            }
        }

        if (!battleDeck.csnList.IsNullOrEmpty())
        {
            for (int i = 0; i < battleDeck.csnList.Count; i++)
            {
                mBattleDeck.SetCharacterDeckInfo(DECK_INDEX, i, battleDeck.csnList[i], StrategyType.ATTACK_MAX);
            }
        }

        if (battleDeck.petNo > 0)
        {
            mBattleDeck.SetPetCSN(DECK_INDEX, battleDeck.petNo);
        }
    }

    public DeckInfo GetBattleDeckInfo()
    {
        return mBattleDeck;
    }

    public DeckInfo.Deck GetBattleDeck()
    {
        if (mBattleDeck == null)
        {
            return null;
        }

        return mBattleDeck.decks[DECK_INDEX];
    }

    /// <summary>
    /// Checks each character slot, then the pet slot, for the csn.
    /// </summary>
    public bool IsBattleDeckContains(long csn)
    {
        DeckInfo.Deck deck = GetBattleDeck();

        if (deck == null)
        {
            return false;
        }

        if (!deck.csns.IsNullOrEmpty())
        {
            for (int i = 0; i < deck.csns.Length; i++)
            {
                if (deck.csns[i].get() == csn)
                {
                    return true;
                }
            }
        }

        if (deck.pet_csn.get() == csn)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A slot value of 0 counts as empty; the deck is empty when it is missing or every slot is 0.
    /// </summary>
    public bool IsBattleCharacterDeckEmpty()
    {
        DeckInfo.Deck deck = GetBattleDeck();

        if(deck == null)
        {
            return true;
        }
        if(!deck.csns.IsNullOrEmpty())
        {
            for(int i = 0; i < deck.csns.Length; i++)
            {
                if(deck.csns[i].get() != 0)
                {
                    return false;
                }
            }
        }
        return true;
    }

    public bool IsBattlePetDeckEmpty()
    {
        DeckInfo.Deck deck = GetBattleDeck();

        if (deck == null)
        {
            return true;
        }
        if(deck.pet_csn.get() != 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Resolves the slot's csn through the registered character list, so a csn that is not
    /// registered gives null.
    /// </summary>
    public CharacterData GetBattleDeckCharacterData(int slotIndex)
    {
        if(mBattleDeck == null)
        {
            return null;
        }

        long charCSN = mBattleDeck.GetCharacterCSN(DECK_INDEX, slotIndex);
        return GetCharacterData(charCSN);
    }

    public PetData GetBattleDeckPetData()
    {
        if (mBattleDeck == null)
        {
            return null;
        }

        long petCSN = mBattleDeck.GetPetCSN(DECK_INDEX);
        return GetPetData(petCSN);
    }

    /// <summary>
    /// Re-initializes with the same (1, 3) arguments used when the field is created.
    /// </summary>
    public void BattleDeckClear()
    {
        if (mBattleDeck == null)
        {
            return;
        }
        mBattleDeck.Init(1, 3);
    }

    /// <summary>
    /// Each of these setters writes only when info is stored; SetBuffList keeps the given list
    /// object itself.
    /// </summary>
    public void SetChanceMarble(int count)
    {
        if (mChanceLandInfo == null)
            return;
        mChanceLandInfo.marble = count;
    }

    public void SetRevivalCount(int count)
    {
        if (mChanceLandInfo == null)
            return;
        mChanceLandInfo.revivalCount = count;
    }

    public void SetRecoverCount(int count)
    {
        if (mChanceLandInfo == null)
            return;
        mChanceLandInfo.recoverCount = count;
    }

    public void SetBuffList(List<int> buffList)
    {
        if (mChanceLandInfo == null)
            return;
        mChanceLandInfo.buffs = buffList;
    }

    /// <summary>
    /// Creates an empty info packet only when none is stored, so the setters above have something
    /// to write into.
    /// </summary>
    public void ChanceLandInfoNew()
    {
        if(mChanceLandInfo == null)
        {
            mChanceLandInfo = new WWWPacket.ChanceLandInfo();
        }
    }

    /// <summary>
    /// Counts the ATK entries in the buff list; when the info or the list is missing it logs a
    /// warning and returns 0. The DEF and HP versions below follow the same steps.
    /// </summary>
    public int GetCountBuffATK()
    {
        int count = 0;

        if (mChanceLandInfo != null && mChanceLandInfo.buffs != null)
        {
            for (int i = 0; i < mChanceLandInfo.buffs.Count; i++)
            {
                if (mChanceLandInfo.buffs[i] == (int)CHANCELAND_BUFF.ATK)
                {
                    count++;
                }
            }
        }
        else
        {
            Debug.LogWarning("GetCountBuffATK is mChanceLandInfo");
        }
        return count;
    }

    public int GetCountBuffDEF()
    {
        int count = 0;

        if (mChanceLandInfo != null && mChanceLandInfo.buffs != null)
        {
            for (int i = 0; i < mChanceLandInfo.buffs.Count; i++)
            {
                if (mChanceLandInfo.buffs[i] == (int)CHANCELAND_BUFF.DEF)
                {
                    count++;
                }
            }
        }
        else
        {
            Debug.LogWarning("GetCountBuffDEF is mChanceLandInfo");
        }
        return count;
    }

    public int GetCountBuffHP()
    {
        int count = 0;

        if (mChanceLandInfo != null && mChanceLandInfo.buffs != null)
        {
            for (int i = 0; i < mChanceLandInfo.buffs.Count; i++)
            {
                if (mChanceLandInfo.buffs[i] == (int)CHANCELAND_BUFF.HP)
                {
                    count++;
                }
            }
        }
        else
        {
            Debug.LogWarning("GetCountBuffHP is mChanceLandInfo");
        }
        return count;
    }

    /// <summary>
    /// When the reply asks for initialization, characters are reset, the deck is cleared and the
    /// stage fields are cleared before anything new is applied. SetChanceLandInfo then rebuilds the
    /// deck on a clean one, and SetDeck replaces the character and pet lists.
    /// </summary>
    public void ProcessNetData(NetChanceLandLobby.ResChanceLandLobby res)
    {
        if (res == null || res.detail == null)
            return;

        needToInitialize = res.detail.needToInitialize;

        if (needToInitialize)
        {
            ResetChanceLandCharacterData();
            BattleDeckClear();
            ClearWorldData();
        }

        SetChanceLandInfo(res.detail.landInfo);
        SetDeck(res.detail.landDeck);        
    }

    public void ProcessNetData(NetChanceLandRevivalMarble.ResChanceLandRevivalMarble res)
    {
        if (res == null || res.detail == null)
            return;

        needToInitialize = res.detail.needToInitialize;

        // Reads the stored count before SetChanceMarble overwrites it, e.g. 10 before and 7 in the
        // reply reports 3 spent to CyraVan.UseMarble, along with the revived character's csn.
        int beforeCount = chanceMarbleCount;
        int currentCount = res.detail.marble;
        CyraVan.UseMarble(beforeCount, beforeCount - currentCount, currentCount, (int)WWWPacket.CHANCELAND_USE_MARBLE_TYPE.REVIVAL, res.detail.chanceChar.csn, -1, -1, -1, -1);

        SetChanceMarble(res.detail.marble);
        SetRevivalCount(res.detail.revivalCount);
        RegistCharacter(res.detail.chanceChar);
    }

    public void ProcessNetData(NetChanceLandRecoverMarble.ResChanceLandRecoverMarble res)
    {
        if (res == null || res.detail == null)
            return;

        needToInitialize = res.detail.needToInitialize;

        // Same order as the revival reply: the old count is read first, then the marbles, the
        // recover count and the character entry are updated.
        int beforeCount = chanceMarbleCount;
        int currentCount = res.detail.marble;
        CyraVan.UseMarble(beforeCount, beforeCount - currentCount, currentCount, (int)WWWPacket.CHANCELAND_USE_MARBLE_TYPE.RECOVERY, res.detail.chanceChar.csn, -1, -1, -1, -1);

        SetChanceMarble(res.detail.marble);
        SetRecoverCount(res.detail.recoverCount);
        RegistCharacter(res.detail.chanceChar);
    }

    public void ProcessNetData(NetChanceLandBuffMarble.ResChanceLandBuffMarble res)
    {
        if (res == null || res.detail == null)
            return;

        needToInitialize = res.detail.needToInitialize;

        int beforeCount = chanceMarbleCount;
        int currentCount = res.detail.marble;
        // The buff list is stored before the counts are read, so the counts passed to UseMarble
        // include the new buff; the list's last element is passed with them.
        List<int> buffs = res.detail.buffs;
        SetBuffList(buffs);
        SetChanceMarble(currentCount);

        CyraVan.UseMarble(beforeCount, beforeCount - currentCount, currentCount, (int)WWWPacket.CHANCELAND_USE_MARBLE_TYPE.BUFF, -1, buffs[buffs.Count - 1], GetCountBuffATK(), GetCountBuffDEF(), GetCountBuffHP());
    }
}
