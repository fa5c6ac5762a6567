/*
 * Holds plain data records for guild members, reservations, chat blocks, notes, raid times, PVP
 * logs, statistics and discounts, plus two stateful helpers. AutoReplayStatus adds per-stage
 * counters and reward totals to the replay settings. StartGame and EndGame are meant to be called
 * with the same stage index, because EndGame ignores a result for any other stage. Starting a
 * different stage resets the counters but keeps the limit and fail-stop settings, and EndGame
 * switches SharedData.autoReplay off when a stop condition is met. BossRaidDeck keeps a six-slot
 * character deck and a pet per integer key, creates a deck on its first write, and skips key -1 in
 * every scan over all decks.
 */
using Monster;
using System.Collections.Generic;
using UnityEngine;
using MaskInfo;
using TORRALOR;

public class uGuildMemberInfo
{
    public string _nick;
    public string _guildName;
    public int _guildLevel;

    public uGuildMemberInfo(string a_nick, string a_guildName, int a_guildLevel)
    {
        _nick = a_nick;
        _guildName = a_guildName;
        _guildLevel = a_guildLevel;
    }
}

public class uGuildReserveData
{
    public E_RESERVE_TYPE _reserveType;
    /// <summary>
    /// Every instance gets exactly three entries, all starting at zero.
    /// </summary>
    public int[] _param = new int[3];
}

public struct stChatBlockList
{
    public string _imgURL;
    public string _nickname;
    public long _usn;
    public int _thumbnail;
		public int _enchant_lv;
		
		/// <summary>
		/// Struct fields can't have initializers, so Init is what gives the strings empty values
		/// instead of null.
		/// </summary>
		public void Init()
		{
			_imgURL = string.Empty;
			_nickname = string.Empty;
			_usn = 0;
			_thumbnail = 0;
			_enchant_lv = 0;
		}
}

public struct stNoteList
{
    public long _nsn;
    public long _usn;
    public string _imgURL;
    public string _nickname;
    public int _thumbnail;
    public int _enchant_lv;
    public long _regdt;
    public long _readdt;
    public string _message;
    public bool _isNew;
    
    /// <summary>
    /// Resets every field except _nsn, which keeps whatever value it had.
    /// </summary>
    public void Init()
    {
    	_imgURL = string.Empty;
    	_nickname = string.Empty;
    	_thumbnail = 0;
    	_enchant_lv = 0;
    	_usn = 0;
    	_regdt = 0;
    	_readdt = 0;
    	_message = string.Empty;
    	_isNew = false;
    }
}

/// <summary>
/// The PropertyInt attributes bind the two private ints to the "open_time" and "close_time" keys.
/// Nothing in this class derives the DateTime pair from them; those are set separately.
/// </summary>
public class RaidOpentime
{
	[PropertyInt("open_time")]
    int open_time;
	[PropertyInt("close_time")]
    int close_time;

	System.DateTime m_openDateTime;
	System.DateTime m_closeDateTime;

	public RaidOpentime()
    {
        
    }

    public int openTime
    {
        get { return open_time; }
        set { open_time = value; }
    }
    public int closeTime
    {
        get { return close_time; }
        set { close_time = value; }
    }

	public System.DateTime OpenDateTime
	{
		get { return m_openDateTime; }
		set { m_openDateTime = value; }
	}

	public System.DateTime CloseDateTime
	{
		get { return m_closeDateTime; }
		set { m_closeDateTime = value; }
	}
}

public class PVPAILogData
{
    /// <summary>
    /// Each value starts at -1 rather than 0.
    /// </summary>
    public TorraLorLong _csn = new TorraLorLong(-1);
    public TorraLorLong _maxHP = new TorraLorLong(-1);
    public TorraLorInt _atk = new TorraLorInt(-1);
    public TorraLorInt _def = new TorraLorInt(-1);
}

