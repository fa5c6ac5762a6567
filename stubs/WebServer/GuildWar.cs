// The guild occupation war's lobby as the web server stand-in keeps it for each session: the sign-up
// (capturerankbattleapply, a manager's only: else the code's permission-denied), which getcaptureinfo
// reports afterwards as is_apply.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public sealed partial class WebServer
{
	// The war's state that the run changed, by session id.
	sealed class KeptWar
	{
		public bool applied;
	}

	readonly Dictionary<string, KeptWar> wars = new Dictionary<string, KeptWar>();

	string GuildWar(string name, Dictionary<string, string> args, string body)
	{
		string sid;
		if (!args.TryGetValue("sid", out sid) || !(name.StartsWith("getcapture") || name.StartsWith("capture")))
			return body;
		JsonObject reply = JsonNode.Parse(body) as JsonObject;
		if (reply == null || (int?)reply["err"] != 0)
			return body;
		KeptWar war;
		lock (wars)
		{
			if (!wars.TryGetValue(sid, out war))
				wars[sid] = war = new KeptWar();
			if (name == "capturerankbattleapply")
			{
				// GuildGradeType: MASTER 0, SUB_MASTER 2.
				string grade = args.GetValueOrDefault("guild.member_grade");
				if (grade != "0" && grade != "2")
					return Refusal("permission-denied");
				war.applied = true;
			}
			if (name == "getcaptureinfo" && war.applied)
				reply["detail"]["is_apply"] = true;
		}
		return reply.ToJsonString(relaxed);
	}
}
