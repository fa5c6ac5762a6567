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
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public sealed partial class WebServer
{
	static readonly string[] teamSlots = { "csn", "slot2csn", "slot3csn" };

	string Stage(string name, Dictionary<string, string> args, string body)
	{
		string sid = args.GetValueOrDefault("sid");
		JsonObject reply, detail;
		KeptItems kept;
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
