using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The character evolve table (text/data/evolveList.txt): a list of objects {"character",
/// "grade"}, the grade a material character must have to evolve that character. A character with
/// no row takes materials of its own grade.
/// </summary>
public class EvolveDataTable : IDataManager
{
	private static EvolveDataTable instance_;
	private readonly Dictionary<int, int> grades_ = new Dictionary<int, int>();

	private static EvolveDataTable instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new EvolveDataTable();
				instance_.Load();
				DataManagerHelper.Instance.Add(instance_);
			}
			return instance_;
		}
	}

	public void Destructor()
	{
		grades_.Clear();
		instance_ = null;
	}

	public static int GetEvolveCharacterGrade(int character)
	{
		int grade;
		if (instance.grades_.TryGetValue(character, out grade))
			return grade;
		return CharacterDataManager.GetCharacterGrade(character);
	}

	private void Load()
	{
		TextAsset asset = AssetBundleLoader.Load<TextAsset>("text/data/evolveList.txt");
		if (asset == null)
			return;
		LitJson.JsonData rows = JsonMapper.ToObject(asset.text);
		for (int i = 0; i < rows.Count; i++)
			grades_[(int)rows[i]["character"]] = (int)rows[i]["grade"];
	}
}
