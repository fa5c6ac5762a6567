// The player's purse as the web server stand-in keeps it for the session: the coins ("coin"),
// crystals ("cash") and keys ("life") that the login reply gives (0 where it gives none). The
// replies that spend or gain them answer the kept balance: Pay takes a price (a gain is a negative
// price) and gives the balance left, or -1 where the purse holds too little, and then takes nothing.
using System.Collections.Generic;
using System.Text.Json.Nodes;

public sealed partial class WebServer
{
	// Each player's coins and crystals, by session id.
	readonly Dictionary<string, Dictionary<string, long>> purses = new Dictionary<string, Dictionary<string, long>>();

	void Purse(string login)
	{
		JsonObject reply = JsonNode.Parse(login) as JsonObject;
		if (reply == null || reply["sid"] == null)
			return;
		lock (purses)
			purses[(string)reply["sid"]] = new Dictionary<string, long>
			{
				["coin"] = (long?)reply["coin"] ?? 0,
				["cash"] = (long?)reply["cash"] ?? 0,
				["life"] = (long?)reply["life"] ?? 0,
			};
	}

	long Pay(string sid, string currency, long price)
	{
		lock (purses)
		{
			Dictionary<string, long> purse;
			if (!purses.TryGetValue(sid, out purse))
				purses[sid] = purse = new Dictionary<string, long>();
			long balance = purse.GetValueOrDefault(currency);
			if (balance < price)
				return -1;
			return purse[currency] = balance - price;
		}
	}
}
