/*
 * Shows one costume catalogue as a popup. Open stores the catalogue, registers for Escape and the
 * slot-selection event, fills in the title and price, and builds one grid slot per catalogue
 * entry. Selecting a slot loads that costume onto the character view and puts its grade and
 * ownership into the status panel. Buying first checks cash or coin locally, then sends
 * buycostumecatalogue. On success, the reply's cash and coin overwrite the player's, every entry
 * is marked owned and the slots are rebuilt. OnClose undoes the Escape registration and the event
 * listener added in Open.
 */
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;

/// <summary>
/// A costume catalogue from the costume shop's banners: its costumes as catalogue slots (the
/// first one selected), the selected costume on its character with its stats, and the purchase
/// of the whole catalogue (buycostumecatalogue), which marks its costumes owned and updates the
/// player's cash and coin from the reply.
/// </summary>
public class CostumeCatalogueChangePopupUI : AbstractPopupUI<CostumeCatalogueChangePopupUI>, IEscapeListener
{
	public LobbyCharacterView characterView;
	public UICustomGrid grid;
	public GameObject slotPrefab;
	public CostumeSkinStatus skinStatus;
	public UILabel titleLabel;
	public UILabel priceLabel;
	public UIButton buyButton;
	public GameObject ownedObject;

	/// <summary>
	/// Catalogue set by the latest Open. Every handler below reads it, so Open must run before any
	/// of them.
	/// </summary>
	private CatalogueMasterData data_;

	public static void Show(CatalogueMasterData data, GameObject eventListener, string methodName)
	{
		// A null catalogue leaves the popup unopened.
		if (null == data)
			return;
		instance.Open(data, eventListener, methodName);
	}

	private void Open(CatalogueMasterData data, GameObject eventListener, string methodName)
	{
		data_ = data;
		OnShow(eventListener, methodName);
		LobbySceneBase.AddEscapeUI(this);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_COSTUME_SELECT_SLOT, gameObject, "OnSelectSlot");

		if (null != titleLabel)
			titleLabel.text = data.name;
		if (null != priceLabel)
			priceLabel.text = string.Format("{0:#,###0}", 0 < data.need_cash ? data.need_cash : data.need_coin);
		UpdateSlots();
	}

	private void UpdateSlots()
	{
		List<object> list = new List<object>();
		List<CatalogueDetailData> details = null != data_.details ? data_.details : new List<CatalogueDetailData>();
		for (int i = 0; i < details.Count; ++i)
		{
			CatalogueSlotData slot = new CatalogueSlotData();
			slot.detail = details[i];
			// Only the first entry is flagged, which marks it as the initially selected slot.
			slot.isFirstSlot = 0 == i;
			slot.cData = FriendManager.instance.myData.character_list.Find(c => c.character == slot.character_id);
			// Characters the player does not have get a new CharacterData at
			// DefaultMaxCharacterLevel, so every slot carries character data.
			if (null == slot.cData)
			{
				slot.cData = new CharacterData();
				slot.cData.level = CommonConst.DefaultMaxCharacterLevel;
				slot.cData.character = slot.character_id;
			}
			list.Add(slot);
		}
		grid.Clear();
		grid.SetDataList(slotPrefab, list);
		grid.repositionNow = true;

		// TrueForAll is true on an empty list, so a catalogue with no entries shows as owned and
		// hides the buy button.
		bool allOwned = details.TrueForAll(d => d.owned_yn);
		if (null != buyButton)
			buyButton.gameObject.SetActive(!allOwned);
		if (null != ownedObject)
			ownedObject.SetActive(allOwned);
	}

	void OnSelectSlot(CustomEventObj evt)
	{
		CatalogueSlotData slot = evt.arguments["data"] as CatalogueSlotData;
		if (null == slot || null == slot.detail)
			return;

		if (null != characterView)
			characterView.LoadCharacter(1, slot.character_id, true, false, slot.costume_Id, false, 0);
		if (null != skinStatus)
		{
			skinStatus.SetSkinIndex(slot.costume_Id, slot.detail.grade);
			skinStatus.SetOwnState(slot.detail.owned_yn, slot.detail.owned_grade);
		}
	}

	[NGUIEventHandler]
	void OnClickBuy()
	{
		MyData my = FriendManager.instance.myData;
		// Each currency is checked only when its price is above zero; the server's refusals are
		// handled in OnFailBuy.
		if (0 < data_.need_cash && my.cash < data_.need_cash)
		{
			PopupUI.instance.ShowOk(Localization.Localize("SHOP3"));
			return;
		}
		if (0 < data_.need_coin && my.coin < data_.need_coin)
		{
			PopupUI.instance.ShowOk(Localization.Localize("SHOP1"));
			return;
		}

		StringBuilder sb = new StringBuilder(64);
		sb.Append("buycostumecatalogue?sid=").Append(my.sid).Append("&sn=").Append(data_.sn);
		WWWUtil.instance.Get(sb.ToString(), gameObject, "OnSuccessBuy", "OnFailBuy", true, false, true);
	}

	void OnSuccessBuy(string text)
	{
		// Any property named cash or coin in the reply overwrites the player's balance, and all
		// other tokens are skipped.
		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if (!JsonUtil.IsPropertyToken(reader))
				continue;
			if (JsonUtil.IsPropertyName(reader, "cash"))
				FriendManager.instance.myData.cash = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "coin"))
				FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);
		}
		reader.Close();

		List<CyraVanCostumeData> log = new List<CyraVanCostumeData>();
		foreach (CatalogueDetailData detail in data_.details)
		{
			// Each log entry records the grade held before the purchase (0 if not owned) and the
			// catalogue grade, so it must be built before the entry is changed.
			log.Add(new CyraVanCostumeData(detail.costume_id, detail.owned_yn ? detail.owned_grade : 0, detail.grade));
			detail.owned_yn = true;
			// Max keeps a higher grade the player already owns; e.g. owned 3 and catalogue grade 2
			// stays 3.
			detail.owned_grade = Mathf.Max(detail.owned_grade, detail.grade);
		}
		CyraVan.BuyCostume(log, data_.sn);
		AudioManager.PlaySFX("item_buy");

		SharedData.isManageClear[0] = true;
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
		// Rebuilding after the entries are marked owned hides the buy button and shows
		// ownedObject.
		UpdateSlots();
		PopupUI.instance.ShowOk(string.Format(Localization.Localize("COSTUME08"), data_.name));
	}

	void OnFailBuy(string reason)
	{
		switch (reason)
		{
		case "not-enough-cash":
			PopupUI.instance.ShowOk(Localization.Localize("SHOP3"));
			break;
		case "not-enough-coin":
			PopupUI.instance.ShowOk(Localization.Localize("SHOP1"));
			break;
		case "already-purchased":
			PopupUI.instance.ShowOk(Localization.Localize("COSTUME03"));
			break;
		default:
			// Unrecognised reasons are shown to the player as received.
			PopupUI.instance.ShowOk(reason);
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
		// Returning true reports the Escape as handled by this popup.
		return true;
	}

	protected override void OnClose()
	{
		LobbySceneBase.RemoveEscapeUI(this);
		// The listener added in Open is removed only while an EventManager exists.
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_COSTUME_SELECT_SLOT, gameObject);
		base.OnClose();
	}
}
