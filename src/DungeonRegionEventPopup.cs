using UnityEngine;

/// <summary>
/// The popup of the world map that tells about a running drop-rate event (crack stones,
/// equipment, fantasy animals): one page per event, shown by Show and hidden by Close.
/// </summary>
public class DungeonRegionEventPopup : MonoBehaviour
{
	public static DungeonRegionEventPopup instance;

	public GameObject root;
	public GameObject crackStonePage;
	public GameObject charEquipPage;
	public GameObject petPage;

	void Awake()
	{
		instance = this;
		Close();
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	public void Show(DungeonRegionEventIcon.EVENT_TYPE type)
	{
		SetPage(crackStonePage, type == DungeonRegionEventIcon.EVENT_TYPE.CRACK_STONE_UP);
		SetPage(charEquipPage, type == DungeonRegionEventIcon.EVENT_TYPE.CHAR_EQUIP_UP);
		SetPage(petPage, type == DungeonRegionEventIcon.EVENT_TYPE.PET_UP);
		SetPage(root, true);
	}

	[NGUIEventHandler]
	public void Close()
	{
		SetPage(root, false);
	}

	static void SetPage(GameObject page, bool show)
	{
		if (page != null)
			page.SetActive(show);
	}
}
