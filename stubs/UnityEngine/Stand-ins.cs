// Stand-in for the Unity engine: rendering, physics, audio, animation, particles, navigation and cameras.
// They keep what is set on them and do nothing more.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// ---- assets ----
	public class Texture : Object
	{
		/// <summary>
		/// Assets, renderers, cameras, animation, particles, audio, physics and navigation are
		/// mostly settable properties with no behaviour behind them. The exception is Animation,
		/// which keeps a list of play states that Engine moves on each frame through Advance,
		/// firing clip events as it goes.
		/// </summary>
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public Vector2 texelSize { get { return new Vector2(width == 0 ? 0f : 1f / width, height == 0 ? 0f : 1f / height); } }
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
		public TextureFormat format { get; private set; }
		/// <summary>
		/// Returns true for any non-empty data without decoding it and leaves width and height
		/// unchanged, whereas Unity decodes the image and resizes the texture.
		/// </summary>
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
		public void Apply() { }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
		public byte[] EncodeToPNG() { return new byte[0]; }
	}
	public class Shader : Object
	{
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
		/// <summary>
		/// Any name gives a new Shader here, whereas Unity returns null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static int PropertyToID(string name) { lock (ids) { if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1; return id; } }
		internal static string NameOf(int id) { lock (ids) { foreach (var pair in ids) if (pair.Value == id) return pair.Key; return "#" + id; } }
	}
	public class Material : Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public int renderQueue { get; set; }
		T Get<T>(string name) { return values.TryGetValue(name, out object v) && v is T t ? t : default(T); }
		/// <summary>
		/// True only for names already set on this material, whereas Unity answers from the
		/// material's shader.
		/// </summary>
		public bool HasProperty(string name) { return values.ContainsKey(name); }
		public void EnableKeyword(string keyword) { values[keyword] = true; }
		public void DisableKeyword(string keyword) { values.Remove(keyword); }
		public void SetColor(string name, Color value) { values[name] = value; }
		public Color GetColor(string name) { return Get<Color>(name); }
		public void SetFloat(string name, float value) { values[name] = value; }
		public void SetTexture(string name, Texture value) { values[name] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(name); }
		public void SetVector(string name, Vector4 value) { values[name] = value; }
		public void SetFloat(int nameID, float value) { SetFloat(Shader.NameOf(nameID), value); }
		public void SetColor(int nameID, Color value) { SetColor(Shader.NameOf(nameID), value); }
		public void SetVector(int nameID, Vector4 value) { SetVector(Shader.NameOf(nameID), value); }
	}
	public class Mesh : Object
	{
	}
	public class AudioClip : Object
	{
	}
	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public float frameRate { get; set; } = 30f;
		public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
		public void AddEvent(AnimationEvent evt) { events = events.Concat(new[] { evt }).ToArray(); }
	}
	public class AnimationEvent
	{
		public string functionName { get; set; }
		public float time { get; set; }
		public string stringParameter { get; set; }
		public int intParameter { get; set; }
		public float floatParameter { get; set; }
		public Object objectReferenceParameter { get; set; }
		public SendMessageOptions messageOptions { get; set; }
	}
	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
		public Keyframe(float time, float value, float inTangent, float outTangent) : this(time, value) { }
	}
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		/// <summary>
		/// Interpolates linearly between neighbouring keys, and Keyframe drops the tangents passed
		/// to it, whereas Unity evaluates a curve shaped by those tangents. For example, keys (0,0)
		/// and (2,10) give 5 at time 1.
		/// </summary>
		public float Evaluate(float time)
		{
			if (keys == null || keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time) return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, time));
			return keys[keys.Length - 1].value;
		}
	}
	public class AssetBundle : Object
	{
		public static AssetBundle CreateFromFile(string path) { return null; }
		public Object Load(string name, Type type) { return null; }
		public bool Contains(string name) { return false; }
		public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest { isDone = true }; }
		public AssetBundleRequest LoadAsync(string name, Type type) { return LoadAssetAsync(name, type); }
		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
	}
	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	// ---- rendering ----
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; }
		/// <summary>
		/// material and sharedMaterial are the same object here, whereas in Unity the first read of
		/// material gives the renderer its own copy.
		/// </summary>
		public Material sharedMaterial { get => material; set => material = value; }
		public Material[] materials { get; set; } = new Material[0];
		public int sortingOrder { get; set; }
		public Bounds bounds { get; set; }
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];
		public Transform rootBone { get; set; }
		public Bounds localBounds { get; set; }
	}
	public class MeshFilter : Component
	{
	}
	public class LineRenderer : Renderer { }
	public class TrailRenderer : Renderer { }
	public class Camera : Behaviour
	{
		public static Camera main { get { return allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")); } }
		public static Camera[] allCameras { get { return FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }
		public float depth { get; set; }
		public float fieldOfView { get; set; } = 60f;
		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; }
		public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
		public Matrix4x4 projectionMatrix { get; set; } = Matrix4x4.identity;
		public Matrix4x4 worldToCameraMatrix { get; set; } = Matrix4x4.identity;
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; }
		public Rect pixelRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } set { } }
		public float aspect { get { return (float)Screen.width / Screen.height; } set { } }
		public RenderTexture targetTexture { get; set; }
		/// <summary>
		/// Returns the point unchanged here, as do the other three conversions, whereas Unity
		/// projects the point through the camera.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
		public Vector3 WorldToViewportPoint(Vector3 p) { return p; }
		public Vector3 ViewportToWorldPoint(Vector3 p) { return p; }
	}
	public class RenderTexture : Texture { }
	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public LightType type { get; set; }
	}
	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color ambientLight { get; set; }
	}
	public static class QualitySettings
	{
		public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
		static int level = 3;
	}

	// ---- animation ----
	public class AnimationState
	{
		public string name { get; set; }
		public AnimationClip clip { get; set; }
		public bool enabled { get; set; }
		public float time { get; set; }
		public float normalizedTime { get; set; }
		public float speed { get; set; } = 1f;
		public float length { get { return clip != null ? clip.length : 0f; } }
		public WrapMode wrapMode { get; set; }
		public int layer { get; set; }
	}
	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		public AnimationClip clip { get; set; }
		public WrapMode wrapMode { get; set; }
		public bool isPlaying { get { return states.Any(s => s.enabled); } }
		public AnimationCullingType cullingType { get; set; }
		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }
		public int GetClipCount() { return states.Count; }
		public AnimationClip GetClip(string name) { return this[name]?.clip; }
		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			states.Add(new AnimationState { name = newName, clip = clip });
		}
		public void RemoveClip(string clipName) { states.RemoveAll(s => s.name == clipName); }
		public void RemoveClip(AnimationClip clip) { states.RemoveAll(s => s.clip == clip); }
		AnimationState State(string name)
		{
			AnimationState s = this[name];
			if (s == null && clip != null && clip.name == name) states.Add(s = new AnimationState { name = name, clip = clip });
			return s;
		}
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = State(animation);
			if (s == null) return false;
			foreach (AnimationState o in states) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) o.enabled = false;
			s.enabled = true;
			s.time = 0f;
			return true;
		}
		/// <summary>
		/// Plays the clip at once instead of queueing it after the current one as Unity does.
		/// </summary>
		public AnimationState PlayQueued(string animation) { Play(animation); return this[animation]; }
		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode) { return PlayQueued(animation); }
		public void Stop() { foreach (AnimationState s in states) s.enabled = false; }
		public void Rewind() { foreach (AnimationState s in states) s.time = 0f; }
		public void Sample() { }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		// Moves the playing clips on by the frame's time, fires the events passed on the way, and ends a clip
		// that does not loop at its length.
		internal void Advance(float deltaTime)
		{
			foreach (AnimationState s in states.Where(x => x.enabled).ToList())
			{
				float from = s.time, length = s.length;
				s.time += deltaTime * s.speed;
				if (s.clip != null)
					foreach (AnimationEvent e in s.clip.events)
						if ((e.time > from || (from == 0f && e.time == 0f)) && e.time <= s.time) Engine.FireAnimationEvent(gameObject, e);
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : s.clip != null && s.clip.wrapMode != WrapMode.Default ? s.clip.wrapMode : wrapMode;
				if (s.time < length) { s.normalizedTime = length > 0f ? s.time / length : 1f; continue; }
				// PingPong wraps time forward like Loop here, whereas Unity plays such a clip back
				// and forth.
				if (mode == WrapMode.Loop || mode == WrapMode.PingPong) { s.time = length > 0f ? s.time % length : 0f; s.normalizedTime = length > 0f ? s.time / length : 0f; }
				else if (mode == WrapMode.ClampForever) { s.time = length; s.normalizedTime = 1f; }
				else { s.enabled = false; s.time = 0f; s.normalizedTime = 0f; }
			}
		}
	}
	public struct AnimatorStateInfo
	{
		internal string name;
		public bool IsName(string name) { return this.name != null && (this.name == name || name.EndsWith("." + this.name)); }
	}
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		// The state last played (no controller runs here: whatever drives the states plays them).
		string state;
		public void Play(string stateName) { state = stateName; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { name = state }; }
	}

	// ---- particles ----
	public class ParticleSystem : Component
	{
		bool playing;
		public bool isPlaying { get { return playing; } }
		public bool isPaused { get; private set; }
		public bool enableEmission { get; set; } = true;
		public float startSpeed { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public float gravityModifier { get; set; }
		public int particleCount { get { return 0; } }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { playing = true; isPaused = false; }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { playing = false; }
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { }
		public bool IsAlive() { return IsAlive(true); }
		/// <summary>
		/// Reports only whether Play came after the last Stop, and particleCount is always 0,
		/// whereas Unity keeps a system alive while particles remain.
		/// </summary>
		public bool IsAlive(bool withChildren) { return playing; }
	}
	public class ParticleEmitter : Component
	{
		public bool emit { get; set; }
		public int particleCount { get { return 0; } }
	}

	// ---- audio ----
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public float minDistance { get; set; } = 1f;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop is called, whereas Unity clears it when a clip that does
		/// not loop ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { isPlaying = false; }
	}
	public class AudioListener : Behaviour
	{
	}

	// ---- physics ----
	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}
	public struct RaycastHit
	{
		public Collider collider { get { return null; } }
		public Transform transform { get { return null; } }
		public Vector3 point { get; set; }
	}
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default(RaycastHit); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default(RaycastHit); return false; }
	}
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		/// <summary>
		/// Returns a box of zero size at the object's position whatever the collider's shape,
		/// whereas Unity gives the collider's real bounds in world space.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}
	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
	}
	public class CharacterController : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
	}
	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }
	}
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		public Vector2 center { get { return offset; } set { offset = value; } }
	}
	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		int mask;
		public int value { get { return mask; } set { mask = value; } }
		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }
		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
		public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] : ""; }
	}

	// ---- navigation ----
	public class NavMeshAgent : Behaviour
	{
		public Vector3 destination { get; set; }
		public float speed { get; set; } = 3.5f;
		public float angularSpeed { get; set; } = 120f;
		public float acceleration { get; set; } = 8f;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int avoidancePriority { get; set; } = 50;
		public bool updateRotation { get; set; } = true;
		public bool updatePosition { get; set; } = true;
		public bool isStopped { get; set; }
		public bool hasPath { get { return false; } }
		public bool pathPending { get { return false; } }
		public float remainingDistance { get { return 0f; } }
		public ObstacleAvoidanceType obstacleAvoidanceType { get; set; }
		public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }
		public Vector3 nextPosition { get { return transform.position; } set { transform.position = value; } }
		/// <summary>
		/// Only stores the target: nothing moves the agent, hasPath and pathPending stay false and
		/// remainingDistance stays 0.
		/// </summary>
		public bool SetDestination(Vector3 target) { destination = target; return true; }
		public bool Raycast(Vector3 targetPosition, out NavMeshHit hit) { return NavMesh.Raycast(transform.position, targetPosition, out hit, NavMesh.AllAreas); }
		public bool FindClosestEdge(out NavMeshHit hit) { return NavMesh.FindClosestEdge(transform.position, out hit, NavMesh.AllAreas); }
		public bool Warp(Vector3 newPosition) { transform.position = newPosition; return true; }
		public void Stop() { isStopped = true; }
		public void Stop(bool stopUpdates) { isStopped = true; }
		public void ResetPath() { }
		public void Move(Vector3 offset) { transform.position += offset; }
	}
	public class NavMeshObstacle : Behaviour
	{
		public float radius { get; set; } = 0.5f;
	}
	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
		public Vector3 normal { get; set; }
		public bool hit { get; set; }
		public float distance { get; set; }
	}
	public static class NavMesh
	{
		public const int AllAreas = -1;
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			// Always succeeds at the source position itself whatever maxDistance is, whereas Unity
			// searches the navmesh nearby.
			hit = new NavMeshHit { position = sourcePosition, hit = true };
			return true;
		}
		public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition };
			return false;
		}
		public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
		{
			hit = new NavMeshHit { position = targetPosition };
			return false;
		}
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum AnimationCullingType { AlwaysAnimate, BasedOnRenderers }
	public enum LightType { Spot, Directional, Point }
	public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }
	public enum ObstacleAvoidanceType { NoObstacleAvoidance, LowQualityObstacleAvoidance, MedQualityObstacleAvoidance, GoodQualityObstacleAvoidance, HighQualityObstacleAvoidance }
}
