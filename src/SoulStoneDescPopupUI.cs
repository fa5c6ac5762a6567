/*
 * Popup that shows one soul stone's icon, name, enchant level, main effect, option range and set
 * bonus, and drives equip, unequip, sell, lock, enchant and option-change actions for it. Open
 * stores the character, item, equipped flag and two callbacks in fields that the later handlers
 * read, so Open must run before any button handler, and Close clears the item and character again.
 * Each server action builds a query string and sends it through WWWUtil with success and failure
 * method names. The success handler parses the JSON reply with LitJson, updates FriendManager's
 * local data, calls the stored callback and closes. Lock changes re-run Open instead, redrawing in
 * place.
 */
using UnityEngine;
using System.Text;

public class SoulStoneDescPopupUI : AbstractPopupUI<SoulStoneDescPopupUI>, IEscapeListener
{
	public UITexture iconTexture_;
	public UISprite iconLockSprite_;
	public UILabel nameLabel_;
	public UILabel effLabel_;
	public UILabel maxEffLabel_;
	public UILabel setEffLabel_;
	public UILabel setConditionLabel_;
	public UILabel enchantLvLabel_;
	public UILabel equiped_;
	public UIButton enchantBtn_;
	public UIButton sellBtn_;
	public UIButton equipBtn_;
	public UILabel equipBtnLabel_;
	public UIEquipGrade equipGrade;

	public UIButton changeOptionBtn_;
	
	public delegate void EquipedHandler();
	public delegate void SellHandler();
	
	public UISprite spriteLock_;
	public UISprite spriteMessage_;
	public UILabel labelMessage_;
	/// <summary>
	/// Tweens on the message sprite, collected once in Start and restarted by SetMessage; stays
	/// null when spriteMessage_ is unassigned.
	/// </summary>
	private UITweener[] tweenMessages;
	
	private CharacterData	charData_;
	private SoulStoneItem		item_;
	private EquipedHandler	equipedHandler_;
	private SellHandler		sellHandler_;
	/// <summary>
	/// Equipped flag given to Open; it picks unequip over equip in OnEquip, sets the equip button
	/// label and sell visibility, and is required for the set bonus to show as active.
	/// </summary>
	private bool			isEquiped_;
	
	void Start()
	{
		if(null != spriteMessage_)
		{
			tweenMessages = spriteMessage_.GetComponents<UITweener>();
		}
	}
	
	// Android 백 버튼 입력시 처리
	void OnEnable() { LobbySceneBase.AddEscapeUI(this); }
	void OnDisable() { LobbySceneBase.RemoveEscapeUI(this); }
	/// <summary>
	/// Routes the back key through OnClose so the base popup's close handling runs as well as
	/// Close.
	/// </summary>
	public bool OnEscapeMessage()
	{
		OnClose();
		
		return true;
	}

