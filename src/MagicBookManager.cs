/*
 * UpdateMagicBookInfo stores each side's info as the server sends it, and RefreshMagicBookAbility
 * rebuilds both effect lists from those infos. SetMagicBookAbility and RemoveMagicBookAbility
 * change one effect at a time. Every change to the lists ends in PublishAbility, which copies them
 * into SharedData. Which list is ours is decided by MyTeam at each call. Update counts effects
 * down to zero and tile waits down to removal, and ClearAll empties everything.
 */
using System.Collections.Generic;
using System.Text;
using LitJson;
using Monster;
using UnityEngine;

/// <summary>
/// The guild war's magic books: the book table (text/data/magicBookTable.txt, a JSON array of
/// MagicBookTable), each side's books as the server last sent them (GwMagicBookInfo: books held,
/// orb selections, effects running), the effects running on each side as MagicBookData (also
/// handed to SharedData for the battles) and the wait of each magic tile before its book may be
/// taken again. Effect times and tile waits count down each frame.
/// </summary>
public class MagicBookManager : TManager<MagicBookManager>
{
	private const string TablePath = "text/data/magicBookTable.txt";

	private List<MagicBookTable> table_;
	private GwMagicBookInfo blueInfo_ = new GwMagicBookInfo();
	private GwMagicBookInfo redInfo_ = new GwMagicBookInfo();
	private List<MagicBookData> ourAbility_ = new List<MagicBookData>();
	private List<MagicBookData> enemyAbility_ = new List<MagicBookData>();
	private Dictionary<int, MagicBookSelect> selectCoolTime_ = new Dictionary<int, MagicBookSelect>();

	/// <summary>
	/// NONE when no GuildBattleFieldManager exists. GetInfo(NONE) is null, so our counts are 0, and
	/// in RefreshMagicBookAbility our list stays empty while BLUE's effects fill the enemy list.
	/// </summary>
	private GUILD_BF_TEAM MyTeam
	{
		get { return GuildBattleFieldManager.IsCreate() ? GuildBattleFieldManager.Instance.MyTeam : GUILD_BF_TEAM.NONE; }
	}

	#region table
	public List<MagicBookTable> GetMagicBookTable()
	{
		// Loaded once and cached; if the asset is missing, the empty list is cached and the load
		// is never retried. Callers get the cached list itself.
		if (null == table_)
		{
			table_ = new List<MagicBookTable>();
			TextAsset asset = AssetBundleLoader.Load<TextAsset>(TablePath);
			if (null != asset)
				table_.AddRange(JsonMapper.ToObject<List<MagicBookTable>>(asset.text));
		}
		return table_;
	}

	public MagicBookTable MagicBookTableFindIndex(int index)
	{
		return GetMagicBookTable().Find(x => x.index == index);
	}
	#endregion

	#region books held
	public void UpdateMagicBookInfo(GwMagicBookInfo blue, GwMagicBookInfo red)
	{
		// Null becomes an empty info, so GetInfo never returns null for BLUE or RED.
		blueInfo_ = blue ?? new GwMagicBookInfo();
		redInfo_ = red ?? new GwMagicBookInfo();
	}

	public void UpdateMagicBookInfo(GUILD_BF_TEAM team, GwMagicBookInfo info)
	{
		if (GUILD_BF_TEAM.BLUE == team)
			blueInfo_ = info ?? new GwMagicBookInfo();
		else if (GUILD_BF_TEAM.RED == team)
			redInfo_ = info ?? new GwMagicBookInfo();
	}

	public GwMagicBookInfo GetMagicBookInfo_Our()
	{
		return GetInfo(MyTeam);
	}

	public int GetCountMagicBook(GUILD_BF_TEAM team)
	{
		GwMagicBookInfo info = GetInfo(team);
		int count = 0;
		if (null != info)
		{
			for (int i = 0; i < info.magic_book_list.Count; ++i)
				count += info.magic_book_list[i].count;
		}
		return count;
	}

	public int CountOurMagicBook()
	{
		return GetCountMagicBook(MyTeam);
	}

