// The lucky bag event as the web server stand-in answers it for the session, from its status file
// (getluckybageventstatus.json: the event before the run) moved on by what the run did, kept with
// Progress.cs's values ("luckybag.mission.N": slot N's mission after a refresh, "luckybag.refresh":
// refreshes, "luckybag.rewards": mission rewards taken, "luckybag_easy" .. "luckybag_hard": bags
// gained less those opened, "clears": normal stages cleared, "reward.ID": the mission's reward taken):
// - getluckybageventstatus: the three slots' missions (mission_id_1..3) and their state
//   (event_mission_list); a lucky bag mission (missionList.txt's category 27) counts the run's stage
//   clears (gameovernew for a "stage-" game key) up to its cond2 and is done there;
//   with refresh_mission=N, slot N's mission is replaced by the next of its difficulty (the same
//   hundred of ids) for cost_refresh_mission crystals from the purse (short: the code's
//   not-enough-cash), the balance in cash;
// - getluckybageventmissionreward: the mission's bag (its reward_type: 132 easy, 134 normal, 133
//   hard) added to that kind's count, which the reply carries, and the rewards taken counted
//   (current_mission_count);
// - getluckybageventreward: one bag of the kind (is_all: every one) taken from its count (the
//   bag's rewards are paid in Progress.cs); each bag opened gives its file's event_coin, kept
//   ("luckybag.coins"), which the reply and the status carry on top of the status file's; the coin
//   missions (missionList.txt's category 26) are done once the coins reach their cond2, in the
//   reply's mission_list and kept ("done.ID", which getmissionlist reports).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public sealed partial class WebServer
{
	static readonly string[] luckyBags = { "", "luckybag_hard", "luckybag_normal", "luckybag_easy" };	// by EVENT_LUCKYBAG_TYPE

	string LuckyBag(string name, Dictionary<string, string> args, string body)
	{
		string sid = args.GetValueOrDefault("sid"), value;
		JsonObject reply;
		if (sid == null || !name.StartsWith("getluckybagevent") && name != "gameovernew" || (reply = JsonNode.Parse(body) as JsonObject) == null || (int?)reply["err"] != 0)
			return body;
		JsonObject detail = reply["detail"] as JsonObject ?? reply;
		lock (progress)
		{
			Dictionary<string, int> kept = Kept(sid);
			if (name == "gameovernew")
			{
				if (args.GetValueOrDefault("gamekey", "").StartsWith("stage-"))
					kept["clears"] = kept.GetValueOrDefault("clears") + 1;
				return body;
			}
			JsonObject state = Status("getluckybageventstatus", args);
			if (name == "getluckybageventstatus" && args.TryGetValue("refresh_mission", out value))
			{
				long left = Pay(sid, "cash", (int)state["cost_refresh_mission"]);
				if (left < 0)
					return Refusal("not-enough-cash");
				int mission = LuckyBagMission(state, kept, value);
				kept["luckybag.mission." + value] = (int)(Row("missionList.txt", r => (int)r["category"] == 27 && (int)r["id"] / 100 == mission / 100 && (int)r["id"] > mission)
					?? Row("missionList.txt", r => (int)r["category"] == 27 && (int)r["id"] / 100 == mission / 100))["id"];
				kept["luckybag.refresh"] = kept.GetValueOrDefault("luckybag.refresh") + 1;
				detail["cash"] = left;
			}
			else if (name == "getluckybageventmissionreward")
			{
				JsonNode row = Row("missionList.txt", r => r["id"].ToString() == args["mission_id"]);
				int type = (int)row["reward_type"];
				string bag = type == 133 ? "luckybag_hard" : type == 134 ? "luckybag_normal" : "luckybag_easy";
				kept[bag] = kept.GetValueOrDefault(bag) + (int)row["reward_qty"];
				kept["reward." + args["mission_id"]] = 1;
				kept["luckybag.rewards"] = kept.GetValueOrDefault("luckybag.rewards") + 1;
				detail["mission_id"] = int.Parse(args["mission_id"]);
				detail[bag] = (int)state[bag] + kept[bag];
				detail["current_mission_count"] = (int)state["current_mission_count"] + kept["luckybag.rewards"];
				return reply.ToJsonString(relaxed);
			}
			else if (name == "getluckybageventreward")
			{
				string bag = luckyBags[int.Parse(args["luckybag_type"])];
				int held = (int)state[bag] + kept.GetValueOrDefault(bag), opened = args.GetValueOrDefault("is_all") == "1" ? held : 1;
				kept[bag] = kept.GetValueOrDefault(bag) - opened;
				detail[bag] = (int)state[bag] + kept[bag];
				kept["luckybag.coins"] = kept.GetValueOrDefault("luckybag.coins") + (int)detail["event_coin"] * opened;
				int coins = (int)state["event_coin"] + kept["luckybag.coins"];
				detail["event_coin"] = coins;
				List<JsonNode> coinRows = new List<JsonNode>();
				Row("missionList.txt", r => { if ((int)r["category"] == 26) coinRows.Add(r); return false; });
				JsonArray coinMissions = new JsonArray();
				foreach (JsonNode row in coinRows)
				{
					if (coins >= (int)row["cond2"])
						kept["done." + row["id"]] = 1;
					JsonObject mission = new JsonObject { ["mission_id"] = (int)row["id"] };
					Counted(mission, coins, (int)row["cond2"], kept);
					coinMissions.Add(mission);
				}
				detail["mission_list"] = coinMissions;
				return reply.ToJsonString(relaxed);
			}
			else if (name != "getluckybageventstatus")
				return body;
			// The status: the slots' missions, their clears, the bags and counts of the run.
			JsonArray missions = new JsonArray();
			for (int slot = 1; slot <= 3; slot++)
			{
				int mission = LuckyBagMission(state, kept, slot.ToString());
				detail["mission_id_" + slot] = mission;
				JsonObject row = new JsonObject { ["mission_id"] = mission };
				Counted(row, kept.GetValueOrDefault("clears"), (int?)Row("missionList.txt", r => (int)r["id"] == mission)?["cond2"] ?? 0, kept);
				missions.Add(row);
			}
			detail["event_mission_list"] = missions;
			foreach (string bag in luckyBags.Skip(1))
				detail[bag] = (int)state[bag] + kept.GetValueOrDefault(bag);
			detail["event_coin"] = (int)state["event_coin"] + kept.GetValueOrDefault("luckybag.coins");
			detail["refresh_mission_count"] = (int)state["refresh_mission_count"] + kept.GetValueOrDefault("luckybag.refresh");
			detail["current_mission_count"] = (int)state["current_mission_count"] + kept.GetValueOrDefault("luckybag.rewards");
		}
		return reply.ToJsonString(relaxed);
	}

	// Slot N's mission: the one a refresh put there, else the status file's.
	static int LuckyBagMission(JsonObject state, Dictionary<string, int> kept, string slot)
	{
		return kept.GetValueOrDefault("luckybag.mission." + slot, (int)state["mission_id_" + slot]);
	}
}
