// Stand-in for the Unity engine: screen, input, device and platform services of a desktop host
// (no touches but the host's presses of a frame, no keys held but those the host presses, no Java bridge).
using System;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}
	public static class Input
	{
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException(nameof(index), "Index out of bounds."); }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static bool GetMouseButton(int button) { return false; }
		/// <summary>True during the frame after the host pressed the button (Host.PressMouseButton: a touch).</summary>
		public static bool GetMouseButtonDown(int button) { return button == pressedButton && Time.frameCount == pressedButtonFrame; }
		internal static int pressedButton = -1, pressedButtonFrame = -1;
		public static bool GetMouseButtonUp(int button) { return false; }
		/// <summary>True during the frame after the host pressed the key (Host.PressKey).</summary>
		public static bool GetKeyDown(KeyCode key) { return key == pressed && Time.frameCount == pressedFrame; }
		internal static KeyCode pressed;
		internal static int pressedFrame = -1;
		public static float GetAxis(string axisName) { return 0f; }
		public static float GetAxisRaw(string axisName) { return 0f; }
	}

	public static class SystemInfo
	{
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static string deviceUniqueIdentifier { get { return Host.deviceId; } }
	}
	public static class Handheld
	{
		public static void Vibrate() { }
		/// <summary>Plays a movie over the whole screen and returns when it ends; a host without a screen has nothing to play.</summary>
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return false; }
	}
	public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
	/// <summary>Immediate-mode debug drawing (OnGUI); a host without a screen draws nothing.</summary>
	public static class GUI
	{
		public static void Box(Rect position, string text) { }
		public static void Label(Rect position, string text) { }
	}
	public static class Caching
	{
		public static bool ready { get { return true; } }
		public static bool CleanCache() { return true; }
	}

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}

	// Only an Android device has the Java bridge: on this host every call fails as it does off-device.
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { throw new UnityException("AndroidJavaObject is only available on Android: " + className); }
		protected AndroidJavaObject() { }
		public void Call(string methodName, params object[] args) { }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { throw new UnityException("AndroidJavaClass is only available on Android: " + className); }
	}
}

// src imports UnityEngine.Assertions (MyData.cs) and uses none of its types.
namespace UnityEngine.Assertions
{
	internal static class NamespaceAnchor
	{
	}
}

// src imports UnityEngine.UI (ChatCharacter.cs and others) and uses none of its types.
namespace UnityEngine.UI
{
	internal static class NamespaceAnchor
	{
	}
}