public class StatisticsData
{
    public long csn = 0; // 캐릭키
    public int character = 0; // 캐릭터정보
    public int enchant_lv = 0; // 강화레벨
    public int skinIndex = 0; // 스킨
    public long giveTotalDamage = 0; // 준 전체 데미지
    public long maxGiveTotalDamage = 0; // 가장많은 데미지
    public float percentDamageByTeam = 0; // 팀총 데미지 대비 퍼센트 
    public int index = 0; // 0 ~ 5 가 캐릭터 정보 1팀 6 ~ 11이 절대자 정보 2팀
    public int teamIndex
    {
        get
        {
            // Integer division groups consecutive indexes into teams. If CommonConst.PVPMinNumber
            // is 6, index 4 gives team 1 and index 7 gives team 2.
            return (index / CommonConst.PVPMinNumber)+1;
        }
    }
}
public class DiscountData
{
    private int _key = 0;
    public int Key 
    { 
        get { return _key; }
        set { _key = value; }
    }

    private int _percent = 0;
    public int percent
    {
        get
        {
            return _percent;
        }
        set
        {
            _percent = value;
        }

    }

    private List<int> _grades = new List<int>();
    public List<int> grades
    {
        get
        {
            return _grades;
        }
        set
        {
            _grades = value;
        }
    }
}

/// <summary>
/// A limitCount of 0 means there is no play limit, both here and in AutoReplayStatus.
/// </summary>
public class AutoReplaySetting
{
    public int limitCount = 0;
    public bool isFailStop = true;

    public AutoReplaySetting(){ }

    public void Set(AutoReplaySetting set)
    {
        limitCount = set.limitCount;
        isFailStop = set.isFailStop;
    }

    public virtual void Clear()
    {
        limitCount = 0;
        isFailStop = true;
    }
}
public class AutoReplayStatus : AutoReplaySetting
{
    /// <summary>
    /// Only the settings are copied and Clear is not called, so the counters start at zero and
    /// rewards start as an empty list without the seeded entries.
    /// </summary>
    public AutoReplayStatus(AutoReplaySetting setting_)
    {
        Set(setting_);
    }
    /// <summary>
    /// Starts at 0, so a first StartGame for stage 0 does not trigger Clear.
    /// </summary>
    private int m_stageIndex = 0;
  
    public int playCount = 0;
    public int successCount = 0;
    public int failCount = 0;

	public AUTO_REPLAY_LIFE_TYPE spendLifeType = AUTO_REPLAY_LIFE_TYPE.NONE;
    public int spendLifeCount = 0;

    /// <summary>
    /// Does not call base.Clear, so limitCount and isFailStop survive a stage change. Rewards are
    /// reseeded with entries of type 2 and type 89, each with id 0 and quantity 0, so AddReward for
    /// those types with id 0 merges into them.
    /// </summary>
    public override void Clear()
    {
        m_stageIndex = 0;
        playCount = 0;
        successCount = 0;
        failCount = 0;

		spendLifeType = AUTO_REPLAY_LIFE_TYPE.NONE;
        spendLifeCount = 0;

        rewards.Clear();
        rewards.Add(new RewardData(2, 0, 0));
        rewards.Add(new RewardData(89, 0, 0));
    }

    public List<RewardData> rewards = new List<RewardData>();

    public bool isCurrentStageIndex(int stageIndex)
    {
        return m_stageIndex == stageIndex ? true : false;
    }

