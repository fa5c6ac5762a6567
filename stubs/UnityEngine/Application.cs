// Stand-in for the Unity engine: Application, Debug (to the console), PlayerPrefs (in a file),
// Resources (from a folder on disk), TextAsset and ScriptableObject.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		public static void RegisterLogCallback(LogCallback handler) { logMessageReceived = handler; }
		internal static void Logged(string message, string stack, LogType type) { logMessageReceived?.Invoke(message, stack, type); }

		public static string dataPath { get { return Host.dataPath; } }
		public static string persistentDataPath { get { Directory.CreateDirectory(Host.persistentDataPath); return Host.persistentDataPath; } }
		public static string temporaryCachePath { get { string p = Path.Combine(Host.persistentDataPath, "cache"); Directory.CreateDirectory(p); return p; } }
		public static RuntimePlatform platform { get { return Host.platform; } }
		/// <summary>
		/// Always true here; Unity reports false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static string version { get { return Host.version; } }
		/// <summary>
		/// A fixed string here, where Unity reports the version of the running engine.
		/// </summary>
		public static string unityVersion { get { return "5.6.0f3"; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName { get { return SceneLoader.current; } }
		/// <summary>
		/// Only sets a flag on Host here; Unity closes the player, and ignores the call in the
		/// editor.
		/// </summary>
		public static void Quit() { Host.quitRequested = true; }
		/// <summary>
		/// Logs the URL instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class Debug
	{
		/// <summary>
		/// Always false here; Unity reports true in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }

		static void Write(LogType type, object message)
		{
			string text = message?.ToString() ?? "Null";
			if (type == LogType.Log) Console.Out.WriteLine(text);
			else Console.Error.WriteLine(type + ": " + text);
			// Log callbacks always get an empty stack trace here, where Unity passes the logging
			// call's stack when stack traces are on for that log type.
			Application.Logged(text, "", type);
		}
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
		public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;
		static string loadedFrom;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs == null || loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					prefs = File.Exists(loadedFrom) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(loadedFrom)) : new Dictionary<string, string>();
				}
				return prefs;
			}
		}
		/// <summary>
		/// Every change is written to the file at once here, where Unity keeps changes in memory
		/// until Save or a normal quit.
		/// </summary>
		static void Set(string key, string value) { Prefs[key] = value; Save(); }
		static string Get(string key, char kind) { return Prefs.TryGetValue(key, out string v) && v[0] == kind ? v.Substring(2) : null; }

		public static void SetInt(string key, int value) { Set(key, "i:" + value); }
		public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "s:" + value); }
		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v); }
		public static float GetFloat(string key, float defaultValue = 0f) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs)); }
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this("") { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }
		public byte[] bytes { get { return data; } }
		public string text
		{
			get
			{
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}
		public override string ToString() { return text; }
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Only constructs the instance; Unity also calls Awake and OnEnable on a new
		/// ScriptableObject.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	public static class Resources
	{
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);

		// The file at a Resources path, whatever its extension, or null.
		static string FileAt(string path)
		{
			string dir = Path.Combine(Host.resourcesPath, Path.GetDirectoryName(path) ?? "");
			string file = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			return Directory.EnumerateFiles(dir).Where(f => !f.EndsWith(".meta"))
				.FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), file, StringComparison.OrdinalIgnoreCase));
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			path = path.Replace('\\', '/').Trim('/');
			string file = FileAt(path);
			Type type = systemTypeInstance;
			if (type == typeof(Object) || type == null)
			{
				string ext = Path.GetExtension(file ?? "").ToLowerInvariant();
				// A path with no file is taken as a prefab here, so LoadPrefab can still build an
				// object from a component class named as the path; Unity returns null for a path
				// with no asset.
				type = file == null || ext == ".prefab" ? typeof(GameObject)
					: ext == ".png" || ext == ".jpg" || ext == ".tga" ? typeof(Texture2D)
					: ext == ".wav" || ext == ".mp3" || ext == ".ogg" ? typeof(AudioClip)
					: ext == ".mat" ? typeof(Material) : typeof(TextAsset);
			}
			if (type == typeof(GameObject)) return LoadPrefab(path, file);
			if (file == null) return null;
			string name = Path.GetFileNameWithoutExtension(file);
			if (type == typeof(TextAsset)) return new TextAsset(name, File.ReadAllBytes(file));
			if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract) return null;
			// Other asset types come back as a new, empty instance of the type, not the file's
			// contents as Unity would load them.
			var asset = typeof(Component).IsAssignableFrom(type) ? LoadPrefab(path, file)?.GetComponent(type) : (Object)Activator.CreateInstance(type, true);
			if (asset != null) asset.name = name;
			return asset;
		}

		// A prefab is an object carrying the components that its .prefab file names, one class name a line;
		// where the file names none (or there is no file), the component named as the file, or a plain
		// object for a file no class matches.
		static GameObject LoadPrefab(string path, string file)
		{
			if (prefabs.TryGetValue(path, out GameObject cached) && cached != null) return cached;
			string name = Path.GetFileName(path);
			Type[] types = file != null && file.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase)
				? File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0)
					.Select(l => Engine.FindType(l, typeof(Component)) ?? throw new InvalidOperationException(file + ": no component class " + l)).ToArray()
				: new Type[0];
			if (types.Length == 0)
			{
				Type type = Engine.FindType(name, typeof(Component));
				if (type == null && file == null) return null;
				types = type == null ? new Type[0] : new[] { type };
			}
			GameObject prefab = prefabs[path] = Host.Build(name, types);
			Host.WirePrefab(path, prefab);
			return prefab;
		}

		/// <summary>
		/// Returns an operation that is already done and frees nothing; Unity unloads the assets no
		/// longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}
}
