// The player's account as the web server stand-in keeps it for the session: the guild master's web
// alarm flag (updateoptionflag keeps its option; the reply's push_flag is the kept flag, 1 for a
// player who set none) and the withdrawal (withdraw marks the player's pid withdrawn, and a login
// with that pid then gets login-withdraw, until withdrawcancel clears the mark).
using System.Collections.Generic;

public sealed partial class WebServer
{
	// Each player's guild master alarm flag, by session id; the pids withdrawn.
	readonly Dictionary<string, int> optionFlags = new Dictionary<string, int>();
	readonly HashSet<string> withdrawn = new HashSet<string>();

	string Account(string name, Dictionary<string, string> args, string body)
	{
		string sid = args.GetValueOrDefault("sid"), pid = args.GetValueOrDefault("pid");
		if (name == "updateoptionflag" && sid != null)
		{
			int flag;
			lock (optionFlags)
			{
				if (int.TryParse(args.GetValueOrDefault("option"), out flag))
					optionFlags[sid] = flag;
				flag = optionFlags.GetValueOrDefault(sid, 1);
			}
			return "{\"err\":0,\"push_flag\":" + flag + "}";
		}
		if (name == "withdraw" && sid != null)
		{
			lock (players)
				foreach (var player in players)
					if ("s" + player.Value.usn == sid)
						lock (withdrawn)
							withdrawn.Add(player.Key);
			return "{\"err\":0}";
		}
		if (name == "withdrawcancel" && pid != null)
		{
			lock (withdrawn)
				withdrawn.Remove(pid);
			return "{\"err\":0}";
		}
		lock (withdrawn)
			if (name == "login" && pid != null && withdrawn.Contains(pid))
				return Refusal("login-withdraw");
		return body;
	}
}
