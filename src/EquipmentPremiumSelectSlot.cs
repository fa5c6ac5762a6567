/*
 * Shows one selectable equipment icon and, when tapped, a tooltip naming it. SetData stores the
 * id, slot and reward type only when equip data exists for the id.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/popup/EquipmentPremiumSelectSlot")]
public class EquipmentPremiumSelectSlot : MonoBehaviour {
	
	public UITexture IconTextue;

	private int _itemId;
	private int _slot;
	private int _RewardType;


	public void SetData(int itemId_, int slot_ ,int rewartype_ )
	{
		EquipData data = EquipDataManager.GetEquipData(itemId_);
		if (data != null)
		{
			_itemId = itemId_;
			_slot = slot_;
			_RewardType = rewartype_;
			CommonUtil.SetExtendEquipTexture(IconTextue,data.iconpath);
		}
	}

	[NGUIEventHandler]
	void OnClick()
	{
		EquipData eData = EquipDataManager.GetEquipData(_itemId);
		if (eData != null)
		{
			Vector3 pos = IconTextue.transform.position;
			// The name key grows by 10 per slot: slot 0 gives SUMMONS_EXCLUSIVE_NAME160 and slot 2
			// gives 180.
			string str = Localization.Localize( "SUMMONS_EXCLUSIVE_NAME" + (160 + 10 * _slot));

			// Same reward type split as the popup: 30012 / 10000 gives 3.
			int ProductNum = _RewardType / 10000;
			string tipString = string.Format(Localization.Localize("EQUIPMENT_PREMIUM_NAME"+ProductNum), eData.base_name,str);
			TooltipUI.Show (tipString, string.Empty, pos.x, pos.y, 10.0f , TextAnchor.LowerCenter, 0, true,true);
		}
	}
}
