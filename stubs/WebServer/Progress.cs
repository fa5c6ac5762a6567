// What a player's requests changed, kept by the web server stand-in for the session, so that the
// player's later replies show it in place of the data file's values: the missions that a reply
// reported done and the mission rewards taken (getmissionlist), the mails read (getmessagelist),
// the friend requests accepted or refused and the friends deleted (friendlist), the training steps
// of a character and of its equipment (enchantoriental, enchantorientalitem: each step the one
// after the last, for the step's coins) and the raids started of each raid type (startraid,
// raidover, raidoverfailed, getraidstatus).
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

public sealed partial class WebServer
{
	// Each player's kept values by session id: "done.ID" and "reward.ID" (missions), "read.SN"
	// (mails), "friend.USN" (1 accepted, 0 refused or deleted), "training.CSN" and
	// "training.CSN.SUBCATEGORY" (steps), "raid.TYPE" (raids started).
	readonly Dictionary<string, Dictionary<string, int>> progress = new Dictionary<string, Dictionary<string, int>>();

	// The calls whose reply shows a kept value, and those that only change one.
	static readonly string[] progressShown = { "getmissionlist", "getmessagelist", "friendlist", "enchantoriental", "enchantorientalitem", "startraid", "raidover", "raidoverfailed", "getraidstatus" };
	static readonly string[] progressKept = { "getmissionreward", "readmessage", "acceptfriend", "refusefriend", "deletefriend" };

	string Progress(string name, Dictionary<string, string> args, string body)
	{
		string sid, value;
		JsonObject reply;
		if (!args.TryGetValue("sid", out sid) || !(progressShown.Contains(name) || progressKept.Contains(name) || body.Contains("\"mission_list\"")))
			return body;
		if ((reply = JsonNode.Parse(body) as JsonObject) == null || (reply["err"] != null && (int)reply["err"] != 0))
			return body;
		JsonObject detail = reply["detail"] as JsonObject ?? reply;
		lock (progress)
		{
			Dictionary<string, int> kept;
			if (!progress.TryGetValue(sid, out kept))
				progress[sid] = kept = new Dictionary<string, int>();
			if (detail["mission_list"] is JsonArray done)
				foreach (JsonNode mission in done)
					if ((bool?)mission["accomplish_yn"] == true)
						kept["done." + mission["mission_id"]] = 1;
			if (name == "getmissionreward" && args.TryGetValue("id", out value))
				kept["reward." + value] = 1;
			else if (name == "readmessage" && args.TryGetValue("sn", out value))
				foreach (string sn in value.Split(','))
					kept["read." + sn] = 1;
			else if (progressKept.Contains(name) && args.TryGetValue("fusn", out value))
				kept["friend." + value] = name == "acceptfriend" ? 1 : 0;
			else if (name == "enchantoriental" || name == "enchantorientalitem")
			{
				string key = "training." + args["csn"] + (name == "enchantorientalitem" ? "." + args["subcategory"] : "");
				// The step's coins (Items.cs), taken from the purse.
				long coin = PayTraining(name, args, kept.GetValueOrDefault(key) + 1);
				if (coin < 0)
					return "{\"err\":1,\"reason\":\"not-enough-coin\"}";
				detail["coin"] = coin;
				detail["enchant_lv"] = kept[key] = kept.GetValueOrDefault(key) + 1;
			}
			else if (name == "startraid" || name == "raidover" || name == "raidoverfailed")
			{
				// The awakening raid's stage (CommonConst.BOSSRAID_STAGEINDEX[2]) is raid type 1, the
				// others type 0; the end of a raid names it by its game key, "raid-STAGE".
				string stage = args.TryGetValue("stage", out value) ? value : args["gamekey"].Substring(5);
				string key = "raid." + (stage == "510101" ? 1 : 0);
				if (name == "startraid")
					detail["raid_tot_play_count"] = kept[key] = kept.GetValueOrDefault(key) + 1;
				detail["raid_play_count"] = kept.GetValueOrDefault(key);
			}
			else if (name == "getraidstatus")
				foreach (JsonNode raid in detail["raidPlayInfo"]["raidInfoList"].AsArray())
				{
					raid["raid_play_count"] = kept.GetValueOrDefault("raid." + raid["raid_type"]);
					raid["raid_tot_play_count"] = kept.GetValueOrDefault("raid." + raid["raid_type"]);
				}
			else if (name == "getmissionlist")
			{
				JsonArray missions = detail["missionlist"].AsArray();
				foreach (string key in kept.Keys.Where(k => k.StartsWith("done.") || k.StartsWith("reward.")))
				{
					int id = int.Parse(key.Substring(key.IndexOf('.') + 1));
					JsonNode mission = missions.FirstOrDefault(m => (int)m["mission_id"] == id);
					if (mission == null)
						missions.Add(mission = new JsonObject { ["mission_id"] = id, ["acc_cnt"] = 1 });
					mission["accomplish_yn"] = true;
					if (key.StartsWith("reward."))
						mission["reward_yn"] = true;
				}
			}
			else if (name == "getmessagelist")
			{
				JsonArray mails = detail["message_list"].AsArray();
				foreach (JsonNode mail in mails.Where(m => kept.ContainsKey("read." + m["sn"])).ToList())
				{
					mails.Remove(mail);
					detail["unread_msg_cnt"] = System.Math.Max(0, (int)detail["unread_msg_cnt"] - 1);
				}
			}
			else if (name == "friendlist")
			{
				JsonArray friends = detail["friend_list"].AsArray();
				foreach (JsonNode friend in friends.ToList())
					if (kept.TryGetValue("friend." + friend["usn"], out int accepted))
					{
						if (accepted == 1)
							friend["state"] = 1;	// FRIEND_STATE.ISFRIEND
						else
							friends.Remove(friend);
					}
			}
			if (!progressShown.Contains(name))
				return body;
		}
		return reply.ToJsonString(new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
	}
}
