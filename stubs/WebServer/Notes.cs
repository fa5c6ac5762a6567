// The notes as the web server stand-in keeps them for the session: notelistget answers each player's
// received notes (its data file's, less those deleted) and the notes the player sent in the run
// (notesend: the receiver as searchuser finds them, else the code's not-exist-user; the text, the
// time, a number counted up over the run); notedelete drops the notes that it names (delete_nsns)
// of the received (delete_type 1) or sent (3) list, or the whole list (2, 4).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public sealed partial class WebServer
{
	// Each player's received and sent notes (note_receive_list and note_send_list rows), by session id.
	readonly Dictionary<string, (JsonArray received, JsonArray sent)> notes = new Dictionary<string, (JsonArray, JsonArray)>();
	// The number of the run's last note sent.
	long lastNote;

	string Notes(string name, Dictionary<string, string> args, string body)
	{
		string sid;
		JsonObject reply;
		if (!args.TryGetValue("sid", out sid) || !(name == "notelistget" || name == "notesend" || name == "notedelete"))
			return body;
		if ((reply = JsonNode.Parse(body) as JsonObject) == null || (int?)reply["err"] != 0)
			return body;
		lock (notes)
		{
			(JsonArray received, JsonArray sent) kept;
			if (!notes.TryGetValue(sid, out kept))
				notes[sid] = kept = (Status("notelistget", args)["note_receive_list"].DeepClone().AsArray(), new JsonArray());
			if (name == "notelistget")
			{
				reply["detail"]["note_receive_list"] = kept.received.DeepClone();
				reply["detail"]["note_send_list"] = kept.sent.DeepClone();
			}
			else if (name == "notesend")
			{
				JsonObject receiver = SearchUser(args["receive_nick"], null);
				if (receiver == null)
					return Refusal("not-exist-user");
				kept.sent.Add(new JsonObject
				{
					["nsn"] = ++lastNote, ["send_nick"] = args["nick"], ["send_usn"] = long.Parse(args["usn"]),
					["receive_nick"] = receiver["nick"]?.DeepClone(), ["receive_usn"] = receiver["usn"]?.DeepClone(),
					["receive_ctype"] = receiver["ctype"]?.DeepClone(), ["receive_enchant_lv"] = receiver["enchant_lv"]?.DeepClone(),
					["receive_img_url"] = "", ["msg"] = args["msg"], ["reg_dt"] = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds(), ["read_dt"] = 0,
				});
			}
			else
			{
				string type = args["delete_type"];
				JsonArray list = type == "1" || type == "2" ? kept.received : kept.sent;
				string[] named = args.GetValueOrDefault("delete_nsns", "").Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
				foreach (JsonNode note in list.Where(n => type == "2" || type == "4" || named.Contains(n["nsn"].ToString())).ToList())
					list.Remove(note);
			}
		}
		return reply.ToJsonString(relaxed);
	}
}
