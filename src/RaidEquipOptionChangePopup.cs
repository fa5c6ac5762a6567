/*
 * Opens on a raid equipment piece and changes its options. Show ignores a null item; otherwise it
 * stores the piece and the wearer, opens the popup and draws it. The change button refuses a
 * locked piece and then asks for confirmation. The reply replaces the piece's item number and the
 * player's cash and coin, sets the first manage flag, broadcasts UI_UPDATE and redraws. The back
 * key is registered on open and released in OnClose.
 */
using System.Text;
using LitJson;
using UnityEngine;

/// <summary>
/// Changes the options of a raid character's equipment: shows the piece and its option text,
/// and on confirmation sends changeraidequipoption (isn, csn of the wearer or -1). A raid piece's
/// options come with its item number, so the reply's item_id becomes the piece's new item.
/// </summary>
public class RaidEquipOptionChangePopup : AbstractPopupUI<RaidEquipOptionChangePopup>, IEscapeListener
{
	public UITexture iconTexture;
	public UILabel nameLabel;
	public UILabel optionLabel;

	private InventoryData item_;
	private long csn_;

	public static void Show(InventoryData item, long csn)
	{
		if (null == item)
			return;
		instance.Open(item, csn);
	}

	private void Open(InventoryData item, long csn)
	{
		item_ = item;
		csn_ = csn;
		OnShow();
		LobbySceneBase.AddEscapeUI(this);
		UpdateUI();
	}

	private void UpdateUI()
	{
		EquipData data = item_.data;
		// Without equip data nothing is drawn, and the labels keep what they showed before.
		if (null == data)
			return;
		if (null != iconTexture)
			CommonUtil.SetExtendEquipTexture(iconTexture, data.icon);
		if (null != nameLabel)
			nameLabel.text = data.name;
		if (null != optionLabel)
			optionLabel.text = data.optionDesc;
	}

	[NGUIEventHandler]
	void OnClickChange()
	{
		if (item_.locked)
		{
			PopupUI.instance.ShowOk(Localization.Localize("ITEM_LOCK03"));
			return;
		}
		// The confirm popup calls RequestChange on this object by name, so renaming that method
		// breaks the confirmation.
		PopupUI.instance.ShowOkCancel(Localization.Localize("RAID_EQUIP_CHANGE_OPTION1"), gameObject, "RequestChange");
	}

	void RequestChange()
	{
		StringBuilder sb = new StringBuilder(64);
		sb.Append("changeraidequipoption?sid=").Append(FriendManager.instance.myData.sid);
		sb.Append("&isn=").Append(item_.isn).Append("&csn=").Append(csn_);
		WWWUtil.instance.Get(sb.ToString(), gameObject, "OnSuccessChange", "OnFailChange", true, false, true);
	}

	void OnSuccessChange(string text)
	{
		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			// Skips every token that is not a property name.
			if (!JsonUtil.IsPropertyToken(reader))
				continue;
			if (JsonUtil.IsPropertyName(reader, "item_id"))
				item_.item_id = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "cash"))
				FriendManager.instance.myData.cash = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "coin"))
				FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);
		}
		reader.Close();

		SharedData.isManageClear[0] = true;
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
		// The redraw runs after item_id is replaced, reading the piece's data again.
		UpdateUI();
	}

	void OnFailChange(string reason)
	{
		// A shortage of cash or coin gets its own shop message. Any other reason is shown inside
		// ERROR4.
		switch (reason)
		{
		case "not-enough-cash":
			PopupUI.instance.ShowOk(Localization.Localize("SHOP3"));
			break;
		case "not-enough-coin":
			PopupUI.instance.ShowOk(Localization.Localize("SHOP1"));
			break;
		default:
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), reason));
			break;
		}
	}

	[NGUIEventHandler]
	void OnClickClose()
	{
		OnClose();
	}

	public bool OnEscapeMessage()
	{
		OnClose();
		return true;
	}

	protected override void OnClose()
	{
		// Releases the back key before the base close, so it no longer reaches this popup
		// whichever way it closes.
		LobbySceneBase.RemoveEscapeUI(this);
		base.OnClose();
	}
}
