// Stand-in for the Unity engine: the host side that a start program or a test drives (settings, scenes,
// frames), Time, and the scene manager.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		// Settings.
		public static string resourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");
		public static string dataPath = AppContext.BaseDirectory;
		/// <summary>"host:port" (or "http://host:port") that replaces the scheme and authority of every http(s) URL
		/// the code names; null sends requests where the code names them.</summary>
		public static string httpHostOverride = "127.0.0.1:8080";
		/// <summary>Seconds of unscaled time that one frame lasts; 0 or less uses real elapsed time.</summary>
		public static float frameTime = 1f / 30f;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string version = "1.0";
		/// <summary>SystemInfo.deviceUniqueIdentifier: a new one is a new device, as a new player has.</summary>
		public static string deviceId = "standin-" + Environment.MachineName;
		public static bool quitRequested;

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		/// <summary>A scene built by code (use Spawn for objects whose fields are wired as a loaded scene's).</summary>
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		static readonly Dictionary<string, Action<GameObject>> prefabWiring = new Dictionary<string, Action<GameObject>>(StringComparer.OrdinalIgnoreCase);

		/// <summary>The wiring a prefab holds besides its scripts' own fields (arrays, which child sits where): done
		/// once on the prefab that Resources.Load builds for that path (as Load names it, without extension).</summary>
		public static void RegisterPrefab(string path, Action<GameObject> wire) { prefabWiring[path] = wire; }
		internal static void WirePrefab(string path, GameObject prefab) { if (prefabWiring.TryGetValue(path, out Action<GameObject> wire)) wire(prefab); }

		/// <summary>For wiring a prefab or scene: a child of parent carrying these components, their fields filled as a
		/// loaded prefab's; it awakes with its parent.</summary>
		public static GameObject Part(GameObject parent, string objectName, params Type[] components)
		{
			GameObject go = Build(objectName, components);
			go.transform.SetParentSilently(parent.transform);
			if (!parent.dormant) Engine.Activate(go);
			return go;
		}

		/// <summary>A root object carrying these components, their serialized fields filled as a loaded scene's, then awoken.</summary>
		public static GameObject Spawn(string objectName, params Type[] components)
		{
			GameObject go = Build(objectName, components);
			Engine.Activate(go);
			return go;
		}

		internal static GameObject Build(string objectName, params Type[] components)
		{
			var go = new GameObject(objectName, true);
			foreach (Type t in components) go.AddComponentSilently(t, true);
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour) Serialization.Fill(c, 0, new HashSet<Type>());
			Serialization.Deserialized(go);
			return go;
		}

		internal static bool BuildScene(string scene)
		{
			if (!scenes.TryGetValue(scene, out Action build)) return false;
			build();
			return true;
		}

		/// <summary>A key press (a device's back button is Escape): Input.GetKeyDown reports it during the next frame.</summary>
		public static void PressKey(KeyCode key) { Input.pressed = key; Input.pressedFrame = Time.frameCount + 1; }
		/// <summary>A touch or mouse button press: Input.GetMouseButtonDown reports it during the next frame.</summary>
		public static void PressMouseButton(int button) { Input.pressedButton = button; Input.pressedButtonFrame = Time.frameCount + 1; }

		public static void RunFrame() { Engine.RunFrame(); }
		public static void RunFrames(int count) { for (int i = 0; i < count; i++) Engine.RunFrame(); }
	}

	internal static class SceneLoader
	{
		internal static string current = "", pending;
		static AsyncOperation pendingOp;

		internal static AsyncOperation Request(string name)
		{
			pending = name;
			return pendingOp = new AsyncOperation();
		}

		internal static void LoadPending()
		{
			if (pending == null) return;
			string name = pending;
			AsyncOperation op = pendingOp;
			pending = null;
			foreach (GameObject go in Engine.objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) Engine.DestroyNow(go);
			current = name;
			Time.levelStart = Time.time;
			if (!Host.BuildScene(name)) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			op.isDone = true;
		}
	}

	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static double lastFrame;
		internal static float levelStart;

		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float timeSinceLevelLoad { get { return time - levelStart; } }
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime { get { return time; } }
		public static float maximumDeltaTime { get; set; } = 0.3333333f;

		internal static void Advance()
		{
			double now = clock.Elapsed.TotalSeconds;
			float dt = Host.frameTime > 0f ? Host.frameTime : Math.Min((float)(now - lastFrame), maximumDeltaTime);
			lastFrame = now;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			frameCount++;
		}
	}
}

namespace UnityEngine.SceneManagement
{

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = SceneLoader.current }; }
		public static void LoadScene(string sceneName) { SceneLoader.Request(sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return SceneLoader.Request(sceneName); }
	}
}
