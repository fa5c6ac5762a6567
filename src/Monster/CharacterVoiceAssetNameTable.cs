using System.Collections.Generic;
using UnityEngine;

namespace Monster
{
	/// <summary>
	/// The names of the voice clips that the patched sound bundle holds for each character
	/// (text/data/characterVoiceAssetName.txt, a JSON object of voice base name to clip names, e.g.
	/// {"ch_101": ["ch_101_01", "ch_101_02"]}). TitleMain reads it again on every way into the lobby,
	/// after the patch, so it follows the downloaded bundle. Without the file the table stays empty.
	/// </summary>
	public class CharacterVoiceAssetNameTable
	{
		private const string DATA_FILE = "text/data/characterVoiceAssetName.txt";

		private static CharacterVoiceAssetNameTable s_instance;
		public static CharacterVoiceAssetNameTable instance
		{
			get
			{
				if (s_instance == null)
					s_instance = new CharacterVoiceAssetNameTable();
				return s_instance;
			}
		}

		private Dictionary<string, List<string>> mAssetNames = new Dictionary<string, List<string>>();

		public void Load()
		{
			mAssetNames.Clear();
			TextAsset asset = AssetBundleLoader.Load<TextAsset>(DATA_FILE);
			if (asset == null || string.IsNullOrEmpty(asset.text))
				return;

			Dictionary<string, List<string>> table = LitJson.JsonMapper.ToObject<Dictionary<string, List<string>>>(asset.text);
			if (table != null)
				mAssetNames = table;
		}
	}
}