	/// <summary>
	/// Also called by OnSuccessLock and OnRefreshUI with the stored fields to redraw after a
	/// change. charData may be null, which leaves the equip button disabled and the set count at
	/// zero.
	/// </summary>
	public void Open(CharacterData charData, SoulStoneItem item, bool equiped, EquipedHandler equipedHandler = null, SellHandler sellHander = null)
	{
		charData_ = charData;
		item_ = item;
		isEquiped_ = equiped;
		equipedHandler_ = equipedHandler;
		sellHandler_ = sellHander;
		
		gameObject.SetActive(true);
		CommonUtil.SetExtendEquipTexture(iconTexture_, item_.data.iconpath);
		
		if(null != iconLockSprite_)
		{
			iconLockSprite_.gameObject.SetActive(item_.isLock);
		}
		
		// An enchant level of zero or below shows name and slot only; a positive level adds a
		// colored suffix, so level 3 on slot 2 reads "Name (2) (+3)" plus markup.
		if(0 >= item_.enchant_lv)
		{
			nameLabel_.text = string.Format("{0} ({1})", item.data.name, item.data.slot_direction);
		}
		else
		{
			nameLabel_.text = string.Format("{0} ({1}) [3C9316](+{2})[-]", item.data.name, item.data.slot_direction, item_.enchant_lv);
		}

		// 강화 수치
		if(0 < item.enchant_lv)
		{
			enchantLvLabel_.text = "+" + item.enchant_lv.ToString();
		}
		else
		{
			enchantLvLabel_.text = string.Empty;
		}
		
		// 장착 효과
		effLabel_.text = SoulStoneData.Desc(item_.data.type_1st, item_.data.value_1st, item.enchant_lv);
		
		// 최대치 효과
		StringBuilder str = new StringBuilder(128);
		// The option line is centered and colored by state. Below the max enchant level it uses
		// the same color as the inactive set text; at max level with option_value at or above
		// option_max it gets a distinct color; otherwise white.
		str.Append("[c]");
		if(CommonConst.MaxSoulStoneEnchantLevel > item_.enchant_lv)
		{
			str.Append("[515151]");
		}
		else if(item_.data.option_max <= item_.option_value)
		{
			str.Append("[7CC5FB]");
		}
		else
		{
			str.Append("[FFFFFF]");
		}
		str.Append(SoulStoneData.Desc(item_.option_type, item_.option_value, 0));
		// The localized key is built from the option type's integer value, and the text is
		// formatted with the data's option_min and option_max.
		str.AppendFormat(Localization.Localize("EQUIPABIL" + (int)item_.option_type + "_MIN_MAX"), item_.data.option_min, item_.data.option_max);
		// Below max enchant level, a second line formatted with the max level is appended inside
		// the same markup.
		if(CommonConst.MaxSoulStoneEnchantLevel > item_.enchant_lv)
		{
			str.AppendLine();
			str.AppendFormat(Localization.Localize("SOULSTONE5"), CommonConst.MaxSoulStoneEnchantLevel);
		}
		// Closes the color and center tags opened above.
		str.Append("[-][/c]");
		maxEffLabel_.text = str.ToString();
		
		equipGrade.Init(item.data.grade);
		
		equiped_.gameObject.SetActive(equiped);
		
		// Both calls read the fields assigned at the top of Open, so they must stay after those
		// assignments.
		UpdateSetDesc();
		
		UpdateButton();

		// 보호설정.
		if (null != spriteLock_)
		{
			spriteLock_.spriteName = item.isLock ? "img_lock" : "img_unlock";
		}
	}
	
	private void UpdateSetDesc()
	{
		SoulStoneSetData setData = SoulStoneDataManager.Instance.GetSetData(item_.data.theme);
		
		// 착용 장수
		int equipedCount = 0;
		if(null != charData_)
		{
			equipedCount = charData_.GetSoulStoneEquipedCnt(item_.data.theme);
		}
		// The set counts as active only when this stone is equipped and the character wears at
		// least equipCount stones of the theme. With equipCount 3, two worn stones or an
		// unequipped stone both give the inactive form. A null character counts 0.
		if(equipedCount >= setData.equipCount && isEquiped_)
		{
			// 이 캐릭터로 세트를 이뤘을 경우
			
			if(ACTION_TYPE.NONE != setData.type_2nd)
			{
				// A second effect is shown after a slash only when type_2nd is not NONE; the same
				// rule holds in the inactive branch.
				setEffLabel_.text = string.Format("[FFFFFF]{0}\n{1} / {2}[-]", setData.name, SoulStoneData.Desc(setData.type_1st, setData.value_1st), SoulStoneData.Desc(setData.type_2nd, setData.value_2nd));
			}
			else
			{
				setEffLabel_.text = string.Format("[FFFFFF]{0}\n{1}[-]", setData.name, SoulStoneData.Desc(setData.type_1st, setData.value_1st));
			}
			
			setConditionLabel_.gameObject.SetActive(false);
		}
		else
		{
			// 이 캐릭터로 세트를 이루지 않았을 경우
			
			if(ACTION_TYPE.NONE != setData.type_2nd)
			{
				setEffLabel_.text = string.Format("[515151]{0}\n{1} / {2}[-]", setData.name, SoulStoneData.Desc(setData.type_1st, setData.value_1st), SoulStoneData.Desc(setData.type_2nd, setData.value_2nd));
			}
			else
			{
				setEffLabel_.text = string.Format("[515151]{0}\n{1}[-]", setData.name, SoulStoneData.Desc(setData.type_1st, setData.value_1st));
			}
			setConditionLabel_.gameObject.SetActive(true);
			// Formats SOULSTONE7 with the theme's localized name, whose key is built from the
			// theme number, and the required count.
			setConditionLabel_.text = string.Format("[515151]{0}[-]", string.Format(Localization.Localize("SOULSTONE7"), Localization.Localize("SOULSTONE" + (int)setData.theme), setData.equipCount));
		}
	}

