// What the player does before the first scene, for the start program and the tests alike: it starts
// the server stand-ins (the web server on its data files, the real-time server), points the code at
// them, gives it a fresh device folder and fills the scene table.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

static class Boot
{
	internal static WebServer web;

	internal static void Start(Action<string> log, string device)
	{
		int realtimePort = RealtimeServer.StandInServer.Start(0);
		web = WebServer.Start(new Dictionary<string, string>
		{
			{ "realtime_ip", RealtimeServer.StandInServer.Address },
			{ "realtime_port", realtimePort.ToString() },
		});
		web.log = log;

		Host.httpHostOverride = "127.0.0.1:" + web.port;
		Host.resourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		// A fresh device each run, as the web server stand-in starts with no players.
		Host.persistentDataPath = Path.Combine(Path.GetTempPath(), device);
		if (Directory.Exists(Host.persistentDataPath))
			Directory.Delete(Host.persistentDataPath, true);
		Scenes.Register();
	}

	internal static void Stop()
	{
		web.Stop();
		RealtimeServer.StandInServer.Stop();
		if (Directory.Exists(Host.persistentDataPath))
			Directory.Delete(Host.persistentDataPath, true);
	}
}
