using System.Collections.Generic;
using System.Text.RegularExpressions;
using LitJson;

/// <summary>
/// One ranked entry of the hall of fame (gethofinfo's hof_info array): the mode, the rank, the
/// player and the deck they registered. The deck comes back in the form updatehofdeck and
/// updatehofarenadeck send it: "s1ctype", "s1lv" ... for a mode with one deck, "d2s3ctype" ... for
/// the arena's three decks.
/// </summary>
public class HofInfo : JsonParser<HofInfo>
{
	public int gametype;
	public int ranking;
	public long usn;
	public string nick = string.Empty;

	static readonly Regex slotKey = new Regex(@"^(?:d(\d))?s(\d)(btype|ctype|lv|elv|costumeid|costume_grade)$");

	/// <summary>The characters by deck (0-based) and slot (0-based).</summary>
	private Dictionary<int, CharacterData> characters = new Dictionary<int, CharacterData>();

	/// <summary>The server's gametype as the client's mode (see HallOfFrameManager.GetGameTypeWithMode).</summary>
	public HOF_GAMEMODE gameMode
	{
		get
		{
			if (gametype == 2) return HOF_GAMEMODE.MODE_PVP;
			if (gametype == 4) return HOF_GAMEMODE.MODE_ARENA;
			return HOF_GAMEMODE.MODE_NONE;
		}
	}

	public override void Parse(HofInfo obj, JsonReader reader)
	{
		Match match = JsonUtil.IsPropertyToken(reader) ? slotKey.Match((string)reader.Value) : Match.Empty;
		if (!match.Success)
		{
			base.Parse(obj, reader);
			return;
		}
		int deck = match.Groups[1].Success ? int.Parse(match.Groups[1].Value) - 1 : 0;
		CharacterData data = obj.GetCharacterData(deck, int.Parse(match.Groups[2].Value) - 1, true);
		int value = JsonUtil.GetValueInt(reader);
		switch (match.Groups[3].Value)
		{
			case "btype": data.strategyType = (StrategyType)value; break;
			case "ctype": data.character = value; break;
			case "lv": data.level = value; break;
			case "elv": data.enchant_lv = value; break;
			case "costumeid": data.skinIdx = value; break;
			case "costume_grade": data.skin_grade = value; break;
		}
	}

	public CharacterData GetCharacterData(int deck, int slot, bool create = false)
	{
		CharacterData data;
		int key = deck * 10 + slot;
		if (!characters.TryGetValue(key, out data) && create)
		{
			data = new CharacterData();
			characters[key] = data;
		}
		return data;
	}

	/// <summary>The first deck's first character, or null when it has none.</summary>
	public CharacterData GetLeader()
	{
		CharacterData leader = GetCharacterData(0, 0);
		return leader != null && leader.character > 0 ? leader : null;
	}

	public void Dispose()
	{
		characters.Clear();
	}
}
