// Stand-in for the game's web server: the patch host (version, server and patch lists, language
// text, super-user list) and the game API that WWWUtil calls. It listens on 127.0.0.1 only and
// answers each path from a data file in data/: data/files/NAME for a file the client fetches by
// address (matched by its last path segment), data/api/PATH.json for an API call under /api/
// (data/api/PATH@KEY=VALUE.json for the calls whose parameter KEY has that value).
// A path without a data file gets 404. "{key}" in a reply is filled from the values given to
// Start, from the request's own parameters ({usn} and {nick}: the player of the call's sid, if the
// call gives none; {guild.KEY}: the guild the player made, Guild.cs, else the stand-in world's
// guild 1001), and "{now}" with the time in seconds. The replies about the player's items follow the
// items kept for the session (Items.cs), the balances the purse kept for the session (Purse.cs).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;

public sealed partial class WebServer
{
	HttpListener listener;
	readonly string dataPath;
	readonly Dictionary<string, string> values;
	// The players created so far (nickname and user number), by pid.
	readonly Dictionary<string, (string nick, long usn)> players = new Dictionary<string, (string, long)>();

	public int port { get; private set; }
	public string url { get { return "http://127.0.0.1:" + port; } }
	public Action<string> log = Console.WriteLine;

	public WebServer(IDictionary<string, string> values = null, string dataPath = null)
	{
		this.values = values == null ? new Dictionary<string, string>() : new Dictionary<string, string>(values);
		this.dataPath = dataPath ?? Path.Combine(AppContext.BaseDirectory, "WebServerData");
	}

	public static WebServer Start(IDictionary<string, string> values = null, string dataPath = null)
	{
		var server = new WebServer(values, dataPath);
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		server.port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server.values["web"] = server.url;
		server.listener = new HttpListener();
		server.listener.Prefixes.Add(server.url + "/");
		server.listener.Start();
		Task.Run(server.Serve);
		return server;
	}

	public void Stop()
	{
		listener.Close();
	}