    public void StartGame(int stageIndex_ ,int usedLife_ = -1)
    {
        // Only a change of stage resets the counters; replays of the same stage keep accumulating.
        if (isCurrentStageIndex(stageIndex_) == false) Clear();

        m_stageIndex = stageIndex_;
        playCount++;

        KeyValuePair<AUTO_REPLAY_LIFE_TYPE, int> spendLife = SharedData.GetAutoReplayLife();
        spendLifeType = spendLife.Key;

        // Only NORMAL uses usedLife_, and only when it is passed. With usedLife_ 2 and a reported
        // value of 5, 2 is added. The other listed types always add the reported value, and
        // unlisted types such as DAILY add nothing here.
        if (spendLife.Key == AUTO_REPLAY_LIFE_TYPE.NORMAL)
        {
            spendLifeCount += usedLife_ != -1 ? usedLife_ : spendLife.Value;
        }
        else if (spendLife.Key == AUTO_REPLAY_LIFE_TYPE.CRACKSTONE)
        {
            spendLifeCount += spendLife.Value;
        }
        else if (spendLife.Key == AUTO_REPLAY_LIFE_TYPE.BOSSRAID)
        {
            spendLifeCount += spendLife.Value;
        }
        else if (spendLife.Key == AUTO_REPLAY_LIFE_TYPE.AWRAID)
        {
            spendLifeCount += spendLife.Value;
        }
		else if(spendLife.Key == AUTO_REPLAY_LIFE_TYPE.UNDERTEMPLE)
		{
			spendLifeCount += spendLife.Value;
		}
    }

    /// <summary>A result with no dropped items.</summary>
    public void EndGame(int stageIndex_, bool isClear_, int addCoin_, int addRuby_)
    {
        EndGame(stageIndex_, isClear_, addCoin_, addRuby_, null);
    }

    /// <summary>
    /// Does nothing unless stageIndex_ matches the stage recorded by the last StartGame.
    /// </summary>
    public void EndGame(int stageIndex_ ,bool isClear_, int addCoin_, int addRuby_, List<DropItemInfo> rewardList_)
    {
        if (isCurrentStageIndex(stageIndex_))
        {
            if (isClear_)
            {
                KeyValuePair<AUTO_REPLAY_LIFE_TYPE, int> spendLife = SharedData.GetAutoReplayLife();
                spendLifeType = spendLife.Key;

                // DAILY life is counted only on a clear, never in StartGame.
                if (spendLife.Key == AUTO_REPLAY_LIFE_TYPE.DAILY)
                {
                    spendLifeCount += spendLife.Value;
                }
                
                successCount++;
            }
            else if (isClear_ == false)
            {
                failCount++;
            }

            // Zero or negative amounts are not recorded.
            if (0 < addCoin_) AddReward(REWARD_TYPE.COIN, addCoin_);
            if (0 < addRuby_) AddReward(REWARD_TYPE.RUBY, addRuby_);

            if (rewardList_ != null)
            {
                for (int i = 0; i < rewardList_.Count; ++i)
                {
                    // Each dropped item is merged using msg_type cast to REWARD_TYPE as the type
                    // and msg_value as the id.
                    AddReward((REWARD_TYPE)rewardList_[i].msg_type, rewardList_[i].qty, rewardList_[i].msg_value);
                }
            }

            // With limitCount 3, auto replay stops after the EndGame that sees playCount 3. With
            // isFailStop set, any failed game also stops it.
            if ((0 < limitCount && limitCount <= playCount) || (isFailStop && isClear_ == false))
            {
                SharedData.autoReplay = false;
            }
        }
    }

    public void AddReward(REWARD_TYPE type, int qty, int id = 0)
    {
        // Entries are matched on both type and id, so the same type with a different id becomes a
        // separate entry.
        RewardData data = rewards.Find(x => x.type == type && x.id == id);

        if (data != null)
        {
            data.qty = data.qty + qty;
        }
        else
        {
            rewards.Add(new RewardData((int)type, id, qty));
        }
    }

    /// <summary>
    /// Returns false only once playCount has gone past limitCount. With limitCount 3, it is still
    /// true at playCount 3 and false at 4. A negative limitCount also returns true.
    /// </summary>
    public bool isEnableAutoRePlay()
    {
        if (limitCount == 0) return true;
        if (0 < limitCount && limitCount < playCount) return false;
        return true;
    }

