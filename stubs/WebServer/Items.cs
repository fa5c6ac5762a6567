// The player's items as the web server stand-in keeps them for the session: what each character
// wears (from the login's characters), the costumes owned and their grades (from the costume list,
// data/api/getcharactercostume.json), the materials (from the login's), the trades of each
// exchange slot, and the login's characters (their enchant levels and exp), pieces, soul stones (the
// ones each character wears, by the stone's slot direction) and pets (their levels and exp). The
// calls that change them answer with the kept values:
// - equip: its data file names the piece's slot; the reply holds all the character's slots, and
//   the piece leaves whoever wore it before;
// - decompositionitem: the pieces that the request names; its data file's item_list is what one
//   piece gives, added to the kept count;
// - getcharactercostume, buycharactercostume (its list is the costume list), evolvecharactercostume
//   (the next grade) and wearcharactercostume: the costumes owned at their kept grades;
// - tradestatus and trade: each slot's trade count; a trade of goods at their limit_buy_count is
//   refused (trade-update), as the client refuses it; the goods' raid coins are kept (their coins,
//   crystals or keys go to the mailbox, Progress.cs); tradeopenslot: the slot opened for its
//   openPrice coins, the shop's open slots kept;
// - enchantcharacter and enchantsoulstone: the level after the kept one (a soul stone's run: its data
//   file's logs count from the stone's level); equipsoulstone: the character's five slots;
//   trychangesoulstoneoption: a roll of its data file's value, pending on the stone until
//   choicechangesoulstoneoption, which answers the stone's option kept, or (choice 1) the pending
//   roll, kept from then on (no roll pending: the option kept);
// - levelupgacha: the character's level one up (its kept exp the new level's), for the crystals of
//   the level (the version list's RandomLevelUpCash);
// - enchantpet: the exp and level that the materials give (the game's tables), the materials gone;
// - buyshopitem: the goods of the shop data's row (coins, keys, crystals; crack blesses counted, which
//   startgame answers too); an equipment draw's piece gets a new isn (the data file's, then the next ones);
// - usecrackbless: one crack bless used (none held: empty-crack-bless) on the targets picked (ctypes:
//   characters, group_ids: groups), which its reply lists with the blesses left.
// The replies that spend or gain coins, crystals ("cash"), keys ("life") or materials answer the
// balance kept (Purse.cs) less the price, or plus the gain, of what the request names, at the price
// of the game's tables (the client's text/data, which the server shares) or lists (the shop's
// getshopdata.json, the exchange's tradestatus, the costume list), or of the values below; too
// little is refused with the reason the client gives the game's message for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

public sealed partial class WebServer
{
	static readonly string[] equipSlots = { "weapon_isn", "armor_isn", "necklace_isn", "ring_isn", "orb_isn" };
	// The costume grades in order (Normal 5, High, Rare, Legendary 99, Beyond 100).
	static readonly int[] costumeGrades = { 5, 6, 7, 99, 100 };
	// Prices that no table holds: a character enchant's, a material each (the client's
	// EnchantPanel.ENCHANT_PRICE_PER_MATERIAL), and a soul stone enchant run's (the stand-in's).
	const int characterEnchantPrice = 1000, soulStoneEnchantPrice = 1000;

	sealed class KeptItems
	{
		public readonly Dictionary<string, long[]> worn = new Dictionary<string, long[]>();	// by csn, in equipSlots' order
		public readonly Dictionary<string, Dictionary<int, int>> costumes = new Dictionary<string, Dictionary<int, int>>();	// by ctype: costume id, grade
		public readonly Dictionary<string, int> materials = new Dictionary<string, int>();
		public readonly Dictionary<string, int> trades = new Dictionary<string, int>();	// by "trade_type/slot"
		public readonly Dictionary<string, JsonNode> characters = new Dictionary<string, JsonNode>();	// the login's, by csn
		public readonly Dictionary<string, JsonNode> stones = new Dictionary<string, JsonNode>();	// the login's soul stones, by ssn
		public readonly Dictionary<string, long[]> stonesWorn = new Dictionary<string, long[]>();	// by csn, by slot direction
		public readonly Dictionary<string, JsonNode> pets = new Dictionary<string, JsonNode>();	// the login's, by pet_no
		public readonly Dictionary<string, int> pieces = new Dictionary<string, int>();	// item_id by isn
		public JsonObject login;
		public int draws, blesses;
	}

