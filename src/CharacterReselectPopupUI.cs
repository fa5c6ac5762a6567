/*
 * Lets the player exchange one eligible character for another, tied to a message in a message
 * list. Show stores the message serial and the list object, and routes slot clicks from the
 * character list to OnSlotListener. A slot click stores the chosen character, hides the popup and
 * opens the character info screen in Exchange mode. SendExchange then sends the exchange request,
 * which ends in onSuccess or onFailed. onSuccess updates local data and the message list, then
 * shows a reward popup whose callback, OnExchange, opens the Enchant scene with the old and new
 * character pair.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using LitJson;

public class CharacterReselectPopupUI : AbstractPopupUI<CharacterReselectPopupUI>, IEscapeListener
{
	/// <summary>
	/// Its slot clicks reach OnSlotListener through the listener that OnShow assigns.
	/// </summary>
	public ReselectCharList charList_;

	// Black Texture
	public GameObject blackTexture_ = null;
	public GameObject btnAttention_ = null;

	/// <summary>
	/// Receives RemoveMessage, onClose and SendGetMessageList by SendMessage after a request
	/// finishes.
	/// </summary>
	private GameObject objMessageListUI_ = null;
	/// <summary>
	/// Message serial sent as the sn parameter of the exchange request.
	/// </summary>
	private long msgSN_ = 0;

	/// <summary>
	/// Character picked in the list; DoExchange, onSuccess and OnExchange all read it, so a slot
	/// click must come before SendExchange.
	/// </summary>
	private CharacterData sourceChar_ = null;
	
	/// <summary>
	/// Character id returned as ctype; it becomes the new character in ExchangeCharacter, the
	/// reward popup and the target entry of OnExchange.
	/// </summary>
	private int excChar = 0;

	public static void Show(long msgSN, GameObject objMessageListUI)
	{
		instance.OnShow(msgSN, objMessageListUI);
	}

	/// <summary>
	/// Returning true marks Escape as handled; the listener is registered only between OnEnable and
	/// OnDisable.
	/// </summary>
	public bool OnEscapeMessage()
	{
		OnClose();
		return true;
	}

	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
	}

	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}

	public static void Close()
	{
		instance.OnClose();
	}

	public static void SetActive(bool active)
	{
		instance.gameObject.SetActive(active);
	}

	public static void SendExchange()
	{
		instance.DoExchange();
	}

	private void OnShow(long msgSN, GameObject objMessageListUI)
	{
		msgSN_ = msgSN;
		// The list copies this listener into each slot's data when it rebuilds in OnEnable, so it
		// has to be set before the list is shown.
		charList_.slotClickListener = OnSlotListener;
		objMessageListUI_ = objMessageListUI;
		// Clears a black texture left on by an earlier request.
		blackTexture_.SetActive(false);
		btnAttention_.SetActive(true);
		base.OnShow(null, string.Empty);
	}

	protected override void OnClose()
	{
		base.OnClose();
	}

	protected void OnAttention()
	{
		// The popup is given this gameObject and the method name OnClosePopup as its close
		// callback.
		LargePopupUI.Show(Localization.Localize("CHAR_RESELECT1"),	Localization.Localize("CHAR_RESELECT2"), gameObject, "OnClosePopup");
	}
	
	private void OnClosePopup()
	{
		// Turns collision on the inherited root camera back on once the large popup closes.
		if (null != rootCamera_) {
			rootCamera_.EnableCollision(true);
		}
	}

	public void DoExchange()
	{
		// The popup was hidden by OnSlotListener and is shown again with the black texture, which
		// stays on until onFailed or OnExchange hides it.
		gameObject.SetActive(true);
		blackTexture_.SetActive(true);
		StringBuilder urlBuilder = new StringBuilder(50);

		// With sn 12 and csn 345 the request reads "exchangecharacter?sid=<sid>&sn=12&csn=345".
		urlBuilder.Append("exchangecharacter?sid=").Append(FriendManager.instance.myData.sid);
		urlBuilder.Append("&sn=").Append(msgSN_);
		urlBuilder.Append("&csn=").Append(sourceChar_.csn);
		// The callbacks are given by name, onSuccess and onFailed, on this gameObject.
		WWWUtil.instance.Get(urlBuilder.ToString(), gameObject, "onSuccess", "onFailed", true, false, true);
	}

	private void OnSlotListener(CharacterData data)
	{
		sourceChar_ = data;
		// The popup stays hidden while character info runs in Exchange mode, until SendExchange
		// shows it again.
		gameObject.SetActive(false);
		CharacterInfoManage.instance.ShowCharacterInfo(sourceChar_, CharacterInfoManage.AccessType.Exchange, null);
	}

	private void onSuccess(string data)
	{
		// Both stay 0 when the response lacks read_sn or csn.
		long sn = 0;
		long csn = 0;

		// Walks every token; csn, ctype and read_sn are read by name, mission_list is handed with
		// the reader to MissionManager, and other properties are skipped.
		JsonReader r = new JsonReader(data);
		while (r.Read())
		{
			if (JsonUtil.IsPropertyToken( r ))
			{
				if ( JsonUtil.IsPropertyName( r, "csn" ) )
				{
					csn = JsonUtil.GetValueLong( r );
				}
				else if ( JsonUtil.IsPropertyName( r, "ctype" ) )
				{
					excChar = JsonUtil.GetValueInt( r );
				}
				else if ( JsonUtil.IsPropertyName( r, "mission_list" ) )
				{
					MissionManager.UpdateMissionList(r, true, true);
				}
				else
				{
					if ( JsonUtil.IsPropertyName( r, "read_sn" ) )
					{
						sn = JsonUtil.GetValueLong( r );
					}
				}
			}
		}
		r.Close();

		// Passes the old csn and character together with the new csn and character id from the
		// response.
		CyraVan.ExchangeCharacter(sourceChar_.csn, sourceChar_.character, csn, excChar, EXCHANGE_TYPE.RESELECT_GACHA);
		// RemoveMessage has no DontRequireReceiver, so Unity reports an error if nothing handles
		// it, while a missing onClose is ignored.
		objMessageListUI_.SendMessage("RemoveMessage", sn);
		objMessageListUI_.SendMessage("onClose", SendMessageOptions.DontRequireReceiver);

		// The reward popup calls OnExchange on this gameObject when it closes.
		RewardCharacterUI.ShowCharacterReSelect(excChar, Localization.Localize("CHAR_RESELECT3"), gameObject,	"OnExchange");
	}

	/// <summary>
	/// Hides the black texture and closes the popup, then maps each known reason code to a
	/// localized message; any other reason is shown as is. Only missing-sn also makes the message
	/// list fetch itself again.
	/// </summary>
	private void onFailed(string reason)
	{
		blackTexture_.SetActive(false);
		base.OnClose();
		if(reason == "missing-sn") {
			PopupUI.instance.ShowOk(Localization.instance.Get("GACHASELECTERROR01"), null, string.Empty);
			objMessageListUI_.SendMessage("SendGetMessageList");
		}
		else if (reason == "invalid-parameter-sn") {
			PopupUI.instance.ShowOk(Localization.instance.Get("ERROR88"), null, string.Empty);
		}
		else if (reason == "missing-useclearitem") {
			PopupUI.instance.ShowOk(Localization.Localize("ERROR14"), null, string.Empty);
		}
		else if (reason == "csn-is-guildbattle-support-character") {
			PopupUI.instance.ShowOk(Localization.Localize("ERROR98"), null, string.Empty);
		}
		else if (reason == "character-in-party") {
			PopupUI.instance.ShowOk(Localization.Localize("ERROR97"), null, string.Empty);
		}
		else if ("character-in-arena-defense" == reason) {
			PopupUI.instance.ShowOk(Localization.Localize("ERROR178"), null, string.Empty);
		}
		else if (reason.Equals("locked-character")) {
			PopupUI.instance.ShowOk(Localization.Localize("ERROR196"), null, string.Empty);
		}
		else if (reason.Equals("locked-soulstone")) {
			PopupUI.instance.ShowOk(Localization.Localize("ERROR197"), null, string.Empty);
		}
		else if (reason.Equals("locked-item")) {
			PopupUI.instance.ShowOk(Localization.Localize("ERROR198"), null, string.Empty);
		}
		else if( reason.Equals("character-in-capture-deck") ) { 
			PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLE_ERROR17"), null, string.Empty);
		}
		else if( reason.Equals( "character-in-raid-deck" ) ) { 
			PopupUI.instance.ShowOk(Localization.Localize("LOBBY_BOSSRAID_ERROR1"), null, string.Empty);
		}
		else if ( reason.Equals( "character-in-gb-deck" ) )
		{
			PopupUI.instance.ShowOk( Localization.Localize( "ERROR232" ), null, string.Empty );
		}
		else {
			PopupUI.instance.ShowOk(reason, null, string.Empty);
		}
	}

	/// <summary>
	/// Closes the popup and opens the Enchant scene, then builds a two-entry list: the source keeps
	/// the original csn and character, and the target uses the same csn with excChar. Both go with
	/// isExchange true in the direct-mix open event.
	/// </summary>
	private void OnExchange()
	{
		blackTexture_.SetActive(false);
		base.OnClose();

		LobbySceneBase.instance.SwitchScene(LobbyScene.Enchant, false, -1, null, null);

		List<CharacterData> dataList = new List<CharacterData>();
		CharacterData source = new CharacterData();
		source.csn			= sourceChar_.csn;
		source.character	= sourceChar_.character;
		dataList.Add(source);
		
		CharacterData target = new CharacterData();
		target.csn			= sourceChar_.csn;
		target.character	= excChar;
		dataList.Add(target);
		
		var evt = new CustomEventObj(CustomEventObj.UI_DIRECT_MIX_SELECT_OPEN);
		evt.arguments.Add("dataList", dataList);
		evt.arguments.Add("isExchange", true);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(evt);
	}
}
