// The tests' host: the start program's boot (server stand-ins, scene table) once per process, frames
// with real time passing, the start program's touches, and what the screen shows. The engine's state
// is static, so the tests run one at a time.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class GameHost
{
	static bool booted, loggedIn;
	static int loginCoins;
	static int devices;

	/// <summary>Game time runs at most this many times faster than real time (the code's own HTTP
	/// timeouts count game time).</summary>
	public const float speed = 8f;

	/// <summary>Every exception the game logged since the last ToLobby or ToTitle began (the log itself is
	/// in $TMPDIR/game-tests.log).</summary>
	public static readonly List<string> exceptions = new List<string>();

	/// <summary>Every API call the web server stand-in got since Boot, as "NAME key=value&amp;..." (without cookie and ckey).</summary>
	public static readonly RequestLog requests = new RequestLog();

	public static void Boot()
	{
		if (booted)
			return;
		booted = true;
		// Test runs side by side each get their own log (when game-tests.log is taken) and device folder.
		Log log;
		try { log = new Log(Path.Combine(Path.GetTempPath(), "game-tests.log")); }
		catch (IOException) { log = new Log(Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".log")); }
		Console.SetOut(log);
		Console.SetError(log);
		global::Boot.Start(line =>
		{
			log.WriteLine(line);
			if (line.StartsWith("web: api "))
				requests.Add(line.Substring(9));
		}, "game-tests-device-" + Environment.ProcessId);
	}

	/// <summary>The lobby at rest (its entry done, its notices closed): a guest login through the
	/// title's buttons the first time (as a new player: nickname "Test" and a number, within the 8 characters that a fight's HUD shows whole), after that
	/// the lobby scene loaded anew.</summary>
	public static void ToLobby()
	{
		Boot();
		lock (exceptions)
			exceptions.Clear();
		if (loggedIn)
		{
			// Each test starts with the login's coins, whatever the tests before it spent or set.
			FriendManager.instance.myData.coin = loginCoins;
			// Where a battle's result sends the lobby, its clear notice and the cached replies are dropped
			// as the title drops them (the lobby that the test before left for may not have reached them):
			// the new one opens on its main screen and asks the server anew.
			SharedData.lobbyEnterBehavior = LobbyEnterBehavior.None;
			SharedData.clearRewardNoticeType = ClearRewardNoticeType.None;
			WWWUtil.ClearCache();
			Monster.SceneManager.ChangeScene("lobby_main", true);
			Frames(1);
		}
		else
		{
			if (Scene != "title" || !Active("TitleMain/kakaoLoginButton"))
				ToTitle(false);
			GuestLogin();
			if (Active("TitleMain/nicknamePanel"))
			{
				CreatePlayer("Test" + devices);
			}
		}
		// The lobby's entry requests answered too (a late reply hides the wait overlay of the test's own).
		RunUntil(() => LobbyIdle() && !Active("ProgressUI/overlay"), 30);
		if (!loggedIn)
			loginCoins = FriendManager.instance.myData.coin;
		loggedIn = true;
	}

	/// <summary>The nickname panel's answer for a new player: the name typed, created, and the
	/// creation's notice confirmed.</summary>
	public static void CreatePlayer(string nickname)
	{
		Type("TitleMain/nicknamePanel/nicknameInput", nickname);
		Click("TitleMain/nicknamePanel/createButton");
		Click("PopupUI/rootCamera/okButton");
	}

	/// <summary>The lobby as one of the stand-in's named players (login@nick=NAME.json), which a run
	/// holds once: created on its own device the first time, logged in again on that device after.</summary>
	public static void NamedPlayer(string nickname)
	{
		Host.deviceId = "test-device-" + nickname;
		ToTitle(false);
		GuestLogin();
		if (Active("TitleMain/nicknamePanel"))
			CreatePlayer(nickname);
		RunUntil(LobbyIdle, 30);
	}

	/// <summary>From the title's login button: a guest login, confirmed, on the first server (the
	/// first launch's list, or a touch on the screen later), until the nickname panel asks a new
	/// player for a name or the lobby loads.</summary>
	public static void GuestLogin()
	{
		Call("TitleMain", "ClickKakaoGuestLogin");
		Click("PopupUI/rootCamera/okButton");
		ToServer();
	}

	/// <summary>The title's Kakao login, on the first server, as the guest login goes on.</summary>
	public static void KakaoLogin()
	{
		Call("TitleMain", "ClickKakaoLogin");
		ToServer();
	}

	static void ToServer()
	{
		RunUntil(() => Scene == "lobby_main" || Active("TitleMain/nicknamePanel") || Active("TitleMain/uiOnceServerList/confirmButton") || Active("TitleMain/uiServerList"));
		if (Active("TitleMain/uiOnceServerList/confirmButton"))
			Click("TitleMain/uiOnceServerList/confirmButton");
		else if (Active("TitleMain/uiServerList"))
			Click("TitleMain/touchObj");
		RunUntil(() => Scene == "lobby_main" || Active("TitleMain/nicknamePanel"));
	}

	/// <summary>The title as the code shows it after a logout, ready for its login buttons; with
	/// newPlayer, on a new device (so the login asks for a nickname).</summary>
	public static void ToTitle(bool newPlayer = true)
	{
		Boot();
		lock (exceptions)
			exceptions.Clear();
		loggedIn = false;
		if (newPlayer)
			Host.deviceId = "test-device-" + ++devices;
		LevelLoaderUtil.LoadTitleLevel();
		// The scene loads at the next frame (a title already showing would pass the wait at once).
		Frames(1);
		RunUntil(() => Scene == "title" && Active("TitleMain/kakaoLoginButton"));
	}

	/// <summary>The lobby's state machine has reached Idle, with no message box open. The lobby's
	/// own notices on the way in (e.g. the guest warning) are declined (Cancel, or OK when alone), and
	/// the day's grow package popup (once the shop's tables are loaded) is closed.</summary>
	public static bool LobbyIdle()
	{
		if (Scene != "lobby_main" || LobbyMainNew.instance == null)
			return false;
		if (Popup != null)
		{
			Click(Active("PopupUI/rootCamera/cancelButton") ? "PopupUI/rootCamera/cancelButton" : "PopupUI/rootCamera/okButton");
			return false;
		}
		if (Active("ShopBuyMissionPopup(Clone)/closeButton"))
		{
			Click("ShopBuyMissionPopup(Clone)/closeButton");
			return false;
		}
		// The state the state machine has entered (LobbyMainNew.GetState gives the one asked for).
		return Equals(((StateMachine.StateBehaviour)LobbyMainNew.instance).GetState(), LobbyMainNew.Lobby.Idle);
	}

	/// <summary>Runs frames until the condition holds; throws after the given seconds of real time.</summary>
	public static void RunUntil(Func<bool> condition, float seconds = 20)
	{
		var clock = Stopwatch.StartNew();
		float start = Time.unscaledTime;
		while (!condition())
		{
			if (clock.Elapsed.TotalSeconds > seconds)
				throw new TimeoutException("not reached in " + seconds + " s; scene " + Scene + (Popup == null ? "" : ", message \"" + Popup + "\""));
			Host.RunFrame();
			double ahead = (Time.unscaledTime - start) / speed - clock.Elapsed.TotalSeconds;
			Thread.Sleep(ahead > 0 ? TimeSpan.FromSeconds(ahead) : TimeSpan.Zero);
		}
	}

	public static void Frames(int n)
	{
		Host.RunFrames(n);
	}

	// The start program's commands.
	public static void Click(string path)
	{
		if (!Touch.Click(path))
			throw new InvalidOperationException(path + " takes no touch");
	}
	public static void Call(string path, string method) { Touch.Call(path, method); }
	public static void Type(string path, string text) { Touch.Type(path, text); }

	// What the screen shows.
	public static string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }

	/// <summary>Whether an object is active in the scene (by name or path).</summary>
	public static bool Active(string path) { return GameObject.Find(path) != null; }

	/// <summary>The text of the active label at path (null when there is none).</summary>
	public static string Label(string path)
	{
		GameObject go = GameObject.Find(path);
		UILabel label = go == null ? null : go.GetComponent<UILabel>();
		return label == null ? null : label.text;
	}

	/// <summary>The message box's text while it is open, else null.</summary>
	public static string Popup { get { return Active("PopupUI/rootCamera") ? Label("PopupUI/rootCamera/messageLabel") : null; } }

	// The game log: to a file, with the exceptions and errors kept for the tests.
	sealed class Log : TextWriter
	{
		readonly TextWriter file;
		public Log(string path) { file = TextWriter.Synchronized(new StreamWriter(path, false) { AutoFlush = true }); }
		public override Encoding Encoding { get { return Encoding.UTF8; } }
		public override void Write(char value) { file.Write(value); }
		public override void Write(string value) { file.Write(value); }
		public override void WriteLine(string value)
		{
			file.WriteLine(value);
			// WWWUtil logs a reply handler's exception as a plain line (Debug.Log(e)).
			if (value != null && (value.StartsWith("Exception: ") || value.StartsWith("System.Reflection.TargetInvocationException")))
				lock (exceptions)
					exceptions.Add(value);
		}
	}
}

/// <summary>The web server stand-in's thread adds to it while a test reads it: each read works on the
/// list as it stands at that moment.</summary>
public sealed class RequestLog : IEnumerable<string>
{
	readonly List<string> list = new List<string>();

	public void Add(string request) { lock (list) list.Add(request); }
	public int Count { get { lock (list) return list.Count; } }
	public string this[int index] { get { lock (list) return list[index]; } }
	public List<string> GetRange(int index, int count) { lock (list) return list.GetRange(index, count); }
	List<string> Copy() { lock (list) return new List<string>(list); }
	public bool Exists(Predicate<string> match) { return Copy().Exists(match); }
	public List<string> FindAll(Predicate<string> match) { return Copy().FindAll(match); }
	public int FindIndex(int start, Predicate<string> match) { return Copy().FindIndex(start, match); }
	public string FindLast(Predicate<string> match) { return Copy().FindLast(match); }
	public IEnumerator<string> GetEnumerator() { return Copy().GetEnumerator(); }
	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
}
