/*
 * Drives a costume selection panel for one character. ShowCharacterInfo stores the character in
 * the static data_ and a clone in Copydata_, then requests the costume list from the server.
 * onSuccessCharacterCostume parses that list, filters and sorts it, and builds a grid with a
 * default slot followed by one slot per shown costume. A slot pick arrives as a
 * UI_COSTUME_SELECT_SLOT event: it sets selectedCostumeData and raises _doUpdate, and Update then
 * redraws once through UpdateUI, which previews the clone wearing the selected skin and chooses
 * one button state. Buy and wear send GET requests whose replies update the worn id and both
 * character copies, then broadcast UI_COSTUME_CHANGE. ShowCharacterInfo must run before any
 * request or redraw, because nearly every method reads data_ and Copydata_.
 */
using System;
using System.Text;
using System.Collections.Generic;

using Monster;
using LitJson;

[UnityEngine.AddComponentMenu("Script/UI/newLobby/costume/CostumeList")]
public class CostumeList : UnityEngine.MonoBehaviour
{
	public UICamera rootCamera;
	public UIGrid grid;
	public UnityEngine.GameObject prefab;
	public UIButton purchaseButton;
	public UnityEngine.GameObject purchaseDisable;
	public UIButton wearButton;
	public UnityEngine.GameObject wearDisable;
	public UnityEngine.GameObject previewButton;
	public UnityEngine.GameObject evolveButton;
	public UnityEngine.GameObject limitedObj;
	public UILabel limitedLabel;
	public ClickMessageToParent buyMethod;
	public UnityEngine.GameObject guildMarkObj;

	public UISprite[] priceTypeSprites;
	public LobbyCharacterView characterView;
	public UILabel label_OwnedCount;
	public CostumeSkinStatus skinStatus;
	public UnityEngine.GameObject timeLimitBubble;

	/// <summary>
	/// Reads the static data_, so it has no value until ShowCharacterInfo has stored a character.
	/// </summary>
	public long csn {
		get {return data_.csn;}
	}

	public int WaredCostumeID	{	get	{	return wearedCostumeID;	}	}
	public CostumeChangeSlotData SelectedCostumeData { get { return selectedCostumeData; } } 

	/// <summary>
	/// Static, so it is shared by every instance of this component. It holds the character whose
	/// costumes are listed and is changed in place when a buy or wear reply comes back.
	/// </summary>
	public static CharacterData data_;
	/// <summary>
	/// Preview copy of data_. UpdateUI writes the selected costume into its skinIdx, so data_ keeps
	/// the worn skin until the server confirms a change.
	/// </summary>
	private static CharacterData Copydata_;
	/// <summary>
	/// Whether the character itself is owned, as passed to ShowCharacterInfo. It enables the wear
	/// button and decides whether the default slot counts as owned.
	/// </summary>
	private bool isOwned = false;
	private bool isLimited = false;
	private int countOwned = 0;
	private int countCostume = 0;
	/// <summary>
	/// Id of the costume the character is wearing. The wear-disable state compares the selection
	/// against it, and every slot built in SetSlotData receives it.
	/// </summary>
	private int wearedCostumeID = 0;
	private CostumeChangeSlotData selectedCostumeData = null;
	private List<CostumeChangeSlotData> costumeSlotDataList = new List<CostumeChangeSlotData>();
	/// <summary>
	/// Redraw flag. Update runs UpdateUI at most once per frame while it is set, then clears it.
	/// </summary>
	private bool _doUpdate = false;

	/// <summary>
	/// When true, the next list reply auto-selects the slot matching
	/// FriendManager.instance.CostumeCharacterData.skinIdx instead of only redrawing.
	/// </summary>
	private bool directOpen = false;
	/// <summary>
	/// Slot data for the base slot that SetSlotData puts first in the grid. It is not added to
	/// costumeSlotDataList, and its costume_id is never assigned here.
	/// </summary>
	private CostumeChangeSlotData defaultData;

