// The guild occupation war's lobby as the web server stand-in keeps it for each session: the sign-up
// (capturerankbattleapply, a manager's only: else the code's permission-denied), which getcaptureinfo
// reports afterwards as is_apply; the members' readiness (getcapturereadyinfo), from the kept guild.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public sealed partial class WebServer
{
	// The war's state that the run changed, by session id.
	sealed class KeptWar
	{
		public bool applied;
	}

	readonly Dictionary<string, KeptWar> wars = new Dictionary<string, KeptWar>();

	// The members of the player's kept guild (else the player alone) with their war teams: the
	// player's, the one its war login hands out (getcaptureloginhash's deck_info); the others set none.
	JsonObject ReadyInfo(string sid, Dictionary<string, string> args)
	{
		JsonArray members;
		lock (guilds)
			members = guilds.TryGetValue(sid, out JsonObject guild) ? guild["members"].DeepClone().AsArray()
				: new JsonArray(new JsonObject { ["usn"] = long.Parse(args["usn"]), ["nick"] = args["nick"], ["member_grade"] = int.Parse(args["guild.member_grade"]), ["ctype"] = 0 });
		JsonObject decks = JsonNode.Parse(Fill(ReadApi("getcaptureloginhash", args), args))["detail"]["deck_info"].AsObject();
		JsonArray rows = new JsonArray();
		foreach (JsonNode member in members)
		{
			JsonObject row = new JsonObject
			{
				["usn"] = member["usn"].DeepClone(), ["nick"] = member["nick"].DeepClone(), ["member_grade"] = member["member_grade"].DeepClone(),
				["enchant_lv"] = (int?)member["enchant_lv"] ?? 0, ["block_info"] = 0, ["ThumbnailID"] = member["ctype"].DeepClone(),
			};
			if (member["usn"].ToString() == args["usn"])
				foreach (var pair in decks)
					if (pair.Key.StartsWith("deck_"))
						row[pair.Key] = pair.Value.ToJsonString();
			rows.Add(row);
		}
		return new JsonObject { ["member_cnt"] = members.Count, ["capture_members"] = rows };
	}

	string GuildWar(string name, Dictionary<string, string> args, string body)
	{
		string sid;
		if (!args.TryGetValue("sid", out sid) || !(name.StartsWith("getcapture") || name.StartsWith("capture")))
			return body;
		JsonObject reply = JsonNode.Parse(body) as JsonObject;
		if (reply == null || (int?)reply["err"] != 0)
			return body;
		KeptWar war;
		lock (wars)
		{
			if (!wars.TryGetValue(sid, out war))
				wars[sid] = war = new KeptWar();
			if (name == "capturerankbattleapply")
			{
				// GuildGradeType: MASTER 0, SUB_MASTER 2.
				string grade = args.GetValueOrDefault("guild.member_grade");
				if (grade != "0" && grade != "2")
					return Refusal("permission-denied");
				war.applied = true;
			}
			if (name == "getcaptureinfo" && war.applied)
				reply["detail"]["is_apply"] = true;
			if (name == "getcapturereadyinfo")
				reply["detail"] = ReadyInfo(sid, args);
		}
		return reply.ToJsonString(relaxed);
	}
}
