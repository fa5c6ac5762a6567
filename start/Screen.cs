// What the screens show, told after each frame: the scene that is loaded, the objects that come
// into view or leave it (a popup, a panel: the outermost one that changed), and the text that
// visible labels take.
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

static class Screen
{
	internal static TextWriter output;

	static string scene;
	// The objects in view after the last frame, with their paths and parents then.
	static Dictionary<GameObject, (string path, GameObject parent)> shown = new Dictionary<GameObject, (string, GameObject)>();
	static readonly Dictionary<UILabel, string> texts = new Dictionary<UILabel, string>();
	// The root objects that the scenes hold; and the ones that code makes at run time with nothing
	// to show (managers, request helpers), which go untold.
	internal static readonly HashSet<GameObject> sceneRoots = new HashSet<GameObject>();
	static readonly HashSet<GameObject> quiet = new HashSet<GameObject>();

	internal static void Print(string line)
	{
		output.WriteLine(line);
		output.Flush();
		Program.Printed(line);
	}

	internal static void Report()
	{
		string now = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		var active = new Dictionary<GameObject, (string, GameObject)>();
		foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
			active[go] = (null, go.transform.parent == null ? null : go.transform.parent.gameObject);

		if (now != scene)
		{
			scene = now;
			texts.Clear();
			quiet.Clear();
			Print("scene " + now);
		}
		else
		{
			foreach (var pair in active)
				if (!shown.ContainsKey(pair.Key) && (pair.Value.Item2 == null || shown.ContainsKey(pair.Value.Item2)))
				{
					if (pair.Value.Item2 == null && !sceneRoots.Contains(pair.Key) && pair.Key.GetComponentsInChildren<UIRect>(true).Length == 0)
						quiet.Add(pair.Key);
					if (!quiet.Contains(pair.Key))
						Print("show " + PathOf(pair.Key));
				}
			foreach (var pair in shown)
				if (!active.ContainsKey(pair.Key) && (pair.Value.parent == null || active.ContainsKey(pair.Value.parent)) && !quiet.Contains(pair.Key))
					Print("hide " + pair.Value.path);
		}
		foreach (GameObject go in new List<GameObject>(active.Keys))
			active[go] = (PathOf(go), active[go].Item2);
		shown = active;

		foreach (UILabel label in Object.FindObjectsOfType<UILabel>())
		{
			string text = label.text ?? string.Empty, before;
			if (texts.TryGetValue(label, out before) ? before != text : text.Length > 0)
				Print("label " + PathOf(label.gameObject) + ": " + OneLine(text));
			texts[label] = text;
		}
	}

	// Every visible label with text, as the screen shows it now.
	internal static void Look()
	{
		foreach (UILabel label in Object.FindObjectsOfType<UILabel>())
			if (!string.IsNullOrEmpty(label.text))
				Print("label " + PathOf(label.gameObject) + ": " + OneLine(label.text));
	}

	static string PathOf(GameObject go)
	{
		var sb = new StringBuilder(go.name);
		for (Transform t = go.transform.parent; t != null; t = t.parent)
			sb.Insert(0, t.gameObject.name + "/");
		return sb.ToString();
	}

	static string OneLine(string text)
	{
		return text.Replace("\r", "").Replace("\n", " | ");
	}
}
