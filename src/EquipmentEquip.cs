/*
 * Drives the equipment screen for one character. SetCharacter stores the character, activates the
 * screen, points the equipment list at its csn and fills the weapon, armor, necklace, ring and orb
 * slots with their items and set-bonus counts. The slots are redrawn whenever the equipment-update
 * event or the item-lock event arrives; both are registered in Awake and removed in OnDestroy. The
 * screen also handles the list's category, sort, sell and decompose buttons, and the equip
 * tutorial. Unlocking the orb slot goes through a confirmation, a coin re-check and a server
 * request whose reply updates coins and the character's orb flag.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using Monster;
using System.Text;

[AddComponentMenu("Script/UI/newLobby/equipment/EquipmentEquip")]
public class EquipmentEquip : MonoBehaviour, IEventListener 
{
	/// <summary>
	/// Each value is used as an index into _uiPopup, so the array order must follow this enum:
	/// Extend at 0, ExtendResult at 1.
	/// </summary>
	public enum PopupType
	{
		/// <summary>
		/// 기간 연장
		/// </summary>
		Extend,
		/// <summary>
		/// 기간 연장 결과
		/// </summary>
		ExtendResult
	}
	
	private static EquipmentEquip instance_ = null;
	/// <summary>
	/// Starts at 1, the only tab whose repeated click toggles the list between equipped-only and
	/// all owned items in OnSelectCategory.
	/// </summary>
	private int curSelectedCategory_ = 1;


	public UISprite sortIcon;

	public MyCharacterBaseInfo myCharacterInfo;
	public EquipmentList equipmentList;
	
	public UICamera[]  _uiPopup;

	#region slot
	public EquipmentSlot weaponSlot;
	public EquipmentSlot armorSlot;
	public EquipmentSlot necklaceSlot;
	public EquipmentSlot ringSlot;
	public EquipmentSlot orbSlot;
	#endregion

	public CustomEffectComponent slotOpenEffect;

	public UILabel	m_labelTabShowAll;

	private Transform sortIconTransForm;

	/// <summary>
	/// Shows or hides the popup camera at index (int)type, then returns the first T found under
	/// that object.
	/// </summary>
	public T ActivePopup<T>(bool active, PopupType type) where T : MonoBehaviour
    {
		UICamera popup = _uiPopup[(int)type];
		popup.gameObject.SetActive(active);
		return popup.gameObject.GetComponentInChildren<T>();
	}

	/// <summary>
	/// Resolves lazily: it searches the scene first and instantiates the bundled prefab only if
	/// none exists. OnDestroy clears the cache, so the next access searches again.
	/// </summary>
	public static EquipmentEquip instance
	{
		get
		{
			if( null == instance_ )
			{
				instance_ = GameObject.FindObjectOfType( typeof( EquipmentEquip ) ) as EquipmentEquip;

				if( null == instance_ )
				{	
					GameObject prefab = AssetBundleLoader.Load<GameObject>("ui/EquipmentEquip.prefab");
					GameObject managerObject = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
					instance_ = managerObject.GetComponent<EquipmentEquip>();
				}
			}

			return instance_;
		}
	}

	#region properties

	public EquipmentList EquipmentList
	{ get { return equipmentList; } }

	#endregion


	private void Awake()
	{
		sortIconTransForm = sortIcon.transform;
		// Two separate event systems are used here, and each registration has a matching removal
		// in OnDestroy.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_UPDATE_EQUIPMENT, this.gameObject, "OnEquipEquipment");
		Monster.EventManager.AddEventListener(GlobalEvents.UI_Update_ItemLockState, this, "OnUpdateLockedItem");
	}

	private void OnEnable()
	{
		CheckTutorial();
	}

	/// <summary>
	/// Runs the equip tutorial when it is already playing, or when it may start and no tutorial UI
	/// is showing. It needs a character that is set and is not a training character. The step shown
	/// depends on whether that character already has something equipped.
	/// </summary>
	private void CheckTutorial()
	{
		if (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.EQUIP) ||
			(FriendManager.instance.CheckTutorialStart(TUTORIAL_STEP.EQUIP) && TutorialUI.IsPlaying() == false))
		{
			bool isTraining = _data != null && _data.isTrainingCharacter;

			if (_data != null && !isTraining)
			{
				FriendManager.instance.SetTutorialPlay(TUTORIAL_STEP.EQUIP);
				if (FriendManager.instance.CheckEquipped())
					TutorialUI.Show(ConstTutorialStep.TS_EQUIP_ALREADY_COMPLETE, gameObject);
				else
					TutorialUI.Show(ConstTutorialStep.TS_EQUIP_COMPLETE, gameObject);
			}
		}
	}

	/// <summary>
	/// Either completion step reports the tutorial's end to the server; the reply comes back to
	/// ResponseEquipTutorialReward.
	/// </summary>
	private void OnStepEnd(TutorialData data)
	{
		switch (data.step)
		{
		case ConstTutorialStep.TS_EQUIP_COMPLETE:
		case ConstTutorialStep.TS_EQUIP_ALREADY_COMPLETE:
			FriendManager.instance.SendTutorialEnd(TUTORIAL_STEP.EQUIP, gameObject, "ResponseEquipTutorialReward");
			break;
		}
	}

	private void ResponseEquipTutorialReward(string text)
	{
		TutorialUI.SetTutorialEnd(TUTORIAL_STEP.EQUIP, text);
		CyraVan.TutorialReward(TUTORIAL_STEP.EQUIP);
	}

	private void OnDestroy()
	{
		// The global manager is touched only if it already exists.
		if( GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_UPDATE_EQUIPMENT, this.gameObject);

		Monster.EventManager.RemoveEventListener(this);
		// Clearing the cache makes the static instance property look up or create a fresh screen
		// next time.
		instance_ = null;

		
	}
	private CharacterData _data = null;

	public void SetCharacter(CharacterData data)
	{
		this.myCharacterInfo.SetUpdate_ = true;
		// The character is stored before showManage activates the object, so the OnEnable tutorial
		// check already sees this character.
		this.myCharacterInfo.data = this._data = data;

		showManage(data.csn);
		UpdateEquipmentSlots(data);
	}


	public void showManage(long csn)
	{
		this.gameObject.SetActive(true);	
		this.equipmentList.SetCsn(csn);
	}

	private void OnEquipEquipment()
	{
		UpdateEquipmentSlots(_data);
	}

	/// <summary>
	/// A null character leaves every slot as it was. Each slot gets whatever FindInventoryItem
	/// returns for its isn.
	/// </summary>
	private void UpdateEquipmentSlots(CharacterData data)
	{
		if (data == null) return;
		InventoryData weaponInvenData	= FriendManager.instance.FindInventoryItem(data.weapon_isn);
		InventoryData armorInvenData	= FriendManager.instance.FindInventoryItem(data.armor_isn);
		InventoryData nklInvenData		= FriendManager.instance.FindInventoryItem(data.necklace_isn);
		InventoryData ringInvenData		= FriendManager.instance.FindInventoryItem(data.ring_isn);


		if( null != weaponSlot )
		{
			weaponSlot.SetItem(weaponInvenData);
		}
		
		if( null != armorSlot )
		{
			armorSlot.SetItem(armorInvenData);
		}
		
		if( null != necklaceSlot )
		{
			necklaceSlot.SetItem(nklInvenData);
		}

		if( null != ringSlot )
		{
			ringSlot.SetItem(ringInvenData);
		}

		// Each slot receives its item's set id and the number of equipped pieces in that set, or 0
		// if the set has no group. For example, a weapon and an armor from set 7 give both slots a
		// count of 2.
		Dictionary<int, List<EquipData>> equipedGroups	=	data.GetEquipSetInfo(EQUIP_ITEM_TYPE.NONE);
		int weaponGroupID								=	EquipDataManager.GetSetId(data.weapon_item_id);
		int armorGroupID								=	EquipDataManager.GetSetId(data.armor_item_id);
		int necklaceGroupID								=	EquipDataManager.GetSetId(data.necklace_item_id);
		int ringGroupID									=	EquipDataManager.GetSetId(data.ring_item_id);


		if( null != weaponSlot )
		{  weaponSlot   .SetSetAbil( weaponGroupID,  equipedGroups.ContainsKey(weaponGroupID)  ? equipedGroups[weaponGroupID].Count:0); }
		
		if( null != armorSlot )
		{  armorSlot    .SetSetAbil( armorGroupID,   equipedGroups.ContainsKey(armorGroupID)   ? equipedGroups[armorGroupID].Count:0); }

		if( null != necklaceSlot )
		{  necklaceSlot .SetSetAbil(necklaceGroupID, equipedGroups.ContainsKey(necklaceGroupID) ? equipedGroups[necklaceGroupID].Count:0);  }

		if( null != ringSlot )
		{  ringSlot     .SetSetAbil(ringGroupID,     equipedGroups.ContainsKey(ringGroupID)     ? equipedGroups[ringGroupID].Count:0);  }



		// The orb slot is hidden unless the orb slot is open. When it is open, enableSlot follows
		// orb_slot_enable, and only an enabled slot gets an item and set info. _data is the same
		// object as data on both call paths.
		if (null != orbSlot)
		{
			if (_data.isOrbSlotOpen)
			{
				orbSlot.gameObject.SetActive(true);
				EquipmentSlot slot = orbSlot.GetComponent<EquipmentSlot>();
				if (slot != null) slot.enableSlot = _data.orb_slot_enable;

				if (_data.orb_slot_enable)
				{
					InventoryData orbInvenData = FriendManager.instance.FindInventoryItem(data.orb_isn);
					orbSlot.SetItem(orbInvenData);

					int orbGroupID = EquipDataManager.GetSetId(data.orb_item_id);
					orbSlot.SetSetAbil(orbGroupID, equipedGroups.ContainsKey(orbGroupID) ? equipedGroups[orbGroupID].Count : 0);
				}
			}
			else
			{
				orbSlot.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Both arguments are ignored; any lock change redraws all slots.
	/// </summary>
	private void OnUpdateLockedItem(long isn, bool locked)
	{
		OnEquipEquipment();
	}

	/// <summary>
	/// When a different tab becomes checked, the category switches and the list is forced to
	/// equipped-only. When tab 1 is clicked while it is already selected, its checked state sets
	/// equipped-only or all owned. The label then names whichever mode is active.
	/// </summary>
	private void OnSelectCategory()
	{
		UICustomCheckbox check = UICustomCheckbox.current;
		if(null != check)
		{
			// radioButton의 변화이므로 (변화하는 버튼이 Checked)
			if(check.isChecked && UICustomCheckbox.current.radioButtonID != curSelectedCategory_)
			{
				curSelectedCategory_ = UICustomCheckbox.current.radioButtonID;
				equipmentList.selectedTabCategory = curSelectedCategory_;
				equipmentList.isEquiped = true;
			}
			// 내가 선택한 버튼이므로
			else if(UICustomCheckbox.current.radioButtonID == 1 && curSelectedCategory_ == 1)
			{
				equipmentList.isEquiped = check.isChecked;
			}

			if( null != m_labelTabShowAll )
			{
				if( equipmentList.isEquiped )
				{
					m_labelTabShowAll.text = Localization.Localize("LOBBY_EQUIP_EQUIPED");
				}
				else
				{
					m_labelTabShowAll.text = Localization.Localize("LOBBY_EQUIP_HAD");
				}
			}
		}
	}

	private void OnSelectSort()
	{
		// true rotates the sort icon to -90 degrees and false to +90.
		equipmentList.tabSort = !equipmentList.tabSort;

		if( null != sortIconTransForm)
		{
			Quaternion rotate = Quaternion.identity;

			if(equipmentList.tabSort == true)
			{
				rotate = Quaternion.Euler(0, 0, -90);
			}
			else
			{
				rotate = Quaternion.Euler(0, 0, 90);
			}

			sortIconTransForm.localRotation = rotate;
		}
	}

	private void OnSelectSell()
	{
		// The current sort flag is passed on so the popup can match the list order.
		EquipmentPackageSellPopup.Show(equipmentList.tabSort, gameObject);
	}

	private void OnSelectDecompose()
	{
		EquipmentDecomposePopup.Show(equipmentList.tabSort);
	}

	private void OnUpdateList()
	{
		if (equipmentList != null)
		{
			// Delivered by message name, so the list needs a method called OnUpdate.
			equipmentList.SendMessage("OnUpdate");
		}
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);
	}

#region Unlock orb slot.
	/// <summary>
	/// When the slot is not open, it shows a tooltip at the slot and stops. An immortal character
	/// below CommonConst.OrbLimitMaxLevel_Immortal gets an error popup instead. Otherwise an
	/// OK/Cancel dialog shows the unlock cost and the current coin balance, and OK calls
	/// DoUnlockOrbSlot.
	/// </summary>
	private void OnUnlockSlot(EquipmentSlot slotComponent)
	{		
		if (!_data.isOrbSlotOpen)
		{
			Vector3 pos = slotComponent.transform.position;
			TooltipUI.Show(string.Empty, Localization.instance.Get("ORBSLOT01"), pos.x, pos.y, 0f, TextAnchor.UpperRight, 0f, true, true);
			return;
		}

		if (_data != null && _data.isImmortalCharacter && _data.level < CommonConst.OrbLimitMaxLevel_Immortal)
		{
			// 불사조 레벨 제한.
			PopupUI.instance.ShowOk(Localization.instance.Get("ORBSLOTERRPR03"));
			return;
		}
		
		PopupInnerUIObject.PopupInnerUIStyle popup		=	new PopupInnerUIObject.PopupInnerUIStyle();
		popup.message 									= 	string.Format(Localization.instance.Get("ORBSLOT02"), CommonData.CostUnlockOrbSlot);
		popup.iconName  								= 	"ico_gold";
		popup.numValue 									= 	FriendManager.instance.myData.coin;		
		PopupUI.instance.ShowOkCancelWithInnerUI(popup, gameObject, "DoUnlockOrbSlot", string.Empty);
	}

	/// <summary>
	/// Coins are checked again because the balance can change while the dialog is open. If coins
	/// fall short, the coin shop is offered and no request is sent.
	/// </summary>
	private void DoUnlockOrbSlot()
	{
		// 게임중 보유 량이 달라졌는지 여부 체크.
		if (FriendManager.instance.myData.coin < CommonData.CostUnlockOrbSlot)
		{
			PopupUI.instance.ShowOkCancel(Localization.Localize("SHOP1"), gameObject, "MoveToCoinShop");
			return;
		}

		SendUnlockOrbSlot();
	}

	private void SendUnlockOrbSlot()
	{
		// The request carries only the session id and the character's csn; the two callbacks below
		// handle the reply.
		var sb			=	new StringBuilder(50);
		sb.Append("unlockorbslot?sid=").Append(FriendManager.instance.myData.sid);
		sb.Append("&csn=").Append(_data.csn);
		
		WWWUtil.instance.Get(sb.ToString(), WWWEventDelivery.CreateObject(this.onSuccessUnlockOrbSlot, this.onFailedUnlockOrbSlot), false);
	}

	/// <summary>
	/// Reads every property token in the reply: coin overwrites the local balance and csn names the
	/// unlocked character. If csn is missing it stays 0, and an unknown character shows an error
	/// whose callback is LoadTitle. Otherwise it marks the character and the slot enabled, plays
	/// the effect and sound, and raises UI_UPDATE.
	/// </summary>
	private void onSuccessUnlockOrbSlot(string data)
	{
		long csn			=	0L;
		JsonReader reader	=	new JsonReader(data);
		while (reader.Read())
		{
			JsonToken token	=	reader.Token;
			if (token != JsonToken.PropertyName)	continue;
			
			switch (reader.Value.ToString())
			{
			case "coin":
				FriendManager.instance.myData.coin	=	JsonUtil.GetValueInt(reader);
				break;
			case "csn":
				csn	=	JsonUtil.GetValueLong(reader);
				break;
			}
		}
		reader.Close();

		CharacterData character			=	FriendManager.instance.GetMyCharacterData(csn);
		if (character == null)
		{
			PopupUI.instance.ShowOk("ORBSLOTERRPR01", null, "LoadTitle");
			return;
		}
		character.orb_slot_enable		=	true;
		orbSlot.enableSlot				=	true;
		slotOpenEffect.Play();
		AudioManager.PlaySFX("ui_slot");

		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
		CyraVan.UnlockOrbSlot(csn, character.character);
	}

	/// <summary>
	/// Each known server reason maps to a localized message, and a coin shortage offers the coin
	/// shop. An unknown reason is shown as the raw string.
	/// </summary>
	private void onFailedUnlockOrbSlot(string reason)
	{
		switch (reason)
		{
		case "not-enough-coin":
			PopupUI.instance.ShowOk("SHOP1", gameObject, "MoveToCoinShop");
			break;
		case "character-not-exists":
			PopupUI.instance.ShowOk(Localization.Localize("ORBSLOTERRPR01"));
			break;
		case "orb-slot-already-enabled":
			PopupUI.instance.ShowOk(Localization.Localize("ORBSLOTERRPR02"));
			break;
		case "not-enough-character-level":
			PopupUI.instance.ShowOk(Localization.Localize("ORBSLOTERRPR03"));
			break;
		case "stored-character":
			PopupUI.instance.ShowOk(Localization.Localize("ORBSLOTERRPR04"));
			break;
		default:
			PopupUI.instance.ShowOk(reason);
			break;
		}
	}
#endregion
}