	/// <summary>
	/// Does nothing when no item is loaded; every button reference is optional and checked before
	/// use.
	/// </summary>
	private void UpdateButton()
	{
		if (null != item_)
		{
			if (null != sellBtn_)
			{
				// Sell is hidden for equipped stones, and when shown it is disabled while the
				// stone is locked. OnSell checks the same enabled flag and shows a lock tooltip
				// instead of selling.
				sellBtn_.gameObject.SetActive(!isEquiped_);
				sellBtn_.enabled = !item_.isLock ? true : false;
				sellBtn_.SetState(sellBtn_.enabled ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
			}

			if (null != equipBtnLabel_)
            {
				equipBtnLabel_.text = Localization.LocalizeStatic(isEquiped_ ? "COMMON105" : "COMMON61");
			}

			if (null != enchantBtn_)
			{
				// Enchant uses isEnabled, unlike the other buttons, and turns off once enchant_lv
				// reaches the max level.
				enchantBtn_.isEnabled = item_.enchant_lv < CommonConst.MaxSoulStoneEnchantLevel;
			}

			if (null != changeOptionBtn_)
			{
				// Option change appears only when the option is not at max and the account flag
				// allows it; the lock then only decides enabled or disabled.
				changeOptionBtn_.gameObject.SetActive(!item_.IsMaxValue && FriendManager.instance.myData.soulstone_optionchange_enabled);
				if(!item_.IsMaxValue)
				{
					changeOptionBtn_.enabled = !item_.isLock ? true : false;
					changeOptionBtn_.SetState(changeOptionBtn_.enabled ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);

				}
			}
			
			if(null != equipBtn_)
			{
				// Equip needs a character. With none, the button is disabled and OnEquip returns
				// at once.
				equipBtn_.enabled = (null == charData_) ? false : true;
				equipBtn_.SetState(equipBtn_.enabled ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
			}
		}
	}

	/// <summary>
	/// Sets the text, activates the sprite and restarts each tween from the beginning, so repeated
	/// lock toggles replay the message.
	/// </summary>
	private void SetMessage(string text)
	{
		if(null != labelMessage_)
		{
			labelMessage_.text = text;
		}
		if(null != spriteMessage_)
		{
			spriteMessage_.gameObject.SetActive(true);
            if (tweenMessages != null)
            {
                for (int i = 0; i < tweenMessages.Length; ++i)
                {
                    tweenMessages[i].ResetToBeginning();
                    tweenMessages[i].Play(true);
                }
            }
		}
	}
	
	/// <summary>
	/// Nulls item_ and charData_ after hiding, so anything that reads them must run before this
	/// call.
	/// </summary>
	public void Close()
	{
		if(null != spriteMessage_)
		{
			spriteMessage_.gameObject.SetActive(false);
		}
		
		gameObject.SetActive(false);
		
		item_ = null;
		charData_ = null;
	}
	
	protected override void OnClose()
	{
		Close();
		
		base.OnClose();
	}
	
	/// <summary>
	/// Hides the character info view, passing false only in the Manage scene. It then hands the
	/// stone to EnchantMain and switches to the Enchant scene.
	/// </summary>
	public void OnEnchant()
	{
		if(LobbySceneBase.IsCurrentScene(LobbyScene.Manage))
		{
			CharacterInfoManage.instance.Hide(false);
		}
		else
		{
			CharacterInfoManage.instance.Hide();
		}

		EnchantMain.instance.mode = EnchantMain.EnchantMode.SoulStone;
		EnchantMain.instance.targetSoulStoneItem = item_;
		// The character serial is passed only for equipped stones, so charData_ must be set in
		// that case.
		if(true == item_.equipped)
		{
			EnchantMain.instance.CSN = charData_.csn;
		}

		// Sets ManageMain's info, soul stone tab and selected-character flags before the scene
		// switch, only in Manage and only with a character.
		if(LobbySceneBase.IsCurrentScene(LobbyScene.Manage) && null != charData_)
		{
			ManageMain.instance.isInfoOpen = true;
			ManageMain.instance.isSoulStoneTabOpen = true;
			ManageMain.instance.isShowSelectedCharacter = true;
		}

		LobbySceneBase.instance.SwitchScene(LobbyScene.Enchant);

		Close();
	}
	
	public void OnEquip()
	{
		if(false == equipBtn_.enabled)
		{
			return;
		}
		
		if(false == isEquiped_)
		{
			// The slot index is slot_direction minus 1, so direction 1 checks index 0 for the
			// stone already worn there.
			SoulStoneItem item = charData_.GetEpuipedSoulStoneItem(item_.data.slot_direction - 1);
			if(null != item)
			{
				// A locked stone in the slot cannot be replaced; the user only gets an OK message
				// naming the new stone.
				if(item.isLock)
				{
					string msg = string.Format(Localization.instance.Get("LOBBY98"), item_.data.name);
					PopupUI.instance.ShowOk(msg, gameObject,string.Empty);
					return;
				}
				string msgEquip = string.Format(Localization.instance.Get("LOBBY9"), item_.data.name);
				// Replacing an unlocked stone needs confirmation; OnSendEquip is called by name
				// when OK is pressed.
				PopupUI.instance.ShowOkCancel(msgEquip, gameObject, "OnSendEquip");
			}
			else if(null == item || 0 == item.item_id)
			{
				// An empty slot sends the equip request straight away.
				OnSendEquip();
			}
		}
		else
		{
			// Unequipping costs the reward configured for the stone's grade. Only an enchant
			// material cost with known material data opens a confirmation; with no detach data or
			// another reward type, nothing happens.
			REWARD_TYPE type = REWARD_TYPE.NONE;
			int reward_value = 0;
			int reward_qty = 0;
			DetachData detachData = DetachDataManager.instance.GetSoulStoneDetachData(item_.data.grade);
			if (null != detachData)
			{
				type = (REWARD_TYPE)detachData.reward_type;
				reward_value = detachData.reward_value;
				reward_qty = detachData.reward_qty;
			}
			if (REWARD_TYPE.ENCHANT_MATERIAL == type)
			{
				MaterialData data = EnchantMaterialDataManager.instance.GetEnchantMaterialData(reward_value);
				if (null != data)
				{
					int currentQty = FriendManager.instance.myData.GetMaterialQty(reward_value);
					// The message shows the material name, cost, grade name, stone name, slot,
					// material name again and the owned quantity.
					string msg = string.Format(Localization.Localize("LOBBY96"), data.ItemName, reward_qty, CommonUtil.GetGradeName(item_.data.grade), item_.data.name, item_.data.slot_direction, data.ItemName, currentQty);
					PopupUI.instance.ShowOkCancel(msg, gameObject, "OnSendEquipOff");
				}
			}
		}
	}

	private void ShowSoulStonePackageSell()
	{
		SoulStonePackageSellPopup.Show();
	}
	
	private void OnSendEquip()
	{
		string query = "equipsoulstone?sid=" + FriendManager.instance.myData.sid;
		query += "&ssn=" + item_.ssn;
		query += "&csn=" + charData_.csn;
		
		int slot = 0;
		// When IsActiveSetSoulStone reports an active set, its out value is replaced by the
		// character's set count for this stone and sent as setting. Otherwise no setting parameter
		// is sent.
		bool activeSetItem = CharacterDataManager.IsActiveSetSoulStone(charData_.csn, item_.item_id, out slot);
		if(true == activeSetItem)
		{
			slot = charData_.GetSoulStoneSetCnt(item_);
			query += "&setting=" + slot;
		}
		
		WWWUtil.instance.Get(query, gameObject, "OnSuccessEquip", "LoadTitle");
	}
	
	/// <summary>
	/// Keys absent from the reply stay 0. The mission list is handed to MissionManager while the
	/// reader sits on that property.
	/// </summary>
	private void OnSuccessEquip(string result)
	{
		long injected_ssn = 0;
		long eject_ssn1 = 0;
		long eject_ssn2 = 0;
		long eject_ssn3 = 0;
		long eject_ssn4 = 0;
		long deleteSsn = 0;

		LitJson.JsonReader reader = new LitJson.JsonReader(result);
		while(reader.Read())
		{
			if(JsonUtil.IsPropertyName(reader, "del_ssn"))
			{
				deleteSsn = JsonUtil.GetValueLong(reader);
			}
			else if(JsonUtil.IsPropertyName(reader, "soulstone1_ssn"))
			{
				injected_ssn = JsonUtil.GetValueLong(reader);
			}
			else if(JsonUtil.IsPropertyName(reader, "soulstone2_ssn"))
			{
				eject_ssn1 = JsonUtil.GetValueLong(reader);
			}
			else if(JsonUtil.IsPropertyName(reader, "soulstone3_ssn"))
			{
				eject_ssn2 = JsonUtil.GetValueLong(reader);
			}
			else if(JsonUtil.IsPropertyName(reader, "soulstone4_ssn"))
			{
				eject_ssn3 = JsonUtil.GetValueLong(reader);
			}
			else if(JsonUtil.IsPropertyName(reader, "soulstone5_ssn"))
			{
				eject_ssn4 = JsonUtil.GetValueLong(reader);
			}
			else if(JsonUtil.IsPropertyName(reader, "mission_list"))
			{
				MissionManager.UpdateMissionList(reader, true, true);
			}
		}
		reader.Close();
		
		FriendManager.instance.RemoveSoulStone(deleteSsn);
		// soulstone1_ssn through soulstone5_ssn are passed to EquipSoulStone in that order. Local
		// state is updated before the callback so the handler sees the new equipment.
		FriendManager.instance.EquipSoulStone(charData_.csn, injected_ssn, eject_ssn1, eject_ssn2, eject_ssn3, eject_ssn4);

		AudioManager.PlaySFX("item_install");
		
		if(null != equipedHandler_)
		{
			equipedHandler_();
		}
		
		// Runs before Close because Close nulls charData_ and item_.
		CyraVan.EquipSoulStone(charData_.csn, charData_.character, charData_.grade,
		                     item_.data.slot_direction, item_.ssn, item_.item_id, item_.enchant_lv);
		Close();
	}

	private void OnSendEquipOff()
	{
		// A soul stone inventory count at or above total_inventory_soulstone stops the request
		// with ERROR184.
		if(FriendManager.instance.GetSoulStoneInvenCnt() >= FriendManager.instance.myData.total_inventory_soulstone)
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("ERROR184"), gameObject);
			return;
		}
		
        int rewad_type = 0;
        int reward_value = 0;
        int reward_qty = 0;
        DetachData detachData = DetachDataManager.instance.GetSoulStoneDetachData(item_.data.grade);
        if (null != detachData)
        {
            rewad_type = detachData.reward_type;
            reward_value = detachData.reward_value;
            reward_qty = detachData.reward_qty;
        }
        if ((int)REWARD_TYPE.ENCHANT_MATERIAL == rewad_type)
        {
            int qty = FriendManager.instance.myData.GetMaterialQty(reward_value);
            // Too few materials offers OnMoveToShopETC instead of sending; owning 2 against a cost
            // of 5 stops here.
            if (qty < reward_qty)
            {
                PopupUI.instance.ShowOkCancel(Localization.instance.Get("ERROR183"), gameObject, "OnMoveToShopETC");
                return;
            }
        }
        
        string query = "detachsoulstone?sid=" + FriendManager.instance.myData.sid;
		query += "&ssn=" + item_.ssn;
		query += "&csn=" + charData_.csn;
			
		WWWUtil.instance.Get(query, gameObject, "OnSuccessEquipOff", "OnFailEquipOff");
	}

