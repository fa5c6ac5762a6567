// The guild that a player makes (createguild), kept by the web server stand-in for the session: it
// starts as data/guild.json filled for the player (the name given, the player its master, the
// stand-in world's applicants). A guild call that names its gid (or the state refresh, which names
// none) is answered with the kept values in place of the data file's; the master's acceptance or
// refusal of an applicant moves the applicant to the members or out of the list, a banished
// member leaves the members; the values that the player's other guild calls report (a level-up,
// a buy in the guild shop) are kept, and the monster's foods that the player buys are added to
// the kept stock (monster_feeds), which a feeding takes from. Any reply to the player may name the
// kept values as {guild.KEY}. The board's posts of the run are kept too, each with its own key.
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

public sealed partial class WebServer
{
	// The kept guild of each player, by session id.
	readonly Dictionary<string, JsonObject> guilds = new Dictionary<string, JsonObject>();
	// The board's posts written in the run (keys b1, b2 ...), answered as the board's list.
	readonly JsonArray board = new JsonArray();
	static readonly JsonSerializerOptions relaxed = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	// The kept guild's values for a reply of its player: {guild.KEY} (e.g. {guild.nm}, its name).
	void GuildValues(string sid, Dictionary<string, string> args)
	{
		JsonObject guild;
		lock (guilds)
			if (guilds.TryGetValue(sid, out guild))
				foreach (var pair in guild)
					if (pair.Value is JsonValue)
						args["guild." + pair.Key] = pair.Value.ToString();
	}

	string Guild(string name, Dictionary<string, string> args, string body)
	{
		string sid, gid, musn;
		if (!args.TryGetValue("sid", out sid) || !(name.Contains("guild") || name == "buyshopitem"))
			return body;
		JsonObject reply = JsonNode.Parse(body) as JsonObject;
		JsonObject detail = reply == null ? null : reply["detail"] as JsonObject;
		if (detail == null || (int?)reply["err"] != 0)
			return body;
		JsonObject guild;
		lock (guilds)
		{
			if (name == "createguild")
			{
				args["gid"] = detail["guild_no"].ToString();
				guilds[sid] = JsonNode.Parse(Fill(Read("guild.json"), args)).AsObject();
				return body;
			}
			if (detail["board_list"] is JsonArray posts)
			{
				if (name == "writeguildboard")
					foreach (JsonNode post in posts.ToArray())
					{
						posts.Remove(post);
						post["key"] = "b" + (board.Count + 1);
						board.Add(post);
					}
				detail["board_list"] = board.DeepClone();
				return reply.ToJsonString(relaxed);
			}
			if (!guilds.TryGetValue(sid, out guild))
				return body;
			args.TryGetValue("gid", out gid);
			if (gid == guild["gid"].ToString() || name == "guildstatusrefresh")
			{
				args.TryGetValue("musn", out musn);
				JsonArray applicants = guild["appli_members"].AsArray(), members = guild["members"].AsArray();
				JsonNode applicant = applicants.FirstOrDefault(a => a["usn"].ToString() == musn);
				if (applicant != null && (name == "guildmemberaccept" || name == "guildmemberrefuse"))
				{
					applicants.Remove(applicant);
					applicant["member_grade"] = 1;	// GuildGradeType.NORMAL
					if (name == "guildmemberaccept")
						members.Add(applicant);
				}
				if (name == "guildleavememberforced")
					members.Remove(members.FirstOrDefault(m => m["usn"].ToString() == musn));
				if (name == "guildmonstereat")
				{
					string food = "satiety_feed_" + args["satiety_feed_type"];
					guild["monster_feeds"][food] = (int)guild["monster_feeds"][food] - int.Parse(args["howMany"]);
				}
				foreach (var pair in guild)
					if (detail.ContainsKey(pair.Key))
						detail[pair.Key] = pair.Value.DeepClone();
				if (detail.ContainsKey("cnt"))
					detail["cnt"] = members.Count;
			}
			else if (gid == null)
			{
				foreach (var pair in guild)
					if (pair.Key != "gid" && pair.Value is JsonValue && detail[pair.Key] is JsonValue)
						guild[pair.Key] = detail[pair.Key].DeepClone();
				if (detail["monster_feeds"] is JsonObject bought)
				{
					foreach (var pair in bought)
						guild["monster_feeds"][pair.Key] = (int)guild["monster_feeds"][pair.Key] + (int)pair.Value;
					detail["monster_feeds"] = guild["monster_feeds"].DeepClone();
				}
			}
		}
		return reply.ToJsonString(relaxed);
	}
}
