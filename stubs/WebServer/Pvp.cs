// The PvP rank lists as the web server stand-in answers them: the stand-in world's ladder (the rows
// of data/api/getpvpranklist.json, best first) with the player's own row (its nick and usn) at the
// rank and rating that getpvprank gives it, each row ranked by its place. getpvpranklist answers the
// ladder's page (page, 50 rows a page, as the client's list takes a shorter one for the last),
// getpvpranklistaroundme the rows from five ranks above the player's to five below. Last season's
// reward (PvpReward) is paid once.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

public sealed partial class WebServer
{
	const int pvpPageRows = 50, pvpAroundRows = 5;

	string Pvp(string name, Dictionary<string, string> args, string body)
	{
		if (name == "getpvprank" || name == "getpvpreward")
			return PvpReward(name, args, body);
		if (name != "getpvpranklist" && name != "getpvpranklistaroundme" || !args.ContainsKey("usn"))
			return body;
		JsonObject reply = JsonNode.Parse(body).AsObject();
		JsonNode mine = JsonNode.Parse(Fill(ReadApi("getpvprank", args), args))["myrank"];
		int rank = (int)mine["rank"];
		List<JsonNode> ladder = JsonNode.Parse(Read(Path.Combine("api", "getpvpranklist.json")))["ranklist"].AsArray().Select(row => row.DeepClone()).ToList();
		ladder.Insert(rank - 1, new JsonObject { ["usn"] = long.Parse(args["usn"]), ["nick"] = args["nick"], ["rating"] = (int)mine["rating"] });
		for (int i = 0; i < ladder.Count; i++)
			ladder[i]["rank"] = i + 1;
		int first = name == "getpvpranklist" ? (int.Parse(args.GetValueOrDefault("page", "1")) - 1) * pvpPageRows : System.Math.Max(0, rank - 1 - pvpAroundRows);
		int count = name == "getpvpranklist" ? pvpPageRows : rank + pvpAroundRows - first;
		reply["ranklist"] = new JsonArray(ladder.Skip(first).Take(count).ToArray());
		return reply.ToJsonString(relaxed);
	}

	// The players who took last season's reward, by session id.
	readonly HashSet<string> pvpRewardsTaken = new HashSet<string>();

	// Last season's reward, owed where getpvprank gives a last season's rank or plays (prev_rank,
	// prev_play_cnt) with its reward not taken (reward_rank_yn, reward_playcnt_yn false): getpvpreward
	// sends its reward_list to the mailbox (Progress.cs's mails), once; the later getpvprank replies
	// report it taken, and a getpvpreward with nothing owed is refused (already-rewarded).
	string PvpReward(string name, Dictionary<string, string> args, string body)
	{
		string sid = args.GetValueOrDefault("sid");
		JsonObject reply = JsonNode.Parse(body) as JsonObject;
		if (sid == null || reply == null || (int?)reply["err"] > 0)
			return body;
		JsonNode mine = name == "getpvprank" ? reply["myrank"] : JsonNode.Parse(Fill(ReadApi("getpvprank", args), args))["myrank"];
		lock (pvpRewardsTaken)
		{
			if (name == "getpvprank")
			{
				if (pvpRewardsTaken.Contains(sid))
					(mine["reward_rank_yn"], mine["reward_playcnt_yn"]) = (true, true);
				return reply.ToJsonString(relaxed);
			}
			bool owed = ((int)mine["prev_rank"] > 0 || (int)mine["prev_play_cnt"] > 0) && !((bool)mine["reward_rank_yn"] && (bool)mine["reward_playcnt_yn"]);
			if (!owed || !pvpRewardsTaken.Add(sid))
				return Refusal("already-rewarded");
		}
		lock (progress)
		{
			List<JsonNode> run = Mails(sid);
			foreach (JsonNode reward in reply["reward_list"].AsArray())
				run.Add(new JsonObject { ["sn"] = 1001 + run.Count, ["msg_type"] = (int)reward["msg_type"], ["msg_value"] = (int)reward["msg_value"], ["qty"] = (int)reward["qty"], ["send_nick"] = "GM", ["remain_sec"] = 604800 });
		}
		return body;
	}
}
