/*
 * A popup that turns a beyond character back into its evolved form in exchange for crystals, and
 * returns materials. SetData fills the preview: the source and result character, the material
 * count, the price with any discount, and the result notices. It also snapshots values for
 * logging. StartDecompose checks cash and asks for confirmation. Confirming runs DeComposeResult,
 * which plays the effect and sound and then sends the request after 2.5 seconds, unless OnSkip has
 * already sent it. Successed handles the reply: a failure maps the error text to a popup that
 * leads to Cancel, and a success updates cash, materials and the local character, then logs.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class beyondDecompose : AbstractPopupUI<beyondDecompose>
{
	public MyCharacterSlot _sourceSlot;
	public MyCharacterSlot _targetSlot;
	public MaterialSlot	_materialSlot;
	public UILabel _currCrystal;
	public UILabel _decomposePrice;
	public TweenPosition	_sourceSlotMove;
	public TweenPosition[]	_targetSlotMove;
	public GameObject[] _buttonObject;
	public GameObject _saleGroup;
	public GameObject _salePercenGroup;
	public GameObject[] _inactiveObjects;
	public GameObject[] _activeObjects;
	public CustomEffectComponent _effect;
	public UISprite _strike;
	public UILabel _discountPercent;
	public UILabel _newPrice;
	public UILabel _successGetNotice;
	public UILabel _successOrbNotice;
	public CustomEffectComponent[] _resultEffect;
	public GameObject _skipButtonObj;
	/// <summary>
	/// True only when the source has an enabled orb slot and an orb id above zero; it selects the
	/// two-line result notice layout.
	/// </summary>
	private bool _orbEnable;

	/// <summary>
	/// These values index _buttonObject, so that array must hold at least three entries in this
	/// order.
	/// </summary>
	private enum BUTTON_TYPE
	{
		eType_Cancel,
		eType_Start,
		eType_Confirm,
	}

	/// <summary>
	/// Csn of the character being decomposed, sent in the request; it stays -1 until a SetData call
	/// passes the unit lookup.
	/// </summary>
	private long _currCsn = -1;
	/// <summary>
	/// Assigned only by processBeyondDecompose, when the character is found in the player's list;
	/// processCyraVan logs only when it is set.
	/// </summary>
	private CharacterData _destChar;
	/// <summary>
	/// The _log fields hold the character and material state captured in SetData, so processCyraVan
	/// can compare it with the state after the reply.
	/// </summary>
	private int _logPrevCharID;
	private int _logPrevCharLv;
	private int _logPrevEnchatLv;
	private int _logMaterialID;
	private int _logPrevMatCount;
	private beyondDecomposeData _data;
	/// <summary>
	/// Set by OnSkip so the coroutine does not send the request a second time once its wait ends.
	/// </summary>
	private bool _isSkip = false;

	/// <summary>
	/// Closing inside the Manage scene re-shows the selected character and asks the character list
	/// to refresh.
	/// </summary>
	void OnDisable()
	{
		if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage) && null != ManageMain.instance)
		{
			ManageMain.instance.isShowSelectedCharacter = true;
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MYCHARLIST_REFRESH));
		}
	}

	public void InitButton()
	{
		// Button 초기화
		_buttonObject[(int)BUTTON_TYPE.eType_Cancel].SetActive(true);
		_buttonObject[(int)BUTTON_TYPE.eType_Start].SetActive(true);
		_buttonObject[(int)BUTTON_TYPE.eType_Confirm].SetActive(false);
	}

	/// <summary>The breakdown gives back beyond feathers.</summary>
	public void SetData(CharacterData a_sourceSlot)
	{
		// Uses the first material of the beyond-feather type; if the list is empty, it passes
		// material id 0.
		List<MaterialData> feathers = EnchantMaterialDataManager.instance.GetDataListWithMainType(EnchantMaterialMainType.eMMT_BEYOND_FEATHER);
		SetData(a_sourceSlot, feathers.Count > 0 ? feathers[0].ItemID : 0);
	}

	/// <summary>
	/// _data is cleared first, so if the table has no row for this class, StartDecompose does
	/// nothing. A missing unit entry returns before any field below is touched.
	/// </summary>
	public void SetData(CharacterData a_sourceSlot, int a_materialID)
	{
		_data = null;
		InitButton();
		
		sCharacterData unitData = CharacterDataManager.GetCharacterData(a_sourceSlot.character);
		if (unitData == null)
			return;

		_currCsn = a_sourceSlot.csn;
		_orbEnable = (a_sourceSlot.orb_slot_enable && a_sourceSlot.orb_isn > 0);

		CHARACTER_CLASS charType = unitData.characterClass;
		// The result keeps an enchant level of at most 5: for example, 7 becomes 5 and 3 stays 3.
		// processBeyondDecompose applies the same cap, so the preview matches the local result.
		int tempEnchant = a_sourceSlot.enchant_lv > 5 ? 5 : a_sourceSlot.enchant_lv;
		// The result character is the evolve key of the source character; level and csn are
		// carried over unchanged.
		int tempResultCharacter = CharacterDataManager.GetCharacterEvolvekey(a_sourceSlot.character);

		CharacterData targetSlot = new CharacterData();
		targetSlot.level = a_sourceSlot.level;
		targetSlot.character = tempResultCharacter;
		targetSlot.enchant_lv = tempEnchant;
		targetSlot.csn = a_sourceSlot.csn;

		_sourceSlot.SetData(a_sourceSlot);
		_targetSlot.SetData(targetSlot);

		string name = string.Empty;
		_data = beyondDecomposeTable.instance.GetData((int)charType);
		if (_data != null)
		{
			EnchantMaterialData matData = new EnchantMaterialData();
			matData.ItemID = a_materialID;
			// StackCnt is the number of materials returned, as taken from the table row.
			matData.StackCnt = _data.returnvalue;
			_materialSlot.SetData(matData);
			name = matData.materialData.ItemName;

			// The format groups thousands: 12345 shows as "12,345" and 0 shows as "0".
			_decomposePrice.text = string.Format("{0:#,###0}", _data.price);
		}

		_currCrystal.text = string.Format("{0:#,###0}", FriendManager.instance.myData.cash);

		_saleGroup.SetActive(false);
		// The sale group is shown only when a discount exists and a table row was found.
		DiscountData _discountdata = SharedData.GetDiscountData(DefineDiscountKey.BEYOND_DECOMPOSE);
		if (_discountdata != null && _data != null)
		{
			_saleGroup.SetActive(true);

			Bounds boundSize = NGUIMath.CalculateRelativeWidgetBounds(_decomposePrice.transform);

			// SALE그룹의 위치를 Price의 오른쪽 공백만큼 띄워준다.
			Vector3 pos = _newPrice.transform.localPosition;
			// The new price is placed 5 units to the right of the old price's measured width; the
			// strike line below takes that same width.
			pos.x = _decomposePrice.transform.localPosition.x + boundSize.size.x + 5f;
			_newPrice.transform.localPosition = pos;

			// 할인가
			float newPriceRate = _data.price + _data.price * (_discountdata.percent / 100.0f);
			// The discounted price is price + price × percent / 100, so a negative percent lowers
			// it: a price of 1000 with -20 gives 800. The label below shows the percent with its
			// sign flipped, so it reads 20.
			_newPrice.text = newPriceRate.ToString();
			// 취소선 길이
			_strike.width = (int)boundSize.size.x;

			// SALE% 그룹의 위치를 할인가의 오른쪽 공백만큼 띄워준다.
			Bounds newPriceSize = NGUIMath.CalculateRelativeWidgetBounds(_newPrice.transform);
			Vector3 FivePos = _salePercenGroup.transform.localPosition;
			FivePos.x = _newPrice.transform.localPosition.x + newPriceSize.size.x + 5f;
			_salePercenGroup.transform.localPosition = FivePos;

			_discountPercent.text = string.Format(Localization.Localize("SALE01"), _discountdata.percent * -1);
		}

		// Until the decompose tutorial is cleared, a shortcut popup is shown, and its reward
		// callback marks the tutorial finished.
		if (FriendManager.instance.CheckTutorialCleared(TUTORIAL_STEP.BEYONDDECOMPOSE) == false)
		{
			MissionControlShortcutPopupUI.instance.ShowWithRewardUI(MissionControlShortcutData.SHORTCUT_TYPE.BEYOND_DECOMPOSE, null, SendTutorialEnd);
		}

		// 획득 아이템
		_successGetNotice.text = string.Format(Localization.Localize("BEYOND_DECOMPOSE08"), targetSlot.name, name, _data != null ? _data.returnvalue : 0);
		// The notice names the result character, the material and the count, which is 0 without a
		// table row. With an orb, two lines sit at y -121 and -148; otherwise one line sits at
		// -132.
		if (_orbEnable == true)
		{
			Vector3 pos = _successGetNotice.gameObject.transform.localPosition;
			pos.y = -121f;
			_successGetNotice.gameObject.transform.localPosition = pos;
			pos = _successOrbNotice.gameObject.transform.localPosition;
			pos.y = -148f;
			_successOrbNotice.gameObject.transform.localPosition = pos;

			_successGetNotice.gameObject.SetActive(true);
			_successOrbNotice.gameObject.SetActive(true);
		}
		else
		{
			Vector3 pos = _successGetNotice.gameObject.transform.localPosition;
			pos.y = -132f;
			_successGetNotice.gameObject.transform.localPosition = pos;

			_successGetNotice.gameObject.SetActive(true);
			_successOrbNotice.gameObject.SetActive(false);
		}

		_logPrevCharID = a_sourceSlot.character;
		_logPrevCharLv = a_sourceSlot.level;
		_logPrevEnchatLv = a_sourceSlot.enchant_lv;
		_logMaterialID = a_materialID;
		// The material count before decomposing; processCyraVan reads the count again after the
		// reply.
		_logPrevMatCount = FriendManager.instance.myData.GetMaterialQty(_logMaterialID);
	}

	private void tutorialComplete()
	{
	}

	/// <summary>
	/// The skip button appears only while IsTutorialPlaying(TUTORIAL_STEP.NONE) is true; otherwise
	/// it stays hidden whatever isActive is.
	/// </summary>
	private void SetSkipButtonActive(bool isActive)
	{
		if (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.NONE) == true)
		{
			_skipButtonObj.SetActive(isActive);
		}
		else
		{
			_skipButtonObj.SetActive(false);
		}
	}

	/// <summary>
	/// Also used as the callback of every error popup in Successed, so a failed request closes the
	/// popup and returns to character info.
	/// </summary>
	[NGUIEventHandler]
	private void Cancel()
	{
		OnClose();

		CharacterInfoManage.instance.ShowCharacterInfo();
	}

	private void SendTutorialEnd()
	{
		FriendManager.instance.SendTutorialEnd(TUTORIAL_STEP.BEYONDDECOMPOSE, null, null, null, null);
	}

	/// <summary>
	/// Recomputes the price with the same discount formula as the preview and compares cash against
	/// it as a float. If cash is short, it shows a message; otherwise the confirm popup calls
	/// OnStartDecompose by name on this object.
	/// </summary>
	[NGUIEventHandler]
	private void StartDecompose()
	{
		if (_data == null)
		{
			return;
		}

		float calcPrice = 0;

		DiscountData _discountdata = SharedData.GetDiscountData(DefineDiscountKey.BEYOND_DECOMPOSE);
		if (_discountdata != null)
		{
			calcPrice = _data.price + _data.price * (_discountdata.percent / 100.0f);
		}
		else
		{
			calcPrice = _data.price;
		}

		if (FriendManager.instance.myData.cash < calcPrice)
		{
			PopupUI.instance.ShowOk(Localization.Localize("BEYOND_DECOMPOSE20"), null, string.Empty);
			return;
		}

		PopupUI.instance.ShowOkCancel(Localization.Localize("BEYOND_DECOMPOSE05"), gameObject, "OnStartDecompose");
	}

	[NGUIEventHandler]
	private void ConfirmButton()
	{
		OnClose();
		CharacterInfoManage.instance.ShowCharacterInfo();
	}

	/// <summary>
	/// Stops the sound and effect and sends the request at once; _isSkip keeps the waiting
	/// coroutine from sending it again.
	/// </summary>
	[NGUIEventHandler]
	private void OnSkip()
	{
		SetSkipButtonActive(false);
		_isSkip = true;

		NGUITools.StopSound();

		if (null != _effect)
		{
			_effect.Stop();
		}

		SendBeyondDecompose();
	}

	private void OnStartDecompose()
	{
		_isSkip = false;
		StartCoroutine("DeComposeResult");
	}

	/// <summary>
	/// Moves the source slot, hides the inactive group, plays the effect and sound, and offers a
	/// skip. After 2.5 seconds it sends the request, unless a skip happened during the wait.
	/// </summary>
	private IEnumerator DeComposeResult()
	{
		_sourceSlotMove.enabled = true;
		InActiveObjects();

		if (_effect)
		{
			_effect.Play();
		}

		AudioClip soundTouch_disassemble = AssetBundleLoader.Load<AudioClip>("sound/ui_disassemble-01.ogg");
		NGUITools.PlaySound(soundTouch_disassemble);

		SetSkipButtonActive(true);

		yield return new WaitForSeconds(2.5f);

		if (_isSkip == false)
		{
			SendBeyondDecompose();
		}
	}

	/// <summary>
	/// Mirrors the server change on the local copy: it caps the enchant level at 5, switches to the
	/// evolve key, resets skin and orb slot, and unequips both orb ids from the reply. Nothing
	/// changes if the reply's csn is not in the player's list.
	/// </summary>
	private void processBeyondDecompose(WWWPacket.BeyondCharacterDecompose a_data)
	{
		if (a_data == null)
			return;

		CharacterData charData = FriendManager.instance.GetMyCharacterData(a_data.detail.csn);

		if (charData != null)
		{
			charData.enchant_lv = charData.enchant_lv > 5 ? 5 : charData.enchant_lv;
			charData.character = CharacterDataManager.GetCharacterEvolvekey(charData.character);
			charData.skinIdx = 0;
			charData.orb_slot_enable = false;

			FriendManager.instance.EquipOffInventory(charData.csn, a_data.detail.orb_isn_1);
			FriendManager.instance.EquipOffInventory(charData.csn, a_data.detail.orb_isn_2);

			SharedData.isManageClear[0] = true;
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MYCHARLIST_REFRESH));

			// Set only when the character is found. processCyraVan writes nothing otherwise.
			_destChar = charData;
		}
	}

	/// <summary>
	/// The amount spent is prevCash minus the new cash: for example, 5000 before and 4200 after
	/// logs 800. The material entry compares the count from SetData with the current count.
	/// </summary>
	private void processCyraVan(int a_myCash, int a_prevMyCash)
	{
		if (_destChar != null)
		{
			List<CyraVan.ModifyMaterialData> modMat = new List<CyraVan.ModifyMaterialData>(1);
			CyraVan.ModifyMaterialData data = new CyraVan.ModifyMaterialData(_logMaterialID, _logPrevMatCount,
				FriendManager.instance.myData.GetMaterialQty(_logMaterialID));
			modMat.Add(data);

			CyraVan.BeyondDecompose(_logPrevCharID, _logPrevCharLv, _logPrevEnchatLv, ref _destChar, a_prevMyCash - a_myCash, a_myCash, a_prevMyCash, modMat);
		}
	}

	private void InActiveObjects()
	{
		for (int i = 0; i < _inactiveObjects.Length; ++i)
		{
			_inactiveObjects[i].SetActive(false);
		}
	}

	private void ActiveObjects()
	{
		for (int i = 0; i < _activeObjects.Length; ++i)
		{
			_activeObjects[i].SetActive(true);
		}
	}

	private void	SendBeyondDecompose()
	{
		StringBuilder binder = new StringBuilder(50);
		// Builds "beyondcharacterdecompose?sid=<sid>&csn=<csn>"; the reply is routed to Successed
		// by method name.
		binder.Append("beyondcharacterdecompose?sid=").Append(FriendManager.instance.myData.sid).Append("&csn=").Append(_currCsn);
		WWWUtil.instance.Get(binder.ToString(), this, typeof(WWWPacket.BeyondCharacterDecompose), "Successed");
	}

	/// <summary>
	/// Each known error text maps to its own localized message, with the raw text appended for some
	/// of them; any unknown text is shown as it is. All of these popups call Cancel.
	/// </summary>
	private void Successed(IJsonPacket a_packet, string a_text, bool a_failed)
	{
		if (a_failed)
		{
			string content = string.Empty;
			if (a_text == WWWErrorText.Error_db_err
				|| a_text == WWWErrorText.Error_db_error
				|| a_text == WWWErrorText.Error_db_error_percent_d
				|| a_text == WWWErrorText.Error_invalid_parameter
				|| a_text == WWWErrorText.Error_invalid_request
				|| a_text == WWWErrorText.Error_character_in_party)
			{
				content = string.Concat(Localization.Localize("ERROR186"), "\n(", a_text, ")");
				// For immortal source characters, several messages go through
				// ReplaceImmortalBeyondText.
				if (null != _sourceSlot && null != _sourceSlot.data && _sourceSlot.data.isImmortalCharacter)
					content = CommonUtil.ReplaceImmortalBeyondText(content, 0);
				PopupUI.instance.ShowOk(content, this.gameObject, "Cancel");
			}
			else if (a_text == WWWErrorText.Error_character_in_arena_defense)
			{
				content = string.Concat(Localization.Localize("ERROR190"), "\n(", a_text, ")");
				PopupUI.instance.ShowOk(content, this.gameObject, "Cancel");
			}
			else if (a_text == WWWErrorText.Error_character_in_pvp_deck)
			{
				content = string.Concat(Localization.Localize("ERROR191"), "\n(", a_text, ")");
				PopupUI.instance.ShowOk(content, this.gameObject, "Cancel");
			}
			else if (a_text == WWWErrorText.Error_not_exists_character
				|| a_text == WWWErrorText.Error_not_beyond_character)
			{
				content = string.Concat(Localization.Localize("ERROR187"), "\n(", a_text, ")");
				if (null != _sourceSlot && null != _sourceSlot.data && _sourceSlot.data.isImmortalCharacter)
					content = CommonUtil.ReplaceImmortalBeyondText(content, 0);
				PopupUI.instance.ShowOk(content, this.gameObject, "Cancel");
			}
			else if (a_text == WWWErrorText.Error_not_exists_master)
			{
				content = string.Concat(Localization.Localize("ERROR188"), "\n(", a_text, ")");
				if (null != _sourceSlot && null != _sourceSlot.data && _sourceSlot.data.isImmortalCharacter)
					content = CommonUtil.ReplaceImmortalBeyondText(content, 0);
				PopupUI.instance.ShowOk(content, this.gameObject, "Cancel");
			}
			else if (a_text == WWWErrorText.Error_beyond_limit_break_character)
			{
				content = string.Concat(Localization.Localize("ERROR192"), "\n(", a_text, ")");
				if (null != _sourceSlot && null != _sourceSlot.data && _sourceSlot.data.isImmortalCharacter)
					content = CommonUtil.ReplaceImmortalBeyondText(content, 0);
				PopupUI.instance.ShowOk(content, this.gameObject, "Cancel");
			}
			else if (a_text == WWWErrorText.Error_not_enough_cash)
			{
				content = string.Concat(Localization.Localize("BEYOND_DECOMPOSE20"), "\n(", a_text, ")");
				PopupUI.instance.ShowOk(content, this.gameObject, "Cancel");
			}
			else if (a_text.Equals(WWWErrorText.Error_locked_character))
			{
				PopupUI.instance.ShowOk(Localization.Localize("ERROR196"), this.gameObject, "Cancel");
			}
			else if (a_text.Equals(WWWErrorText.Error_locked_soulstone))
			{
				PopupUI.instance.ShowOk(Localization.Localize("ERROR197"), this.gameObject, "Cancel");
			}
			else if (a_text.Equals(WWWErrorText.Error_locked_item))
			{
				PopupUI.instance.ShowOk(Localization.Localize("ERROR198"), this.gameObject, "Cancel");
			}
			else if (a_text.Equals(WWWErrorText.Error_already_equip_exclusive_item))
			{
				content = Localization.Localize("ERROR203");
				if (null != _sourceSlot && null != _sourceSlot.data && _sourceSlot.data.isImmortalCharacter)
					content = CommonUtil.ReplaceImmortalBeyondText(content, 0);
				PopupUI.instance.ShowOk(content, this.gameObject, "Cancel");
			}
			else if(a_text.Equals(WWWErrorText.Error_character_in_capture_deck))
			{
				PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLE_ERROR17"), this.gameObject, "Cancel");
			}
			else if (a_text.Equals(WWWErrorText.Error_character_in_raid_deck))
			{
				PopupUI.instance.ShowOk(Localization.Localize("LOBBY_BOSSRAID_ERROR1"), this.gameObject, "Cancel");
			}
			else if (a_text.Equals(WWWErrorText.Error_character_in_gb_deck))
			{
				PopupUI.instance.ShowOk(Localization.Localize("ERROR232"), this.gameObject, "Cancel");
			}
			else if (a_text.Equals(WWWErrorText.Error_stored_character))
			{
				PopupUI.instance.ShowOk(Localization.Localize("STORAGE_CHAR_IN_STORAGE"), this.gameObject, "Cancel");
			}
			else
			{
				PopupUI.instance.ShowOk(a_text, this.gameObject, "Cancel");
			}

			return;
		}

		WWWPacket.BeyondCharacterDecompose packet = a_packet as WWWPacket.BeyondCharacterDecompose;
		// A reply without detail shows a popup and stops before any state changes.
		if (packet.detail == null)
		{
			PopupUI.instance.ShowOk("packet is null", this.gameObject, "Cancel");
			return;
		}

		CharacterData charData = FriendManager.instance.GetMyCharacterData(packet.detail.csn);
		// A missing character only shows a popup; the cash and material updates below still run.
		if (charData == null)
		{
			PopupUI.instance.ShowOk("Not found charData!", null, string.Empty);
		}

		// The old cash is captured before it is overwritten, so processCyraVan can log the amount
		// spent.
		int prevCash = FriendManager.instance.myData.cash;
		FriendManager.instance.myData.cash = packet.detail.cash;
		// Materials are updated before processCyraVan reads the new quantity.
		FriendManager.instance.myData.SetMaterialList(packet.detail.mitem_id, packet.detail.mitem_qty);

		_sourceSlot.gameObject.SetActive(false);
		ActiveObjects();

		AudioClip soundTouch_disassemble = AssetBundleLoader.Load<AudioClip>("sound/ui_disassemble-02.ogg");
		NGUITools.PlaySound(soundTouch_disassemble);

		// _targetSlotMove must hold at least two tweens.
		_targetSlotMove[0].enabled = true;
		_targetSlotMove[1].enabled = true;

		// Must run before processCyraVan, which logs only if this call set _destChar.
		processBeyondDecompose(packet);
		MissionManager.UpdateMissionList(packet.detail.mission_list);
		processCyraVan(FriendManager.instance.myData.cash, prevCash);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
	
		SetSkipButtonActive(false);
		// Every result effect is activated and played after the skip button is hidden.
		for (int i = 0; i < _resultEffect.Length; ++i)
		{
			_resultEffect[i].gameObject.SetActive(true);
			_resultEffect[i].Play();
		}
	}
}
