using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The equipment tables and the player's equipment collection. Equipment kinds come from
/// EquipmentDataTable (the files of EquipmentDataPath), sets from text/data/setOptionList.txt (a list
/// of {"id", "count", "type1", "value1", "type2", "value2"}, one object a bonus step), equipment
/// training steps from EquipTrainingStepUpTable. The collection (weapon history) comes from the
/// server's equipment collection reply.
/// </summary>
public class EquipDataManager
{
	public enum EquipmentCase
	{
		EquipmentDefault = 0,
		EquipmentExlusive = 1,
	}

	/// <summary>Why an item can't be put on.</summary>
	public enum EquipError
	{
		None,
		NoCharacterData,
		NotEnableOrbSlot,
		NotOrbCharacter,
		EquipedItemLocked,
		AleadyEquipRaidItem,
	}

	public static readonly string[] EquipmentDataPath = new string[]
	{
		"text/data/equipmentList.txt",
		"text/data/equipmentExclusiveList.txt",
	};

	private static EquipDataManager instance_;
	public static EquipDataManager instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new EquipDataManager();
				instance_.Load();
			}
			return instance_;
		}
	}

	private readonly Dictionary<int, EquipData> equips_ = new Dictionary<int, EquipData>();
	private readonly Dictionary<E_MAIN_CATE, EquipDataNode> root_ = new Dictionary<E_MAIN_CATE, EquipDataNode>();
	private readonly Dictionary<int, SetAbilData> sets_ = new Dictionary<int, SetAbilData>();
	private readonly EquipTrainingStepUpTable stepUp_ = new EquipTrainingStepUpTable();
	private readonly Dictionary<int, EquipmentCollectionData> collection_ = new Dictionary<int, EquipmentCollectionData>();
	private readonly HashSet<int> collected_ = new HashSet<int>();

	/// <summary>Items collected since the weapon history was last looked at.</summary>
	public List<int> historyNewItem = new List<int>();

	#region equipment kinds
	public static EquipData GetEquipData(int id)
	{
		EquipData data;
		return instance.equips_.TryGetValue(id, out data) ? data : null;
	}

	public static string GetEquipName(int id)
	{
		EquipData data = GetEquipData(id);
		return data != null ? data.name : string.Empty;
	}

	/// <summary>The name in its grade's color.</summary>
	public static string GetEquipName_ColorFormat(EquipGrade grade, string name)
	{
		return CommonUtil.GetGradeColor((int)grade) + name + "[-]";
	}

	public static E_MAIN_CATE GetMainCate(E_SUB_CATE subCate)
	{
		int sub = (int)subCate;
		if (sub <= 0)
			return E_MAIN_CATE.eMC_NONE;
		if (sub <= 50)
			return E_MAIN_CATE.eMC_WEAPON;
		if (sub <= 100)
			return E_MAIN_CATE.eMC_ARMOR;
		if (sub <= 140)
			return E_MAIN_CATE.eMC_ACC;
		if (sub == 150)
			return E_MAIN_CATE.eMC_ORB;
		if (sub >= (int)E_SUB_CATE.eSC_RAID_EQUIPMENT_START && sub <= (int)E_SUB_CATE.eSC_RAID_EQUIPMENT_END)
			return E_MAIN_CATE.eMC_RAIDEQUIP;
		return E_MAIN_CATE.eMC_CHAREQUIP;
	}

	public Dictionary<E_MAIN_CATE, EquipDataNode> GetEquipRootData()
	{
		return root_;
	}

	public EquipDataNode GetMainCateItem(E_MAIN_CATE mainCate)
	{
		EquipDataNode node;
		return root_.TryGetValue(mainCate, out node) ? node : null;
	}

	public bool IsRaidCharacterEquipment(int itemId)
	{
		EquipData data = GetEquipData(itemId);
		return data != null && data.isRaidCharacterEquipment;
	}

	/// <summary>Icons of other kinds of the item's grade (and category, when asked), for a draw's rolling show.</summary>
	public static Texture[] GetRandomIconTextures(int itemId, REWARD_TYPE rewardType, bool sameCategoryOnly)
	{
		EquipData item = GetEquipData(itemId);
		List<Texture> textures = new List<Texture>();
		if (item == null)
			return textures.ToArray();
		foreach (EquipData data in instance.equips_.Values)
		{
			if (data.grade != item.grade || data.isCharacterEquipment || (sameCategoryOnly && data.mainCate != item.mainCate))
				continue;
			Texture texture = AssetBundleLoader.Load<Texture>(data.iconpath);
			if (texture != null)
				textures.Add(texture);
		}
		return textures.ToArray();
	}

	/// <summary>
	/// Whether the character may put the item on: an orb needs a character that takes orbs and an
	/// open orb slot; the item worn in that slot must not be locked; raid gear goes on one slot only.
	/// </summary>
	public static EquipError CheckPossibleEquip(CharacterData character, EquipData equip)
	{
		if (character == null || equip == null)
			return EquipError.NoCharacterData;
		if (equip.isOrb)
		{
			if (!character.isOrbSlotOpen)
				return EquipError.NotOrbCharacter;
			if (!character.orb_slot_enable)
				return EquipError.NotEnableOrbSlot;
		}
		InventoryData worn = character.getInventoryDataWithEquipData(equip);
		if (worn != null && worn.locked)
			return EquipError.EquipedItemLocked;
		if (equip.isRaidCharacterEquipment && character.IsEquipedRaidItem(equip.subCate))
			return EquipError.AleadyEquipRaidItem;
		return EquipError.None;
	}
	#endregion

	#region sets
	public static int GetSetId(int itemId)
	{
		EquipData data = GetEquipData(itemId);
		return data != null ? data.setOptionIndex : 0;
	}

	public static SetAbilData GetSetData(int setId)
	{
		SetAbilData data;
		return instance.sets_.TryGetValue(setId, out data) ? data : null;
	}
	#endregion

	#region character and raid equipment
	/// <summary>Character equipment of characters of the attack type: item ids by character.</summary>
	public Dictionary<int, List<int>> GetCharEquip(CharacterAttackType attackType)
	{
		Dictionary<int, List<int>> result = new Dictionary<int, List<int>>();
		foreach (EquipData data in equips_.Values)
			if (data.isCharacterEquipment && CharacterDataManager.GetCharacterAttackType(data.limitCharID) == attackType)
				AddTo(result, data.limitCharID, data.id);
		return result;
	}

	/// <summary>The attack types that have character equipment.</summary>
	public List<CharacterAttackType> GetCharEquipAttackType()
	{
		List<CharacterAttackType> result = new List<CharacterAttackType>();
		foreach (EquipData data in equips_.Values)
		{
			if (!data.isCharacterEquipment)
				continue;
			CharacterAttackType type = CharacterDataManager.GetCharacterAttackType(data.limitCharID);
			if (!result.Contains(type))
				result.Add(type);
		}
		return result;
	}

	/// <summary>Raid equipment: item ids by the character they are for.</summary>
	public Dictionary<int, List<int>> GetRaidEquip()
	{
		Dictionary<int, List<int>> result = new Dictionary<int, List<int>>();
		foreach (EquipData data in equips_.Values)
			if (data.isRaidCharacterEquipment)
				AddTo(result, data.limitCharID, data.id);
		return result;
	}
	#endregion

	#region training
	public TrainingEquipStepUpData GetEquipStepUpData(int characterId, int subCate, int step)
	{
		List<TrainingEquipStepUpData> list;
		if (!stepUp_.equipStepUpDataList_.TryGetValue(characterId, out list))
			return null;
		return list.Find(d => d.SUBCATEGORY == subCate && d.ENCHANT_LV == step);
	}

	/// <summary>Every equipment training step that takes the item as a material.</summary>
	public List<TrainingEquipStepUpData> AllWhereUseFromItemId(int itemId)
	{
		List<TrainingEquipStepUpData> result = new List<TrainingEquipStepUpData>();
		foreach (List<TrainingEquipStepUpData> list in stepUp_.equipStepUpDataList_.Values)
			foreach (TrainingEquipStepUpData data in list)
				if (System.Array.Exists(data.charMatList, m => m.id == itemId))
					result.Add(data);
		return result;
	}
	#endregion

	#region collection
	/// <summary>Forgets the collection, before the weapon history asks the server again.</summary>
	public void Init()
	{
		collection_.Clear();
		collected_.Clear();
	}

	/// <summary>
	/// Takes over the server's collection: item_book and item_book_new are item ids separated by
	/// commas (collected, and new since last looked at); each collection's item_data the ids of it
	/// collected so far.
	/// </summary>
	public void SetEquipmentCollectionData(ref WWWPacket.EquipmentCollectionList packet)
	{
		if (packet == null || packet.detail == null)
			return;
		collected_.Clear();
		collected_.UnionWith(Ids(packet.detail.item_book));
		foreach (int id in Ids(packet.detail.item_book_new))
			if (!historyNewItem.Contains(id))
				historyNewItem.Add(id);
		collection_.Clear();
		foreach (WWWPacket.EquipmentCollectionList.item_collection_list item in packet.detail._collection_list)
		{
			EquipmentCollectionData data = new EquipmentCollectionData();
			data._collectedItemID = Ids(item.item_data);
			data._completed_yn = item.complete_yn != 0;
			data._reward_yn = item.reward_yn != 0;
			collection_[item.collection_id] = data;
		}
	}

	public Dictionary<int, EquipmentCollectionData> GetCollectionData()
	{
		return collection_;
	}

	/// <summary>True when the player has collected the kind (or owns one now).</summary>
	public bool IsCheckCollected(EquipData data)
	{
		return data != null && (collected_.Contains(data.id) || FriendManager.instance.myData.inventory_list.Exists(i => i.item_id == data.id));
	}

	public void ClearHistoryNewItem()
	{
		historyNewItem.Clear();
	}

	/// <summary>Nothing of the history's enchant view is kept between visits.</summary>
	public void ClearEquipmentHistoryEnchantLevel()
	{
	}

	/// <summary>Notes a stage that drops the item (for the item's "where to get" list).</summary>
	public void AddEquipGainStage(int itemId, int stage)
	{
		EquipData data = GetEquipData(itemId);
		if (data != null)
			data.AddGainStage(stage);
	}
	#endregion

	private static void AddTo(Dictionary<int, List<int>> map, int key, int value)
	{
		List<int> list;
		if (!map.TryGetValue(key, out list))
			map[key] = list = new List<int>();
		list.Add(value);
	}

	private static List<int> Ids(string text)
	{
		List<int> ids = new List<int>();
		if (string.IsNullOrEmpty(text))
			return ids;
		foreach (string part in text.Split(','))
		{
			int id;
			if (int.TryParse(part.Trim(), out id))
				ids.Add(id);
		}
		return ids;
	}

	private void Load()
	{
		EquipmentDataTable table = new EquipmentDataTable();
		table.LoadAssetTable();
		foreach (EquipData data in table.m_list)
		{
			equips_[data.id] = data;
			EquipDataNode node;
			if (!root_.TryGetValue(data.mainCate, out node))
				root_[data.mainCate] = node = new EquipDataNode();
			node.Add(data);
		}
		stepUp_.LoadAssetTable();

		TextAsset asset = AssetBundleLoader.Load<TextAsset>("text/data/setOptionList.txt");
		if (asset == null)
			return;
		LitJson.JsonData rows = JsonMapper.ToObject(asset.text);
		for (int i = 0; i < rows.Count; i++)
		{
			LitJson.JsonData row = rows[i];
			int id = (int)row["id"];
			SetAbilData set;
			if (!sets_.TryGetValue(id, out set))
				sets_[id] = set = new SetAbilData { id = id };
			SetAbilDataDetail detail = new SetAbilDataDetail();
			detail.enableCondition = (int)row["count"];
			detail.type1 = (EquipAbilityType)(int)row["type1"];
			detail.value1 = (int)row["value1"];
			if (row.ContainsKey("type2"))
			{
				detail.type2 = (EquipAbilityType)(int)row["type2"];
				detail.value2 = (int)row["value2"];
			}
			set.optionList.Add(detail);
		}
		foreach (SetAbilData set in sets_.Values)
			set.optionList.Sort((a, b) => a.enableCondition.CompareTo(b.enableCondition));
		foreach (EquipData data in table.m_list)
		{
			SetAbilData set;
			if (data.setOptionIndex != 0 && sets_.TryGetValue(data.setOptionIndex, out set))
				set.equipmentIDList.Add(data.id);
		}
	}
}
