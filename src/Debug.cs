using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The game's own log class. It sits in the global namespace, so plain "Debug" in the game's files
/// means this class; it passes Unity's log calls on to UnityEngine.Debug and adds the game's checks.
/// The last log lines are kept so that SendDebugToFTP_Ready can write them out.
/// </summary>
public static class Debug
{
	private const int KEEP_LINES = 500;
	private static readonly Queue<string> s_lines = new Queue<string>();

	public static bool isDebugBuild { get { return UnityEngine.Debug.isDebugBuild; } }

	private static void Keep(string kind, object message)
	{
		lock (s_lines)
		{
			if (s_lines.Count >= KEEP_LINES)
			{
				s_lines.Dequeue();
			}
			s_lines.Enqueue(DateTime.Now.ToString("HH:mm:ss.fff") + " " + kind + " " + (message ?? "Null"));
		}
	}

	public static void Log(object message) { Keep("L", message); UnityEngine.Debug.Log(message); }
	public static void Log(object message, Object context) { Keep("L", message); UnityEngine.Debug.Log(message, context); }
	public static void LogWarning(object message) { Keep("W", message); UnityEngine.Debug.LogWarning(message); }
	public static void LogWarning(object message, Object context) { Keep("W", message); UnityEngine.Debug.LogWarning(message, context); }
	public static void LogError(object message) { Keep("E", message); UnityEngine.Debug.LogError(message); }
	public static void LogError(object message, Object context) { Keep("E", message); UnityEngine.Debug.LogError(message, context); }
	public static void LogException(Exception exception) { Keep("X", exception); UnityEngine.Debug.LogException(exception); }
	public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
	public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
	public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
	public static void Assert(bool condition) { UnityEngine.Debug.Assert(condition); }
	public static void Assert(bool condition, object message) { UnityEngine.Debug.Assert(condition, message); }
	public static void DrawLine(Vector3 start, Vector3 end) { }
	public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
	public static void DrawRay(Vector3 start, Vector3 dir) { }
	public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	public static void Break() { }

	/// <summary>Log of the programmers' checks (a plain log line).</summary>
	public static void PULog(object message)
	{
		Log(message);
	}

	/// <summary>Logs message as an error when a table file did not load or is empty.</summary>
	public static bool CheckJsonRead(TextAsset asset, string message)
	{
		if (asset == null || string.IsNullOrEmpty(asset.text))
		{
			LogError(message);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Gets the log ready to send from the developer panel: writes the kept lines to a file under
	/// the program's data folder and logs its path (no upload server is set up).
	/// </summary>
	public static void SendDebugToFTP_Ready()
	{
		string path = System.IO.Path.Combine(Application.persistentDataPath, "debug_log.txt");
		string[] lines;
		lock (s_lines)
		{
			lines = s_lines.ToArray();
		}
		try
		{
			System.IO.File.WriteAllLines(path, lines);
			Log("debug log written: " + path);
		}
		catch (Exception e)
		{
			LogError("debug log not written: " + e.Message);
		}
	}
}