	/// <summary>Our books for the log: "id:count" joined by commas.</summary>
	public string GetMagicBookList_MNLog()
	{
		StringBuilder sb = new StringBuilder();
		GwMagicBookInfo info = GetMagicBookInfo_Our();
		if (null != info)
		{
			for (int i = 0; i < info.magic_book_list.Count; ++i)
			{
				if (0 < sb.Length)
					sb.Append(',');
				// Entries (magic_id 3, count 2) and (7, 1) give "3:2,7:1"; no entries give an
				// empty string.
				sb.Append(info.magic_book_list[i].magic_id).Append(':').Append(info.magic_book_list[i].count);
			}
		}
		return sb.ToString();
	}

	/// <summary>The names of the books the orb may pick (lv3), for the orb reward tooltip.</summary>
	public string GetTooltipDesc()
	{
		StringBuilder sb = new StringBuilder();
		foreach (MagicBookTable book in GetMagicBookTable())
		{
			// Table order is kept; a book counts only when lv3 is exactly 1.
			if (1 != book.lv3)
				continue;
			if (0 < sb.Length)
				sb.Append(", ");
			sb.Append(book.name);
		}
		return sb.ToString();
	}

	private GwMagicBookInfo GetInfo(GUILD_BF_TEAM team)
	{
		if (GUILD_BF_TEAM.BLUE == team)
			return blueInfo_;
		if (GUILD_BF_TEAM.RED == team)
			return redInfo_;
		return null;
	}
	#endregion

	#region running effects
	/// <summary>Rebuilds both sides' running effects from the running lists of the books info.</summary>
	public void RefreshMagicBookAbility()
	{
		ourAbility_.Clear();
		enemyAbility_.Clear();
		// MyTeam is read once so both lists are split by the same team.
		GUILD_BF_TEAM my = MyTeam;
		AddAbilities(GetInfo(my), ourAbility_);
		AddAbilities(GetInfo(GUILD_BF_TEAM.BLUE == my ? GUILD_BF_TEAM.RED : GUILD_BF_TEAM.BLUE), enemyAbility_);
		PublishAbility();
	}

	public void SetMagicBookAbility(GUILD_BF_TEAM team, int magicId)
	{
		List<MagicBookData> list = team == MyTeam ? ourAbility_ : enemyAbility_;
		// An entry for the same book is replaced and restarts with the book's full time, since -1
		// selects it. An id missing from the table removes the old entry and adds nothing, yet
		// still publishes.
		list.RemoveAll(x => x.bookIndex == magicId);
		MagicBookData data = MakeAbility(magicId, -1f);
		if (null != data)
			list.Add(data);
		PublishAbility();
	}

	public void RemoveMagicBookAbility(GUILD_BF_TEAM team, int magicId)
	{
		List<MagicBookData> list = team == MyTeam ? ourAbility_ : enemyAbility_;
		list.RemoveAll(x => x.bookIndex == magicId);
		PublishAbility();
	}

	public List<MagicBookData> GetOurAbliity()
	{
		return ourAbility_;
	}

	public List<MagicBookData> GetEnemyAbliity()
	{
		return enemyAbility_;
	}

	public MagicBookData FindBookAbility(E_MB_ABILITY_TYPE type)
	{
		// Matches the first of our effects of that type, expired ones at duration 0 included,
		// unlike IsMagicBookAbility, which needs time left.
		return ourAbility_.Find(x => x.abilityType == (short)type);
	}

	public MagicBookData FindBookAbility(int bookIndex)
	{
		return ourAbility_.Find(x => x.bookIndex == bookIndex);
	}

	public bool IsMagicBookAbility(bool isOur, E_MB_ABILITY_TYPE type)
	{
		List<MagicBookData> list = isOur ? ourAbility_ : enemyAbility_;
		return null != list.Find(x => x.abilityType == (short)type && 0f < x.duration);
	}

	private void AddAbilities(GwMagicBookInfo info, List<MagicBookData> list)
	{
		if (null == info)
			return;

		for (int i = 0; i < info.magic_book_ability_list.Count; ++i)
		{
			GwMagicBookAbility running = info.magic_book_ability_list[i];
			MagicBookData data = MakeAbility(running.magic_id, running.remain_seconds);
			if (null != data)
				list.Add(data);
		}
	}