	async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = await listener.GetContextAsync(); }
			catch (Exception) { return; }
			try { Answer(context); }
			catch (Exception e) { log("web: " + e.Message); context.Response.StatusCode = 500; }
			context.Response.Close();
		}
	}

	void Answer(HttpListenerContext context)
	{
		string path = context.Request.Url.AbsolutePath;
		string body = null;
		bool encoded = false;
		var args = new Dictionary<string, string>();

		if (path.StartsWith("/api/"))
		{
			string name = path.Substring(5);
			NameValueCollection query = context.Request.QueryString;
			if (context.Request.HasEntityBody)
			{
				string form;
				using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
					form = reader.ReadToEnd();
				string epp = HttpUtility.ParseQueryString(form)["epp"];
				if (epp != null)
				{
					query = HttpUtility.ParseQueryString(DecodePacket(epp));
					encoded = true;
				}
			}
			foreach (string key in query.AllKeys)
				if (key != null)
					args[key] = query[key];
			log("web: api " + name + (args.Count > 0 ? " " + string.Join("&", Pairs(args)) : ""));
			if (name != "login")
				Session(args);
			body = name == "login" ? Login(args) : ReadApi(name, args);
			body = Account(name, args, body);
		}
		else
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			log("web: file " + name);
			body = Read(Path.Combine("files", name));
		}

		if (body == null)
		{
			log("web: no data file for " + path);
			context.Response.StatusCode = 404;
			return;
		}

		body = Fill(body, args);
		if (path == "/api/login")
			Purse(body);
		if (path.StartsWith("/api/"))
		{
			// The run's own state, kept by each part of the stand-in, on top of the data file's reply.
			string api = path.Substring(5);
			body = Guild(api, args, body);
			body = Items(api, args, body);
			body = Stage(api, args, body);
			body = Progress(api, args, body);
			body = Pvp(api, args, body);
			body = Notes(api, args, body);
			body = LuckyBag(api, args, body);
			body = Ordeal(api, args, body);
			// Game replies travel URL-escaped, and base64 as well when the request came encoded.
			body = Uri.EscapeDataString(body);
			if (encoded)
				body = Convert.ToBase64String(Encoding.ASCII.GetBytes(body));
		}
		byte[] bytes = Encoding.UTF8.GetBytes(body);
		context.Response.ContentType = "text/plain; charset=utf-8";
		context.Response.ContentLength64 = bytes.Length;
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
	}

	// A call with a session id (login gives player N the sid "sN") is answered for its player:
	// {usn} and {nick} in the reply are the player's, unless the call gives them itself.
	// A call that names a pid (currentPID) gets that player's {nick}, empty for a pid without one.
	void Session(Dictionary<string, string> args)
	{
		string sid;
		if (args.TryGetValue("currentPID", out sid))
			lock (players)
				args.TryAdd("nick", players.TryGetValue(sid, out var named) ? named.nick : "");
		if (!args.TryGetValue("sid", out sid))
			return;
		GuildValues(sid, args);
		// A player who made no guild is in the stand-in world's guild (myguild.json's).
		args.TryAdd("guild.gid", "1001");
		args.TryAdd("guild.nm", "guild");
		args.TryAdd("guild.lv", "1");
		args.TryAdd("guild.member_grade", "0");
		lock (players)
			foreach (var player in players.Values)
				if ("s" + player.usn == sid)
				{
					args.TryAdd("usn", player.usn.ToString());
					args.TryAdd("nick", player.nick);
				}
	}

	// A new pid must pick a nickname first; the login that carries one creates the player. The
	// reply is login.json, or a login@KEY=VALUE.json variant (nick: the player's nickname).
	string Login(Dictionary<string, string> args)
	{
		string pid, nick;
		args.TryGetValue("pid", out pid);
		args.TryGetValue("nick", out nick);
		pid = pid ?? string.Empty;
		(string nick, long usn) player;
		lock (players)
		{
			if (!string.IsNullOrEmpty(nick) && !players.ContainsKey(pid))
			{
				foreach (var pair in players)
					if (pair.Value.nick == nick)
						return Read(Path.Combine("api", "login-already-exist-nick.json"));
				players[pid] = (nick, players.Count + 1);
			}
			if (!players.TryGetValue(pid, out player))
				return Read(Path.Combine("api", "login-input-nick.json"));
		}
		args["nick"] = player.nick;
		args["usn"] = player.usn.ToString();
		return ReadApi("login", args);
	}

	// The client's packet encoding: a 32-character MD5 hex sum, then the query string as base64
	// of UTF-8.
	static string DecodePacket(string epp)
	{
		return Encoding.UTF8.GetString(Convert.FromBase64String(epp.Substring(32)));
	}

	// NAME@KEY=VALUE.json answers the calls whose parameter KEY has that value; NAME.json the others.
	string ReadApi(string name, Dictionary<string, string> args)
	{
		foreach (var pair in args)
		{
			string variant = Read(Path.Combine("api", name + "@" + pair.Key + "=" + pair.Value + ".json"));
			if (variant != null)
				return variant;
		}
		return Read(Path.Combine("api", name + ".json"));
	}

	string Read(string relative)
	{
		string file = Path.Combine(dataPath, relative);
		return File.Exists(file) ? File.ReadAllText(file) : null;
	}

	string Fill(string body, Dictionary<string, string> args)
	{
		body = body.Replace("{now}", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
		foreach (var pair in values)
			body = body.Replace("{" + pair.Key + "}", pair.Value);
		foreach (var pair in args)
			body = body.Replace("{" + pair.Key + "}", pair.Value);
		return body;
	}

	static IEnumerable<string> Pairs(Dictionary<string, string> args)
	{
		foreach (var pair in args)
			if (pair.Key != "ckey" && pair.Key != "cookie")
				yield return pair.Key + "=" + pair.Value;
	}
}
