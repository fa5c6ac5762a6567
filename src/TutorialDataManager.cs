/*
 * The instance is created and loaded on first access. After that, GetData finds a step's row by
 * its number, and CurrentStep does the same for currentStep. Load fills each TutorialData field by
 * reflection from the same-named key of a row, converting by field type, and files the row under
 * its step.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The tutorial steps, from text/data/tutorial.txt (a JSON array of rows whose keys are
/// TutorialData's field names; target and scale as [x, y(, z)]), and the step playing now.
/// </summary>
public class TutorialDataManager
{
	private static TutorialDataManager _instance;
	public static TutorialDataManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new TutorialDataManager();
				_instance.Load();
			}
			return _instance;
		}
	}

	/// <summary>The step TutorialUI shows now.</summary>
	public int currentStep;

	private readonly Dictionary<int, TutorialData> _steps = new Dictionary<int, TutorialData>();

	public TutorialData GetData(int step)
	{
		TutorialData data;
		return _steps.TryGetValue(step, out data) ? data : null;
	}

	public TutorialData CurrentStep()
	{
		return GetData(currentStep);
	}

	private void Load()
	{
		TextAsset asset = AssetBundleLoader.Load<TextAsset>("text/data/tutorial.txt");
		// A missing asset leaves the table empty, so every lookup returns null. The instance is
		// still kept, so loading is not tried again.
		if (asset == null)
			return;
		LitJson.JsonData rows = JsonMapper.ToObject(asset.text);
		for (int i = 0; i < rows.Count; ++i)
		{
			LitJson.JsonData row = rows[i];
			TutorialData data = new TutorialData();
			foreach (System.Reflection.FieldInfo field in typeof(TutorialData).GetFields())
			{
				if (!row.ContainsKey(field.Name))
					continue;
				LitJson.JsonData value = row[field.Name];
				if (field.FieldType == typeof(string))
					field.SetValue(data, (string)value);
				else if (field.FieldType == typeof(bool))
					field.SetValue(data, (bool)value);
				else if (field.FieldType == typeof(int))
					field.SetValue(data, (int)value);
				else if (field.FieldType == typeof(float))
					field.SetValue(data, Number(value));
				else if (field.FieldType.IsEnum)
					field.SetValue(data, System.Enum.ToObject(field.FieldType, (int)value));
				else if (field.FieldType == typeof(Vector3))
					field.SetValue(data, new Vector3(Number(value[0]), Number(value[1]), value.Count > 2 ? Number(value[2]) : 0f));
				else if (field.FieldType == typeof(Vector2))
					field.SetValue(data, new Vector2(Number(value[0]), Number(value[1])));
			}
			// A repeated step number keeps the later row.
			_steps[data.step] = data;
		}
	}

	/// <summary>
	/// Accepts a JSON double, long or int, so whole numbers need no decimal point; for example, 2
	/// becomes 2f and 1.5 becomes 1.5f.
	/// </summary>
	private static float Number(LitJson.JsonData value)
	{
		if (value.IsDouble)
			return (float)(double)value;
		if (value.IsLong)
			return (long)value;
		return (int)value;
	}
}
