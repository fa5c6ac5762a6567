/*
 * Shows one small icon in the weapon history screen, either an equipment item set through SetData
 * or an enchant skill set through SetSkillIcon, and answers a click with a tooltip chosen by the
 * slot type. Normal slots also broadcast the clicked item id, and every enabled slot listens for
 * that broadcast to toggle its _selected highlight, so one click moves the highlight across the
 * slots. Press, drag and scroll input is passed up to the grandparent transform.
 */
using UnityEngine;
using Monster;

[AddComponentMenu("Script/UI/newLobby/WeaponHistory/WHSmallEquipSlot")]
//무기 도감 중 일부 슬롯, ex> 세트장비, 가능 인첸트 스킬
public class WHSmallEquipSlot : MonoBehaviour, IEventListener
{
	public UITexture _iconTexture;
	public UISprite _selected;
	/// <summary>
	/// Added to this object's world y when placing tooltips; _anchor is passed along as the tooltip
	/// anchor.
	/// </summary>
	public float _offsetY = 0.15f;
	public TextAnchor _anchor = TextAnchor.MiddleCenter;
	private E_EQUIPSLOT_TYPE _slotType;
	private MyCharacterSkillData _skillData;

	/// <summary>
	/// The -1 defaults mean no data has been set yet; selectedSprite treats any id of zero or below
	/// as never selected.
	/// </summary>
	private int _equipItemID = -1;
	private int _charid = -1; 
	private int _skillID = -1; 
	private int _enchantLv = -1; 

	public enum E_EQUIPSLOT_TYPE : int
	{
		eET_NORMAL = 0,
		eET_SETITEM_EFFECT = 1,
		eET_ENCHANTSKILL = 2,
	}

	public void OnEnable()
	{
		// Registered only while enabled and removed in OnDisable, so hidden slots ignore selection
		// broadcasts.
		EventManager.AddEventListener(GlobalEvents.UI_WH_SELECTED_ICON, this, "selectedSprite");
	}

	public void OnDisable()
	{
		EventManager.RemoveEventListener(this);
	}

	public void SetData(string a_iconPath, int a_equipItemID, E_EQUIPSLOT_TYPE a_slotType = E_EQUIPSLOT_TYPE.eET_NORMAL)
	{
		_slotType = a_slotType;
		
		_equipItemID = a_equipItemID;

        CommonUtil.SetExtendEquipTexture(_iconTexture, a_iconPath);
	}

	public void SetSkillIcon(MyCharacterSkillData skillData, int a_enchantLv, int a_equipID)
	{
		_skillData = skillData;

		_charid = skillData.character;
		_skillID = skillData.skillIndex;
		_enchantLv = a_enchantLv;
		_equipItemID = a_equipID;

		_slotType = E_EQUIPSLOT_TYPE.eET_ENCHANTSKILL;

		// The icon file comes from the EXCLUSIVE entry's iconNumber with an E suffix; an icon
		// number of 12 gives ui/passiveIcons/12E.png.
		string iconPath = string.Format("ui/passiveIcons/{0}E.png", skillData.datas[CHAR_SKILL_DATA_TYPE.EXCLUSIVE].iconNumber);
		Texture textureData = AssetBundleLoader.Load<Texture>(iconPath);
		_iconTexture.mainTexture = textureData;
	}

	[NGUIEventHandler]
	void OnClick()
	{
		// Enchant skill slots skip both branches below even when the item exists; their tooltip
		// comes from the skill data further down.
		EquipData equipData = EquipDataManager.GetEquipData(_equipItemID);
		if (equipData != null)
		{
			if (_slotType == E_EQUIPSLOT_TYPE.eET_NORMAL)
			{
				string comment = string.Format(Localization.Localize("TOOLTIP6"), Localization.Localize("TOOLTIPGRADE" + CommonUtil.ConvertGradeToString((int)equipData.grade)), equipData.base_name);
				TooltipUI.Show(comment, string.Empty, transform.position.x, transform.position.y + _offsetY, 0, _anchor);
				// Only normal slots broadcast, which moves the highlight and makes the description
				// panel switch to this item.
				EventManager.SendEvent(GlobalEvents.UI_WH_SELECTED_ICON, true, _equipItemID);
				EventManager.SendEvent(GlobalEvents.UI_WH_DESC_UPDATE, true, _equipItemID);
			}
			if (_slotType == E_EQUIPSLOT_TYPE.eET_SETITEM_EFFECT)
			{
				string comment = string.Format(Localization.Localize("TOOLTIP6"), Localization.Localize("TOOLTIPGRADE" + CommonUtil.ConvertGradeToString((int)equipData.grade)), equipData.base_name);
				TooltipUI.Show(comment, string.Empty, transform.position.x, transform.position.y + _offsetY, 0, _anchor);
			}
		}

		if (_slotType == E_EQUIPSLOT_TYPE.eET_ENCHANTSKILL && _skillData != null)
		{
            TooltipUI.ShowSkill(0, _skillData, transform.position.x, transform.position.y + _offsetY, 37, _anchor);
		}
	}

	void selectedSprite(int a_itemID)
	{
		// Set effect and enchant skill slots never change their highlight, so it keeps whatever
		// state it already has.
		if (_slotType == E_EQUIPSLOT_TYPE.eET_SETITEM_EFFECT || _slotType == E_EQUIPSLOT_TYPE.eET_ENCHANTSKILL)
		{
			return;
		}

		if (_equipItemID > 0)
		{
			_selected.gameObject.SetActive(_equipItemID == a_itemID);
		}
		else
		{
			_selected.gameObject.SetActive(false);
		}	
	}

	void OnPress(bool pressed)
	{
		if( null != transform.parent && null != transform.parent.parent )
		{
			transform.parent.parent.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver) ;
		}
	}

	void OnDrag(Vector2 delta)
	{
		if( null != transform.parent && null != transform.parent.parent )
		{
			transform.parent.parent.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver) ;
		}
	}

	void OnScroll(float delta)
	{
		if( null != transform.parent && null != transform.parent.parent)
		{
			transform.parent.parent.SendMessage("OnScroll", delta, SendMessageOptions.DontRequireReceiver) ;
		}
	}
}
