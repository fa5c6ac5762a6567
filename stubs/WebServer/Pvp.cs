// The PvP rank lists as the web server stand-in answers them: the stand-in world's ladder (the rows
// of data/api/getpvpranklist.json, best first) with the player's own row (its nick and usn) at the
// rank and rating that getpvprank gives it, each row ranked by its place. getpvpranklist answers the
// ladder's page (page, 50 rows a page, as the client's list takes a shorter one for the last),
// getpvpranklistaroundme the rows from five ranks above the player's to five below.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

public sealed partial class WebServer
{
	const int pvpPageRows = 50, pvpAroundRows = 5;

	string Pvp(string name, Dictionary<string, string> args, string body)
	{
		if (name != "getpvpranklist" && name != "getpvpranklistaroundme" || !args.ContainsKey("usn"))
			return body;
		JsonObject reply = JsonNode.Parse(body).AsObject();
		JsonNode mine = JsonNode.Parse(Fill(ReadApi("getpvprank", args), args))["myrank"];
		int rank = (int)mine["rank"];
		List<JsonNode> ladder = JsonNode.Parse(Read(Path.Combine("api", "getpvpranklist.json")))["ranklist"].AsArray().Select(row => row.DeepClone()).ToList();
		ladder.Insert(rank - 1, new JsonObject { ["usn"] = long.Parse(args["usn"]), ["nick"] = args["nick"], ["rating"] = (int)mine["rating"] });
		for (int i = 0; i < ladder.Count; i++)
			ladder[i]["rank"] = i + 1;
		int first = name == "getpvpranklist" ? (int.Parse(args.GetValueOrDefault("page", "1")) - 1) * pvpPageRows : System.Math.Max(0, rank - 1 - pvpAroundRows);
		int count = name == "getpvpranklist" ? pvpPageRows : rank + pvpAroundRows - first;
		reply["ranklist"] = new JsonArray(ladder.Skip(first).Take(count).ToArray());
		return reply.ToJsonString(relaxed);
	}
}