    public bool hasReward()
    {
        // The seeded zero-quantity entries don't count; at least one entry must have a positive
        // quantity.
        int idx = rewards.FindIndex(x => x.qty > 0);
        if(idx != -1) return true;
        return false;
    }
}

public class GuildEventData : JsonParser<GuildEventData>
{
	public long end_dt;
	public GUILD_EVENT_CATE category;
	
	public int type;
	public int value;
	public int recommend;
	public TimerData timer;
	public string name = string.Empty;
}

public class BossRaidDeck
{
    public class Data 
    {
        /// <summary>
        /// The six slots always exist and each starts at 0, which the checks below treat as empty.
        /// Setters write into these existing wrappers instead of replacing them.
        /// </summary>
        public List<TorraLorLong> CharacterCSNs = new List<TorraLorLong>(6) { new TorraLorLong(0), new TorraLorLong(0), new TorraLorLong(0), new TorraLorLong(0), new TorraLorLong(0), new TorraLorLong(0) };
        public TorraLorLong PetCSN = new TorraLorLong(0);
    }

    /// <summary>
    /// The key is the stage index. Scans over all decks skip key -1.
    /// </summary>
    public Dictionary<int, Data> m_datas = new Dictionary<int, Data>();

    public Data GetDeckData(int stageIndex_)
    {
        if (m_datas.ContainsKey(stageIndex_))
        {
            return m_datas[stageIndex_];
        }
        return null;
    }

    /// <summary>
    /// Omitted csn4_ to csn6_ default to 0, so a three-character call empties slots 3 to 5.
    /// </summary>
    public void SetDeck(int key_, long csn1_, long csn2_, long csn3_, long pet_csn_, long csn4_ = 0, long csn5_ = 0, long csn6_ = 0)
    {
        Data data = GetDeckData(key_);
        if (data == null)
        {
            data = new Data();
            m_datas.Add(key_, data);
        }

        data.CharacterCSNs[0].set(csn1_);
        data.CharacterCSNs[1].set(csn2_);
        data.CharacterCSNs[2].set(csn3_);
        data.CharacterCSNs[3].set(csn4_);
        data.CharacterCSNs[4].set(csn5_);
        data.CharacterCSNs[5].set(csn6_);

        data.PetCSN.set(pet_csn_);
    }

    public void SetDeckCharacterCSN(int key_, int index_ , long csn_)
    {
        Data data = GetDeckData(key_);
        if (data == null)
        {
            data = new Data();
            m_datas.Add(key_, data);
        }
        // An index past slot 5 is ignored, but a deck for key_ has already been created by then.
        if (data.CharacterCSNs.Count > index_)
        {
            data.CharacterCSNs[index_].set(csn_);
        }
    }

    public long GetDeckCharacterCSN(int key_, int index_)
    {
        Data data = GetDeckData(key_);
        if (data != null && data.CharacterCSNs.Count > index_)
        {
            return data.CharacterCSNs[index_].get();
        }
        // Returns 0 for a missing deck or an out-of-range index, the same as for an empty slot.
        return 0;
    }

	/// <summary>
	/// Returns true when no slot holds a positive value; the pet is not considered.
	/// </summary>
	public bool IsDeckEmpty(int key_)
    {
        Data data = GetDeckData(key_);
        if (data == null) return true;

        bool check = true;
        for (int i = 0, size = data.CharacterCSNs.Count; i < size; ++ i)
        {
            long csn = data.CharacterCSNs[i].get();
            if (csn > 0)
            {
                check = false;
                break;
            }
        }

		return check;

    }

	public bool IsDeckReady(int key_)
	{
		Data data = GetDeckData(key_);
		if (data == null)
			return false;

        // In BossRaid mode only the first three slots (six minus three) must be filled. The mode
        // comes from SharedData.stageIndex, not from key_.
        int subtract = 0;
        if(SharedData.GetGameMode(SharedData.stageIndex) == GameMode.BossRaid) 
        {
            subtract = 3;
        }

		for (int i = 0, size = data.CharacterCSNs.Count; i < size - subtract; ++i)
		{
			if (data.CharacterCSNs[i].get() <= 0)
				return false;
		}

		return true;
	} 

