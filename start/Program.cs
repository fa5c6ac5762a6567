// The host's part of the game, as the Unity player plays it: it fills the scene table, starts the
// server stand-ins and points the code at them, loads the title scene and runs frames. Lines read
// on standard input do what a touch does; what the screens show goes to standard output, and the
// game's own log to a file (or to standard error with -v).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

static class Program
{
	static readonly ConcurrentQueue<string> input = new ConcurrentQueue<string>();
	static bool quit;
	static double waitUntil;
	static string waitText;
	// What the screen printed since the line before the current one was done.
	static readonly List<string> recent = new List<string>(), current = new List<string>();
	static readonly Stopwatch clock = Stopwatch.StartNew();

	static int Main(string[] args)
	{
		bool verbose = args.Contains("-v");
		string logPath = Path.Combine(Path.GetTempPath(), "start.log");
		Screen.output = Console.Out;
		TextWriter log = verbose ? Console.Error : TextWriter.Synchronized(new StreamWriter(logPath, false) { AutoFlush = true });
		Console.SetOut(log);
		Console.SetError(log);
		if (!verbose)
			Screen.output.WriteLine("(game log: " + logPath + ")");

		Boot.Start(log.WriteLine, "start-device-" + Environment.ProcessId);
		UnityEngine.SceneManagement.SceneManager.LoadScene("title");

		new Thread(ReadInput) { IsBackground = true }.Start();
		Run();

		Boot.Stop();
		return 0;
	}

	static void ReadInput()
	{
		string line;
		while ((line = Console.In.ReadLine()) != null)
			input.Enqueue(line);
		input.Enqueue("quit");
	}

	// Frames at the pace of Host.frameTime; one typed line is done between two frames.
	static void Run()
	{
		double next = 0;
		while (!quit && !Host.quitRequested)
		{
			Host.RunFrame();
			Screen.Report();
			double now = clock.Elapsed.TotalSeconds;
			// A "wait TEXT" also ends when TEXT is shown but not printed now: the object TEXT is active (it
			// may show with its parent), or a shown label holds TEXT (as it did before it was hidden).
			if (waitText != null && Shows(waitText))
			{
				waitText = null;
				waitUntil = 0;
			}
			if (waitText != null && now > waitUntil)
			{
				Screen.Print("(no \"" + waitText + "\" yet)");
				waitText = null;
			}
			string line;
			if (waitText == null && now >= waitUntil && input.TryDequeue(out line))
				Execute(line);
			next += Host.frameTime;
			double rest = next - clock.Elapsed.TotalSeconds;
			if (rest > 0)
				Thread.Sleep(TimeSpan.FromSeconds(rest));
			else
				next = clock.Elapsed.TotalSeconds;
		}
	}

	internal static bool Shows(string text)
	{
		return GameObject.Find(text) != null || UnityEngine.Object.FindObjectsOfType<UILabel>().Any(l => l.text != null && l.text.Contains(text));
	}

	// A line printed to the screen ends a "wait TEXT" that it contains. The typed lines and the
	// program's own notes in brackets (such as "(no "X" yet)") are not the screen's.
	internal static void Printed(string line)
	{
		if (line.StartsWith("> ") || line.StartsWith("("))
			return;
		current.Add(line);
		if (waitText != null && line.Contains(waitText))
		{
			waitText = null;
			waitUntil = 0;
		}
	}

	static void Execute(string line)
	{
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#"))
			return;
		recent.Clear();
		recent.AddRange(current);
		current.Clear();
		if (Console.IsInputRedirected)
			Screen.Print("> " + line);
		string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		string rest = line.Substring(words[0].Length).Trim();
		try
		{
			switch (words[0])
			{
				case "click":
					if (!Touch.Click(rest))
						Screen.Print("(" + rest + " takes no touch)");
					break;
				case "call":
					Touch.Call(words[1], words.Length > 2 ? words[2] : "");
					break;
				case "drop":
					Touch.Drop(words[1], words.Length > 2 ? words[2] : "");
					break;
				case "type":
					Touch.Type(words[1], words.Length > 2 ? words[2] : "");
					break;
				case "wait":
					double seconds;
					if (double.TryParse(rest, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
						waitUntil = clock.Elapsed.TotalSeconds + seconds;
					else if (!recent.Concat(current).Any(l => l.Contains(rest)))
					{
						waitText = rest;
						waitUntil = clock.Elapsed.TotalSeconds + 30;
					}
					break;
				case "key":
					// A key of the device (its back button is Escape).
					Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest));
					break;
				case "frames":
					Host.RunFrames(int.Parse(rest));
					break;
				case "scene":
					Screen.Print("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
					break;
				case "look":
					Screen.Look();
					break;
				case "quit":
					quit = true;
					break;
				default:
					Screen.Print("(commands: click PATH | call PATH METHOD | type PATH TEXT | key NAME | wait SECONDS | wait TEXT | frames N | scene | look | quit)");
					break;
			}
		}
		catch (Exception e)
		{
			Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
			Screen.Print("(" + inner.GetType().Name + ": " + inner.Message + ")");
			Console.Error.WriteLine(inner);
		}
	}
}
