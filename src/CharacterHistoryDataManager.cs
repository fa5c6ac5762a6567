using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The collections of the character history book (text/data/characterHistoryCollection.txt, a JSON array
/// of {"id", "class", "group", "category"}): a collection is one class, group and category of characters,
/// and its reward can be claimed once every character of it has been opened (CharacterDataManager). The
/// lobby reads which collections the player has already completed
/// (getcharacterhistorycollectioncomplete) and passes each to SetCollectionComplete. Dropped with the
/// other data managers at the title, so a new login starts empty.
/// </summary>
public class CharacterHistoryDataManager : IDataManager
{
	public class CollectionData
	{
		public int id;
		public int @class;
		public int group;
		public int category;
	}

	private const string DATA_FILE = "text/data/characterHistoryCollection.txt";

	private static CharacterHistoryDataManager _instance = null;
	public static CharacterHistoryDataManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new CharacterHistoryDataManager();
				DataManagerHelper.Instance.Add(_instance);
			}
			return _instance;
		}
	}

	private readonly List<CollectionData> _collections = new List<CollectionData>();
	private readonly HashSet<int> _completed = new HashSet<int>();

	private CharacterHistoryDataManager()
	{
		TextAsset asset = AssetBundleLoader.Load<TextAsset>(DATA_FILE);
		if (asset == null || string.IsNullOrEmpty(asset.text))
			return;
		List<CollectionData> list = LitJson.JsonMapper.ToObject<List<CollectionData>>(asset.text);
		if (list != null)
			_collections.AddRange(list);
	}

	public void Destructor()
	{
		_instance = null;
	}

	/// <summary>Marks the collection's reward as taken.</summary>
	public void SetCollectionComplete(int collectionId)
	{
		_completed.Add(collectionId);
	}

	/// <summary>
	/// True when a collection of the class (and of the group, unless it is NONE) is not completed yet and
	/// all of its characters have been opened.
	/// </summary>
	public bool IsCollectionRewardExist(CHARACTER_CLASS characterClass, CHARACTER_GROUP characterGroup = CHARACTER_GROUP.NONE)
	{
		for (int i = 0; i < _collections.Count; ++i)
		{
			CollectionData data = _collections[i];
			if (data.@class != (int)characterClass || _completed.Contains(data.id))
				continue;
			if (characterGroup != CHARACTER_GROUP.NONE && data.group != (int)characterGroup)
				continue;
			if (CharacterDataManager.IsHistoryRewardReceivable(characterClass, (CHARACTER_GROUP)data.group, (CHARACTER_CATEGORY)data.category))
				return true;
		}
		return false;
	}
}
