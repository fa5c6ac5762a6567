using UnityEngine;

/// <summary>
/// One owned soul stone in a stone list (SoulStoneInfoUI, ManageSoulStoneList). The list's grid
/// gives it its stone through SetData; a tap hands the stone to the list object the stone names
/// (SoulStoneItem.gameobj) by its OnSelectHandler.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/popup/SoulStoneSlot")]
public class SoulStoneSlot : MonoBehaviour
{
	public UITexture iconTexture_;
	public UILabel enchantLvLabel_;
	public UIEquipGrade grade_;
	public GameObject lockIcon_;
	public GameObject equipedIcon_;

	private SoulStoneItem item_;

	/// <summary>The serial number of the stone shown; 0 when none.</summary>
	public long isn
	{
		get { return item_ != null ? item_.ssn : 0; }
	}

	public void SetData(object data)
	{
		item_ = data as SoulStoneItem;
		UpdateUI(item_ != null && item_.isLock);
	}

	public void UpdateUI(bool locked)
	{
		if (item_ == null || item_.data == null)
		{
			iconTexture_.gameObject.SetActive(false);
			enchantLvLabel_.text = string.Empty;
			lockIcon_.SetActive(false);
			equipedIcon_.SetActive(false);
			return;
		}

		iconTexture_.gameObject.SetActive(true);
		CommonUtil.SetExtendEquipTexture(iconTexture_, item_.data.iconpath);
		enchantLvLabel_.text = item_.enchant_lv > 0 ? "+" + item_.enchant_lv : string.Empty;
		grade_.Init(item_.data.grade);
		lockIcon_.SetActive(locked);
		equipedIcon_.SetActive(item_.equipped);
	}

	[NGUIEventHandler]
	private void OnClick()
	{
		if (item_ == null || item_.gameobj == null)
		{
			return;
		}
		AudioManager.PlaySFX("click_01");
		item_.gameobj.SendMessage("OnSelectHandler", item_, SendMessageOptions.DontRequireReceiver);
	}
}
