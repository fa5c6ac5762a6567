/*
 * Times named code sections with Begin/End pairs and, every five seconds, reports each label's
 * share of time, milliseconds per frame, calls per frame and milliseconds per call, both on screen
 * and to the log. All state is static and owned by one active instance. Begin creates that
 * instance on demand, and only the first instance to enable sets up the collections. Begin pushes
 * a recording onto a stack and End pops and stops the most recent one, so sections must nest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Monster;

using System.Diagnostics;
using System.Text;

/// <summary>
/// 성능체크 도구
/// </summary>
[GlobalManager]
public class CodeProfiler : TManager<CodeProfiler>
{
	/// <summary>
	/// A Stopwatch that adds each started-and-stopped span to a running total of whole milliseconds
	/// and counts how many times it was started.
	/// </summary>
	sealed class ProfilerRecording : Stopwatch
	{
		public string name;
		public int totalMilliseconds = 0;
		public int iterations = 0;

		public ProfilerRecording (string id)
		{
			name = id;
		}

		public new void Start ()
		{
			++iterations;
			base.Start();
		}

		public new void Stop ()
		{
			// Stopwatch may return 0 on very fast operations
			totalMilliseconds += Mathf.Max(1, (int)base.ElapsedMilliseconds);
			// Resetting after each span keeps ElapsedMilliseconds per call, so no span is added
			// twice.
			base.Reset();
		}

		public new void Reset ()
		{
			totalMilliseconds = 0;
			iterations = 0;
			base.Reset();
		}
	}

	const int COL_WIDTH = 10;

	readonly Rect displayRect = new Rect(10f, 10f, 400f, 300f);

	const int MS_PER_SAMPLE = 5 * 1000;  // Take performance sample every 5 seconds

	//format strings used to display performance data
	static readonly string headerFormat = string.Format("{{0,-{0}}}{{1,-{0}}}{{2,-{0}}}{{3,-{0}}}{{4,-{0}}}\n", COL_WIDTH);
	/// <summary>
	/// The % format multiplies by 100, so a share of 0.25 prints as 25.000%.
	/// </summary>
	static readonly string recordFormat = string.Format("{{0,-{0}}}{{1,{0}:0.000%}}{{2,{0}:0.000ms}}{{3,{0}:0.000}}{{4,{0}:0.000ms}}\n", COL_WIDTH);

	// Display builder is static to minimize GC
	static StringBuilder     displayText;

	static Dictionary<string, ProfilerRecording> recordings;
	static Stack<ProfilerRecording> stack;
	static bool running = false;
	static int frameCount;
	static CodeProfiler instance;
	static Stopwatch stopwatch;

	protected override void OnAwake ()
	{
	}

	static void CreateInstance ()
	{
		if (instance != null)                  
		{
			// Other objects might already be awake and call Begin()
			return;
		}

		GameObject instGO = new GameObject("__Profiler__");

		SetInstance(instGO.AddComponent<CodeProfiler>());
	}

	static bool SetInstance (CodeProfiler inst)
	{
		if (instance != null && instance != inst)
		{
			// Only the first instance can setup profiling
			return false;
		}
		else if (instance == inst)
		{
			// Already setup
			return true;
		}

		// Setup collections
		recordings = new Dictionary<string, ProfilerRecording>(100);
		displayText = new StringBuilder("\n\nTaking initial readings...");
		stopwatch = new Stopwatch();
		stack = new Stack<ProfilerRecording>(100);
		running = true;
		instance = inst;

		return true;
	}

	static void ClearInstance (CodeProfiler inst)
	{
		if (instance != inst) 
		{
			// Not the owner
			return;
		}

		// No more collections
		recordings = null;
		displayText = null;
		stopwatch = null;
		instance = null;
		running = false;
	}

	public override void OnEnable ()
	{
		base.OnEnable ();

		// A second profiler component removes itself, so only one coroutine samples.
		if (false == SetInstance(this))
		{
			DestroyImmediate(this);
			return;
		}

		// Start recording 
		StartCoroutine(UpdateCoroutine());
	}

	void OnDisable ()
	{
		StopAllCoroutines();

		ClearInstance(this);
	}

	void OnGUI ()
	{
		GUI.Box(displayRect, "Code Profiler");
		GUI.Label(displayRect, string.Format("\n\n{0}", displayText));
	}

	public static void Begin (string id)
	{
		if (!running) CreateInstance();

		if (string.IsNullOrEmpty(id))
		{
			UnityEngine.Debug.LogWarning("Empty profiler id!");
			id = "<null>";
		}

		ProfilerRecording rec = null;

		if (!recordings.TryGetValue(id, out rec))
		{
			rec = new ProfilerRecording(id);
			recordings[id] = rec;
		}

		rec.Start();
		stack.Push(rec);
	}

	public static void End ()
	{
		// Pops the innermost open section; each End needs a matching earlier Begin, since an empty
		// stack throws.
		stack.Pop().Stop();
	}

	public static void End (string id)
	{
		// The id is ignored; this only closes the innermost section.
		End();
	}

	static IEnumerator UpdateCoroutine()
	{
		while (running)
		{
			if (!stopwatch.IsRunning)
			{
				stopwatch.Start();
			}

			while (stopwatch.ElapsedMilliseconds < MS_PER_SAMPLE)
			{
				// Checked once per frame, so a section left open past a frame boundary warns on
				// every frame.
				if (stack.Count != 0)
				{
					UnityEngine.Debug.LogWarning("Unmatched Begin() and End()? stack count=" + stack.Count);
				}

				frameCount += 1;
				yield return null;
			}

			stopwatch.Stop();

			int totalMS = (int)stopwatch.ElapsedMilliseconds;
			// Example: 5000 ms over 250 frames gives avgMS 20 and fps 50.
			double avgMS = (double)totalMS / (double)frameCount;
			double fps = 1000.0 / avgMS;

			displayText.Length = 0;
			displayText.AppendFormat("Avg frame time: {0:0.#}ms, {1:0.#}fps\n", avgMS, fps);
			displayText.AppendFormat(headerFormat, "Label", "Total", "MS/frame", "Calls/fra", "MS/call");

			foreach (ProfilerRecording rec in recordings.Values)
			{
				int recordedMS = rec.totalMilliseconds;

				double msPerFrame = (double)recordedMS / (double)frameCount;
				// Nested sections each count their own time, so shares can add up to more than
				// 100%. Each span counts at least 1 ms, so 100 sub-millisecond calls record 100
				// ms.
				double percent = (double)recordedMS / (double)totalMS;
				double msPerCall = (double)recordedMS / (double)rec.iterations;
				double timesPerFrame = (double)rec.iterations / (double)frameCount;

				// Each recording is cleared right after it is printed, so every window reports
				// only its own figures.
				displayText.AppendFormat(recordFormat, rec.name, percent, msPerFrame, timesPerFrame, msPerCall);

				// Reset recording
				rec.Reset();
			}

			UnityEngine.Debug.Log(displayText.ToString());

			// Clearing the frame count and window timer starts the next five-second window from
			// zero.
			frameCount = 0;
			stopwatch.Reset();
		}
	}
}
