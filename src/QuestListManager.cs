using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The quests, from text/data/questList.txt: a JSON array of rows whose keys are QuestData's
/// field names (open_type for openType), in the order of the quest list.
/// </summary>
public class QuestListManager
{
	private static QuestListManager _instance;
	public static QuestListManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new QuestListManager();
				_instance.Load();
			}
			return _instance;
		}
	}

	private readonly List<QuestData> _quests = new List<QuestData>();

	private void Load()
	{
		TextAsset asset = AssetBundleLoader.Load<TextAsset>("text/data/questList.txt");
		if (asset == null)
			return;
		LitJson.JsonData rows = JsonMapper.ToObject(asset.text);
		for (int i = 0; i < rows.Count; ++i)
		{
			LitJson.JsonData row = rows[i];
			QuestData quest = new QuestData();
			foreach (System.Reflection.FieldInfo field in typeof(QuestData).GetFields())
			{
				string key = field.Name == "openType" ? "open_type" : field.Name;
				if (!row.ContainsKey(key))
					continue;
				LitJson.JsonData value = row[key];
				if (field.FieldType == typeof(string))
					field.SetValue(quest, (string)value);
				else if (field.FieldType == typeof(bool))
					field.SetValue(quest, (bool)value);
				else if (field.FieldType == typeof(long))
					field.SetValue(quest, value.IsLong ? (long)value : (int)value);
				else if (field.FieldType == typeof(int))
					field.SetValue(quest, (int)value);
				else if (field.FieldType.IsEnum)
					field.SetValue(quest, System.Enum.ToObject(field.FieldType, (int)value));
			}
			_quests.Add(quest);
		}
	}

	public List<QuestData> GetQuestList()
	{
		return _quests;
	}

	public QuestData GetQuestDataWithID(int idx)
	{
		return _quests.Find(q => q.idx == idx);
	}

	/// <summary>The quest that mission id opens or belongs to (as a step or its clear mission).</summary>
	public QuestData GetQuestDataWithMissionID(int id)
	{
		return _quests.Find(q => q.IsStartMission(id) || q.ContainID(id) || q.clear_mission_id == id);
	}

	/// <summary>An open quest the player has not entered yet.</summary>
	public QuestData FindNewOpenQuest()
	{
		return _quests.Find(q => q.IsValid && q.IsFirstOpenEnter(false));
	}
}