    // 해당 csn을 가진 stageIndex 키값을 리턴
    public List<int> GetContainsDeckKeyByCSN(long csn_)
    {
        List<int> retList = new List<int>();

        var iter = m_datas.GetEnumerator();
        while (iter.MoveNext())
        {
            if (iter.Current.Key == -1) continue;
            // Searching for 0 matches every deck that has an empty slot.
            if (iter.Current.Value.CharacterCSNs.FindIndex(x => { return x.get() == csn_; })
                 != -1)
            {
                retList.Add(iter.Current.Key);
            }
        }

        return retList;
    }

    public bool IsContainsDeckCSN(int key_, long csn_)
    {
        // Passing -1 searches every deck except one stored under key -1.
        if (key_ != -1)
        {
            Data data = GetDeckData(key_);
            if (data != null &&
                data.CharacterCSNs.FindIndex(x => { return x.get() == csn_; })
                 != -1)
            {
                return true;
            }
        }
        else
        {
            var iter = m_datas.GetEnumerator();
            while (iter.MoveNext())
            {
                if (iter.Current.Key == -1) continue;
                if (iter.Current.Value.CharacterCSNs.FindIndex(x => { return x.get() == csn_; })
                     != -1)
                {
                    return true;
                }

            }
        }
        return false;
    }

    public void SetDeckPetCSN(int key_, long csn_)
    {
        Data data = GetDeckData(key_);
        if (data == null)
        {
            data = new Data();
            m_datas.Add(key_, data);
        }
        data.PetCSN.set(csn_);
    }

    public long GetDeckPetCSN(int key_)
    {
        Data data = GetDeckData(key_);
        if (data != null)
        {
            return data.PetCSN.get();
        }
        return 0;
    }

    // 해당 petCsn을 가진 stageIndex 키값을 리턴
    public List<int> GetContainsDeckKeyByPetCSN(long pet_csn_)
    {
        List<int> retList = new List<int>();

        var iter = m_datas.GetEnumerator();
        while (iter.MoveNext())
        {
            if (iter.Current.Key == -1) continue;
            if (iter.Current.Value.PetCSN.get() == pet_csn_)
            {
                retList.Add(iter.Current.Key);
            }
        }
        return retList;
    }

    public bool IsContainsDeckPetCSN(int key_, long pet_csn_)
    {
        if (key_ != -1)
        {
            Data data = GetDeckData(key_);
            if (data != null && data.PetCSN.get() == pet_csn_)
            {
                return true;
            }
        }
        else
        {
            var iter = m_datas.GetEnumerator();
            while (iter.MoveNext())
            {
                if (iter.Current.Key == -1) continue;
                if (iter.Current.Value.PetCSN.get() == pet_csn_)
                {
                    return true;
                }

            }
        }
        return false;
    }

    /// <summary>
    /// Zeroes the slots and the pet but leaves the deck entries in m_datas. With -1, it recurses
    /// once per key and skips key -1; only values change, so the enumeration stays valid.
    /// </summary>
    public void AllClearBossRaidDeckCSN(int key_ = -1)
    {
        if (key_ != -1)
        {
            Data data = GetDeckData(key_);
            if (data != null) 
            {
                for (int i = 0; i < data.CharacterCSNs.Count; i++)
                {
                    data.CharacterCSNs[i].set(0);
                }
                data.PetCSN.set(0);
            }
        }
        else
        {
            var iter = m_datas.GetEnumerator();
            while (iter.MoveNext())
            {
                if (iter.Current.Key == -1) continue;
                AllClearBossRaidDeckCSN(iter.Current.Key);
            }
        }
    }
}
