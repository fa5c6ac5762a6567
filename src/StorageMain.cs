using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The storage screen (lobby screen Storage): characters and equipment move between the player's
/// roster and the storage. Its tabs hold the lists (CharacterListInMy and CharacterListInStorage
/// for characters, EquipmentListInMy for equipment), which keep their picks here and send the
/// moves to the server. Taking characters out of the storage costs needStoreCoinChar coins each.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/storage/StorageMain")]
public class StorageMain : MonoBehaviour
{
	public static StorageMain instance;

	public GameObject m_characterTab;
	public GameObject m_equipmentTab;
	/// <summary>The player's coins and the coins the picked storage characters cost.</summary>
	public UILabel m_haveCoin;
	public UILabel m_needCoin;

	public STORAGE_TAB m_currentTab = STORAGE_TAB.CHARACTER;
	/// <summary>The tab to reopen when the screen shows again.</summary>
	public STORAGE_TAB m_tempCurrentTab = STORAGE_TAB.CHARACTER;

	/// <summary>Picked characters (csn) and equipment (isn), on the roster side and the storage side.</summary>
	public List<long> m_selectCharacter_My = new List<long>();
	public List<long> m_selectCharacter_Storage = new List<long>();
	public List<long> m_selectEquipment_My = new List<long>();
	public List<long> m_selectEquipment_Storage = new List<long>();

	/// <summary>What the last move brought to each side, for that side's list to add in front.</summary>
	public List<CharacterData> m_tempAddCharMy = new List<CharacterData>();
	public List<CharacterData> m_tempAddCharStorage = new List<CharacterData>();
	public List<InventoryData> m_tempAddEquipMy = new List<InventoryData>();
	public List<InventoryData> m_tempAddEquipStorage = new List<InventoryData>();

	/// <summary>The equipment in the storage.</summary>
	public List<InventoryData> storageEquip_list = new List<InventoryData>();

	/// <summary>The characters in the storage (the server's storage list).</summary>
	public List<CharacterData> storageChar_list
	{
		get { return FriendManager.instance.storageCharacters; }
	}

	void Awake()
	{
		instance = this;
		gameObject.SetActive(false);
		if (null != LobbySceneBase.instance)
			LobbySceneBase.instance.AddUI(LobbyScene.Storage, gameObject);
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	void OnEnable()
	{
		ShowTab(m_tempCurrentTab);
		// A picked or unpicked slot tells the cost changed.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_COSTUPDATE, gameObject, "CostUpdate");
	}

	void OnDisable()
	{
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_COSTUPDATE, gameObject);
		m_tempCurrentTab = m_currentTab;
		m_selectCharacter_My.Clear();
		m_selectCharacter_Storage.Clear();
		m_selectEquipment_My.Clear();
		m_selectEquipment_Storage.Clear();
	}

	[NGUIEventHandler]
	void OnClickCharacterTab()
	{
		ShowTab(STORAGE_TAB.CHARACTER);
	}

	[NGUIEventHandler]
	void OnClickEquipmentTab()
	{
		ShowTab(STORAGE_TAB.EQUIPMENT);
	}

	private void ShowTab(STORAGE_TAB tab)
	{
		m_currentTab = tab;
		if (null != m_characterTab)
			m_characterTab.SetActive(tab == STORAGE_TAB.CHARACTER);
		if (null != m_equipmentTab)
			m_equipmentTab.SetActive(tab == STORAGE_TAB.EQUIPMENT);
		CostUpdate();
	}

	/// <summary>The coins the picked storage characters cost, as shown.</summary>
	public string GetNeedCoin()
	{
		return string.Format("{0:#,##0}", FriendManager.instance.myData.needStoreCoinChar * m_selectCharacter_Storage.Count);
	}

	/// <summary>Shows the coins owned and the coins the picked storage characters need.</summary>
	public void CostUpdate()
	{
		if (null != m_haveCoin)
			m_haveCoin.text = string.Format("{0:#,##0}", FriendManager.instance.myData.GetCoin());
		if (null != m_needCoin)
			m_needCoin.text = GetNeedCoin();
	}

	/// <summary>Higher grade first, then higher level, then by kind.</summary>
	public int SortByGradeUp(object l, object r)
	{
		CharacterData a = l as CharacterData;
		CharacterData b = r as CharacterData;
		if (a == null || b == null)
			return (a == null ? 1 : 0) - (b == null ? 1 : 0);
		if (a.grade != b.grade)
			return b.grade.CompareTo(a.grade);
		if (a.level != b.level)
			return b.level.CompareTo(a.level);
		return a.character.CompareTo(b.character);
	}
}
