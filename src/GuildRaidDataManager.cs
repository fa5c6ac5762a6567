/*
 * Holds guild raid state as a lazily created singleton: server packets for the guild's raid info,
 * ranks, coin status and bans, plus counters and flags that other code sets directly. Its helpers
 * turn the stored boss HP and charge counts into display values.
 */
using System.Collections.Generic;

public class GuildRaidDataManager : IDataManager 
{
    static GuildRaidDataManager _instance = null;
    public static GuildRaidDataManager instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = new GuildRaidDataManager();
                DataManagerHelper.Instance.Add(_instance);
            }
            return _instance;
        }
    }

	public WWWPacket.GuildRaidInfo myGuildRaidInfo;
	public List<WWWPacket.GuildRaidMemberDailyRank> memberRaidRecord;
	public WWWPacket.GuildRaidRank myGuildRankInfo;
	public WWWPacket.GuildRaidCoinStatus coinStatus = new WWWPacket.GuildRaidCoinStatus();
	public List<WWWPacket.GuildRaidBanCharacter> banList;

	/// <summary>
	/// Charges left, divided by 100 with integer division, e.g. 500 total and 200 used gives 3.
	/// </summary>
	public int remainPlayCountInLobby { get { return (myGuildRaidInfo.total_charge_count - myGuildRaidInfo.use_charge_count)/100; } }
	public int chargeLimitConfig;
	public int playCount = 0;
	public bool callDailyRewardPacket = false;
	public bool callWeeklyRewardPacket = false;
	public bool isLastDayBossClear = false;
	public long getScore = 0;
	public int prevRank = 0;
	public double startBossHP = 100;
	public bool isRunningEffect = false;
	public long guildMasterUsn;
	public double decreaseHP = 0;
	public double decimalPointScore = 0;

    public double GetDiffBossHP(double nowHP)
    {
        return startBossHP - nowHP;
    }
	
	public double GetDoubleRateBossHP
	{ 
		get { 
				// Rounds up to two decimals, e.g. 12.341 becomes 12.35.
				return System.Math.Ceiling(instance.startBossHP * 100) / 100;
			}
	}

	public double GetRateToHP
	{ 
		get { 
			return instance.startBossHP / 100;
			} 
	}
	
	public int GetUseChargeKeyCount()
	{
		return coinStatus.total_charge_count - 100;
	}
    public void Destructor()
    {
        _instance = null;
    }

}
