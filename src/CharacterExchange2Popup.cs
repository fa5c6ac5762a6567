/*
 * Show must run before the OK button is pressed, because it stores the event and character ids
 * that OnClickOk puts into the request; the web request then calls OnSuccessExchange or
 * OnFailExchange on this popup's game object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Confirms a character exchange: lists the materials the exchange costs and, on OK, asks the
/// server to make it (charexchangeevent). The reply's exchange counts go to the exchange screen
/// (EVENT_EXCHANGE2_ALL) and its reward is shown.
/// </summary>
public class CharacterExchange2Popup : AbstractPopupUI<CharacterExchange2Popup>
{
	public EventExchange2CharSlot[] materialSlots;
	public EventExchange2CharSlot characterSlot;
	public UILabel descLabel;

	/// <summary>
	/// Set only by Show and read only by OnClickOk.
	/// </summary>
	private int mEventId;
	private int mCharacterId;

	public static void Show(int eventId, int characterId, int limitCount, List<EventCharExchangeMaterial> materials, bool isFirst)
	{
		CharacterExchange2Popup popup = instance;
		popup.mEventId = eventId;
		popup.mCharacterId = characterId;
		popup.OnShow();
		// Each slot beyond the material count gets null, and every slot does when materials is
		// null; with three slots and two materials, slot 2 gets null.
		for (int i = 0; i < popup.materialSlots.Length; ++i)
		{
			if (popup.materialSlots[i] != null)
				popup.materialSlots[i].SetData(materials != null && i < materials.Count ? materials[i] : null);
		}
		if (popup.characterSlot != null)
			popup.characterSlot.SetData(characterId, 0, -1);
		if (popup.descLabel != null)
			popup.descLabel.text = Localization.Localize(isFirst ? "EVENT_EXCHANGE2_2" : "EVENT_EXCHANGE2_4");
	}

	[NGUIEventHandler]
	private void OnClickOk()
	{
		StringBuilder sb = new StringBuilder(64);
		sb.Append("charexchangeevent?sid=").Append(FriendManager.instance.myData.sid);
		sb.Append("&eventid=").Append(mEventId);
		sb.Append("&char_id=").Append(mCharacterId);
		// The result handlers are passed as method names in strings.
		WWWUtil.instance.Get(sb.ToString(), gameObject, "OnSuccessExchange", "OnFailExchange", true, false, true);
	}

	private void OnSuccessExchange(string text)
	{
		LitJson.JsonData root = LitJson.JsonMapper.ToObject(text);
		LitJson.JsonData detail = root.ContainsKey("detail") ? root["detail"] : null;
		// A reply with no object under detail closes the popup without dispatching counts or
		// showing a reward.
		if (detail == null || !detail.IsObject)
		{
			OnClose();
			return;
		}

		CustomEventObj counts = new CustomEventObj(CustomEventObj.EVENT_EXCHANGE2_ALL);
		foreach (string key in new[] { "exc_cnt", "exc_cnt2", "exc_cnt3", "exc_cnt4" })
		{
			// Only integer counts that are present go into the event; missing ones are left out
			// rather than sent as zero.
			if (detail.ContainsKey(key) && detail[key].IsInt)
				counts.arguments.Add(key, (int)detail[key]);
		}
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(counts);

		OnClose();
		if (detail.ContainsKey("reward_list") && detail["reward_list"].IsArray && detail["reward_list"].Count > 0)
		{
			// Only the first reward entry is shown.
			LitJson.JsonData reward = detail["reward_list"][0];
			REWARD_TYPE type = (REWARD_TYPE)Int(reward, "msg_type");
			FullPopupUI.instance.ShowRewardPopup(type, Int(reward, "qty"), Int(reward, "msg_value"), null, string.Empty);
			CommonUtil.UpdateNewIconByReward(type);
			FriendManager.instance.SetUnreadMessage(1);
		}
	}

	private static int Int(LitJson.JsonData data, string key)
	{
		// Missing or non-integer fields read as 0.
		return data.ContainsKey(key) && data[key].IsInt ? (int)data[key] : 0;
	}

	private void OnFailExchange(string text)
	{
		// Two known error codes get their own messages; any other text is shown inside the ERROR0
		// format.
		if (text == "not-open-event")
			PopupUI.instance.ShowOk(Localization.Localize("ERROR181"), null, string.Empty);
		else if (text == "locked-item")
			PopupUI.instance.ShowOk(Localization.Localize("ERROR198"), null, string.Empty);
		else
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR0"), text), null, string.Empty);
	}
}
