// The guild that a player makes (createguild), kept by the web server stand-in for the session: it
// starts as data/guild.json filled for the player (the name given, the player its master, the
// stand-in world's applicants). A guild call that names its gid (or the state refresh, which names
// none) is answered with the kept values in place of the data file's; the master's acceptance or
// refusal of an applicant moves the applicant to the members or out of the list, a banished
// member leaves the members; the values that the player's other guild calls report (a level-up)
// are kept. A buy in the guild shop takes its price (the shop data's) from the kept points and adds
// its coins to the player's purse; the monster's foods are paid from the purse (short: the code's
// not-enough-coin) and added to the kept stock (monster_feeds), which a feeding takes from, adding
// the food's satiety (the data file's, for one) to the kept monster_satiety. Any reply to the
// player may name the kept values as {guild.KEY}. The board's posts of the run are kept too, each
// with its own key, and the replies written under each (the post counts them), listed after the stand-in
// world's posts and replies (the data files'). An exchange trade
// (guildtrade) takes its price from the purse (short: the code's not-enough-coin or -cash) and gives
// what its row of the guild lobby's trade_reward_list names: the player's ruby to the purse, the
// guild's points, the member's points and trade count and today's count of the trade to the kept
// guild, which its lobby answers as trade_list. The guild search lists the stand-in world's guilds
// (data/api/guildsearch.json) whose name holds the name typed; a player applies to a guild once
// (again: the code's already-invited-user); the square's join tab (getguildmembership) lists the
// player's applications, which a withdrawal (guildapplywithdraw) drops, and the data file's
// invitations but those it refused (guildrefuseinvite). The guild's creation takes its 100,000 coins
// from the purse. The guild ranks put the kept guild among the world's (getguildrank.json) by points;
// the board's posts, the notice and the replies are edited or dropped; the intro, name, join type,
// members' grades and the guild's and shop's levels (priced by guild_building.txt) change the kept
// guild, which a break or a leave drops (the state refresh then names none).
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
	// The replies written in the run, by their post's key.
	readonly Dictionary<string, JsonArray> replies = new Dictionary<string, JsonArray>();
	// The board's notice (getguildboardlist's data, as edited in the run), the stand-in world's posts
	// deleted in the run, and the counts of posts and of replies written (their keys' numbers).
	JsonNode notice;
	readonly HashSet<string> dropped = new HashSet<string>();
	int posted, replied;
	// The players who broke or left their guild (and made none since), by session id.
	readonly HashSet<string> guildless = new HashSet<string>();
	// The applications made in the run, as "SID/GID".
	readonly HashSet<string> applications = new HashSet<string>();
	// The invitations refused in the run, as "SID/GID".
	readonly HashSet<string> refusals = new HashSet<string>();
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
		if (!args.TryGetValue("sid", out sid) || !(name.Contains("guild") || name == "buyshopitem" || name == "sendpushmessage"))
			return body;
		JsonObject reply = JsonNode.Parse(body) as JsonObject;
		JsonObject detail = reply == null ? null : reply["detail"] as JsonObject;
		if (detail == null || (int?)reply["err"] != 0)
			return body;
		JsonObject guild;
		if (name == "guildsearch" && args.TryGetValue("name", out string typed))
		{
			JsonArray found = detail["guild_list"].AsArray();
			foreach (JsonNode other in found.Where(g => !g["guild_name"].ToString().Contains(typed, System.StringComparison.OrdinalIgnoreCase)).ToList())
				found.Remove(other);
			return reply.ToJsonString(relaxed);
		}
		if (name == "guildmemberapply")
		{
			lock (applications)
				if (!applications.Add(sid + "/" + args["gid"]))
					return Refusal("already-invited-user");
			JsonNode applied = JsonNode.Parse(Fill(Read(System.IO.Path.Combine("api", "guildsearch.json")), args))["detail"]["guild_list"].AsArray()
				.FirstOrDefault(g => g["guild_no"].ToString() == args["gid"]);
			if (applied != null)
			{
				detail["nm"] = applied["guild_name"].DeepClone();
				detail["lv"] = applied["guild_level"].DeepClone();
			}
			return reply.ToJsonString(relaxed);
		}
		if (detail["apply_list"] is JsonArray || detail["invite_list"] is JsonArray)
		{
			// The square's join tab: the guilds applied to in the run (their rows of the guild search),
			// and the invitations of getguildmembership.json not refused; a withdrawal or a refusal
			// drops its guild.
			string mine = sid + "/" + args.GetValueOrDefault("gid");
			lock (applications)
			{
				if (name == "guildapplywithdraw")
					applications.Remove(mine);
				if (name == "guildrefuseinvite")
					refusals.Add(mine);
				if (detail.ContainsKey("apply_list"))
					detail["apply_list"] = new JsonArray(JsonNode.Parse(Fill(Read(System.IO.Path.Combine("api", "guildsearch.json")), args))["detail"]["guild_list"].AsArray()
						.Where(g => applications.Contains(sid + "/" + g["guild_no"])).Select(g => g.DeepClone()).ToArray());
				if (detail.ContainsKey("invite_list"))
					detail["invite_list"] = new JsonArray(JsonNode.Parse(Fill(Read(System.IO.Path.Combine("api", "getguildmembership.json")), args))["detail"]["invite_list"].AsArray()
						.Where(g => !refusals.Contains(sid + "/" + g["guild_no"])).Select(g => g.DeepClone()).ToArray());
			}
			return reply.ToJsonString(relaxed);
		}
		if (name == "guilddetailsearch")
		{
			// The stand-in world's guilds (the guild search's) of the join type asked.
			detail["guild_list"] = new JsonArray(JsonNode.Parse(Fill(Read(System.IO.Path.Combine("api", "guildsearch.json")), args))["detail"]["guild_list"].AsArray()
				.Where(g => g["autojoin"].ToString() == args.GetValueOrDefault("autojoin")).Select(g => g.DeepClone()).ToArray());
			return reply.ToJsonString(relaxed);
		}
		lock (guilds)
		{
			if (name == "getguildrank" || name == "getguildranklistaroundmyguild")
			{
				// The stand-in world's guilds (getguildrank's data) and the player's kept guild, ranked
				// by their points: a page of ten, or the two ranks on each side of the player's guild.
				List<JsonNode> ranked = JsonNode.Parse(Fill(ReadApi("getguildrank", args), args))["detail"]["rank_list"].AsArray().ToList();
				if (guilds.TryGetValue(sid, out guild))
					ranked.Add(new JsonObject { ["id"] = guild["gid"].DeepClone(), ["rank"] = 0, ["lv"] = guild["lv"].DeepClone(), ["gp"] = guild["gp"].DeepClone(), ["nm"] = guild["nm"].DeepClone(), ["intr"] = guild["guild_intro"].DeepClone() });
				ranked = ranked.OrderByDescending(g => (int)g["gp"]).ToList();
				for (int i = 0; i < ranked.Count; i++)
					ranked[i]["rank"] = i + 1;
				int mine = ranked.FindIndex(g => g["id"].ToString() == args["guild.gid"]);
				IEnumerable<JsonNode> shown = name == "getguildrank" ? ranked.Skip((int.Parse(args.GetValueOrDefault("page", "1")) - 1) * 10).Take(10)
					: ranked.Where((g, i) => mine >= 0 && System.Math.Abs(i - mine) <= 2);
				detail["rank_list"] = new JsonArray(shown.Select(g => g.DeepClone()).ToArray());
				return reply.ToJsonString(relaxed);
			}
			if (name == "buyshopitem")
			{
				// The item's row of the shop data: the guild shop's (paid in guild points) and the
				// monster's foods (in coins) are answered here.
				JsonNode item = ShopItem(args);
				int price = item == null ? 0 : ShopPrice(item);
				if (item != null && (int)item["price_type"] == 1 && (int)item["item_type"] == 54)	// coins, a monster's food
				{
					long left = Pay(sid, "coin", price);
					if (left < 0)
						return Refusal("not-enough-coin");
					detail["coin"] = left;
				}
				else if (item != null && (int)item["price_type"] == 90)	// guild points
				{
					if (guilds.TryGetValue(sid, out guild))
						detail["guild_ruby"] = (int)guild["guild_ruby"] - price;
					if ((int)item["goods1_type"] == 1)	// coins
						detail["coin"] = Pay(sid, "coin", -(int)item["goods1_qty"]);
				}
			}
			if (name == "guildtrade")
			{
				// The trade's row in the player's guild's lobby: its price and what one trade gives (by
				// reward type); the price paid holds as many trades as it names.
				var lobby = new Dictionary<string, string>(args) { ["gid"] = args["guild.gid"] };
				JsonNode row = JsonNode.Parse(Fill(ReadApi("getguildlobby", lobby), lobby))["detail"]["trade_reward_list"].AsArray()
					.First(r => r["input_type"].ToString() == args["input_type"]);
				int trades = int.Parse(args["input_qty"]) / (int)row["input_qty"];
				string money = args["input_type"] == "2" ? "coin" : "cash";	// REWARD_TYPE.COIN, CASH
				long left = Pay(sid, money, long.Parse(args["input_qty"]));
				if (left < 0)
					return Refusal("not-enough-" + money);
				detail[money] = left;
				JsonNode gives = JsonNode.Parse((string)row["reward_data"]);
				detail["member_ruby"] = Pay(sid, "ruby", -((int?)gives["259"] ?? 0) * trades);	// REWARD_TYPE.RUBY
				if (guilds.TryGetValue(sid, out guild))
				{
					// The kept guild's points (GUILD_RUBY), the member's (GUILD_MEMBER_POINT) and trade
					// count, and today's count of the trade.
					JsonNode me = guild["members"].AsArray().First(m => m["usn"].ToString() == args["usn"]);
					JsonNode today = guild["trade_list"].AsArray().First(t => t["type"].ToString() == args["input_type"]);
					guild["guild_ruby"] = (int)guild["guild_ruby"] + ((int?)gives["210"] ?? 0) * trades;
					me["member_point"] = (int)me["member_point"] + ((int?)gives["208"] ?? 0) * trades;
					me["exchange_count"] = (int)me["exchange_count"] + trades;
					today["cnt"] = (int)today["cnt"] + trades;
					(detail["guild_ruby"], detail["member_point"], detail["trade_list"]) = (guild["guild_ruby"].DeepClone(), me["member_point"].DeepClone(), guild["trade_list"].DeepClone());
				}
				return reply.ToJsonString(relaxed);
			}
			if (name == "createguild")
			{
				// The guild's price, the client's MyData.guild_create_price (the login names none).
				if (args.GetValueOrDefault("price") != "100000")
					return Refusal("invalid-guild-create-price");
				long coins = Pay(sid, "coin", 100000);
				if (coins < 0)
					return Refusal("not-enough-coin");
				detail["coin"] = coins;
				args["gid"] = detail["guild_no"].ToString();
				guilds[sid] = JsonNode.Parse(Fill(Read("guild.json"), args)).AsObject();
				guildless.Remove(sid);
				return reply.ToJsonString(relaxed);
			}
			if (detail["board_list"] is JsonArray posts)
			{
				JsonNode world = JsonNode.Parse(Fill(ReadApi("getguildboardlist", args), args))["detail"];
				notice ??= world["notice"].DeepClone();
				if (name == "writeguildboard")
					foreach (JsonNode post in posts.ToArray())
					{
						posts.Remove(post);
						post["key"] = "b" + ++posted;
						board.Add(post);
					}
				if (name == "modifyguildboard" || name == "deleteguildboard")
				{
					// The post of the key (the run's, the world's or the notice) takes its new title and
					// text (the notice stays one), or goes with its replies.
					string key = args["key"];
					JsonNode post = notice["key"].ToString() == key ? notice : board.FirstOrDefault(p => p["key"].ToString() == key)
						?? world["board_list"].AsArray().FirstOrDefault(p => p["key"].ToString() == key && !dropped.Contains(key));
					if (post == null)
						return Refusal("key-not-exists");
					if (name == "deleteguildboard")
					{
						board.Remove(post);
						dropped.Add(key);
						replies.Remove(key);
					}
					else
						(post["title"], post["text"]) = (args["title"], args["text"]);
				}
				// The stand-in world's posts (getguildboardlist's data) and the run's; each counts its replies.
				JsonArray listed = world["board_list"].AsArray();
				foreach (JsonNode post in listed.Where(p => dropped.Contains(p["key"].ToString())).ToList())
					listed.Remove(post);
				foreach (JsonNode post in board)
					listed.Add(post.DeepClone());
				foreach (JsonNode post in listed.Append(notice))
					if (replies.TryGetValue(post["key"].ToString(), out JsonArray kept))
						post["reply"] = kept.Count;
				detail["board_list"] = listed.DeepClone();
				detail["notice"] = notice.DeepClone();
				return reply.ToJsonString(relaxed);
			}
			if (detail["reply_list"] is JsonArray list)
			{
				// The post's replies: the stand-in world's (getguildboardreply's data for the post), then the
				// run's (keys r1, r2 ... under each post).
				string post = args["articlekey"];
				if (!replies.TryGetValue(post, out JsonArray kept))
					replies[post] = kept = JsonNode.Parse(Fill(ReadApi("getguildboardreply", args), args))["detail"]["reply_list"].AsArray();
				if (name == "writeguildboardreply")
					foreach (JsonNode text in list.ToArray())
					{
						list.Remove(text);
						text["key"] = "r" + ++replied;
						kept.Add(text);
					}
				if (name == "modifyguildboardreply" || name == "deleteguildboardreply")
				{
					// The reply of the key takes its new text, or goes.
					JsonNode mine = kept.FirstOrDefault(r => r["key"].ToString() == args["key"]);
					if (mine == null)
						return Refusal("invalid-reply");
					if (name == "deleteguildboardreply")
						kept.Remove(mine);
					else
						mine["text"] = args["text"];
				}
				detail["reply_list"] = kept.DeepClone();
				return reply.ToJsonString(relaxed);
			}
			if (name == "breakguild" || name == "leaveguild")
			{
				// The master breaks the guild once alone in it; a member leaves. The player then has none.
				if (name == "breakguild" && guilds.TryGetValue(sid, out guild) && guild["members"].AsArray().Count > 1)
					return Refusal("exist-guild-member");
				if (name == "leaveguild" && guilds.TryGetValue(sid, out guild) && (int)guild["member_grade"] == 0)	// GuildGradeType.MASTER
					return Refusal("guild-master");
				guilds.Remove(sid);
				guildless.Add(sid);
				return reply.ToJsonString(relaxed);
			}
			if (name == "guildstatusrefresh" && guildless.Contains(sid))
			{
				reply["detail"] = new JsonObject { ["gid"] = 0, ["members"] = new JsonArray(), ["laboratory_skills"] = new JsonArray() };
				return reply.ToJsonString(relaxed);
			}
			if (!guilds.TryGetValue(sid, out guild))
				return reply.ToJsonString(relaxed);
			if (name == "updateguildname")
			{
				// A stand-in world's guild's name is taken; the rename's price is the client's
				// CommonData.changeGuildNameCost, which the login names none of (0).
				if (JsonNode.Parse(Fill(Read(System.IO.Path.Combine("api", "guildsearch.json")), args))["detail"]["guild_list"].AsArray().Any(g => g["guild_name"].ToString() == args["name"]))
					return Refusal("exist-name");
				guild["nm"] = args["name"];
				detail["cash"] = Pay(sid, "cash", 0);
			}
			if (name == "appointguildsubleader" || name == "dismissguildsubleader" || name == "mandateguildmaster")
			{
				// The member's grade (GuildGradeType: 0 master, 1 normal, 2 sub-master): a normal member
				// is made sub-master, a sub-master normal again or master, the player then normal.
				JsonNode target = guild["members"].AsArray().FirstOrDefault(m => m["usn"].ToString() == args["targetusn"]);
				int grade = target == null ? -1 : (int)target["member_grade"];
				if (target == null)
					return Refusal(name == "mandateguildmaster" ? "target-user-not-exist" : "user-not-exist");
				if (name == "appointguildsubleader" && grade != 1)
					return Refusal("user-is-not-normal-member");
				if (name != "appointguildsubleader" && grade != 2)
					return Refusal(name == "mandateguildmaster" ? "target-user-is-not-sub-leader" : "user-is-not-sub-leader");
				target["member_grade"] = name == "appointguildsubleader" ? 2 : name == "dismissguildsubleader" ? 1 : 0;
				if (name == "mandateguildmaster")
				{
					guild["members"].AsArray().First(m => m["usn"].ToString() == args["usn"])["member_grade"] = 1;
					(guild["member_grade"], guild["gmu"]) = (1, target["usn"].DeepClone());
				}
			}
			if (name == "guildlevelup" || name == "guildshoplevelup")
			{
				// The building's rows of the game data (guild_building.txt: the guild's type 1, its shop's
				// 2): its level's next_point is the price in guild points, and the next level must be there.
				string key = name == "guildlevelup" ? "lv" : "shop_level";
				int level = (int)guild[key];
				JsonArray levels = Row("guild_building.txt", r => (int)r["type"] == (name == "guildlevelup" ? 1 : 2))["levels"].AsArray();
				int price = (int?)levels.FirstOrDefault(l => (int)l["level"] == level)?["next_point"] ?? -1;
				if (price < 0 || !levels.Any(l => (int)l["level"] == level + 1))
					return Refusal("max-guild-level");
				if ((int)guild["guild_ruby"] < price)
					return Refusal("not-enough-guild-point");
				(guild[key], guild["guild_ruby"]) = (level + 1, (int)guild["guild_ruby"] - price);
				(detail[key], detail["guild_ruby"]) = (level + 1, guild["guild_ruby"].DeepClone());
			}
			if (name == "sendpushmessage")
				guild["last_push_dt"] = detail["last_push_dt"].DeepClone();	// the guild lobby's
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
					// The data file's satiety is what one of the food gives.
					guild["monster_satiety"] = ((int?)guild["monster_satiety"] ?? 0) + (int)detail["monster_satiety"] * int.Parse(args["howMany"]);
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
