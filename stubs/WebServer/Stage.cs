// The end of a stage (gameovernew for a clear, gameoverfailed for a loss) as the web server
// stand-in answers it for the session: the request's coins (coin) and the coins its reply drops
// (dropitemlist's msg_type 2) go into the purse (Purse.cs), whose balance is the reply's coin; the
// request's exp goes to each character of the team below its max_exp (the client's rule in a fight),
// kept as the character's exp (Items.cs, shared with levelupgacha), and updatecharacter lists the
// team's csn, exp and level (lv, from the exp as the client counts it: Items.cs's Level).
// The team is the login's (csn, slot2csn, slot3csn) as updatechardeck last set it (csn_1..csn_3).
// A mission that the reply reports (mission_list) and an earlier reply reported done (Progress.cs's
// done.ID) is left out, so each mission is reported done once.
// A clear's time (cleartime, seconds) is kept as its stage's best (the game key's stage: "time.STAGE"
// with Progress.cs's values), and getmydungeoninfo answers the best times of the run's clears.
// The random item (getrandomitem) is one of DEF_10, ATK_10 and HEAL_15 (101 to 103), drawn at random,
// for the client's price (CommonConst.RandomItemPrice, 100 coins) from the purse; a start (startgame,
// ordealislandstart ...) takes the one-shot items that it names (itemid: VIT_5 and AUTO_REPLAY 10 coins
// each, the client's CommonConst.OneshotItemPrices; the PvP cash replay none) from the purse (the
// client counts them off its balance while they are ticked; the stage's end answers the purse's);
// too few coins: the code's not-enough-coin.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public sealed partial class WebServer
{
	static readonly string[] teamSlots = { "csn", "slot2csn", "slot3csn" };
	static readonly int[] randomItems = { 101, 102, 103 }, oneShotItemPrices = { 0, 10, 10, 0 };
	const int randomItemPrice = 100;

	string Stage(string name, Dictionary<string, string> args, string body)
	{
		string sid = args.GetValueOrDefault("sid");
		JsonObject reply, detail;
		KeptItems kept;
		if (sid != null && name == "getrandomitem")
		{
			long left = Pay(sid, "coin", randomItemPrice);
			if (left < 0)
				return Refusal("not-enough-coin");
			reply = JsonNode.Parse(body).AsObject();
			reply["item_id"] = randomItems[System.Random.Shared.Next(randomItems.Length)];
			reply["coin"] = left;
			return reply.ToJsonString(relaxed);
		}
		if (sid != null && args.TryGetValue("itemid", out string items) && (name == "startgame" || name.EndsWith("start")) && (int?)JsonNode.Parse(body)["err"] == 0
			&& Pay(sid, "coin", items.Split(',').Sum(id => oneShotItemPrices[int.Parse(id)])) < 0)
			return Refusal("not-enough-coin");
		if (sid != null && name == "getmydungeoninfo")
		{
			reply = JsonNode.Parse(body).AsObject();
			lock (progress)
				reply["detail"]["dungeon_list"] = new JsonArray(Kept(sid).Where(k => k.Key.StartsWith("time.")).Select(k => (JsonNode)new JsonObject { ["stage"] = int.Parse(k.Key.Substring(5)), ["time"] = k.Value }).ToArray());
			return reply.ToJsonString(relaxed);
		}
		if (sid != null && name == "gameovernew" && args.TryGetValue("cleartime", out string time) && args.TryGetValue("gamekey", out string key))
			lock (progress)
			{
				string best = "time." + key.Substring(key.LastIndexOf('-') + 1);
				Kept(sid)[best] = System.Math.Min(Kept(sid).GetValueOrDefault(best, int.MaxValue), int.Parse(time));
			}
		lock (keptItems)
		{
			if (sid == null || !keptItems.TryGetValue(sid, out kept))
				return body;
			if (name == "updatechardeck")
			{
				for (int i = 0; i < teamSlots.Length; i++)
					kept.login[teamSlots[i]] = long.Parse(args["csn_" + (i + 1)]);
				return body;
			}
			if (name != "gameovernew" && name != "gameoverfailed" || !args.ContainsKey("coin") || (int?)(reply = JsonNode.Parse(body).AsObject())["err"] != 0)
				return body;
			detail = reply["detail"] as JsonObject ?? reply;
			long dropped = (detail["dropitemlist"]?.AsArray() ?? new JsonArray()).Where(d => (int)d["msg_type"] == 2).Sum(d => (long)d["qty"]);
			detail["coin"] = Pay(sid, "coin", -(long.Parse(args["coin"]) + dropped));
			JsonArray team = new JsonArray();
			foreach (string slot in teamSlots)
			{
				if (!kept.characters.TryGetValue(kept.login[slot]?.ToString() ?? "", out JsonNode character))
					continue;
				int exp = (int?)character["exp"] ?? 0;
				if (exp < ((int?)character["max_exp"] ?? int.MaxValue))
					character["exp"] = exp += int.Parse(args.GetValueOrDefault("exp", "0"));
				team.Add(new JsonObject { ["csn"] = (long)character["csn"], ["exp"] = exp, ["lv"] = Level(exp) });
			}
			detail["updatecharacter"] = team;
		}
		lock (progress)
			if (detail["mission_list"] is JsonArray missions)
				foreach (JsonNode mission in missions.Where(m => Kept(sid).ContainsKey("done." + m["mission_id"])).ToList())
					missions.Remove(mission);
		return reply.ToJsonString(relaxed);
	}
}