    /// <summary>
    /// The stored-character reason gets its own localized message with no callback; any other
    /// reason is shown as is, with LoadTitle as the OK callback.
    /// </summary>
    void OnFailEquipOff(string reason)
    {
        if (reason.Equals("stored-character"))
        {
            PopupUI.instance.ShowOk(Localization.Localize("STORAGE_CHAR_IN_STORAGE"), null);
        }
        else
        {
            PopupUI.instance.ShowOk(reason, gameObject, "LoadTitle");
        }
    }

    /// <summary>
    /// Switches to the shop and sends an event to open its ETC tab, then closes this popup and the
    /// character info view.
    /// </summary>
    private void OnMoveToShopETC()
	{
		LobbySceneBase.instance.SwitchScene(LobbyScene.Shop);
		Monster.EventManager.SendEvent(GlobalEvents.UI_OPEN_SHOP, true, new object[] { SHOP_TAB.ETC });
		Close();
        CharacterInfoManage.instance.Hide();
	}
	
	private void OnSuccessEquipOff(string result)
	{
		long ssn = 0;
		int mid = 0;
		int qty = 0;
		long soulstone1_ssn = 0;
		long soulstone2_ssn = 0;
		long soulstone3_ssn = 0;
		long soulstone4_ssn = 0;
		long soulstone5_ssn = 0;
		
		LitJson.JsonReader reader = new LitJson.JsonReader(result);
		while(reader.Read())
		{
			if(JsonUtil.IsPropertyName(reader, "ssn"))
			{
				ssn = JsonUtil.GetValueLong(reader);
			}
			else if(JsonUtil.IsPropertyName(reader, "material_id"))
			{
				mid = JsonUtil.GetValueInt(reader);
			}
			else if(JsonUtil.IsPropertyName(reader, "material_qty"))
			{
				qty = JsonUtil.GetValueInt(reader);
			}
			else if(JsonUtil.IsPropertyName(reader, "soulstone1_ssn"))
			{
				soulstone1_ssn = JsonUtil.GetValueLong(reader);
			}
			else if(JsonUtil.IsPropertyName(reader, "soulstone2_ssn"))
			{
				soulstone2_ssn = JsonUtil.GetValueLong(reader);
			}
			else if(JsonUtil.IsPropertyName(reader, "soulstone3_ssn"))
			{
				soulstone3_ssn = JsonUtil.GetValueLong(reader);
			}
			else if(JsonUtil.IsPropertyName(reader, "soulstone4_ssn"))
			{
				soulstone4_ssn = JsonUtil.GetValueLong(reader);
			}
			else if(JsonUtil.IsPropertyName(reader, "soulstone5_ssn"))
			{
				soulstone5_ssn = JsonUtil.GetValueLong(reader);
			}
			else if(JsonUtil.IsPropertyName(reader, "mission_list"))
			{
				MissionManager.UpdateMissionList(reader, true, true);
			}
		}
		reader.Close();
		
		// item_id comes from the found item's data id and stays 0 if the stone is not in the local
		// inventory; the reward popup is shown only when the stone is found.
		int item_id = 0;
		SoulStoneItem  item = FriendManager.instance.FindSoulStoneItem(ssn);
		if(null != item)
		{
			item_id = item.data.id;
			item.equipped = false;
			
            RewardData rd = new RewardData((int)REWARD_TYPE.SOULSTONE, item.item_id, 1, new RewardSubDataSoulStone(item.ssn, item.item_id, item.option_type, item.option_value, false));
			RewardItemUI.ShowSoulStoneEquipOff(rd, Localization.Localize("LOBBY99"));
		}
		
		// The old quantity is read before SetMaterialList overwrites it with the server value, so
		// both go into the ModifyMaterialData entry.
		int curCnt = FriendManager.instance.myData.GetMaterialQty(mid);
		FriendManager.instance.myData.SetMaterialList(mid, qty);
		FriendManager.instance.EquipSoulStone(charData_.csn, soulstone1_ssn, soulstone2_ssn, soulstone3_ssn, soulstone4_ssn, soulstone5_ssn);
		if(null != equipedHandler_)
		{
			equipedHandler_();
		}
		EventManager.Instance.dispatchEvent(new CustomEventObj (CustomEventObj.UI_UPDATE));
		
		System.Collections.Generic.List<CyraVan.ModifyMaterialData> list = new System.Collections.Generic.List<CyraVan.ModifyMaterialData>();
		list.Add(new CyraVan.ModifyMaterialData(mid, curCnt, qty));
		CyraVan.UseSoulstoneOff(charData_.csn, charData_.character, ssn, item_id, ref list);
		
		// Close comes last because the lines above still read charData_.
		Close();
	}
	
