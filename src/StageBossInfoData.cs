using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the boss stages tell about themselves (text/data/stageBossInfo.txt, a JSON array of
/// {"stage", "name", "desc", "bossInfo": [{"bossName", "desc", "tip"}, ...]}): the stage's name and
/// description and, for each boss of the stage in order, its name, description and fighting tip. Read
/// on first use; the ordeal, boss raid and guild raid screens look a stage up by its stage index.
/// </summary>
public static class StageBossInfoData
{
	public class BossInfo
	{
		public string bossName = string.Empty;
		public string desc = string.Empty;
		public string tip = string.Empty;
	}

	public class StageBossInfo
	{
		public int stage;
		public string name = string.Empty;
		public string desc = string.Empty;
		public BossInfo[] bossInfo = new BossInfo[0];
	}

	private const string DATA_FILE = "text/data/stageBossInfo.txt";
	private static Dictionary<int, StageBossInfo> s_table;

	private static void Load()
	{
		s_table = new Dictionary<int, StageBossInfo>();
		TextAsset asset = AssetBundleLoader.Load<TextAsset>(DATA_FILE);
		if (asset == null || string.IsNullOrEmpty(asset.text))
		{
			Debug.LogError("StageBossInfoData: no data file " + DATA_FILE);
			return;
		}
		List<StageBossInfo> list = LitJson.JsonMapper.ToObject<List<StageBossInfo>>(asset.text);
		if (list == null)
			return;
		for (int i = 0; i < list.Count; ++i)
			s_table[list[i].stage] = list[i];
	}

	/// <summary>The stage's entry, or null when the table has none.</summary>
	public static StageBossInfo GetStageBossInfoData(int stageIndex)
	{
		if (s_table == null)
			Load();
		StageBossInfo info;
		return s_table.TryGetValue(stageIndex, out info) ? info : null;
	}

	/// <summary>The stage's num-th boss (0 for the first), or null.</summary>
	public static BossInfo GetBossInfoData(int stageIndex, int num)
	{
		StageBossInfo info = GetStageBossInfoData(stageIndex);
		return info == null ? null : Monster.Utility.SafeGet(info.bossInfo, num);
	}
}
