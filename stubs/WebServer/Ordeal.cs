// The ordeal island's ordeals as the web server stand-in answers them for the session: a round's
// ordeals are two rows of the game's table (text/data/OrdealList.txt, which the server shares), the
// table's first two until a change. ordealislandsettings gives them, with freeChange 0 (the client's
// mark of a free change) until a change is made, 1 after. ordealchange gives the table's next two
// (round the table): the first change is free, each later one costs the settings' changePrice in
// crystals from the purse (Purse.cs; short: the code's not-enough-cash, nothing changed); its reply
// holds the ordeals, the crystals left (remainCash), freeChange, nextChangePrice and the changes
// paid (buyCount). The changes made are kept with Progress.cs's values ("ordeal.changes").
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public sealed partial class WebServer
{
	const int ordealsARound = 2;

	string Ordeal(string name, Dictionary<string, string> args, string body)
	{
		string sid = args.GetValueOrDefault("sid");
		if (sid == null || name != "ordealislandsettings" && name != "ordealchange")
			return body;
		JsonObject reply = JsonNode.Parse(body).AsObject();
		if ((int?)reply["err"] != 0)
			return body;
		Row("OrdealList.txt", row => false);
		JsonArray table;
		lock (tables)
			table = tables["OrdealList.txt"];
		int price = (int)JsonNode.Parse(ReadApi("ordealislandsettings", args))["changePrice"];
		lock (progress)
		{
			Dictionary<string, int> kept = Kept(sid);
			int changes = kept.GetValueOrDefault("ordeal.changes");
			if (name == "ordealchange")
			{
				long left = Pay(sid, "cash", changes > 0 ? price : 0);
				if (left < 0)
					return Refusal("not-enough-cash");
				reply["remainCash"] = left;
				reply["buyCount"] = changes;
				reply["nextChangePrice"] = price;
				kept["ordeal.changes"] = ++changes;
			}
			reply["freeChange"] = changes > 0 ? 1 : 0;
			reply["ordeal"] = string.Join(",", Enumerable.Range(changes * ordealsARound, ordealsARound).Select(i => table[i % table.Count]["id"].ToString()));
		}
		return reply.ToJsonString(relaxed);
	}
}