	/// <summary>
	/// Resets all selection state and hides the buttons, then registers the two event listeners
	/// that OnDestroy removes.
	/// </summary>
	private void Awake()
	{
		_doUpdate = false;
		directOpen = false;
		gameObject.SetActive(true);

		isOwned = false;
		isLimited = false;
		countOwned = 0;
		countCostume = 0;
		wearedCostumeID = 0;
		selectedCostumeData = null;
		
		purchaseButton.gameObject.SetActive(false);
		wearButton.gameObject.SetActive(false);
		
		if (null != previewButton)
		{
			previewButton.SetActive(false);
		}		

		limitedObj.SetActive(false);
		guildMarkObj.SetActive(false);

		// Listeners are bound by method name, so these strings must stay matched to OnSelectSlot
		// and CheckCharacterCostumeAtServer.
		GlobalReferencingMonoBehaviour<EventManager>.Instance. addEventListener(CustomEventObj.UI_COSTUME_SELECT_SLOT, gameObject, "OnSelectSlot");
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_COSTUME_LIST_UPDATE, gameObject, "CheckCharacterCostumeAtServer");
	}

	private void OnDestroy()
	{
		// Instance is read only when the manager exists.
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated()) 
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_COSTUME_SELECT_SLOT, gameObject);
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_COSTUME_LIST_UPDATE, gameObject);
		}
	}

	private void OnEnable()
	{
		// Forces one redraw on the next Update after the panel becomes active.
		_doUpdate = true;
	}
	
	private void OnDisable()
	{
		// Hides the skin status, limited marker and guild mark so none of them is left showing
		// when the panel is opened again.
		skinStatus.gameObject.SetActive(false);

		if (limitedObj != null) 
		{
			limitedObj.SetActive(false);
		}

		guildMarkObj.SetActive(false);
	}

	private void Update()
	{
		if (!_doUpdate)
		{
			return;
		}

		UpdateUI();
		_doUpdate = false;
	}
	
	private void UpdateUI()
	{
		if (null != label_OwnedCount)
		{
			// COSTUME04 receives the owned count and the total count from SetSlotData; both
			// include the default slot.
			label_OwnedCount.text = string.Format(Localization.LocalizeStatic("COSTUME04"), countOwned, countCostume);
		}

		if (selectedCostumeData != null)
		{
			// Only the clone receives the selected skin, so the preview changes while data_ still
			// describes the worn costume.
			Copydata_.skinIdx = selectedCostumeData.costume_id;
			
			if (null != characterView)
			{
				SetCharacterInfo(Copydata_);
			}
			
			if (null != previewButton)
			{
				previewButton.SetActive(true);
			}
		}
		
		// With nothing selected, the status and buttons fall back to the skin worn in data_. Right
		// after ShowCharacterInfo, for example, they show data_.skinIdx and data_.skin_grade.
		int selectedCostume = selectedCostumeData != null ? selectedCostumeData.costume_id : data_.skinIdx;
		int selectedCostumeGrade = selectedCostumeData != null ? selectedCostumeData.grade : data_.skin_grade;

		if (null != skinStatus)
		{
			skinStatus.SetSkinIndex(selectedCostume, selectedCostumeGrade);
		}

		UpdateButtonState(selectedCostume);
	}
	
	/// <summary>
	/// Works in four steps: it finds the sale window of the selected costume, picks one buttonState
	/// from ownership and sale flags, applies that state to the buttons, then sets the evolve
	/// button, guild mark and time-limit bubble.
	/// </summary>
	private void UpdateButtonState(int selectedCostume)
	{
		buttonState state = buttonState.NONE;

		bool isTimeout = false;
		isLimited = false;
		// Stops at the first list entry with the selected id. Free costumes are never treated as
		// limited.
		for (int i = 0; i < costumeSlotDataList.Count; ++i) 
		{
			CostumeChangeSlotData data = costumeSlotDataList[i];
			if (data.costume_id == selectedCostume && data.isLimited && !data.is_free) 
			{
				isLimited = true;
				
				// A time-limited costume is timed out before its start or from its end onward.
				// With start 100 and end 200, now 150 shows the date range, while now 90 or now
				// 250 sets isTimeout.
				if (data.now_dt < data.limited_start_dt)
				{
					isTimeout = true;
				}
				else if (data.now_dt < data.limited_end_dt)
				{
					limitedLabel.text = string.Format(Localization.Localize("COSTUME05"), TimerManager.GetLocalDateString(data.limited_start_dt), TimerManager.GetLocalDateString(data.limited_end_dt));
				}
				else
				{
					isTimeout = true;
				}
				break;
			}
			else if (data.costume_id == selectedCostume && data.isGradeLimited && !data.is_free) 
			{
				isLimited = true;

				if (data.isGradeLimited)
				{
					limitedLabel.text = string.Format(Localization.Localize("COSTUME05"), TimerManager.GetLocalDateString(data.grade_event_start_dt), TimerManager.GetLocalDateString(data.grade_event_end_dt));
				}
				else
				{
					isTimeout = true;
				}
				break;
			}
		}
		// Returns null when the id is not in the list. That includes the default slot and a worn
		// skin the server did not list, and both fall to the else branch below.
		CostumeChangeSlotData selectedData = costumeSlotDataList.Find(arg => arg.costume_id == selectedCostume);

		if (selectedData != null) 
		{
			// For an unowned costume the first match wins: id 0 gives NONE, artbook gives
			// PURCHASE_IMPOSSIBLE, a timeout gives PURCHASE_DISABLE, a non-free guild costume
			// gives PURCHASE_DISABLE, a shop serial gives PURCHASE_DISABLE, and anything else is
			// PURCHASABLE.
			if (selectedData.owned_yn == false) 
			{
				if (selectedCostume == 0)
				{
					state = buttonState.NONE;
				}
				else if (selectedData.is_artbook_yn) 
				{
					state = buttonState.PURCHASE_IMPOSSIBLE;
				} 
				else if (isTimeout) 
				{
					state = buttonState.PURCHASE_DISABLE;
				} 
				else if (selectedCostumeData.is_guild_yn && !selectedCostumeData.is_free) 
				{
					state = buttonState.PURCHASE_DISABLE;
				} 
				else if (selectedData.sn > 0) 
				{
					state = buttonState.PURCHASE_DISABLE;
				}
				else 
				{
					state = buttonState.PURCHASABLE;
				}
			} 
			else 
			{
				// An owned costume can be worn unless it is the one already worn.
				if (wearedCostumeID == selectedCostume)
				{
					state = buttonState.WEAR_DISABLE;
				}
				else
				{
					state = buttonState.WEARABLE;
				}
			}
		} 
		else 
		{
			// A selection missing from the list is handled like the base slot and can be worn only
			// when the character is owned.
			if (wearedCostumeID == selectedCostume)
			{
				state = buttonState.WEAR_DISABLE;
			}
			else if (isOwned) 
			{
				state = buttonState.WEARABLE;
			} 
			else 
			{
				state = buttonState.NONE;
			}
		}

		switch (state) 
		{
		// NONE shows the wear button disabled, with the COSTUME06 label.
		case buttonState.NONE:
			purchaseButton.gameObject.SetActive(false);
			wearButton.gameObject.SetActive(true);
			wearButton.isEnabled = false;
			wearButton.GetComponentInChildren<UILabel> ().text = Localization.LocalizeStatic("COSTUME06");
			purchaseDisable.SetActive(false);
			wearDisable.SetActive(false);
			limitedObj.SetActive(false);
			break;
		case buttonState.WEARABLE:
			purchaseButton.gameObject.SetActive(false);
			wearButton.gameObject.SetActive(true);
			// The wear button is clickable only when the character itself is owned.
			wearButton.isEnabled = isOwned;
			wearButton.GetComponentInChildren<UILabel> ().text = Localization.LocalizeStatic("COSTUME05");
			purchaseDisable.SetActive(false);
			wearDisable.SetActive(false);
			limitedObj.SetActive(isLimited);
			break;
		case buttonState.WEAR_DISABLE:
			purchaseButton.gameObject.SetActive(false);
			wearButton.gameObject.SetActive(false);
			purchaseDisable.SetActive(false);
			wearDisable.SetActive(true);
			limitedObj.SetActive(isLimited);
			break;
		case buttonState.PURCHASABLE:
			purchaseButton.gameObject.SetActive(true);
			// SetPurchaseLabel fills in the price and picks the currency sprite.
			SetPurchaseLabel(purchaseButton.GetComponentInChildren<UILabel>());
			wearButton.gameObject.SetActive(false);
			purchaseDisable.SetActive(false);
			wearDisable.SetActive(false);
			limitedObj.SetActive(isLimited);
			break;
		case buttonState.PURCHASE_DISABLE:
			purchaseButton.gameObject.SetActive(false);
			wearButton.gameObject.SetActive(false);
			purchaseDisable.SetActive(true);
			// Retargets buyMethod by handler name. A costume with a shop serial goes to
			// ClickGoToPackageShop, and every other disabled case goes to ClickGoToGuildShop.
			if (selectedData.sn > 0)
			{
				if (buyMethod != null)
				{
					buyMethod.methodName = "ClickGoToPackageShop";
				}
			}
			else if (buyMethod != null)
			{
				buyMethod.methodName = "ClickGoToGuildShop";
			}
			wearDisable.SetActive(false);
			limitedObj.SetActive(isLimited);
			break;
		case buttonState.PURCHASE_IMPOSSIBLE:
			purchaseButton.gameObject.SetActive(false);
			wearButton.gameObject.SetActive(false);
			purchaseDisable.SetActive(false);
			wearDisable.SetActive(false);
			limitedObj.SetActive(isLimited);
			break;
		}

		// 진화 가능여부
		if (evolveButton != null)
		{
			// With nothing selected, the worn skin counts as owned when skinIdx > 0. The evolve
			// button appears only for an owned costume whose grade is below 100.
			bool owned_yn = selectedCostumeData != null ? selectedCostumeData.owned_yn : data_.skinIdx > 0;
			int owned_grace = selectedCostumeData != null ? selectedCostumeData.owned_grade : data_.skin_grade;

			if (owned_yn && owned_grace < 100)
			{
				evolveButton.SetActive(true);
			}
			else
			{
				evolveButton.SetActive(false);
			}
		}

		if (guildMarkObj != null)
		{
			// The guild mark is shown only for a selected guild costume that is not free.
			guildMarkObj.SetActive(selectedCostumeData != null ? selectedCostumeData.is_guild_yn && !selectedCostumeData.is_free : false);
		}

		if (timeLimitBubble != null)
		{
			// The bubble is shown for a selected costume that is sold through the shop (sn > 0)
			// and not yet owned.
			timeLimitBubble.SetActive(selectedCostumeData != null ? selectedCostumeData.sn > 0 && !selectedCostumeData.owned_yn : false);
		}
	}
	
	/// <summary>
	/// Cash is checked before coin, so a costume priced in both shows cash with sprite 0. Coin uses
	/// sprite 1. Free costumes and costumes priced in neither show sprite 0. priceTypeSprites needs
	/// at least two entries.
	/// </summary>
	private void SetPurchaseLabel(UILabel label)
	{
		if (selectedCostumeData != null)
		{
			if (selectedCostumeData.is_free)
			{
				priceTypeSprites[0].gameObject.SetActive(true);
				priceTypeSprites[1].gameObject.SetActive(false);
				label.text = string.Format(Localization.LocalizeStatic("COSTUME07"), 0);
			}
			else
			{
				if (selectedCostumeData.need_cash > 0)
				{
					priceTypeSprites[0].gameObject.SetActive(true);
					priceTypeSprites[1].gameObject.SetActive(false);
					label.text = string.Format(Localization.LocalizeStatic("COSTUME07"), selectedCostumeData.need_cash);
				}
				else if (selectedCostumeData.need_coin > 0)
				{
					priceTypeSprites[0].gameObject.SetActive(false);
					priceTypeSprites[1].gameObject.SetActive(true);
					label.text = string.Format(Localization.LocalizeStatic("COSTUME07"), selectedCostumeData.need_coin);
				}
				else
				{
					priceTypeSprites[0].gameObject.SetActive(true);
					priceTypeSprites[1].gameObject.SetActive(false);
					label.text = string.Format(Localization.LocalizeStatic("COSTUME07"), selectedCostumeData.need_cash);
				}
			}
		}
	}
	
	private void SetCharacterInfo(CharacterData data = null)
	{
		if (null != characterView)
		{
			characterView.LoadCharacter(1, data, true);
		}
	}
	
	/// <summary>
	/// Entry point for opening the panel. It clears the selection and the list, stores data and its
	/// clone, records ownership, then requests the list. data must not be null, because Clone is
	/// called on it.
	/// </summary>
	public void ShowCharacterInfo(CharacterData data = null, bool owned_yn = false, bool direct = false, bool setBg = false)
	{
		directOpen = direct;
		if( !gameObject.activeSelf )
		   	 gameObject.SetActive(true);

		defaultData = null;
		selectedCostumeData = null;
		costumeSlotDataList.Clear();

		if (null != previewButton)
		{
			previewButton.SetActive(false);
		}
		
		if (setBg)
		{
			// Runs before data_ is replaced, and receives the incoming data.
			AbstractPopupUI<CostumeChangeUI>.instance.SetCharacterBg(data);
		}

		data_ = data;
		Copydata_ = (CharacterData)data.Clone();
		// In direct mode the worn id is taken from data only when owned_yn is true. With
		// direct=true and owned_yn=false it keeps its previous value.
		if( !directOpen || owned_yn )
			wearedCostumeID = data.skinIdx;
			
		if (null != rootCamera)
		{
			rootCamera.gameObject.SetActive(true);
		}
		
		isOwned = owned_yn;
		// The reply arrives later through onSuccessCharacterCostume, so the grid is rebuilt
		// asynchronously.
		CheckCharacterCostumeAtServer();
	}

	/// <summary>
	/// Marks a listed costume as owned at the given grade. It changes the worn id only when
	/// equip_csn is positive and equals the slot csn, which the parser copies from data_. An id of
	/// zero or less, or an unknown id, is ignored. It does not set _doUpdate.
	/// </summary>
	public void SetBuyCostumeData(int id, int grade, long equip_csn)
	{
		if (0 < id)
		{
			CostumeChangeSlotData data = costumeSlotDataList.Find(arg => arg.costume_id == id);
			if (data != null)
			{
				data.owned_yn = true;
				data.owned_grade = grade;

				if (0 < equip_csn && data.csn == equip_csn)
				{
					wearedCostumeID = id;
				}
			}
		}
	}

	/// <summary>
	/// Hides the camera, then returns either to the Manage scene's character info or to the costume
	/// change popup.
	/// </summary>
	public void Hide()
	{
		if (null != rootCamera)
		{
			rootCamera.gameObject.SetActive(false);
		}
		
		if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage))
		{
			CharacterInfoManage.instance.ShowCharacterInfo(data_);
		}
		else if (AbstractPopupUI<CostumeChangeUI>.IsCreated())
		{
			AbstractPopupUI<CostumeChangeUI>.instance.OnHide();
		}
	}
	
	private void OnClickClose()
	{
		Hide();
	}
	
	/// <summary>
	/// Sends a GET with the player's sid and the character type. Replies go to
	/// onSuccessCharacterCostume or onFailCharacterCostume. It also runs on every
	/// UI_COSTUME_LIST_UPDATE event.
	/// </summary>
	public void CheckCharacterCostumeAtServer()
	{
		StringBuilder strBuilder = new StringBuilder(100);
		strBuilder.Append("getcharactercostume?sid=").Append(FriendManager.instance.myData.sid);
		strBuilder.Append("&ctype=").Append(data_.character);
		WWWUtil.instance.Get(strBuilder.ToString(), WWWEventDelivery.CreateObject(onSuccessCharacterCostume, onFailCharacterCostume));
	}

	/// <summary>
	/// Called by name from the confirmation popup in ClickBuy, and it needs selectedCostumeData.
	/// The reply handlers are passed as method names.
	/// </summary>
	private void SendBuyCostume()
	{
		StringBuilder strBuilder = new StringBuilder(100);
		strBuilder.Append("buycharactercostume?sid=").Append(FriendManager.instance.myData.sid);
		strBuilder.Append("&csn=").Append(data_.csn);
		strBuilder.Append("&costumeid=").Append(selectedCostumeData.costume_id);
		strBuilder.Append("&ctype=").Append(data_.character);
		WWWUtil.instance.Get(strBuilder.ToString(), gameObject, "OnSuccessBuyCostume", "OnFailBuyCostume", true, false, true);
	}

	private void SendWearCostume()
	{
		StringBuilder strBuilder = new StringBuilder(100);
		strBuilder.Append("wearcharactercostume?sid=").Append(FriendManager.instance.myData.sid);
		strBuilder.Append("&csn=").Append(data_.csn);
		// Choosing a costume whose id equals the character type sends costumeid 0. With character
		// 12 and costume 12, the query carries costumeid=0.
		strBuilder.Append("&costumeid=").Append(selectedCostumeData.costume_id == data_.character ? 0 : selectedCostumeData.costume_id);
		strBuilder.Append("&ctype=").Append(data_.character);
		WWWUtil.instance.Get(strBuilder.ToString(), gameObject, "OnSuccessWearCostume", "OnFailWearCostume", true, false, true);
	}
	
	/// <summary>
	/// Parses the reply in two passes. The first finds "now" and the second reads costume_list with
	/// that value, so the order of the two properties in the text does not matter.
	/// </summary>
	private void onSuccessCharacterCostume(string text)
	{
		countOwned = 0;
		countCostume = 0;
		costumeSlotDataList.Clear();

		// now 얻기.
		long now = 0;
		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if ("PropertyName" == reader.Token.ToString() && JsonUtil.IsPropertyName(reader, "now"))
			{
				now = JsonUtil.GetValueLong(reader);
				break;
			}
		}
		reader.Close();
		
		reader = new JsonReader(text);
		while (reader.Read())
		{
			if ("PropertyName" == reader.Token.ToString() && JsonUtil.IsPropertyName(reader, "costume_list"))
			{
				ParserCostumeList(reader, now);
			}
		}
		reader.Close();

		// Sort List
		SortCostumeList ();
		// The slots are built only after sorting, so grid order follows SortCostumeList.
		SetSlotData();

		// In direct mode, selection goes through the same UI_COSTUME_SELECT_SLOT event that a slot
		// click uses, so OnSelectSlot sets the selection and the redraw flag. The default slot is
		// used when no listed costume matches.
		if (directOpen) 
		{
			directOpen = false;
			var data = costumeSlotDataList.Find(arg => arg.costume_id == FriendManager.instance.CostumeCharacterData.skinIdx);
			if (null == data)
			{
				data  = defaultData;
			}
			if (null != data)
			{
				CustomEventObj evt = new CustomEventObj(CustomEventObj.UI_COSTUME_SELECT_SLOT);
				evt.arguments.Add("data", data);
				GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(evt);
			}
		} 
		else 
		{
			_doUpdate = true;
		}
	}

	/// <summary>
	/// Rebuilds the grid from scratch: the default slot comes first, then every costume that passes
	/// the filter below. countOwned and countCostume grow as each slot is added.
	/// </summary>
	private void SetSlotData()
	{
		grid.ClearImmediate();
		
		// default
		defaultData = new CostumeChangeSlotData();
		defaultData.owned_yn = true;
		defaultData.csn = Copydata_.csn;

		UnityEngine.GameObject instance;
		instance = Instantiate(prefab) as UnityEngine.GameObject;
		instance.transform.parent = grid.gameObject.transform;
		instance.transform.localPosition = UnityEngine.Vector3.zero;
		instance.transform.localScale = UnityEngine.Vector3.one;
		// Every slot, the default included, receives the currently worn costume id.
		var data = wearedCostumeID;
		instance.GetComponent<CostumeChangeSlot>().SetData(data_.character, data, defaultData, true, isOwned, this);
		
		if (isOwned)
		{
			countOwned++;
		}
		countCostume++;
		
		for (int i = 0; i < costumeSlotDataList.Count; ++i)
		{
			CostumeChangeSlotData slotData = costumeSlotDataList[i];
			// && binds tighter than ||, so free costumes are always shown. Any other costume needs
			// a non-empty skin prefab name and now_dt at or after limited_start_dt. A non-free
			// costume with start 100 and now 90 is skipped.
			if (slotData.is_free || CharacterDataManager.GetCharacterSkinPrefabName(Copydata_.character, slotData.costume_id) != string.Empty
				&& slotData.now_dt >= slotData.limited_start_dt)
			{
				instance = Instantiate(prefab) as UnityEngine.GameObject;
				instance.transform.parent = grid.gameObject.transform;
				instance.transform.localPosition = UnityEngine.Vector3.zero;
				instance.transform.localScale = UnityEngine.Vector3.one;
				instance.GetComponent<CostumeChangeSlot>().SetData(data_.character, data, slotData, false, isOwned, this);
				
				if (slotData.owned_yn)
				{
					countOwned++;
				}
				countCostume++;
			}
		}
		
		// The grid is repositioned only after all slots have been added.
		grid.repositionNow = true;
		
		// Requires the grid to sit under a UIScrollView.
		UIScrollView scroll = NGUITools.FindInParents<UIScrollView>(grid.gameObject);
		scroll.ResetPosition();
	}
	
	/// <summary>
	/// Starts right after the costume_list property name and reads until the closing ArrayEnd. Each
	/// object becomes one slot record, tagged with data_.csn.
	/// </summary>
	private void ParserCostumeList(JsonReader reader, long now = 0)
	{
		CostumeChangeSlotData data = null;
		
		while (true)
		{
			reader.Read();
			
			if ("ObjectStart" == reader.Token.ToString())
			{
				data = new CostumeChangeSlotData();
				data.csn = data_.csn;
			}
			else if ("ObjectEnd" == reader.Token.ToString())
			{
				// Opening is checked against the player's stored server time, not the response's
				// "now".
				long currentServerTime = FriendManager.instance.myData.now;
				
				if (currentServerTime >= data.open_start_dt)
				{
					// An entry is kept only when it has opened and is for sale, owned, or limited.
					if (data.sell_yb || data.owned_yn || data.limited_yb)
					{
						data.now_dt = now;
						
						// Only a time strictly inside the limited window registers the skin as
						// limited with CharacterDataManager.
						if (data.now_dt > data.limited_start_dt && data.now_dt < data.limited_end_dt)
						{
							CharacterDataManager.SetLimitedSkin(data.costume_id, data.limited_yb);
						}

						// isLimited copies the limited flag whatever the window. UpdateButtonState
						// checks the window later.
						data.isLimited = data.limited_yb;
						
						costumeSlotDataList.Add(data);
					}
				}
			}
			else if ("ArrayEnd" == reader.Token.ToString())
			{
				break;
			}
			else if ("PropertyName" == reader.Token.ToString())
			{
				// Maps reply names onto fields, renaming a few of them: sell_yn to sell_yb,
				// limited_yn to limited_yb, free_yn to is_free, new_yn to isNew, guild_yn to
				// is_guild_yn, shop_sn to sn.
				if (JsonUtil.IsPropertyName(reader, "owned_yn"))
				{
					data.owned_yn = JsonUtil.GetValueBoolean(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "owned_grade"))
				{
					data.owned_grade = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "costume_id"))
				{	
					data.costume_id = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "need_coin"))
				{
					data.need_coin = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "need_cash"))
				{
					data.need_cash = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "sell_yn"))
				{
					data.sell_yb = JsonUtil.GetValueBoolean(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "limited_yn"))
				{
					data.limited_yb = JsonUtil.GetValueBoolean(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "limited_start_dt"))
				{
					data.limited_start_dt = JsonUtil.GetValueLong(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "limited_end_dt"))
				{
					data.limited_end_dt = JsonUtil.GetValueLong(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "open_start_dt"))
				{
					data.open_start_dt = JsonUtil.GetValueLong(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "free_yn"))
				{
					data.is_free = JsonUtil.GetValueBoolean(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "free_grade"))
				{
					data.free_grade = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "grade_event_start_dt"))
				{
					data.grade_event_start_dt = JsonUtil.GetValueLong(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "grade_event_end_dt"))
				{
					data.grade_event_end_dt = JsonUtil.GetValueLong(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "event_grade"))
				{
					data.event_grade = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "guild_yn"))
				{
					data.is_guild_yn = JsonUtil.GetValueBoolean(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "new_yn"))
				{
					data.isNew = JsonUtil.GetValueBoolean(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "artbook_yn"))
				{
					data.is_artbook_yn = JsonUtil.GetValueBoolean(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "shop_sn"))
				{
					data.sn = JsonUtil.GetValueInt(reader);
				}
			}
		}
	}

	/// <summary>
	/// Sort order is limited costumes first, then higher event_grade, then new costumes, then
	/// higher costume_id. For two plain entries with ids 5 and 9, id 9 comes first.
	/// </summary>
	private void SortCostumeList()
	{
		costumeSlotDataList.Sort(delegate(CostumeChangeSlotData l_value, CostumeChangeSlotData r_value)
		{
			if (l_value.isLimited && !r_value.isLimited)
			{
				return -1;
			}
			else if (!l_value.isLimited && r_value.isLimited)
			{
				return 1;
			}
			
			if (l_value.event_grade > r_value.event_grade)
			{
				return -1;
			}
			else if (l_value.event_grade < r_value.event_grade)
			{
				return 1;
			}
			
			if (l_value.isNew && !r_value.isNew)
			{
				return -1;
			}
			else if (!l_value.isNew && r_value.isNew)
			{
				return 1;
			}
			
			if (l_value.costume_id > r_value.costume_id)
			{
				return -1;
			}
			else if (l_value.costume_id < r_value.costume_id)
			{
				return 1;
			}
			return 0;
		});
	}

	/// <summary>
	/// The list is left as it was, and the panel just redraws it.
	/// </summary>
	private void onFailCharacterCostume(string error)
	{
		_doUpdate = true;
	}

	/// <summary>
	/// Applies a purchase reply: it refreshes the list, updates the currencies and missions, equips
	/// the costume if the server did so, and shows the reward.
	/// </summary>
	private void OnSuccessBuyCostume(string text)
	{
		List<CyraVanCostumeData> list = new List<CyraVanCostumeData>();
		// The owned grade before the purchase, read before the reply is applied.
		int beforeGrade = selectedCostumeData.owned_yn ? selectedCostumeData.owned_grade : 0;

		// The reply carries a costume_list, so the grid is rebuilt from it first.
		onSuccessCharacterCostume(text);
		
		long csn = 0;
		int costume_id = 0;
		int costume_grade = 0;
		RewardData rewardData = new RewardData(77, 0, 0, null);
		bool isFree = false;
		
		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			// At each object end the reward is refilled from the latest costume_id and grade, so
			// the last object end wins.
			if(JsonUtil.IsObjectEndToken(reader))
            {
                rewardData.id = costume_id;
                rewardData.qty = 1;
                rewardData.sub_data = new RewardSubDataCostume(costume_grade);
            }
			else if (reader.Token == JsonToken.PropertyName) 
			{
				if (reader.Value.ToString().Equals("coin")) 
				{
					FriendManager.instance.myData.coin = JsonUtil.GetValueInt (reader);
				} 
				else if (reader.Value.ToString().Equals("cash")) 
				{
					var beforeCash = FriendManager.instance.myData.cash;
					FriendManager.instance.myData.cash = JsonUtil.GetValueInt (reader);
					// A purchase counts as free when cash is unchanged. With 500 before and 500
					// after, isFree is true.
					isFree = beforeCash == FriendManager.instance.myData.cash;
				} 
				else if (reader.Value.ToString().Equals("costume_id")) 
				{
					costume_id = JsonUtil.GetValueInt (reader);
					rewardData.id = JsonUtil.GetValueInt(reader);
				} 
				else if (reader.Value.ToString().Equals("costume_grade")) 
				{
					costume_grade = JsonUtil.GetValueInt (reader);
				} 
				else if (reader.Value.ToString().Equals("csn")) 
				{
					csn = JsonUtil.GetValueLong (reader);
				}
				else if (reader.Value.ToString().Equals ("costume_list")) 
				{
					// Skips the costume_list tokens, because onSuccessCharacterCostume already
					// parsed them.
					while (reader.Token != JsonToken.ArrayEnd) 
					{
						reader.Read ();
					}
				}
				else if (JsonUtil.IsPropertyName(reader, "mileage")) 
				{
					FriendManager.instance.myData.mileage_pnt = JsonUtil.GetValueInt (reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "mission_list"))
				{
					MissionManager.UpdateMissionList(reader, true, true);
				}
			}
		}
		reader.Close();
		
		// When the reply's csn matches this character, the bought costume counts as worn: both
		// copies take its id and grade, and UI_COSTUME_CHANGE is broadcast.
		if (csn != 0 && Copydata_.csn == csn) 
		{
			wearedCostumeID = costume_id;
			Copydata_.skinIdx = costume_id;
			data_.skinIdx = costume_id;

			Copydata_.skin_grade = costume_grade;
			data_.skin_grade = costume_grade;
			
			if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage))
			{
				ManageMain.instance.isShowSelectedCharacter = true;
			}

			CustomEventObj evt = new CustomEventObj(CustomEventObj.UI_COSTUME_CHANGE);
			evt.arguments.Add("data", costume_id);
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(evt);
			
			_doUpdate = true;
		}

		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
		SharedData.isManageClear[0] = true;

		// A single entry pairs the grade before the purchase with the grade after it.
		list.Add(new CyraVanCostumeData(costume_id, beforeGrade, costume_grade));
		if(isFree)
			CyraVan.BuyCostumeFree(list);
		else
			CyraVan.BuyCostume(list);
		AudioManager.PlaySFX("item_buy");

		RewardItemUI.ShowCharacterCostume(rewardData, Localization.LocalizeStatic("COSTUME25"));
	}

	/// <summary>
	/// Parameter errors close silently. A closed limited sale shows a message and reloads the list.
	/// A currency shortfall offers a shop move through named handlers. Any reason not listed is
	/// shown raw.
	/// </summary>
	private void OnFailBuyCostume(string reason)
	{
		switch (reason) 
		{
		case "mission-csn":
		case "mission-costumeid":
		case "mission-ctype":
		case "invalid-parameter-csn":
		case "invalid-parameter-costumeid":
		case "invalid-parameter-ctype":
			break;
		case "disabled-buy-costume-limited":
			PopupUI.instance.ShowOk(Localization.Localize("COSTUME04"), null);
			CheckCharacterCostumeAtServer();
			break;
		case "stored-character":
			PopupUI.instance.ShowOk(Localization.Localize("STORAGE_CHAR_IN_STORAGE"), null);
			break;
		case "already-purchased":
			PopupUI.instance.ShowOk(Localization.Localize("COSTUME03"), null);
			break;
		case "not-enough-cash":
			PopupUI.instance.ShowOkCancel(Localization.Localize("SHOP3"), gameObject, "MoveToCashShop_Costume");
			break;
		case "not-enough-coin":
			PopupUI.instance.ShowOkCancel(Localization.Localize("SHOP1"), gameObject, "MoveToCoinShop_Costume");
			break;
		case "guild-costume":
			PopupUI.instance.ShowOk(Localization.Localize("COSTUME15"), null);
			break;
		default:
			PopupUI.instance.ShowOk(reason, null);
			break;
		}		
	} 
	
	/// <summary>
	/// Copies the worn costume id and grade from the reply into both data_ and Copydata_, then
	/// broadcasts the change and redraws.
	/// </summary>
	private void OnSuccessWearCostume(string text)
	{
		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if ("PropertyName" == reader.Token.ToString())
			{
				if (JsonUtil.IsPropertyName(reader, "costume_id"))
				{
					wearedCostumeID = JsonUtil.GetValueInt(reader);
					Copydata_.skinIdx = wearedCostumeID;
					data_.skinIdx = wearedCostumeID;
				}
				else if (JsonUtil.IsPropertyName(reader, "costume_grade"))
				{
					int costume_grade = JsonUtil.GetValueInt(reader);
					Copydata_.skin_grade = costume_grade;
					data_.skin_grade = costume_grade;
				}
			}
		}
		reader.Close();
		
		if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage))
		{
			ManageMain.instance.isShowSelectedCharacter = true;
		}

		CustomEventObj evt = new CustomEventObj(CustomEventObj.UI_COSTUME_CHANGE);
		evt.arguments.Add("data", wearedCostumeID);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(evt);
		
		_doUpdate = true;
		SharedData.isManageClear[0] = true;
		// Reports the selected costume id, not the id read from the reply.
		CyraVan.UseCostume(selectedCostumeData.costume_id);
	}

	/// <summary>
	/// Missing-parameter errors close silently, and any reason not listed is shown raw.
	/// </summary>
	private void OnFailWearCostume(string reason)
	{
		switch (reason)
		{
		case "missing-csn":
		case "missing-costumeid":
		case "missing-ctype":
			break;
		case "stored-character":
			PopupUI.instance.ShowOk(Localization.Localize("STORAGE_CHAR_IN_STORAGE"), null);
			break;
		default:
			PopupUI.instance.ShowOk(reason, null);
			break;
		}
	}

	/// <summary>
	/// When CheckPrice passes, it opens a confirmation whose OK calls SendBuyCostume. COSTUME01
	/// takes cash price, name and cash price, while COSTUME02 takes coin price and name. When the
	/// player cannot afford it, it offers the matching shop instead.
	/// </summary>
	private void ClickBuy()
	{
		if(CheckPrice())
		{
			string characterName = CharacterDataManager.GetCharacterName(selectedCostumeData.costume_id);
			if( selectedCostumeData.is_free )
			{
				PopupUI.instance.ShowOkCancel(string.Format(Localization.Localize("COSTUME01"), 0, characterName, 0), gameObject, "SendBuyCostume");
			} 
			else 
			{
				if (selectedCostumeData.need_cash > 0)
				{
					PopupUI.instance.ShowOkCancel(string.Format(Localization.Localize("COSTUME01"), selectedCostumeData.need_cash, characterName, selectedCostumeData.need_cash), gameObject, "SendBuyCostume");
				}
				else if(selectedCostumeData.need_coin > 0)
				{
					PopupUI.instance.ShowOkCancel(string.Format(Localization.Localize("COSTUME02"), selectedCostumeData.need_coin, characterName), gameObject, "SendBuyCostume");
				}
				else
				{
					PopupUI.instance.ShowOkCancel(string.Format(Localization.Localize("COSTUME01"), selectedCostumeData.need_cash, characterName, selectedCostumeData.need_cash), gameObject, "SendBuyCostume");
				}
			}
		}
		else
		{
			if (selectedCostumeData.need_cash > 0)
			{
				PopupUI.instance.ShowOkCancel(Localization.Localize("SHOP3"), gameObject, "MoveToCashShop_Hide");
			}
			else if(selectedCostumeData.need_coin > 0)
			{
				PopupUI.instance.ShowOkCancel(Localization.Localize("SHOP1"), gameObject, "MoveToCoinShop_Hide");
			}
		}
	}

	/// <summary>
	/// Opens the costume tab of the guild shop only for a player in a guild (gid != 0). The current
	/// view is hidden first, according to the scene.
	/// </summary>
	private void ClickGoToGuildShop()
	{
		if (FriendManager.instance.myData.guildData.gid != 0)
		{
			if (null != rootCamera)
			{
				rootCamera.gameObject.SetActive(false);
			}

			if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage))
			{
				CharacterInfoManage.instance.Hide(false);
				ManageMain.instance.isInfoOpen = true;
			}
			else if (AbstractPopupUI<CostumeChangeUI>.IsCreated())
			{
				AbstractPopupUI<CostumeChangeUI>.instance.OnHide();
			}

			SharedData._moveGuildShopTab = GuildShopMain.TAB.COSTUME;
			LobbySceneBase.instance.SwitchScene(LobbyScene.GuildShop);
		}
		else
		{
			PopupUI.instance.ShowOk(Localization.Localize("COSTUME16"), null);
		}
	}

	/// <summary>
	/// Closes the open costume views, stores the shop master entry for the costume's serial, then
	/// switches to the shop and opens its package tab.
	/// </summary>
	private void ClickGoToPackageShop()
	{
		if (AbstractPopupUI<CostumeChangeUI>.IsCreated())
		{
			AbstractPopupUI<CostumeChangeUI>.instance.OnHide();
		}

		if( CharacterInfoManage.isCreate() )
		{
			CharacterInfoManage.instance.Hide( true );
		}

		SharedData.m_DragTargetData = ShopManager.instance.MasterTable.GetData( selectedCostumeData.sn );

		LobbySceneBase.instance.SwitchScene(LobbyScene.Shop);		
		Monster.EventManager.SendEvent (GlobalEvents.UI_OPEN_SHOP, true, new object[]{ SHOP_TAB.PACKAGE });
	}

	/// <summary>
	/// Free always passes. Cash is checked before coin, and a price in neither currency also
	/// passes. With need_cash 300 and 250 cash it returns false.
	/// </summary>
	private bool CheckPrice()
	{
		if (selectedCostumeData.is_free)
		{
			return true;
		}
		else if (selectedCostumeData.need_cash > 0)
		{
			return (selectedCostumeData.need_cash <= FriendManager.instance.myData.cash);
		}
		else if (selectedCostumeData.need_coin > 0)
		{
			return (selectedCostumeData.need_coin <= FriendManager.instance.myData.coin);
		}
		return true;
	}

	private void ClickWear()
	{
		SendWearCostume();
	}

	private void ClickPreview()
	{
		PopupUI.instance.ShowOkCancel(Localization.Localize("COSTUME06"), gameObject, "MoveToCostumePreview");
	}
	
	/// <summary>
	/// Writes the clone's csn and character, the selected costume and enchant level 0 into the
	/// shared CostumeCharacterData. It then records which lobby scene to come back to and changes
	/// scene.
	/// </summary>
	private void MoveToCostumePreview()
	{
		SharedData.stageIndex = 1000;
		
		CharacterData data = FriendManager.instance.CostumeCharacterData;
		data.csn = Copydata_.csn;
		data.character = Copydata_.character;
		data.skinIdx = selectedCostumeData.costume_id;
		data.enchant_lv = 0;
		
		if (LobbySceneBase.IsCurrentScene(LobbyScene.CostumeShop))
		{
			SharedData.lobbyEnterBehavior = LobbyEnterBehavior.CostumePreviewByShop;
		}
		else
		{
			SharedData.lobbyEnterBehavior = LobbyEnterBehavior.CostumePreviewByManage;
		}

		Monster.SceneManager.ChangeScene("sceneBase", true);
	}

	[NGUIEventHandler]
	private void ClickEvolve()
	{
		CostumeEvolvePopupUI.Show(data_, selectedCostumeData);
	}

	/// <summary>
	/// The display states UpdateButtonState chooses between. Each one fixes which of the purchase
	/// and wear buttons and their disabled markers are shown.
	/// </summary>
	private enum buttonState
	{
		NONE,
		WEARABLE,
		WEAR_DISABLE,
		PURCHASABLE,
		PURCHASE_DISABLE,
		PURCHASE_IMPOSSIBLE
		
	}

	/// <summary>
	/// Expects a CostumeChangeSlotData under "data". The cast throws if the argument has any other
	/// type.
	/// </summary>
	private void OnSelectSlot(CustomEventObj evt)
	{
		selectedCostumeData = (CostumeChangeSlotData)evt.arguments["data"];
		_doUpdate = true;
	}
}
