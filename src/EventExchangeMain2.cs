/*
 * Runs the second event exchange screen, which trades materials for one selected character.
 * updateEventID stores the event id and requests its status. The response fills four exchange
 * counts, one per detail group, loads the local event data, and sets _needUpdateUI so that Update
 * redraws on the next frame. UpdateUI chooses a default character, finds the detail group that
 * holds it, shows that group's materials for its current count, and enables exchanging while the
 * count is below the number of material steps. Checkbox selection and OnReSet change the selection
 * or the counts and redraw. OnDisable clears all selection state.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

[AddComponentMenu("Script/UI/newLobby/Event/Exchange/EventExchangeMain2")]
public class EventExchangeMain2 : MonoBehaviour, Monster.IEventListener
{
	public GameObject					objMaterialRoot;
	public EventExchange2CharSlot[]		charSourceList_;
	public EventExchange2CharSlot		rewardChar_;

	public UILabel countTitlelable;
	public UILabel countlable;
	public UILabel tiplable;

	public UIButton buttonExchange;
	public GameObject objInActive;

	public GameObject objExchangeGrin;
	public GameObject objExchangeImmortal;

	public UICustomCheckbox[] checkboxImmortal;
	public UICharacterCutMain characterCut;

	/// <summary>
	/// 0 means no event is loaded. OnEnable redraws only when this is nonzero.
	/// </summary>
	private int								_eventId = 0;
	private EventCharExchangeData			_exchangeData = null;
	private int								_selectedCharacterId = 0;
	private int 							_selectedCharacterCut = 0;
	/// <summary>
	/// Holds the number of exchanges already done for the selected character's group. The limit
	/// below is that group's number of material entries.
	/// </summary>
	private int								_selectedCharacterExchangeCount = 0;
	private int 							_selectedCharacterExchangeLimitCount = 0;
	/// <summary>
	/// Marks a redraw to be done in the next Update instead of right away.
	/// </summary>
	private bool 							_needUpdateUI = false;
	/// <summary>
	/// Holds the counts per detail group, indexed like _exchangeData.detail. Only four groups fit.
	/// </summary>
	private int[]							_exchangeCount = new int[4];

	private void Awake()
	{
		this.gameObject.SetActive(false);

		if(null != LobbySceneBase.instance) {
			LobbySceneBase.instance.AddUI(LobbyScene.EventExchange2, this.gameObject);
		}

		Monster.EventManager.AddEventListener(GlobalEvents.UI_EVENT_EXCHANGE2_TYPE_SELECT, this, "updateEventID");

		// These two listeners are removed through removeAllEventListeners in OnDestroy.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener (CustomEventObj.EVENT_EXCHANGE2_ALL, this.gameObject, "OnReSet");
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener (CustomEventObj.EXCHANGE_BTNCLICK_GO, this.gameObject, "OnClickExchange");
	}

	private void OnEnable()
	{
		// _eventId is nonzero here only if updateEventID ran after the last disable.
		if (this._eventId != 0) {
			this.UpdateUI ();
		}
	}

	private void OnDisable()
	{
		// Clearing the selection makes the next opening pick the default character again.
		this._eventId = 0;
		this._exchangeData = null;
		this._selectedCharacterId = 0;
		this._selectedCharacterCut = 0;
		this._selectedCharacterExchangeCount = 0;
		this._selectedCharacterExchangeLimitCount = 0;

		if (null != this.objMaterialRoot) {
			this.objMaterialRoot.gameObject.SetActive(false);
		}
		if (null != this.objExchangeGrin) {
			this.objExchangeGrin.gameObject.SetActive(false);
		}
		if (null != this.objExchangeImmortal) {
			this.objExchangeImmortal.gameObject.SetActive(false);
		}
		if (null != this.characterCut) {
			this.characterCut.gameObject.SetActive(false);
		}
	}

	private void OnDestroy()
	{
		Monster.EventManager.RemoveEventListener(this);
		// Listeners are removed only when the manager exists.
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated()) {
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeAllEventListeners (this.gameObject);
		}
	}

	private void Update()
	{
		if (this._needUpdateUI) {
			this._needUpdateUI = false;
			this.UpdateUI();
		}
	}
	
	void updateEventID(int eventID)
	{
		this._eventId = eventID;
		StringBuilder sb = new StringBuilder (32);
		sb.Append ("charexchangeeventstatus?sid=").Append (FriendManager.instance.myData.sid);
		sb.Append ("&eventid=").Append (eventID);
		WWWUtil.instance.Get(sb.ToString(), this, typeof(WWWPacket.EventExchangeGet2), "onSuccessEventExchangeGet", true, false, true);
	}
	
	private void onSuccessEventExchangeGet(IJsonPacket response, string text, bool failed)
	{
		if(failed) {
			if (text == "not-open-event")
			{
				PopupUI.instance.ShowOk(Localization.Localize("ERROR181"), this.gameObject, "MoveToPreScene");
			}
			else if (text == "locked-item") {
				PopupUI.instance.ShowOk (Localization.Localize ("ERROR198"), null, string.Empty);
			}
			else {
				PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), text), this.gameObject, "LoadTitle");
			}
		} else {
			WWWPacket.EventExchangeGet2 wwwPacket = response as WWWPacket.EventExchangeGet2;
			if (wwwPacket != null) { 
				// The four server counts are stored in group order.
				this._exchangeCount[0] = wwwPacket.detail.exc_cnt;
				this._exchangeCount[1] = wwwPacket.detail.exc_cnt2;
				this._exchangeCount[2] = wwwPacket.detail.exc_cnt3;
				this._exchangeCount[3] = wwwPacket.detail.exc_cnt4;
				
				// When no local data exists for this id, no title is sent and no redraw is marked.
				this._exchangeData = EventCharExchangeDataManager.Instance.GetData(this._eventId);
				if (this._exchangeData != null) {
					CustomEventObj titleEvent = new CustomEventObj(CustomEventObj.UI_TITLE);
					titleEvent.arguments.Add("title", this._exchangeData.title);
					GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(titleEvent);
					this._needUpdateUI = true;
				}
			}
		}
	}

	private void UpdateUI()
	{
		this._needUpdateUI = false;

		StringBuilder sb = new StringBuilder (64);

		if (null != this.objMaterialRoot) {
			this.objMaterialRoot.gameObject.SetActive(true);
		}

		// These are reset so that if no group matches, the limit stays 0 and the button is
		// disabled, since 0 < 0 is false.
		this._selectedCharacterExchangeCount = 0;
		this._selectedCharacterExchangeLimitCount = 0;
		CHARACTER_CLASS charaefterCLass = CHARACTER_CLASS.NONE;
		if(null != this._exchangeData) {
			// With nothing selected, the first character of the first group is chosen, and the
			// checkbox whose radioButtonID matches it is checked.
			if (this._selectedCharacterId == 0 &&
			    0 < this._exchangeData.detail.Count && 0 < this._exchangeData.detail[0].character_ids.Count) {
				this._selectedCharacterId = this._exchangeData.detail [0].character_ids [0];
				if (null != this.checkboxImmortal) {
					for (int i = 0; i < this.checkboxImmortal.Length; ++i) {
						if (this.checkboxImmortal[i] && this.checkboxImmortal[i].radioButtonID == this._selectedCharacterId) {
							this.checkboxImmortal[i].isChecked = true;
						}
					}
				}
			}

			charaefterCLass = CharacterDataManager.GetCharacterClass (this._selectedCharacterId);

			if (null != this.objExchangeGrin) {
				// The Grin object shows for training classes and the Immortal object shows for the
				// IMMORTAL class.
				this.objExchangeGrin.gameObject.SetActive(CharacterDataManager.IsTrainingCharacterWithClass(charaefterCLass));
			}
			if (null != this.objExchangeImmortal) {
				this.objExchangeImmortal.gameObject.SetActive(charaefterCLass == CHARACTER_CLASS.IMMORTAL ? true : false);
			}

			// The group is found by membership. If none contains the character, dataIndex is -1
			// and the counts stay 0.
			int dataIndex = this._exchangeData.detail.FindIndex (delegate(EventCharExchangeDataDetail x) {
				return x.character_ids.Contains (this._selectedCharacterId);
			} );
			EventCharExchangeDataDetail characterData = dataIndex != -1 ? this._exchangeData.detail[dataIndex] : null;
			if (null != characterData) {
				// For example, dataIndex 1 reads _exchangeCount[1]. With 3 material entries, a
				// count of 2 keeps exchanging enabled and a count of 3 disables it.
				this._selectedCharacterExchangeCount = this._exchangeCount[dataIndex];
				this._selectedCharacterExchangeLimitCount = characterData.material.Count;

				int index = characterData.character_ids.FindIndex (delegate(int x) {
					return x == this._selectedCharacterId;
				});
				if (0 <= index) {
					// The cut is matched by the character's position in the group. A missing entry
					// gives -1, which hides characterCut below.
					this._selectedCharacterCut = characterData.character_cut.Count > index ? characterData.character_cut [index] : -1;
				}
				// Each material goes to one slot in order. Slots beyond the material list are
				// filled with null.
				List<EventCharExchangeMaterial> materialList = characterData.GetMaterial (this._selectedCharacterExchangeCount, this._selectedCharacterId);
				for (int i = 0; i < this.charSourceList_.Length; i++) {
					if (null != this.charSourceList_ [i]) {
						if (null != materialList && materialList.Count > i) {
							this.charSourceList_ [i].SetData (materialList [i]);
						} else {
							this.charSourceList_ [i].SetData(null);
						}
					}
				}

				if (null != this.countTitlelable) {
					sb.Remove (0, sb.Length);
					// Training classes use the group number, for example dataIndex 0 gives
					// EVENT_EXCHANGE2_3_1. Other classes also include the event id, for example
					// event 12 with dataIndex 1 gives EVENT_EXCHANGE2_COUNT_12_2.
					if (CharacterDataManager.IsTrainingCharacterWithClass(charaefterCLass))
					{
						sb.AppendFormat("EVENT_EXCHANGE2_3_{0}", (dataIndex + 1));
					}
					else if (0 <= dataIndex)
					{
						sb.AppendFormat("EVENT_EXCHANGE2_COUNT_{0}_{1}", this._exchangeData.event_id, (dataIndex + 1));
					}
					
					// An empty key gives empty text and skips localization.
					this.countTitlelable.text = !string.IsNullOrEmpty(sb.ToString()) ? Localization.Localize(sb.ToString()) : string.Empty;
				}
			}
		}

		if (null != this.characterCut) {
			// characterCut is shown only for a cut of 0 or more, but ShowCharacter is called
			// either way.
			this.characterCut.gameObject.SetActive(-1 < this._selectedCharacterCut ? true : false);
			this.characterCut.ShowCharacter(this._selectedCharacterCut);
		}
		
		if (null != this.rewardChar_) {
			// Shows the selected character, or id 0 when no data was found.
			this.rewardChar_.SetData (this._selectedCharacterId, 0, -1);
		}

		if (null != this.countlable) {
			this.countlable.text = string.Format(Localization.Localize("AUTO_REPLAY_STATE_COUNT_U"), this._selectedCharacterExchangeCount);
		}
		
		// For example, count 2 with limit 3 enables the button. objInActive is shown only while
		// exchanging is disabled.
		bool isEnabled = (this._selectedCharacterExchangeCount < this._selectedCharacterExchangeLimitCount ? true : false);
		if (null != this.buttonExchange) {
			this.buttonExchange.isEnabled = isEnabled;
			this.buttonExchange.SetState(isEnabled ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
		}
		if (null != this.objInActive) {
			this.objInActive.gameObject.SetActive(isEnabled ? false : true);
		}
		
		if (null != this.tiplable) {
			sb.Remove (0, sb.Length);
			// Training classes use a fixed tip key. Otherwise the key includes the event id, and
			// with no data the tip is empty.
			if (CharacterDataManager.IsTrainingCharacterWithClass(charaefterCLass))
			{
				sb.Append ("EVENT_EXCHANGE2_1");
			}
			else if (null != this._exchangeData) {
				sb.AppendFormat ("EVENT_EXCHANGE2_MSG_{0}", this._exchangeData.event_id);
			}
			this.tiplable.text = !string.IsNullOrEmpty (sb.ToString ()) ? Localization.Localize (sb.ToString ()) : string.Empty;
		}
	}

	public void OnReSet(CustomEvent obj)
	{
		// Only the keys present overwrite counts, and each value must be a boxed int for the cast.
		// The redraw happens immediately, not through Update.
		if (null != obj && null != obj.arguments) {
			if (obj.arguments.ContainsKey("exc_cnt")) {
				this._exchangeCount[0] = (int)obj.arguments["exc_cnt"];
			}
			if (obj.arguments.ContainsKey("exc_cnt2")) {
				this._exchangeCount[1] = (int)obj.arguments["exc_cnt2"];
			}
			if (obj.arguments.ContainsKey("exc_cnt3")) {
				this._exchangeCount[2] = (int)obj.arguments["exc_cnt3"];
			}
			if (obj.arguments.ContainsKey("exc_cnt4")) {
				this._exchangeCount[3] = (int)obj.arguments["exc_cnt4"];
			}
			this.UpdateUI();
		}
	}

	[NGUIEventHandler()]
	private void OnClickExchange()
	{
		// Uses the same limit check that enables the button. The last argument is true only before
		// the first exchange of the group.
		if (this._selectedCharacterExchangeCount < this._selectedCharacterExchangeLimitCount) {
			EventCharExchangeDataDetail characterExchangeData = this._exchangeData.GetDetail (this._selectedCharacterId);
			if (null != characterExchangeData) {
				List<EventCharExchangeMaterial> materialList = characterExchangeData.GetMaterial (this._selectedCharacterExchangeCount, this._selectedCharacterId);

				CharacterExchange2Popup.Show (this._eventId, this._selectedCharacterId, this._selectedCharacterExchangeLimitCount, materialList, (this._selectedCharacterExchangeCount == 0 ? true: false));
			}
		}
	}
	
	private void OnSelectCharacter(bool isChecked)
	{
		if (isChecked)
		{
			// Only a checked event changes the selection. The id comes from the checkbox that
			// raised the event, and the redraw waits for Update.
			this._selectedCharacterId = UICustomCheckbox.current.radioButtonID;
			this._needUpdateUI = true;
		}
	}
	
}
