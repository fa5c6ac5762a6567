// The player's items as the web server stand-in keeps them for the session: what each character
// wears (from the login's characters), the costumes owned and their grades (from the costume list,
// data/api/getcharactercostume.json), the materials (from the login's) and the trades of each
// exchange slot. The calls that change them answer with the kept values:
// - equip: its data file names the piece's slot; the reply holds all the character's slots, and
//   the piece leaves whoever wore it before;
// - decompositionitem: the pieces that the request names; its data file's item_list is what one
//   piece gives, added to the kept count;
// - getcharactercostume, buycharactercostume (its list is the costume list), evolvecharactercostume
//   (the next grade) and wearcharactercostume: the costumes owned at their kept grades;
// - tradestatus and trade: each slot's trade count; a trade of goods at their limit_buy_count is
//   refused (trade-update), as the client refuses it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public sealed partial class WebServer
{
	static readonly string[] equipSlots = { "weapon_isn", "armor_isn", "necklace_isn", "ring_isn", "orb_isn" };
	// The costume grades in order (Normal 5, High, Rare, Legendary 99, Beyond 100).
	static readonly int[] costumeGrades = { 5, 6, 7, 99, 100 };

	sealed class KeptItems
	{
		public readonly Dictionary<string, long[]> worn = new Dictionary<string, long[]>();	// by csn, in equipSlots' order
		public readonly Dictionary<string, Dictionary<int, int>> costumes = new Dictionary<string, Dictionary<int, int>>();	// by ctype: costume id, grade
		public readonly Dictionary<string, int> materials = new Dictionary<string, int>();
		public readonly Dictionary<string, int> trades = new Dictionary<string, int>();	// by "trade_type/slot"
	}

	// The kept items of each player, by session id.
	readonly Dictionary<string, KeptItems> keptItems = new Dictionary<string, KeptItems>();

	string Items(string name, Dictionary<string, string> args, string body)
	{
		string[] names = { "login", "equip", "decompositionitem", "getcharactercostume", "buycharactercostume", "evolvecharactercostume", "wearcharactercostume", "tradestatus", "trade" };
		JsonObject reply = names.Contains(name) ? JsonNode.Parse(body) as JsonObject : null;
		string sid = name == "login" ? (string)reply["sid"] : args.GetValueOrDefault("sid");
		if (reply == null || sid == null || (int?)reply["err"] > 0)
			return body;
		KeptItems kept;
		lock (keptItems)
		{
			if (name == "login" || !keptItems.TryGetValue(sid, out kept))
				keptItems[sid] = kept = new KeptItems();
			switch (name)
			{
			case "login":
				foreach (JsonNode character in reply["characters"].AsArray())
					kept.worn[character["csn"].ToString()] = equipSlots.Select(slot => (long?)character[slot] ?? 0).ToArray();
				foreach (JsonNode material in reply["materials"]?.AsArray() ?? new JsonArray())
					kept.materials[material["id"].ToString()] = (int)material["qty"];
				return body;
			case "equip":
				long isn = long.Parse(args["isn"]);
				int piece = Array.FindIndex(equipSlots, slot => (long?)reply[slot] == isn);
				foreach (long[] slots in kept.worn.Values)
					slots[piece] = slots[piece] == isn ? 0 : slots[piece];
				if (!kept.worn.ContainsKey(args["csn"]))
					kept.worn[args["csn"]] = new long[equipSlots.Length];
				kept.worn[args["csn"]][piece] = isn;
				for (int i = 0; i < equipSlots.Length; i++)
					reply[equipSlots[i]] = kept.worn[args["csn"]][i];
				break;
			case "decompositionitem":
				string[] isns = args["isns"].Split(',');
				JsonObject detail = reply["detail"].AsObject();
				detail["success_isns"] = new JsonArray(isns.Select(s => (JsonNode)new JsonObject { ["isn"] = long.Parse(s) }).ToArray());
				foreach (JsonNode material in detail["item_list"].AsArray())
				{
					string id = material["mitem_id"].ToString();
					kept.materials[id] = kept.materials.GetValueOrDefault(id) + (int)material["mitem_cnt"] * isns.Length;
					material["mitem_cnt"] = kept.materials[id];
				}
				break;
			case "tradestatus":
				foreach (JsonNode slot in reply["slot_data"].AsArray())
					slot["trade_count"] = kept.trades.GetValueOrDefault(args["trade_type"] + "/" + slot["slot"]);
				break;
			case "trade":
				string key = args["trade_type"] + "/" + args["slot"];
				JsonNode goods = JsonNode.Parse(Fill(ReadApi("tradestatus", args), args))["item_list"].AsArray().First(g => g["index"].ToString() == args["index"]);
				if ((int)goods["limit_buy_count"] > 0 && kept.trades.GetValueOrDefault(key) >= (int)goods["limit_buy_count"])
					return "{\"err\":1,\"reason\":\"trade-update\"}";
				reply["buy_count"] = kept.trades[key] = kept.trades.GetValueOrDefault(key) + 1;
				break;
			default:
				Costumes(name, kept, args, reply["detail"].AsObject());
				break;
			}
		}
		return reply.ToJsonString();
	}

	void Costumes(string name, KeptItems kept, Dictionary<string, string> args, JsonObject detail)
	{
		JsonArray list = JsonNode.Parse(Fill(ReadApi("getcharactercostume", args), args))["detail"]["costume_list"].AsArray();
		Dictionary<int, int> grades;
		if (!kept.costumes.TryGetValue(args["ctype"], out grades))
			kept.costumes[args["ctype"]] = grades = list.Where(c => (bool)c["owned_yn"]).ToDictionary(c => (int)c["costume_id"], c => (int)c["owned_grade"]);
		int costume = int.Parse(args.GetValueOrDefault("costumeid", "0"));
		if (name == "buycharactercostume")
			grades[costume] = (int)detail["costume_grade"];
		else if (name == "evolvecharactercostume")
			grades[costume] = costumeGrades[Math.Min(Array.IndexOf(costumeGrades, grades.GetValueOrDefault(costume)) + 1, costumeGrades.Length - 1)];
		if (grades.ContainsKey(costume))
			detail["costume_grade"] = grades[costume];
		foreach (JsonNode entry in list)
		{
			entry["owned_yn"] = grades.ContainsKey((int)entry["costume_id"]);
			entry["owned_grade"] = grades.GetValueOrDefault((int)entry["costume_id"]);
		}
		if (detail.ContainsKey("costume_list"))
			detail["costume_list"] = list.DeepClone();
	}
}