	/// <summary>The running effect of a book; seconds below 0 take the book's full time.</summary>
	private MagicBookData MakeAbility(int magicId, float seconds)
	{
		MagicBookTable book = MagicBookTableFindIndex(magicId);
		if (null == book)
			return null;

		MagicBookData data = new MagicBookData();
		data.bookIndex = book.index;
		data.group = book.group;
		data.abilityType = (short)book.ability;
		data.param = book.param;
		// Negative seconds take the table's duration; 0 stays 0, giving an already expired effect,
		// and 12.5 is kept as is.
		data.duration = seconds < 0f ? book.duration : seconds;
		data.ingame = E_MB_ABILITY_TYPE.eMBA_ATK_ATKDEF == (E_MB_ABILITY_TYPE)book.ability
			|| E_MB_ABILITY_TYPE.eMBA_DEF_ATTDEF == (E_MB_ABILITY_TYPE)book.ability;
		return data;
	}

	private void PublishAbility()
	{
		// SharedData gets copies of the lists, so later adds and removes here do not reach it. The
		// MagicBookData objects themselves are shared, since assigning list[i].duration compiles
		// only for a class, so Update's countdown does show through.
		SharedData.magicBookData_Our = new List<MagicBookData>(ourAbility_);
		SharedData.magicBookData_Enemy = new List<MagicBookData>(enemyAbility_);
	}
	#endregion

	#region tile waits
	public void SetMBSelectCoolTime(int tileIndex, float coolTime, float coolTimeMax)
	{
		// A wait of 0 or less clears the tile at once, and any other wait replaces the tile's
		// previous one. Unlike a wait ending in Update, neither raises the refresh event.
		if (coolTime <= 0f)
		{
			selectCoolTime_.Remove(tileIndex);
			return;
		}

		MagicBookSelect select = new MagicBookSelect();
		select.coolTime = coolTime;
		select.coolTimeMax = coolTimeMax;
		selectCoolTime_[tileIndex] = select;
	}

	public bool ContainKeyMBSelectCoolTime(int tileIndex)
	{
		return selectCoolTime_.ContainsKey(tileIndex);
	}

	/// <summary>Null while the tile's book may be taken.</summary>
	public MagicBookSelect GetMagicBookSelectCoolTime(int tileIndex)
	{
		MagicBookSelect select;
		return selectCoolTime_.TryGetValue(tileIndex, out select) ? select : null;
	}
	#endregion

	public void ClearAll()
	{
		blueInfo_ = new GwMagicBookInfo();
		redInfo_ = new GwMagicBookInfo();
		ourAbility_.Clear();
		enemyAbility_.Clear();
		selectCoolTime_.Clear();
		// SharedData gets null here, not the empty lists PublishAbility would give.
		SharedData.magicBookData_Our = null;
		SharedData.magicBookData_Enemy = null;
	}

	void Update()
	{
		float delta = Time.deltaTime;
		CountDown(ourAbility_, delta);
		CountDown(enemyAbility_, delta);

		if (0 == selectCoolTime_.Count)
			return;

		// Ended tiles are collected and removed after the loop, because removing from a Dictionary
		// while enumerating it throws. Changing coolTime inside the loop compiles only because
		// MagicBookSelect is a class.
		List<int> ended = null;
		foreach (KeyValuePair<int, MagicBookSelect> pair in selectCoolTime_)
		{
			pair.Value.coolTime -= delta;
			if (pair.Value.coolTime <= 0f)
			{
				if (null == ended)
					ended = new List<int>();
				ended.Add(pair.Key);
			}
		}
		if (null != ended)
		{
			foreach (int tile in ended)
				selectCoolTime_.Remove(tile);
			// Raised once per frame however many tiles ended. For example, a wait of 0.01 with a
			// frame of 0.016 reaches -0.006, and its tile is removed here.
			EventManager.SendEvent(GlobalEvents.UI_GUILD_MAGICBOOK_REFRESH);
		}
	}

	private static void CountDown(List<MagicBookData> list, float delta)
	{
		for (int i = 0; i < list.Count; ++i)
		{
			// Effects already at 0 are left alone and are never removed here; 0.5 with a frame of
			// 0.8 clamps to 0.
			if (0f < list[i].duration)
				list[i].duration = Mathf.Max(0f, list[i].duration - delta);
		}
	}
}
