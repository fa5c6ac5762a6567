// What a player's requests changed, kept by the web server stand-in for the session, so that the
// player's later replies show it in place of the data file's values: the missions that a reply
// reported done and the mission rewards taken (getmissionlist), the run's mails and those read (getmessagelist;
// readmessage gives each mail's coins, crystals or keys to the purse, once, and answers the
// balances), the friend requests accepted or refused and the friends deleted (friendlist), the
// training steps of a character and of its equipment (enchantoriental, enchantorientalitem: each
// step the one after the last, for the step's coins) and the raids started of each raid type
// (startraid, raidover, raidoverfailed, getraidstatus).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public sealed partial class WebServer
{
	// Each player's kept values by session id: "done.ID" and "reward.ID" (missions), "read.SN"
	// (mails), "friend.USN" (1 accepted, 0 refused or deleted), "training.CSN" and
	// "training.CSN.SUBCATEGORY" (steps), "raid.TYPE" (raids started).
	readonly Dictionary<string, Dictionary<string, int>> progress = new Dictionary<string, Dictionary<string, int>>();
	// Each player's mails of the run (message_list rows), by session id.
	readonly Dictionary<string, List<JsonNode>> mails = new Dictionary<string, List<JsonNode>>();

	// The calls whose reply shows a kept value, and those that only change one.
	static readonly string[] progressShown = { "getmissionlist", "getmessagelist", "friendlist", "enchantoriental", "enchantorientalitem", "startraid", "raidover", "raidoverfailed", "getraidstatus", "readmessage", "getluckybageventreward" };
	static readonly string[] progressKept = { "getmissionreward", "acceptfriend", "refusefriend", "deletefriend" };
	// The calls whose rewards go to the mailbox (Rewards).
	static readonly string[] mailed = { "eventrpsplay", "eventoxquizanswer", "bingoopen", "getaccloginreward", "trade" };

	string Progress(string name, Dictionary<string, string> args, string body)
	{
		body = Tally(name, args, body);
		string sid, value;
		JsonObject reply;
		if (!args.TryGetValue("sid", out sid) || !(progressShown.Contains(name) || progressKept.Contains(name) || mailed.Contains(name) || body.Contains("\"mission_list\"")))
			return body;
		if ((reply = JsonNode.Parse(body) as JsonObject) == null || (reply["err"] != null && (int)reply["err"] != 0))
			return body;
		JsonObject detail = reply["detail"] as JsonObject ?? reply;
		lock (progress)
		{
			Dictionary<string, int> kept = Kept(sid);
			List<JsonNode> run = Mails(sid);
			// Each reward named joins the mailbox: keys on the KEY tab (0), the others on the OTHER tab (3).
			foreach ((int type, int id, int qty) in Rewards(name, detail))
				run.Add(new JsonObject { ["sn"] = 1001 + run.Count, ["msg_type"] = type, ["msg_value"] = id, ["qty"] = qty, ["send_nick"] = "GM", ["remain_sec"] = 604800 });
			if (detail["mission_list"] is JsonArray done)
				foreach (JsonNode mission in done)
					if ((bool?)mission["accomplish_yn"] == true)
						kept["done." + mission["mission_id"]] = 1;
			if (name == "getmissionreward" && args.TryGetValue("id", out value))
			{
				kept["reward." + value] = 1;
				// A bingo mission's (bingostatus's mission_data): cur_qty, the bingo's keys with its reward.
				JsonObject board = Status("bingostatus", args);
				if (board["mission_data"].AsArray().Any(m => m["mission_id"].ToString() == value))
				{
					reply["reward_list"][0]["cur_qty"] = BingoKeys(board, kept);
					return reply.ToJsonString(relaxed);
				}
			}
			else if (name == "readmessage" && args.TryGetValue("sn", out value))
			{
				// Each mail not read before gives its reward (its tab's message list: msg_type, qty) to
				// the purse: coins (2), crystals (4) or keys (5).
				JsonNode[] mails = Enumerable.Range(0, 5).SelectMany(tab => Status("getmessagelist", new Dictionary<string, string>(args) { ["tab"] = tab.ToString() })["message_list"].AsArray()).Concat(run).ToArray();
				foreach (string sn in value.Split(',').Where(sn => !kept.ContainsKey("read." + sn)))
				{
					kept["read." + sn] = 1;
					JsonNode mail = mails.FirstOrDefault(m => m["sn"].ToString() == sn);
					if ((int?)mail?["msg_type"] is 2 or 4 or 5)
						Pay(sid, null, (int)mail["msg_type"], 0, -(int)mail["qty"]);
				}
				foreach (string money in new[] { "coin", "cash", "life" })
					detail[money] = Pay(sid, money, 0);
			}
			else if (progressKept.Contains(name) && args.TryGetValue("fusn", out value))
				kept["friend." + value] = name == "acceptfriend" ? 1 : 0;
			else if (name == "enchantoriental" || name == "enchantorientalitem")
			{
				string key = "training." + args["csn"] + (name == "enchantorientalitem" ? "." + args["subcategory"] : "");
				// The step's coins (Items.cs), taken from the purse.
				long coin = PayTraining(name, args, kept.GetValueOrDefault(key) + 1);
				if (coin < 0)
					return Refusal("not-enough-coin");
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
			else if (name == "getluckybageventreward")
			{
				// The bag asked for, its coins, crystals or keys paid into the purse.
				detail["luckybag_type"] = int.Parse(args["luckybag_type"]);
				foreach (JsonNode reward in detail["reward_list"].AsArray())
					if ((int)reward["msg_type"] is 2 or 4 or 5)
						Pay(sid, null, (int)reward["msg_type"], 0, -(int)reward["qty"]);
				detail["coin"] = Pay(sid, "coin", 0);
				detail["cash"] = Pay(sid, "cash", 0);
			}
			else if (name == "getraidstatus")
				foreach (JsonNode raid in detail["raidPlayInfo"]["raidInfoList"].AsArray())
				{
					raid["raid_play_count"] = kept.GetValueOrDefault("raid." + raid["raid_type"]);
					raid["raid_tot_play_count"] = kept.GetValueOrDefault("raid." + raid["raid_type"]);
				}
			else if (name == "getmissionlist")
			{
				detail["next0am"] = ((long)detail["now"] / 86400 + 1) * 86400;	// the next midnight (UTC)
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
				// The weekly count mission (common_data's WeeklyCountMissionID), counted up to the weekly
				// missions (missionList.txt's category 2) done.
				string count = JsonNode.Parse(Read(System.IO.Path.Combine("files", "versionlist.txt")))["common_data"]["WeeklyCountMissionID"].ToString();
				JsonNode weekly = missions.FirstOrDefault(m => m["mission_id"].ToString() == count);
				if (weekly != null)
					Counted(weekly, missions.Count(m => (bool?)m["accomplish_yn"] == true && (int?)Row("missionList.txt", r => r["id"].ToString() == m["mission_id"].ToString())?["category"] == 2),
						(int)Row("missionList.txt", r => r["id"].ToString() == count)["cond1"], kept);
			}
			else if (name == "getmessagelist")
			{
				JsonArray mails = detail["message_list"].AsArray();
				foreach (JsonNode mail in run.Where(m => ((int)m["msg_type"] == 5 ? "0" : "3") == args.GetValueOrDefault("tab")))
				{
					mails.Add(mail.DeepClone());
					detail["unread_msg_cnt"] = (int)detail["unread_msg_cnt"] + 1;
				}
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
				// The players added in the run, while still friends: their searchuser rows.
				foreach (KeyValuePair<string, int> added in kept.Where(k => k.Key.StartsWith("added.") && kept["friend." + k.Value] == 1).ToList())
				{
					JsonObject row = SearchUser(added.Key.Substring(6), null);
					row.Remove("err");
					row["login_dt"] = row["now"]?.DeepClone();
					row.Remove("now");
					row["state"] = 1;	// FRIEND_STATE.ISFRIEND
					friends.Add(row);
				}
			}
			if (!progressShown.Contains(name))
				return body;
		}
		return reply.ToJsonString(relaxed);
	}

	// The events played, the arena's attacks and the friends of the run, kept with the rest ("rps":
	// rounds, "bingo": cells opened, "oxquiz" and "oxquiz.points": answers and points won,
	// "likability" and "speech": likability given and questions answered, "arena": fights started,
	// less those bought back, "friend.USN": 1 for a player added). Each reply answers from its status
	// file (the event's or the arena's state before the run) moved on by what the run did:
	// - eventrpsplay: the server plays its data file's hand, the result follows the two hands, and each
	//   round takes the version reply's eventRPSPrice from eventrpsstatus's anniversary coins;
	// - bingoopen: the first cell not yet open, a key less, a drop for each line the cell fills (the data
	//   file's drop); with no key left the code's refusal, not-enough-key; bingostatus: cells, keys, drops,
	//   and its missions (mission_data) done by the cells opened, their rewards taken (reward.ID); each
	//   mission reward taken adds its keys (getmissionreward's cur_qty: the keys held then);
	// - eventoxquizanswer: the next question, the points won added, the day's count up by one;
	// - getlikabilityeventspeech: the answer's likability added, the next speech, the count up by one;
	//   getlikabilityeventgift: the gift's likability added; getlikabilityeventstatus: the level
	//   missions reached by it done, those whose reward the run took (reward.ID) rewarded;
	// - arenabattlestart: an attack of the day used (atk_cnt), as getarenasummary then reports;
	//   arenaattackcountrecharge: the day's attacks bought back (atk_cnt 0) for arenaRechargePrice
	//   crystals from the purse (Purse.cs), the balance left in cash; short, the code's not-enough-cash;
	// - searchuser: a nickname that no data file names is a player of the run, else no user (the
	//   default data file's refusal); addfriend: the player found is a friend ("added.NICK": its usn,
	//   for friendlist's rows); sendfriendshippoint:
	//   the player named (target_usn), or for all (send_type 1) the friends added or accepted.
	// The arena's recharge price in crystals: no table, list or text of the client holds one.
	const int arenaRechargePrice = 50;
	static readonly string[] tallied = { "eventrpsstatus", "eventrpsplay", "bingostatus", "bingoopen", "eventoxquizstatus", "eventoxquizanswer", "getlikabilityeventstatus", "getlikabilityeventspeech", "getlikabilityeventgift", "getarenasummary", "arenabattlestart", "arenaattackcountrecharge", "searchuser", "addfriend", "sendfriendshippoint" };

	string Tally(string name, Dictionary<string, string> args, string body)
	{
		string sid, value;
		JsonObject reply;
		if (!args.TryGetValue("sid", out sid) || !tallied.Contains(name) || (reply = JsonNode.Parse(body) as JsonObject) == null)
			return body;
		if (name == "searchuser")
			return (SearchUser(args["nick"], reply) ?? reply).ToJsonString(relaxed);
		if ((int?)reply["err"] != 0)
			return body;
		JsonObject detail = reply["detail"] as JsonObject ?? reply;
		lock (progress)
		{
			Dictionary<string, int> kept = Kept(sid);
			switch (name)
			{
			case "eventrpsplay":
				int mine = int.Parse(args["select"]), theirs = (int)detail["enemy_select"];
				detail["result"] = new[] { 1, 2, 0 }[(mine - theirs + 3) % 3];	// a draw, a win, a loss
				kept["rps"] = kept.GetValueOrDefault("rps") + 1;
				goto case "eventrpsstatus";
			case "eventrpsstatus":
				int price = (int)JsonNode.Parse(Read(System.IO.Path.Combine("files", "versionlist.txt")))["common_data"]["eventRPSPrice"];
				detail["anniversary_coin"] = (int)Status("eventrpsstatus", args)["anniversary_coin"] - price * kept.GetValueOrDefault("rps");
				break;
			case "bingostatus":
			case "bingoopen":
				JsonObject board = Status("bingostatus", args);
				List<int> open = board["open_num"].ToString().Split(',', System.StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
				List<int> closed = Enumerable.Range(1, 25).Except(open).ToList();
				int opened = kept.GetValueOrDefault("bingo"), keys = BingoKeys(board, kept);
				open.AddRange(closed.Take(opened));
				if (name == "bingostatus")
				{
					detail["open_num"] = string.Join(",", open);
					detail["get_drop"] = string.Join(",", BingoDrops(open));
					// The bingo's missions, counted up to their cells opened (missionList.txt's cond1).
					foreach (JsonNode mission in detail["mission_data"].AsArray())
						Counted(mission, opened, (int)Row("missionList.txt", r => r["id"].ToString() == mission["mission_id"].ToString())["cond1"], kept);
				}
				else if (keys <= 0 || opened == closed.Count)
					return Refusal(keys <= 0 ? "not-enough-key" : "already-all-open");
				else
				{
					List<int> before = BingoDrops(open).ToList();
					open.Add(closed[opened]);
					detail["open_num"] = closed[opened];
					kept["bingo"] = opened + 1;
					keys--;
					JsonNode drop = detail["reward_data"][0];
					detail["reward_data"] = new JsonArray(BingoDrops(open).Except(before).Select(index => { JsonNode line = drop.DeepClone(); line["index"] = index; return line; }).ToArray());
				}
				detail["bingo_Key"] = keys;
				break;
			case "eventoxquizanswer":
				kept["oxquiz"] = kept.GetValueOrDefault("oxquiz") + 1;
				kept["oxquiz.points"] = kept.GetValueOrDefault("oxquiz.points") + (int)detail["get_point"];
				goto case "eventoxquizstatus";
			case "eventoxquizstatus":
				JsonObject quiz = Status("eventoxquizstatus", args);
				detail["quiz_id"] = (int)quiz["quiz_id"] + kept.GetValueOrDefault("oxquiz");
				detail["total_point"] = (int)quiz["total_point"] + kept.GetValueOrDefault("oxquiz.points");
				detail["today_count"] = (int)quiz["today_count"] + kept.GetValueOrDefault("oxquiz");
				break;
			case "getlikabilityeventgift":
				kept["likability"] = kept.GetValueOrDefault("likability") + (int)detail["likability_value"];
				goto case "getlikabilityeventstatus";
			case "getlikabilityeventspeech":
				kept["likability"] = kept.GetValueOrDefault("likability") + int.Parse(args["reward_likability_value"]);
				kept["speech"] = kept.GetValueOrDefault("speech") + 1;
				goto case "getlikabilityeventstatus";
			case "getlikabilityeventstatus":
				JsonObject likability = Status("getlikabilityeventstatus", args);
				detail["likability_value"] = (int)likability["likability_value"] + kept.GetValueOrDefault("likability");
				if (name == "getlikabilityeventgift")
					break;
				detail["speech_id"] = (int)likability["speech_id"] + kept.GetValueOrDefault("speech");
				detail["speech_today_cnt"] = (int)likability["speech_today_cnt"] + kept.GetValueOrDefault("speech");
				// The level missions (missionList.txt's), counted up to their likability (cond1).
				foreach (JsonNode mission in detail["lv_mission_list"]?.AsArray() ?? new JsonArray())
					Counted(mission, (int)detail["likability_value"], (int)Row("missionList.txt", r => r["id"].ToString() == mission["mission_id"].ToString())["cond1"], kept);
				break;
			case "arenabattlestart":
				kept["arena"] = kept.GetValueOrDefault("arena") + 1;
				goto case "getarenasummary";
			case "arenaattackcountrecharge":
				long left = Pay(sid, "cash", arenaRechargePrice);
				if (left < 0)
					return Refusal("not-enough-cash");
				detail["cash"] = left;
				kept["arena"] = -(int)Status("getarenasummary", args)["atk_cnt"];
				goto case "getarenasummary";
			case "getarenasummary":
				detail["atk_cnt"] = (int)Status("getarenasummary", args)["atk_cnt"] + kept.GetValueOrDefault("arena");
				break;
			case "addfriend":
				JsonObject found = SearchUser(args["nick"], null);
				if (found != null)
				{
					kept["friend." + found["usn"]] = 1;
					kept["added." + args["nick"]] = int.Parse(found["usn"].ToString());
				}
				return body;
			case "sendfriendshippoint":
				IEnumerable<string> sent = args.TryGetValue("target_usn", out value) ? new[] { value }
					: args.GetValueOrDefault("send_type") == "1" ? kept.Where(k => k.Key.StartsWith("friend.") && k.Value == 1).Select(k => k.Key.Substring(7)) : new string[0];
				detail["send_result"] = new JsonArray(sent.Select(usn => (JsonNode)new JsonObject { ["usn"] = long.Parse(usn), ["block_message"] = false, ["is_send"] = 1 }).ToArray());
				break;
			}
		}
		return reply.ToJsonString(relaxed);
	}

	// The rewards that a reply names, as mails' (msg_type, msg_value, qty): a round's or a right
	// answer's (eventrpsplay, eventoxquizanswer), the lines' drops (bingoopen), the days' items
	// (getaccloginreward) and a trade's goods but raid coins, which Items.cs keeps.
	static IEnumerable<(int, int, int)> Rewards(string name, JsonObject detail)
	{
		if ((name == "eventrpsplay" || name == "eventoxquizanswer") && detail["reward"] is JsonObject reward)
			yield return ((int)reward["msg_type"], (int)reward["msg_value"], (int)reward["qty"]);
		else if (name == "bingoopen")
			foreach (JsonNode drop in detail["reward_data"].AsArray())
				yield return ((int)drop["reward_type"], (int)drop["reward_id"], (int)drop["reward_qty"]);
		else if (name == "getaccloginreward")
			foreach (JsonNode item in detail["acc_login_reward"].AsArray().SelectMany(day => day["reward_list"].AsArray()))
				yield return ((int)item["item_type"], (int)item["item_id"], (int)item["item_count"]);
		else if (name == "trade" && (int)detail["reward_type"] != 45)
			yield return ((int)detail["reward_type"], (int)detail["reward_id"], (int)detail["reward_qty"]);
	}

	// A mission's row counted up to what it needs: its count, whether it is done, and whether the run
	// took its reward (reward.ID).
	static void Counted(JsonNode mission, int count, int need, Dictionary<string, int> kept)
	{
		mission["acc_cnt"] = System.Math.Min(count, need);
		mission["accomplish_yn"] = count >= need;
		mission["reward_yn"] = kept.ContainsKey("reward." + mission["mission_id"]);
	}

	// The player's mails of the run (under the lock of progress).
	List<JsonNode> Mails(string sid)
	{
		List<JsonNode> run;
		if (!mails.TryGetValue(sid, out run))
			mails[sid] = run = new List<JsonNode>();
		return run;
	}

	// The player's kept values (under the lock of progress).
	Dictionary<string, int> Kept(string sid)
	{
		Dictionary<string, int> kept;
		if (!progress.TryGetValue(sid, out kept))
			progress[sid] = kept = new Dictionary<string, int>();
		return kept;
	}

	// A status file's values (its detail) as they stand before the run.
	JsonObject Status(string name, Dictionary<string, string> args)
	{
		JsonObject status = JsonNode.Parse(Fill(ReadApi(name, args), args)).AsObject();
		return status["detail"] as JsonObject ?? status;
	}

	// The bingo's keys: its status file's, and those of its missions (mission_data) whose reward the
	// run took (missionList.txt's reward_qty), less the cells the run opened (under the lock of progress).
	static int BingoKeys(JsonObject board, Dictionary<string, int> kept)
	{
		return (int)board["bingo_Key"] - kept.GetValueOrDefault("bingo") + board["mission_data"].AsArray()
			.Where(m => kept.ContainsKey("reward." + m["mission_id"])).Sum(m => (int)Row("missionList.txt", r => r["id"].ToString() == m["mission_id"].ToString())["reward_qty"]);
	}

	// The bingo lines full of open cells, by their drop's number (the code's stamps, 1-based): row
	// R (0-4) R + 2, column C 12 - C, the diagonal from cell 1 7, the one from cell 5 1.
	static IEnumerable<int> BingoDrops(List<int> open)
	{
		for (int i = 0; i < 5; i++)
		{
			if (Enumerable.Range(0, 5).All(j => open.Contains(i * 5 + j + 1)))
				yield return i + 2;
			if (Enumerable.Range(0, 5).All(j => open.Contains(j * 5 + i + 1)))
				yield return 12 - i;
		}
		if (Enumerable.Range(0, 5).All(j => open.Contains(j * 6 + 1)))
			yield return 7;
		if (Enumerable.Range(1, 5).All(j => open.Contains(j * 4 + 1)))
			yield return 1;
	}

	// The player that searchuser finds by nickname: the data file's (reply, or read here when null),
	// else a player of the run (its login's first character), else null.
	JsonObject SearchUser(string nick, JsonObject reply)
	{
		var search = new Dictionary<string, string> { ["nick"] = nick };
		reply = reply ?? JsonNode.Parse(Fill(ReadApi("searchuser", search), search)).AsObject();
		if ((int?)reply["err"] == 0)
			return reply;
		lock (players)
			foreach (var player in players.Values.Where(p => p.nick == nick))
			{
				search["usn"] = player.usn.ToString();
				JsonNode login = JsonNode.Parse(Fill(ReadApi("login", search), search));
				return new JsonObject { ["err"] = 0, ["now"] = login["now"]?.DeepClone(), ["nick"] = nick, ["ctype"] = login["characters"][0]["ctype"].DeepClone(), ["usn"] = player.usn, ["costume_id"] = 0, ["enchant_lv"] = 0 };
			}
		return null;
	}
}