	// The kept items of each player, by session id.
	readonly Dictionary<string, KeptItems> keptItems = new Dictionary<string, KeptItems>();

	string Items(string name, Dictionary<string, string> args, string body)
	{
		string[] names = { "login", "equip", "decompositionitem", "getcharactercostume", "buycharactercostume", "evolvecharactercostume", "wearcharactercostume", "tradestatus", "trade", "tradeopenslot",
			"enchantcharacter", "enchantsoulstone", "equipsoulstone", "trychangesoulstoneoption", "choicechangesoulstoneoption", "enchantpet", "spiritenchantpet", "buyshopitem", "popstorehouse",
			"sellitemmultiple", "sellpetmultiple", "sellcharacter", "getmissionreward", "levelupgacha", "startgame", "usecrackbless" };
		JsonObject reply = names.Contains(name) ? JsonNode.Parse(body) as JsonObject : null;
		string sid = name == "login" ? (string)reply["sid"] : args.GetValueOrDefault("sid");
		if (reply == null || sid == null || (int?)reply["err"] > 0)
			return body;
		JsonObject detail = reply["detail"] as JsonObject ?? reply;
		KeptItems kept;
		long paid;
		lock (keptItems)
		{
			if (name == "login" || !keptItems.TryGetValue(sid, out kept))
				keptItems[sid] = kept = new KeptItems();
			switch (name)
			{
			case "login":
				kept.login = reply;
				foreach (JsonNode character in reply["characters"].AsArray())
				{
					kept.worn[character["csn"].ToString()] = equipSlots.Select(slot => (long?)character[slot] ?? 0).ToArray();
					kept.characters[character["csn"].ToString()] = character;
				}
				foreach (JsonNode material in reply["materials"]?.AsArray() ?? new JsonArray())
					kept.materials[material["id"].ToString()] = (int)material["qty"];
				foreach (JsonNode owned in reply["items"]?.AsArray() ?? new JsonArray())
					kept.pieces[owned["isn"].ToString()] = (int)owned["item_id"];
				foreach (JsonNode owned in reply["soulstones"]?.AsArray() ?? new JsonArray())
					kept.stones[owned["ssn"].ToString()] = owned;
				foreach (JsonNode owned in reply["pets"]?.AsArray() ?? new JsonArray())
					kept.pets[owned["pet_no"].ToString()] = owned;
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
				reply["open_slot"] = kept.trades.GetValueOrDefault(args["trade_type"] + "/open", (int)reply["open_slot"]);
				break;
			case "tradeopenslot":
				// The slot asked for opens for its openPrice coins (tradestatus's slot_data); the shop's open
				// slots are kept ("TYPE/open").
				JsonNode opened = Status("tradestatus", args)["slot_data"].AsArray().First(o => o["slot"].ToString() == args["open_slot"]);
				if ((paid = Pay(sid, "coin", (int)opened["openPrice"])) < 0)
					return Refusal("not-enough-gold");
				reply["coin"] = paid;
				reply["open_slot"] = kept.trades[args["trade_type"] + "/open"] = int.Parse(args["open_slot"]);
				break;
			case "trade":
				string key = args["trade_type"] + "/" + args["slot"];
				JsonNode goods = Status("tradestatus", args)["item_list"].AsArray().First(g => g["index"].ToString() == args["index"]);
				if ((int)goods["limit_buy_count"] > 0 && kept.trades.GetValueOrDefault(key) >= (int)goods["limit_buy_count"])
					return Refusal("trade-update");
				if ((paid = Pay(sid, kept, (int)goods["buy_type"], (int)goods["buy_id"], (int)goods["buy_qty"])) < 0)
					return Refusal("not-enough-gold");
				(reply["cur_type"], reply["cur_id"], reply["cur_qty"]) = ((int)goods["buy_type"], (int)goods["buy_id"], paid);
				if ((int)goods["reward_type"] == 45)
					Pay(sid, kept, (int)goods["reward_type"], (int)goods["reward_id"], -(int)goods["reward_qty"]);
				reply["buy_count"] = kept.trades[key] = kept.trades.GetValueOrDefault(key) + 1;
				break;
			case "enchantcharacter":
				string[] used = args["src_list"].Split(',');
				if ((paid = Pay(sid, "coin", characterEnchantPrice * used.Length)) < 0)
					return Refusal("not-enough-coin");
				JsonNode target = Character(kept, args["csn"]);
				target["enchant_lv"] = (int)target["enchant_lv"] + 1;
				reply["enchant_lv"] = (int)target["enchant_lv"];
				reply["coin"] = paid;
				foreach (string csn in used)
					kept.characters.Remove(csn);
				break;
			case "enchantsoulstone":
				if ((paid = Pay(sid, "coin", soulStoneEnchantPrice)) < 0)
					return Refusal("not-enough-coin");
				JsonNode stone = kept.stones[args["ssn"]];
				foreach (JsonNode log in reply["logs"].AsArray())
					log["lv"] = (int)stone["enchant_lv"] + (int)log["lv"];
				stone["enchant_lv"] = (int)stone["enchant_lv"] + 1;
				reply["enchant_lv"] = (int)stone["enchant_lv"];
				reply["coin"] = paid;
				break;
			case "equipsoulstone":
				long ssn = long.Parse(args["ssn"]);
				int direction = (int)Row("soulstoneList.txt", r => r["id"].ToString() == kept.stones[args["ssn"]]["item_id"].ToString())["direction"];
				foreach (long[] slots in kept.stonesWorn.Values)
					slots[direction - 1] = slots[direction - 1] == ssn ? 0 : slots[direction - 1];
				if (!kept.stonesWorn.ContainsKey(args["csn"]))
					kept.stonesWorn[args["csn"]] = new long[5];
				kept.stonesWorn[args["csn"]][direction - 1] = ssn;
				for (int i = 0; i < 5; i++)
					detail["soulstone" + (i + 1) + "_ssn"] = kept.stonesWorn[args["csn"]][i];
				break;
			case "trychangesoulstoneoption":
				JsonNode changed = kept.stones[args["ssn"]];
				JsonNode kind = Row("soulstoneList.txt", r => r["id"].ToString() == changed["item_id"].ToString());
				JsonNode price = Row("soulstoneOptionChange.txt", r => r["area"].ToString() == kind["area"].ToString() && r["grade"].ToString() == kind["grade"].ToString());
				if ((paid = Pay(sid, kept, (int)price["type"], (int)price["value"], (int)price["qty"])) < 0)
					return Refusal("not-enough-coin");
				detail["coin"] = paid;
				(detail["option_type"], detail["option_value"], detail["retry_option_type"]) = ((int)changed["option_type"], (int)changed["option_value"], (int)changed["option_type"]);
				changed["retry_option_value"] = (int)detail["retry_option_value"];
				break;
			case "choicechangesoulstoneoption":
				JsonNode chosen = kept.stones[args["ssn"]];
				if (args["choice"] == "1" && chosen["retry_option_value"] != null)
					chosen["option_value"] = (int)chosen["retry_option_value"];
				chosen.AsObject().Remove("retry_option_value");
				(detail["option_type"], detail["option_value"]) = ((int)chosen["option_type"], (int)chosen["option_value"]);
				break;
			case "levelupgacha":
				// The character's level from its kept exp, one up for the crystals of that level: the version
				// list's common_data RandomLevelUpCash by level, its last past its end (CommonData.GetRandomLevelUpCash).
				JsonNode hero = Character(kept, args["csn"]);
				int lv = Level((int?)hero["exp"] ?? 0);
				JsonArray prices = JsonNode.Parse(Read(Path.Combine("files", "versionlist.txt")))["common_data"]["RandomLevelUpCash"].AsArray();
				if ((paid = Pay(sid, "cash", (int)prices[Math.Min(lv, prices.Count - 1)])) < 0)
					return Refusal("not-enough-cash");
				hero["exp"] = LevelStart(lv + 1);
				(reply["cash"], reply["result_exp"], reply["result_lv"], reply["add_lv"]) = (paid, (int)hero["exp"], lv + 1, 1);
				break;
			case "enchantpet":
				string[] fed = args.GetValueOrDefault("src_pets", "").Split(',', StringSplitOptions.RemoveEmptyEntries).Where(kept.pets.ContainsKey).ToArray();
				JsonNode pet = kept.pets[args["pet_no"]];
				int grade = (int)Row("petList.txt", r => r["id"].ToString() == pet["pet_id"].ToString())["grade"];
				int level = (int)pet["enchant_lv"], exp = (int)pet["enchant_exp"], cost = 0;
				foreach (string food in fed)
				{
					JsonNode kindFed = Row("petList.txt", r => r["id"].ToString() == kept.pets[food]["pet_id"].ToString());
					JsonNode gives = Row("PetEnchantMaterialExp.txt", r => r["grade"].ToString() == kindFed["grade"].ToString() && r["rare_grade"].ToString() == kindFed["rare_grade"].ToString() && r["enchant_lv"].ToString() == kept.pets[food]["enchant_lv"].ToString());
					cost += gives == null ? 0 : (int)gives["need_coin"];
					exp += gives == null ? 0 : (int)gives["enchant_pnt"];
				}
				// Each level the table's points of the next (PetEnchantExp.txt), up to the top level (10).
				for (JsonNode next; level < 10 && (next = Row("PetEnchantExp.txt", r => (int)r["grade"] == grade && (int)r["enchant_lv"] == level + 1)) != null && exp >= (int)next["need_enchant_pnt"]; level++)
					exp -= (int)next["need_enchant_pnt"];
				if ((paid = Pay(sid, "coin", cost)) < 0)
					return Refusal("not-enough-coin");
				(pet["enchant_lv"], pet["enchant_exp"]) = (level, exp);
				(detail["pet_id"], detail["enchant_lv"], detail["enchant_exp"], detail["coin"]) = ((int)pet["pet_id"], level, exp, paid);
				foreach (string food in fed)
					kept.pets.Remove(food);
				break;
			case "spiritenchantpet":
				if ((paid = Pay(sid, "coin", (long)kept.login["enchant_pet_sprite_price"])) < 0)
					return Refusal("not-enough-coin");
				detail["coin"] = paid;
				foreach (string food in args["src_pets"].Split(','))
					kept.pets.Remove(food);
				break;
			case "buyshopitem":
				// The shop screen's buys (the guild's, whose replies hold a detail, are Guild.cs's):
				// the row's price in its money (coins 1, crystals 2, keys 5).
				JsonNode item = ShopItem(args);
				if (reply.ContainsKey("detail") || item == null)
					return body;
				string currency = (int)item["price_type"] switch { 1 => "coin", 2 => "cash", 5 => "life", _ => null };
				if (currency == null || (paid = Pay(sid, currency, ShopPrice(item))) < 0)
					return Refusal("not-enough-" + (currency ?? "money"));
				reply[currency] = paid;
				// Its goods (goodsN_type: 1 coins, 2 keys, 3 crystals; 0 the row's own item: a crack
				// bless, item type 50, is counted; an equipment draw's piece is its data file's).
				for (int n = 1; n <= 3; n++)
				{
					int goodsType = (int?)item["goods" + n + "_type"] ?? 0, goodsQty = (int?)item["goods" + n + "_qty"] ?? 0;
					string money = goodsType switch { 1 => "coin", 2 => "life", 3 => "cash", _ => null };
					if (money != null)
						reply[money] = Pay(sid, money, -goodsQty);
					else if (goodsType == 0 && (int)item["item_type"] == 50)
						reply["crack_bless_cnt"] = kept.blesses += goodsQty;
				}
				if (reply.ContainsKey("isn"))
				{
					reply["isn"] = (long)reply["isn"] + kept.draws++;
					kept.pieces[reply["isn"].ToString()] = (int)reply["item_id"];
				}
				break;
			case "startgame":
				// The crack blesses held, which the crack's start reply (the next game's) tells the client.
				detail["crack_bless_cnt"] = kept.blesses;
				break;
			case "usecrackbless":
				if (kept.blesses == 0)
					return Refusal("empty-crack-bless");
				detail["crack_bless_cnt"] = --kept.blesses;
				detail["char_id"] = new JsonArray(args.GetValueOrDefault("ctypes", "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(id => (JsonNode)int.Parse(id)).ToArray());
				detail["group_id"] = new JsonArray(args.GetValueOrDefault("group_ids", "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(id => (JsonNode)int.Parse(id)).ToArray());
				break;
			case "popstorehouse":
				string[] taken = args["source_list"].Split(',');
				if ((paid = Pay(sid, "coin", (long)kept.login["needStoreCoinChar"] * taken.Length)) < 0)
					return Refusal("not-enough-money");
				detail["coin"] = paid;
				break;
			case "sellitemmultiple":
				string[] sold = args["isns"].Split(',');
				detail["coin"] = Pay(sid, "coin", -sold.Sum(s => Price("equipmentList.txt", kept.pieces.GetValueOrDefault(s))));
				foreach (string s in sold)
					kept.pieces.Remove(s);
				break;
			case "sellpetmultiple":
				string[] soldPets = args["src_pet_nos"].Split(',');
				detail["coin"] = Pay(sid, "coin", -soldPets.Sum(s => Price("petList.txt", (int?)kept.pets.GetValueOrDefault(s)?["pet_id"] ?? 0)));
				foreach (string s in soldPets)
					kept.pets.Remove(s);
				break;
			case "sellcharacter":
				detail["coin"] = Pay(sid, "coin", -Price("characterList.txt", (int)Character(kept, args["csn"])["ctype"]));
				kept.characters.Remove(args["csn"]);
				break;
			case "getmissionreward":
				// The mission's reward (missionList.txt): coins (2), crystals (4) or keys (5).
				JsonNode mission = Row("missionList.txt", r => r["id"].ToString() == args.GetValueOrDefault("id"));
				if (mission == null)
					return body;
				int type = (int)mission["reward_type"];
				string reward = type == 2 ? "coin" : type == 4 ? "cash" : type == 5 ? "life" : null;
				reply.Remove("cash");
				if (reward != null)
					reply[reward] = Pay(sid, reward, -(int)mission["reward_qty"]);
				(reply["reward_list"][0]["msg_type"], reply["reward_list"][0]["qty"]) = (type, (int)mission["reward_qty"]);
				break;
			default:
				if (name == "buycharactercostume" && (paid = BuyCostume(sid, args, detail)) < 0)
					return Refusal(paid == -1 ? "not-enough-coin" : "not-enough-cash");
				Costumes(name, kept, args, detail);
				break;
			}
		}
		return reply.ToJsonString();
	}

	static string Refusal(string reason)
	{
		return "{\"err\":1,\"reason\":\"" + reason + "\"}";
	}

	// Pays a price in a reward type's money: coins (2), crystals (4) or keys (5) from the purse, a
	// material (45, its id) from the kept ones; the balance left, or -1 where too little is held.
	long Pay(string sid, KeptItems kept, int type, int id, long price)
	{
		if (type != 45)
			return Pay(sid, type == 4 ? "cash" : type == 5 ? "life" : "coin", price);
		int held = kept.materials.GetValueOrDefault(id.ToString());
		return held < price ? -1 : (kept.materials[id.ToString()] = held - (int)price);
	}

	// A character's level from its exp, as the client counts it (CharacterDataManager.GetLevel): level
	// n from LevelStart(n) exp, up to 90.
	static int Level(int exp)
	{
		int lv = 1;
		while (lv < 90 && exp >= LevelStart(lv + 1))
			lv++;
		return lv;
	}

	static int LevelStart(int level)
	{
		return 100 * (level - 1) * level / 2;
	}

	// A character kept from the login (one that the login lacks: level 0, type 0).
	static JsonNode Character(KeptItems kept, string csn)
	{
		if (!kept.characters.ContainsKey(csn))
			kept.characters[csn] = new JsonObject { ["csn"] = long.Parse(csn), ["ctype"] = 0, ["enchant_lv"] = 0 };
		return kept.characters[csn];
	}

	// A costume's price (the costume list's need_coin, or need_cash): the balance left, -1 short of
	// coins, -2 short of crystals.
	long BuyCostume(string sid, Dictionary<string, string> args, JsonObject detail)
	{
		JsonNode costume = Status("getcharactercostume", args)["costume_list"].AsArray().First(c => c["costume_id"].ToString() == args["costumeid"]);
		string currency = (int)costume["need_cash"] > 0 ? "cash" : "coin";
		long left = Pay(sid, currency, (int)costume["need_" + currency]);
		if (left >= 0)
			detail[currency] = left;
		return left >= 0 || currency == "coin" ? left : -2;
	}

	// The game's tables (the client's text/data, which the server shares), by file name.
	static readonly Dictionary<string, JsonArray> tables = new Dictionary<string, JsonArray>();

	static JsonNode Row(string table, Func<JsonNode, bool> match)
	{
		JsonArray rows;
		lock (tables)
			if (!tables.TryGetValue(table, out rows))
				tables[table] = rows = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "text", "data", table))).AsArray();
		return rows.FirstOrDefault(match);
	}

	// The shop data's row of the item that the request names (sn), null for none.
	JsonNode ShopItem(Dictionary<string, string> args)
	{
		return Status("getshopdata", args)["shop_list"].AsArray().FirstOrDefault(r => r["sn"].ToString() == args["sn"]);
	}

	// A shop item's price: its sale price where it has one.
	static int ShopPrice(JsonNode item)
	{
		return (int?)item["discount_price"] > 0 ? (int)item["discount_price"] : (int)item["price"];
	}

	// The sale price of a table's row (by id), 0 for none.
	static long Price(string table, int id)
	{
		return (int?)Row(table, r => (int)r["id"] == id)?["price"] ?? 0;
	}

	// The coins of a training step (enchantoriental: trainingStepUpList.txt; enchantorientalitem, a
	// piece's: trainingEquipStepUpList.txt, by subcategory) of the request's character: the balance
	// left, or -1 where too little is held; a ticket's step takes none.
	long PayTraining(string name, Dictionary<string, string> args, int step)
	{
		string sid = args["sid"], ctype;
		lock (keptItems)
			ctype = keptItems.TryGetValue(sid, out KeptItems kept) ? Character(kept, args["csn"])["ctype"].ToString() : "0";
		JsonNode row = name == "enchantorientalitem"
			? Row("trainingEquipStepUpList.txt", r => r["TARGET_ID"].ToString() == ctype && r["SUBCATEGORY"].ToString() == args["subcategory"] && (int)r["ENCHANT_LV"] == step)
			: Row("trainingStepUpList.txt", r => r["TARGET_ID"].ToString() == ctype && (int)r["ENCHANT_LV"] == step);
		return Pay(sid, "coin", args.GetValueOrDefault("ticket_use") == "1" ? 0 : (int?)row?["PRICE_COIN"] ?? 0);
	}

	void Costumes(string name, KeptItems kept, Dictionary<string, string> args, JsonObject detail)
	{
		JsonArray list = Status("getcharactercostume", args)["costume_list"].AsArray();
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
