// The guild occupation war's lobby as the web server stand-in keeps it for each session: the sign-up
// (capturerankbattleapply, a manager's only, in the sign-up phase: else the code's permission-denied,
// invalid-battlestatus-*), which getcaptureinfo reports afterwards as is_apply; the members'
// readiness (getcapturereadyinfo), from the kept guild;
// the defence orb's points (guilddefenseorbpointinfo, and getcaptureinfo's orb_level), which a charge
// (guilddefenseorbcharge) adds to for the characters it names, and the members' charges
// (guilddefenseorbpointmemberlist); the voice talk's roles (getcapturevoicetalkroleinfo: the kept
// guild's members, the master the speaker until the master saves the speakers,
// savecapturevoicetalkspeaker); an ended war's result (getcaptureresult: the kept guild's members)
// and reward (getcapturereward: its coins and crystals to the purse), which getcaptureinfo then
// reports no more (has_rank_result, has_ranking_reward); the friendly war's guild search (the
// recommended guilds, getfriendshiprecommendguild's, by name) and its invitations sent and received
// (the data files'), less those the guild cancelled or refused.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public sealed partial class WebServer
{
	// The war's state that the run changed, by session id.
	sealed class KeptWar
	{
		public bool applied;
		// The defence orb's points, and the player's share of them.
		public int orbPoints, charged;
		// The voice talk's speakers (usns) the master saved; null: the master alone.
		public HashSet<string> speakers;
		// The ended war's result was shown, its reward taken.
		public bool resultSeen, rewardTaken;
		// The friendly war's invitations the guild cancelled (sent) or refused (received), by gid.
		public readonly HashSet<string> dropped = new HashSet<string>();
	}

	readonly Dictionary<string, KeptWar> wars = new Dictionary<string, KeptWar>();

	// The members of the player's kept guild (else the player alone) with their war teams: the
	// player's, the one its war login hands out (getcaptureloginhash's deck_info); the others set none.
	JsonObject ReadyInfo(string sid, Dictionary<string, string> args)
	{
		JsonArray members = Members(sid, args);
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

	// The members of the player's kept guild, else the player alone.
	JsonArray Members(string sid, Dictionary<string, string> args)
	{
		lock (guilds)
			return guilds.TryGetValue(sid, out JsonObject guild) ? guild["members"].DeepClone().AsArray()
				: new JsonArray(new JsonObject { ["usn"] = long.Parse(args["usn"]), ["nick"] = args["nick"], ["member_grade"] = int.Parse(args["guild.member_grade"]), ["ctype"] = 0 });
	}

	string GuildWar(string name, Dictionary<string, string> args, string body)
	{
		string sid;
		string[] invites = { "getfriendshipsearchguild", "getinvitefriendshipapplylist", "cancelinvitefriendshipapply", "getinvitefriendshiplist", "rejectinvitefriendshipapply" };
		if (!args.TryGetValue("sid", out sid) || !(name.StartsWith("getcapture") || name.StartsWith("capture") || name.StartsWith("guilddefenseorb") || name == "savecapturevoicetalkspeaker" || invites.Contains(name)))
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
				// Signed up in the sign-up phase only (the guild's getcaptureinfo state: READY), else
				// the code's invalid-battlestatus-matching, -ongoing, -calculate.
				int state = (int)JsonNode.Parse(Fill(ReadApi("getcaptureinfo", args), args))["detail"]["state"];
				if (state != 0)
					return Refusal("invalid-battlestatus-" + (state == 1 ? "matching" : state == 2 ? "ongoing" : "calculate"));
				war.applied = true;
			}
			if (name == "getcaptureinfo" && war.applied)
				reply["detail"]["is_apply"] = true;
			// The orb's level: the last of the point info's levels whose points it holds.
			JsonNode orb = JsonNode.Parse(Fill(Read(System.IO.Path.Combine("api", "guilddefenseorbpointinfo.json")), args))["detail"];
			JsonArray levels = orb["defense_orb_level"].AsArray();
			int level = levels.Count(l => (int)l["total_point"] <= war.orbPoints), most = levels.Max(l => (int)l["total_point"]);
			if (name == "getcaptureinfo")
				reply["detail"]["orb_level"] = level;
			if (name == "guilddefenseorbpointinfo")
			{
				// Charged while the day lasts.
				reply["detail"]["charge_end_dt"] = (long)reply["now"] + 86400;
				reply["detail"]["marble_exp"] = war.orbPoints;
				reply["detail"]["marble_level"] = level;
			}
			if (name == "guilddefenseorbcharge")
			{
				// Each character given adds its grade's points (the same for every grade), up to the
				// last level's.
				if (war.orbPoints >= most)
					return Refusal("already-max-charge-point");
				string[] csns = args.GetValueOrDefault("csns", "").Split(',', System.StringSplitOptions.RemoveEmptyEntries);
				int added = System.Math.Min(most - war.orbPoints, csns.Length * (int)orb["defense_orb_charge"][0]["charge_point"]);
				war.orbPoints += added;
				war.charged += added;
				JsonNode detail = reply["detail"];
				detail["guild_defende_orb_point"] = war.orbPoints;
				detail["add_charge_point"] = added;
				detail["source_csns"] = new JsonArray(csns.Select(c => (JsonNode)new JsonObject { ["csn"] = long.Parse(c) }).ToArray());
			}
			if (name == "guilddefenseorbpointmemberlist")
			{
				// The kept guild's members (else the player alone), the player with its charges.
				JsonArray members = Members(sid, args);
				reply["detail"]["member_list"] = new JsonArray(members.Select(m => (JsonNode)new JsonObject
				{
					["usn"] = m["usn"].DeepClone(), ["nick"] = m["nick"].DeepClone(), ["status_ctype"] = m["ctype"].DeepClone(),
					["point"] = m["usn"].ToString() == args["usn"] ? war.charged : 0,
				}).ToArray());
			}
			if (name == "getcaptureinfo")
			{
				// A war's result shows once, its reward is taken once.
				if (war.resultSeen)
					reply["detail"].AsObject().Remove("has_rank_result");
				if (war.rewardTaken)
					reply["detail"].AsObject().Remove("has_ranking_reward");
			}
			if (name == "getcaptureresult")
			{
				war.resultSeen = true;
				JsonObject result = reply["detail"]["rank_match_result"].AsObject();
				result["members"] = new JsonArray(Members(sid, args).Select(m => (JsonNode)new JsonObject
				{
					["usn"] = m["usn"].DeepClone(), ["nick"] = m["nick"].DeepClone(), ["ctype"] = m["ctype"].DeepClone(),
					["contribute"] = m["usn"].ToString() == args["usn"] ? (int)result["info"]["point"] : 0,
				}).ToArray());
			}
			if (name == "getcapturereward")
			{
				// The reward of the ended war (reward_type 2, ranked): its rows' coins and crystals
				// join the purse.
				if (war.rewardTaken)
					return Refusal("fail-to-reward");
				foreach (JsonNode row in reply["detail"]["reward_list"].AsArray())
				{
					string money = (int)row["msg_type"] == 2 ? "coin" : "cash";	// REWARD_TYPE.COIN, CASH
					long left = Pay(sid, money, -(int)row["qty"]);
					row["cur_qty"] = left;
					reply["detail"][money] = left;
				}
				war.rewardTaken = true;
			}
			if (name == "getfriendshipsearchguild")
			{
				// The recommended guilds whose name holds the name typed.
				string typed = args.GetValueOrDefault("guild_name", "");
				reply["detail"]["guild_list"] = new JsonArray(JsonNode.Parse(Fill(ReadApi("getfriendshiprecommendguild", args), args))["detail"]["guild_list"].AsArray()
					.Where(g => g["guild_name"].ToString().Contains(typed, System.StringComparison.OrdinalIgnoreCase)).Select(g => g.DeepClone()).ToArray());
			}
			if (name == "cancelinvitefriendshipapply" || name == "rejectinvitefriendshipapply")
				war.dropped.Add(args.GetValueOrDefault("opponent_gid"));
			if (name.Contains("invitefriendship"))
			{
				// The invitations sent (apply_list) or received (invite_list) of the stand-in world, but
				// those the guild cancelled or refused.
				string list = name.Contains("apply") ? "apply_list" : "invite_list";
				reply["detail"][list] = new JsonArray(JsonNode.Parse(Fill(ReadApi(list == "apply_list" ? "getinvitefriendshipapplylist" : "getinvitefriendshiplist", args), args))["detail"][list].AsArray()
					.Where(g => !war.dropped.Contains(g["guild_no"].ToString())).Select(g => g.DeepClone()).ToArray());
			}
			if (name == "savecapturevoicetalkspeaker")
			{
				if (args.GetValueOrDefault("guild.member_grade") != "0")
					return Refusal("permission-denied");
				war.speakers = new HashSet<string>(args.GetValueOrDefault("src_usns", "").Split(',', System.StringSplitOptions.RemoveEmptyEntries));
			}
			if (name == "getcapturevoicetalkroleinfo")
			{
				// The kept guild's members, each a speaker or a listener.
				JsonArray members;
				lock (guilds)
					members = guilds.TryGetValue(sid, out JsonObject guild) ? guild["members"].AsArray() : null;
				if (members != null)
					reply["detail"] = new JsonArray(members.Select(m => (JsonNode)new JsonObject
					{
						["usn"] = m["usn"].DeepClone(), ["nick"] = m["nick"].DeepClone(), ["member_grade"] = m["member_grade"].DeepClone(),
						["is_voice_talk"] = war.speakers == null ? (int)m["member_grade"] == 0 : war.speakers.Contains(m["usn"].ToString()),
					}).ToArray());
			}
			if (name == "getcapturereadyinfo")
				reply["detail"] = ReadyInfo(sid, args);
		}
		return reply.ToJsonString(relaxed);
	}
}