	/// <summary>
	/// An enabled button means an unlocked stone: it asks for confirmation, with SendSell as the OK
	/// callback. A disabled one shows the lock tooltip at the button's position.
	/// </summary>
	public void OnSell()
	{
		if(null != sellBtn_)
		{
			if (sellBtn_.enabled)
			{
				PopupUI.instance.ShowOkCancel(string.Format(Localization.Localize("LOBBY10"), item_.data.name, item_.data.price), gameObject, "SendSell");
			}
			else
			{
				TooltipUI.Show(string.Empty, Localization.Localize("SOULSTONE_LOCK_TOOLTIP1"), sellBtn_.gameObject.transform.position.x, 
				               sellBtn_.gameObject.transform.position.y, 0, TextAnchor.UpperLeft);
			}
		}
	}
	
	private void SendSell()
	{
		string query = "sellsoulstone?sid=" + FriendManager.instance.myData.sid;
		query += "&ssn=" + item_.ssn;
		WWWUtil.instance.Get(query, gameObject, "OnSuccessSell", "OnFailed");
	}
	
	private void OnSuccessSell(string result)
	{
		long ssn = 0;
		int item_id = 0;
		int enchantLv = 0;
		
		LitJson.JsonReader reader = new LitJson.JsonReader(result);
		while(reader.Read())
		{
			if(JsonUtil.IsPropertyName(reader, "sell_ssn"))
			{
				ssn  = JsonUtil.GetValueLong(reader);
				// The item is looked up before RemoveSoulStone so its id and enchant level can
				// still be read for the CyraVan.SellSoulStone call.
				SoulStoneItem item = FriendManager.instance.FindSoulStoneItem(ssn);
				if(null != item)
				{
					item_id = item.item_id;
					enchantLv = item.enchant_lv;
				}
				FriendManager.instance.RemoveSoulStone(ssn);
			}
			else if(JsonUtil.IsPropertyName(reader, "coin"))
			{
				FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);
			}
			else if(JsonUtil.IsPropertyName(reader, "president"))
			{
				FriendManager.instance.ParsePresidentData(reader, true);
			}
		}
		reader.Close();
		CyraVan.SellSoulStone(ssn, item_id, enchantLv);

