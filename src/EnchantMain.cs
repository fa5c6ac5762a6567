using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The enchant screen (lobby screen Enchant). Whoever opens it sets the mode and the target (a
/// character, a piece of equipment or a soul stone) first; the screen then shows the panel of the
/// mode, whose slots hold the target and the materials picked from the list below. The request
/// itself is sent by the mode's panel (EnchantPanel for characters and soul stones), and
/// EnchantResultPanel shows its outcome.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/enchant/EnchantMain")]
public class EnchantMain : MonoBehaviour
{
	public enum EnchantMode
	{
		Enchant,
		Tutorial,
		Mix,
		Fusion,
		Beyond,
		BeyondImmortal,
		BreakLimit,
		BreakLimit_Beyond,
		Arousal,
		ArousalLimitBreak,
		DarkEnchant,
		UltimateEnchant,
		BeyondCharacterEnchant,
		CharacterEvolve,
		PointSale,
		Equipment,
		LegendEquipment,
		NCSoftEquipment,
		PriraVioEquipment,
		EquipmentEvolve,
		EquipmentBeyond,
		EquipMentBeyondImmortal,
		BeyondEquipmentEnchant,
		CharacterEquipment_Grow,
		SoulStone,
	}

	/// <summary>A cost row: the coin price and the materials it takes, by character class key.</summary>
	public class EnchantPrice
	{
		public int _price;
		public Dictionary<int, sPriceMaterialItem> _table = new Dictionary<int, sPriceMaterialItem>();
	}

	/// <summary>What a cost takes besides coins: material characters and up to two material items.</summary>
	public struct sPriceMaterialItem
	{
		public int _materialCharCnt;
		public int _id;
		public int _cnt;
		public int _id_2;
		public int _cnt_2;
	}

	public static EnchantMain instance;

	public EnchantMode mode = EnchantMode.Enchant;
	/// <summary>The targets, as the opener set them.</summary>
	public CharacterData targetCharacterData;
	public InventoryData targetEquipmentData;
	public SoulStoneItem targetSoulStoneItem;
	/// <summary>The character whose equipment or soul stone is enchanted; 0 for one in the bag.</summary>
	public long CSN;

	/// <summary>The slots of the panels: target and materials.</summary>
	public EnchantCharInfo enchantCharInfo;
	public EnchantCharacterEvolveSlots evolveSlot;
	public BreakLimitBeyondSlots breakLimitBeyondSlot;
	public EnchantCharSourceSlot sourceSlot;
	public EquipmentItemSlotBase targetItemSlot;
	public EquipmentItemSlotBase sourceItemSlot;
	/// <summary>The panel that sends character and soul stone enchants.</summary>
	public EnchantPanel enchantPanel;
	public EnchantCharacterList characterList;

	private bool useEnchantAssistItem_;

	void Awake()
	{
		instance = this;
		gameObject.SetActive(false);
		if (null != LobbySceneBase.instance)
			LobbySceneBase.instance.AddUI(LobbyScene.Enchant, gameObject);
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	void OnEnable()
	{
		useEnchantAssistItem_ = false;
		if (null != enchantCharInfo)
		{
			enchantCharInfo.Clear();
			if (null != targetCharacterData)
				enchantCharInfo.SetTargetData(targetCharacterData);
		}
		if (null != targetItemSlot && null != targetEquipmentData)
			targetItemSlot.SetData(targetEquipmentData);
	}

	/// <summary>Builds the material list again (after the picks or the roster changed).</summary>
	public void RefreshCharacterList()
	{
		if (null != characterList)
			characterList.ResetList();
	}

	/// <summary>The beyond enchant's assist items are used with the next request.</summary>
	public void SetUseEnchantAssistItem(bool use)
	{
		useEnchantAssistItem_ = use;
	}

	public bool IsUseEnchantAssistItem()
	{
		return useEnchantAssistItem_;
	}

	/// <summary>How many assist items a beyond enchant takes: one a try.</summary>
	public int GetNecessaryEnchantAssistItemCount()
	{
		return null == targetCharacterData ? 0 : 1;
	}
}
