/*
 * Holds the start and end times of each guild battlefield phase, in one table for ranking mode and
 * one for friendly mode, and answers which phase is running now and when it ends. Parse reads the
 * "ranking_battle_info" object from a LitJson stream into the ranking table and replaces that
 * table whole; friendly entries come only through Add. GetActiveType and GetEndDt compare the
 * stored times with FriendManager.instance.myData.now, which GuildBattleFieldTimerObj advances
 * each second. Every accessor finds its table through GetDictionary, so for an unknown mode reads
 * return null, TYPE_READY or 0 and writes do nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class GuildBattleFieldTimeTable
{
    /// <summary>
    /// Both tables use BattleFieldStateTypeComparer, which compares the enum by value and hashes it
    /// to its integer value.
    /// </summary>
    public Dictionary<BATTLEFIELD_STATE_TYPE, BattleFieldTimeData> m_rankDic = new Dictionary<BATTLEFIELD_STATE_TYPE, BattleFieldTimeData>(new BattleFieldStateTypeComparer());
    public Dictionary<BATTLEFIELD_STATE_TYPE, BattleFieldTimeData> m_friendlyDic = new Dictionary<BATTLEFIELD_STATE_TYPE, BattleFieldTimeData>(new BattleFieldStateTypeComparer());
    BATTLEFIELD_STATE_TYPE[] m_activeTeamSettingTypeList =
		{ BATTLEFIELD_STATE_TYPE.TYPE_READY,
          BATTLEFIELD_STATE_TYPE.TYPE_WAIT};

    /// <summary>
    /// Acts only when the reader sits on the "ranking_battle_info" property; any other token or
    /// name is left alone, so the caller keeps driving the reader.
    /// </summary>
    public void Parse(JsonReader reader)
    {
        if (JsonUtil.IsPropertyToken(reader) == true)
        {
            if (JsonUtil.IsPropertyName(reader, "ranking_battle_info") == true) { ParseRankTable(reader); }
		}
    }

    /// <summary>
    /// Inserts or overwrites the phase entry, so adding the same type twice keeps the last value
    /// and does not throw.
    /// </summary>
    public void Add(BATTLEFIELD_MODE mode, BATTLEFIELD_STATE_TYPE type, BattleFieldTimeData timeData)
    {
        Dictionary<BATTLEFIELD_STATE_TYPE, BattleFieldTimeData> dic = GetDictionary(mode);
        if (dic != null)
        {
            if (dic.ContainsKey(type) == true)      { dic[type] = timeData; }
            else                                    { dic.Add(type, timeData); }
        }
    }
    public void Remove(BATTLEFIELD_MODE mode, BATTLEFIELD_STATE_TYPE type)
    {
        Dictionary<BATTLEFIELD_STATE_TYPE, BattleFieldTimeData> dic = GetDictionary(mode);
        if (dic != null && dic.ContainsKey(type) == true)       { dic.Remove(type); }
    }

    /// <summary>
    /// Returns null both for a mode with no table and for a phase missing from the table.
    /// </summary>
    public BattleFieldTimeData GetTimeData(BATTLEFIELD_MODE mode, BATTLEFIELD_STATE_TYPE type)
    {
        Dictionary<BATTLEFIELD_STATE_TYPE, BattleFieldTimeData> dic = GetDictionary(mode);
        if (dic != null && dic.ContainsKey(type) == true)       { return dic[type]; }
        return null;
    }

    /// <summary>
    /// Sets type to the active phase and returns that phase's end time only while now lies in
    /// [start_dt, end_dt); otherwise it returns 0. With MATCHING stored as (200, 300) and now at
    /// 250, the result is 300. For an unknown mode, type keeps the caller's value.
    /// </summary>
    public long GetEndDt(BATTLEFIELD_MODE mode, ref BATTLEFIELD_STATE_TYPE type)
    {
        long tNow = FriendManager.instance.myData.now;
        long tEnd = 0;
        Dictionary<BATTLEFIELD_STATE_TYPE, BattleFieldTimeData> dic = GetDictionary(mode);
		if (dic != null)
		{
			type = GetActiveType(mode);
			if (dic.ContainsKey(type) == true)
			{
				BattleFieldTimeData timeData = dic[type];
				if (timeData != null && timeData.start_dt <= tNow && timeData.end_dt > tNow)
				{
                    tEnd = timeData.end_dt;
				}
			}
		}
        return tEnd;
    }
	/// <summary>
	/// Picks the first entry met while enumerating the table whose end_dt is still after now, and
	/// falls back to TYPE_READY when there is none or the mode has no table. With READY (100, 200),
	/// MATCHING (200, 300) and now at 250, READY gives -50 and is skipped, so MATCHING is returned.
	/// </summary>
	public BATTLEFIELD_STATE_TYPE GetActiveType(BATTLEFIELD_MODE mode)
	{
		BATTLEFIELD_STATE_TYPE type = BATTLEFIELD_STATE_TYPE.TYPE_READY;
		Dictionary<BATTLEFIELD_STATE_TYPE, BattleFieldTimeData> dic = GetDictionary(mode);
		if (dic != null)
		{
			foreach (KeyValuePair<BATTLEFIELD_STATE_TYPE, BattleFieldTimeData> keyValue in dic)
			{
				BATTLEFIELD_STATE_TYPE _type = keyValue.Key;
				BattleFieldTimeData _data = keyValue.Value;

				long tEnd = _data.end_dt - FriendManager.instance.myData.now;
				if (tEnd > 0)
				{
				    type = _type;
				    break;
				}
			}
		}
		return type;
	}


    public void Clear()
    {
        m_rankDic.Clear();
        m_friendlyDic.Clear();
    }

    Dictionary<BATTLEFIELD_STATE_TYPE, BattleFieldTimeData> GetDictionary(BATTLEFIELD_MODE mode)
    {
        Dictionary<BATTLEFIELD_STATE_TYPE, BattleFieldTimeData> dic = null;
        if (mode == BATTLEFIELD_MODE.MODE_RANKING)      { dic = m_rankDic; }
        else if (mode == BATTLEFIELD_MODE.MODE_FRIENDLY){ dic = m_friendlyDic; }
		return dic;
    }

    /// <summary>
    /// Reads properties until the end of the current object; a field that is missing stays 0 in the
    /// phases built from it.
    /// </summary>
    void ParseRankTable(JsonReader reader)
    {
        long startDt = 0;
        long endDt = 0;
        long matchingStartDt = 0;
        long matchingEndDt = 0;
        long battleStartDt = 0;
        long battleEndDt = 0;

        while (reader.Read() == true)
        {
            if (JsonUtil.IsPropertyToken(reader) == true)
            {
                if (JsonUtil.IsPropertyName(reader, "start_dt") == true)             { startDt = JsonUtil.GetValueLong(reader); }
                else if (JsonUtil.IsPropertyName(reader, "end_dt") == true)          { endDt = JsonUtil.GetValueLong(reader); }
                else if (JsonUtil.IsPropertyName(reader, "matching_start_dt") == true)   { matchingStartDt = JsonUtil.GetValueLong(reader); }
                else if (JsonUtil.IsPropertyName(reader, "matching_end_dt") == true) { matchingEndDt = JsonUtil.GetValueLong(reader); }
                else if (JsonUtil.IsPropertyName(reader, "battle_start_dt") == true) { battleStartDt = JsonUtil.GetValueLong(reader); }
                else if (JsonUtil.IsPropertyName(reader, "battle_end_dt") == true)   { battleEndDt = JsonUtil.GetValueLong(reader); }
            }
            else if (JsonUtil.IsObjectEndToken(reader) == true) { break; }
        }

        // Clearing first lets the four Add calls succeed on every reparse, because Add on an
        // existing key would throw. READY runs from start_dt to matching_start_dt, and CALCULATE
        // starts one unit after battle_end_dt and lasts until end_dt.
        m_rankDic.Clear();
        m_rankDic.Add(BATTLEFIELD_STATE_TYPE.TYPE_READY, new BattleFieldTimeData(startDt, matchingStartDt));
        m_rankDic.Add(BATTLEFIELD_STATE_TYPE.TYPE_MATCHING, new BattleFieldTimeData(matchingStartDt, matchingEndDt));
        m_rankDic.Add(BATTLEFIELD_STATE_TYPE.TYPE_BATTLE, new BattleFieldTimeData(battleStartDt, battleEndDt));
        m_rankDic.Add(BATTLEFIELD_STATE_TYPE.TYPE_CALCULATE, new BattleFieldTimeData(battleEndDt + 1, endDt));
    }
}

public class BattleFieldStateTypeComparer : IEqualityComparer<BATTLEFIELD_STATE_TYPE>
{
    public bool Equals(BATTLEFIELD_STATE_TYPE state, BATTLEFIELD_STATE_TYPE other)
    {
        return (state == other);
    }

    public int GetHashCode(BATTLEFIELD_STATE_TYPE state)
    {
        return (int)state;
    }
}
