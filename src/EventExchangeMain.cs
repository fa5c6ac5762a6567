/*
 * Runs the event exchange screen for the character, pet and equipment exchange types. A
 * type-select event calls UpdateType, which asks the server for the current exchange state. On
 * success, Init stores the event id, the type and the three given counts, and UpdateUI then shows
 * the panel for that type. UpdateUI fills the source slots and the reward slot, and enables the
 * reward button only when every shown source has enough given. Claiming the reward sends a second
 * request, shows the reward popup, and runs Init again with the state the server returns.
 * UpdateUIByPacket refreshes the counts for the type that is already stored.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

[AddComponentMenu("Script/UI/newLobby/Event/Exchange/EventExchangeMain")]
public class EventExchangeMain : MonoBehaviour, Monster.IEventListener, IEscapeListener
{
	[System.Serializable]
	public class SwitchObject
	{
		public GameObject objRoot;
		public GameObject objMain;
		public GameObject objComplete;
	}

	public UILabel          labelTitle_;
	public UILabel          labelDesc_;

	/// <summary>
	/// Holds one entry per exchange type. An entry's index is the type's enum value minus one.
	/// </summary>
	public SwitchObject[]	exchageList_;

	public EventExchangeCharSlot[]	charSourceList_;
	public EventExchangeEquipSlot[]	equipSourceList_;
	public EventExchangeCharSlot[]	petSourceList_;
	public EventExchangeEquipSlot	rewardEquip_;
	public EventExchangeCharSlot	rewardChar_;
	public EventExchangeCharSlot	rewardPet_;
	public EventExchangeMissionPanel missionListPanel_;

	/// <summary>
	/// Holds the given quantities for sources 1 to 3, in order. Index i pairs with source_list[i].
	/// </summary>
	private List<int> giveCountsList_     = new List<int> ();
	private int currentId_;
	private EVENT_EXCHANGE_TYPE exchangeType_;
	
	void Awake()
	{
		this.gameObject.SetActive(false);

		if(null != LobbySceneBase.instance) {
			LobbySceneBase.instance.AddUI(LobbyScene.EventExchange, this.gameObject);
		}

		// The handlers are named by string, so these strings must stay in step with the method
		// names below.
		Monster.EventManager.AddEventListener(GlobalEvents.UI_EVENT_EXCHANGE_TYPE_SELECT, this, "UpdateType");
		Monster.EventManager.AddEventListener(GlobalEvents.UI_EVENT_EXCHANGE_UPDATE_UI, this, "UpdateUIByPacket");
	}

	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
	}

	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}

	public bool OnEscapeMessage()
	{
		// Escape first closes the mission list if it is open and returns false. Otherwise it
		// returns to the previous scene and returns true.
		if (this.missionListPanel_.gameObject.activeSelf) {
			this.missionListPanel_.Hide();
			return false;
		}
		LobbySceneBase.instance.SwitchToPrevScene();
		return true;
	}

	void OnDestroy()
	{
		Monster.EventManager.RemoveEventListener(this);
	}

	void UpdateType(EVENT_EXCHANGE_TYPE exchange_type)
	{
		var url = "exchangeeventget?sid=" + FriendManager.instance.myData.sid;
		url += "&event_type=" + (int)exchange_type;
		
		WWWUtil.instance.Get(url, this, typeof(WWWPacket.EventExchangeGet), "onSuccessEventExchangeGet", true, false, true);
	}
	
	private void onSuccessEventExchangeGet(IJsonPacket response, string text, bool failed)
	{
		if(failed) {
			// "not-open-event" shows ERROR181, and closing it calls MoveToPreScene. Any other
			// error shows ERROR4 with the server text, and closing it calls LoadTitle.
			if (text == "not-open-event")
			{
				PopupUI.instance.ShowOk(Localization.Localize("ERROR181"), this.gameObject, "MoveToPreScene");
			} else {
				PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), text), this.gameObject, "LoadTitle");
			}
		} else {
			WWWPacket.EventExchangeGet wwwPacket = response as WWWPacket.EventExchangeGet;
			if (wwwPacket != null) { 
				this.Init (wwwPacket.detail.exchange);
			}
		}
	}

	private void Init(WWWPacket.ExchangeEvent exchangeData)
	{
		currentId_ = exchangeData.event_id;
		exchangeType_ = (EVENT_EXCHANGE_TYPE)exchangeData.event_type;
		// The id is also kept on myData because OnClickReward reads it from there.
		FriendManager.instance.myData.event_exchange_current_id = this.currentId_;
		this.SetGiveCount(ref exchangeData);
		this.UpdateUI (exchangeType_);
	}

	private void SetGiveCount(ref WWWPacket.ExchangeEvent exchange)
	{
		// The list is rebuilt with exactly three entries on each call.
		giveCountsList_.Clear ();
		giveCountsList_.Add(exchange.source_1_qty);
		giveCountsList_.Add(exchange.source_2_qty);
		giveCountsList_.Add(exchange.source_3_qty);
	}

	private void UpdateUI(EVENT_EXCHANGE_TYPE exchange_type)
	{
		CustomEventObj titleEvent = new CustomEventObj(CustomEventObj.UI_TITLE);
		// The title key is built from the type number. For example, type 2 gives TOPUI_TITLE64_2.
		titleEvent.arguments.Add("title", Localization.Localize("TOPUI_TITLE64_" + (int)exchange_type));
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(titleEvent);

		// All type panels are hidden and then only the one for this type is shown.
		Array.ForEach(this.exchageList_, arg => arg.objRoot.SetActive(false));
		EventExchangeData currentData = EventExchangeDataManager.Instance.GetData (exchange_type, this.currentId_);
		// This assumes the enum values start at 1 and follow the order of exchageList_. For
		// example, value 1 maps to index 0.
		int switchTableIndex = (int)exchange_type - 1;
		exchageList_ [switchTableIndex].objRoot.SetActive(true);
		// When there is no data for the current id, the complete object is shown with the
		// EVENT_EXCHANGE_20 title and an empty description.
		if(currentData == null)
		{
			exchageList_ [switchTableIndex].objMain.SetActive(false);
			exchageList_ [switchTableIndex].objComplete.SetActive(true);
			labelTitle_.text = Localization.Localize ("EVENT_EXCHANGE_20");
			labelDesc_.text = string.Empty;
			return;
		}
		exchageList_ [switchTableIndex].objComplete.SetActive(false);
		exchageList_ [switchTableIndex].objMain.SetActive(true);

		labelTitle_.text = currentData.title;
		labelDesc_.text = currentData.desc;
		// Any other type shows the main object without filling any slots.
		if (exchange_type == EVENT_EXCHANGE_TYPE.CHARACTER) {
			UpdateSourceCharList (currentData, charSourceList_, rewardChar_);
		} else if (exchange_type == EVENT_EXCHANGE_TYPE.PET) {
			UpdateSourceCharList (currentData, petSourceList_, rewardPet_);
		} else if (exchange_type == EVENT_EXCHANGE_TYPE.EQUIP_ITEM) {
			UpdateEquipList (currentData);
		}
	}

	/// <summary>
	/// A source with no matching slot is skipped and does not affect isComplete. A missing given
	/// count counts as 0. For example, needs [3, 2] against given [3, 1] leaves the reward button
	/// disabled.
	/// </summary>
	private void UpdateSourceCharList(EventExchangeData data, EventExchangeCharSlot[] sourceSlotList, EventExchangeCharSlot rewardSlot)
	{
		bool isComplete = true;
		for (int i = 0; i < data.source_list.Count; i++) {
			if (i < sourceSlotList.Length) {
				int giveCount = this.giveCountsList_.Count > i ? this.giveCountsList_[i] : 0;
				// Slot numbers are 1-based, so the first source is slot 1.
				sourceSlotList[i].SetData(data.source_list[i], giveCount, OnClickSelectSourceChar, i + 1);
				if (giveCount < data.source_list[i].need_qty) {
					isComplete = false;
				}
			}
		}
		// The reward slot is filled whether or not the exchange is complete.
		rewardSlot.SetData(data.reward_type, data.reward_id, data.reward_qty);
		UIButton button = rewardSlot.transform.GetComponentInChildren<UIButton>();
		if(null != button)
		{
			button.isEnabled = isComplete;
		}
	}

	private void UpdateEquipList(EventExchangeData data)
	{
		bool isComplete = true;
		// Uses the same completeness rule as UpdateSourceCharList, applied to the equipment slots.
		for (int i = 0; i < data.source_list.Count; i++) {
			if (i < this.equipSourceList_.Length) {
				int giveCount = this.giveCountsList_.Count > i ? this.giveCountsList_[i] : 0;
				this.equipSourceList_[i].SetData(data.source_list[i], giveCount, OnClickSelectSourceEquip, i + 1);
				if (giveCount < data.source_list[i].need_qty) {
					isComplete = false;
				}
			}
		}
		rewardEquip_.SetData(data.reward_type, data.reward_id, data.reward_qty);
		UIButton button = rewardEquip_.transform.GetComponentInChildren<UIButton>();
		if(null != button)
		{
			button.isEnabled = isComplete;
		}
	}

	private void UpdateUIByPacket(WWWPacket.ExchangeEvent packetData)
	{
		// Only the counts come from the packet. The stored event id and type are kept.
		this.SetGiveCount (ref packetData);
		this.UpdateUI (this.exchangeType_);
	}

	public void OnClickSelectSourceChar(int charId, REWARD_TYPE selType, int needCount, int slotNumber)
	{
		EventExchangeCharSelectPopup.Show (exchangeType_, charId, selType, needCount, slotNumber);
	}

	public void OnClickSelectSourceEquip(List<int> ids, int needCount, int slotNumber)
	{
		EventExchangeEquipSelectPopup.Show (ids, needCount, slotNumber);
	}
	
	[NGUIEventHandler()]
	private void OnClickReward()
	{
		StringBuilder sb = new StringBuilder (128);
		// The event id is read from myData, where Init stored it.
		sb.Append ("exchangeeventreward?sid=").Append (FriendManager.instance.myData.sid);
		sb.Append ("&event_type=").Append ((int)this.exchangeType_);
		sb.Append ("&event_id=").Append (FriendManager.instance.myData.event_exchange_current_id);

		WWWUtil.instance.Get(sb.ToString(), this, typeof(WWWPacket.EventExchangeReward), "onSuccessEventExchangeReward", true, false, true);
	}

	private void  onSuccessEventExchangeReward(IJsonPacket response, string text, bool failed)
	{
		if (failed) {
			// "not-open-event" returns to the previous scene. "locked-item" shows ERROR198 with no
			// callback. Anything else shows ERROR0 with the server text.
			if (text == "not-open-event")
			{
				PopupUI.instance.ShowOk(Localization.Localize("ERROR181"), this.gameObject, "MoveToPreScene");
			}
			else if (text == "locked-item") {
				PopupUI.instance.ShowOk(Localization.Localize("ERROR198"), null, string.Empty);
			}
			else {
				PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR0"), text), null, string.Empty);
			}
		}
		else {
			WWWPacket.EventExchangeReward wwwPacket = response as WWWPacket.EventExchangeReward;
			if (wwwPacket != null) {
				// Only the first reward entry is shown, so the response must hold at least one.
				WWWPacket.EventExchangeReward.Reward reward = wwwPacket.detail.reward_list[0];
				FullPopupUI.instance.ShowRewardPopup((REWARD_TYPE)reward.msg_type, reward.qty, reward.msg_value, this.gameObject, "onCloseRewardPopup");
				CyraVan.EventWantedDealReward((REWARD_TYPE)reward.msg_type, reward.msg_value, reward.qty);
				FriendManager.instance.SetUnreadMessage(1);

				// Init runs with the exchange state returned by the server, which refreshes the
				// id, the type and the counts shown.
				this.Init(wwwPacket.detail.exchange);
			}
		}
	}

	[NGUIEventHandler()]
	private void OnClickCharMissionList()
	{
		// Each mission list button opens the panel at the current id for a fixed type.
		this.missionListPanel_.Show (this.currentId_, EVENT_EXCHANGE_TYPE.CHARACTER);
	}

	[NGUIEventHandler()]
	private void OnClickEquipMissionList()
	{
		this.missionListPanel_.Show (this.currentId_, EVENT_EXCHANGE_TYPE.EQUIP_ITEM);
	}

	[NGUIEventHandler()]
	private void OnClickPetMissionList()
	{
		this.missionListPanel_.Show (this.currentId_, EVENT_EXCHANGE_TYPE.PET);
	}
}