		AudioManager.PlaySFX("sale");
		
		if(null != sellHandler_)
		{
			sellHandler_();
		}
		
		Close();
	}
	
	private void OnFailed(string error)
	{
		// max-coin gets a dedicated message with no callback; other errors are formatted into
		// ERROR4 with LoadTitle.
		if("max-coin" == error)
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR256"), null);
		}
		else
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
		}
	}
	
	[NGUIEventHandler]
	private void OnClickLock()
	{
		SendLock();
	}

	private void SendLock()
	{
		string query = "updatesoulstonelock?sid=" + FriendManager.instance.myData.sid;
		query += "&ssn=" + item_.ssn;
		// Requests the opposite of the current state: 1 when unlocked, 0 when locked.
		query += "&lock_yn=" + (item_.isLock ? 0 : 1);
		
		WWWUtil.instance.Get(query, gameObject, "OnSuccessLock", "OnFailLock");
	}
	
	private void OnSuccessLock(string result)
	{
		long ssn = 0;
		bool lock_yn = false;
		
		LitJson.JsonReader reader = new LitJson.JsonReader(result);
		while(reader.Read())
		{
			if(JsonUtil.IsPropertyName(reader, "ssn"))
			{
				ssn = JsonUtil.GetValueLong(reader);
			}
			else if(JsonUtil.IsPropertyName(reader, "lock_yn"))
			{
				lock_yn = (JsonUtil.GetValueInt(reader) == 1) ? true : false;
			}
			else if(JsonUtil.IsPropertyName(reader, "mission_list"))
			{
				MissionManager.UpdateMissionList(reader, true, true);
			}
		}
		reader.Close();
		
		// The local item and the message change only for a non-zero ssn found in the inventory.
		// Open and the broadcast still run either way.
		if(0 != ssn)
		{
			SoulStoneItem soulStoneItem = FriendManager.instance.FindSoulStoneItem(ssn);
			if(null != soulStoneItem)
			{
				soulStoneItem.isLock = lock_yn;
				// 락 토글 메세지
				if(lock_yn)
				{
					SetMessage(Localization.Localize("SOULSTONE_LOCK"));
				}
				else
				{
					SetMessage(Localization.Localize("SOULSTONE_UNLOCK"));
				}
			}
		}

		// Re-running Open with the stored fields redraws the lock sprite, icon badge and button
		// states from the updated item.
		Open (charData_, item_, isEquiped_, equipedHandler_, sellHandler_);
		Monster.EventManager.SendEvent(GlobalEvents.UI_Update_SoulStoneLockState, true, new object[] { ssn, lock_yn });
	}

	/// <summary>
	/// Callback given to OptionChangePopup; broadcasts UI_UPDATE and redraws from the stored
	/// fields.
	/// </summary>
	void OnRefreshUI()
	{
		EventManager.Instance.dispatchEvent(new CustomEventObj (CustomEventObj.UI_UPDATE));
		Open (charData_, item_, isEquiped_, equipedHandler_, sellHandler_);
	}
	
	private void OnFailLock(string reason)
	{
		// Any reason other than invalid-request is formatted into ERROR4, with LoadTitle as the
		// callback.
		if("invalid-request" == reason)
		{
			// 못찾으니까 상관 없음
		}
		else
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), reason), gameObject, "LoadTitle");
		}
	}
	/// <summary>
	/// When the account flag is off, only a log line runs. A disabled button shows the lock tooltip
	/// and keeps this popup open. Otherwise the option popup opens with OnRefreshUI as its callback
	/// and this popup closes. With no button assigned, it just closes.
	/// </summary>
	private void OnClickChangeOption()
	{
		if(false == FriendManager.instance.myData.soulstone_optionchange_enabled)
		{
			Debug.Log("optionchange OFF.");
			return;
		}

		if( null != changeOptionBtn_)
		{
			if(changeOptionBtn_.enabled)
			{
				OptionChangePopup.Show(item_, false, gameObject, "OnRefreshUI");
			}
			else
			{
				TooltipUI.Show(string.Empty, Localization.Localize("SOULSTONE_LOCK_TOOLTIP2"), 
				               changeOptionBtn_.gameObject.transform.position.x, 
				               changeOptionBtn_.gameObject.transform.position.y, 0, TextAnchor.UpperLeft);
				return;
			}
		}

		Close();
	}
}
