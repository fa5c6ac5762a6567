/*
 * Lets the player choose one equipment item from a premium selection ticket received as a message.
 * OnShow requests the ticket's item list from the server, sets the title and description from the
 * message type, and tells the message list UI the reward type. The reply fills up to five slots in
 * order. The select button stays disabled until a checkbox is clicked, and OK sends readmessage
 * with the chosen item id, routes the reply to the message list UI, then closes.
 */
using System.Text;
using UnityEngine;
using LitJson;

public class EquipmentPremiumSelectPopupUI : AbstractPopupUI<EquipmentPremiumSelectPopupUI>, IEscapeListener
{
	public UICustomCheckbox[] _checkBoxes;
	public EquipmentPremiumSelectSlot[] _slotList;
	public UIButton _btnSelect;
	public UILabel _labelTitle;
	public UILabel _labelDes;

	private GameObject _objMessageListUI;

	private long _itemSn;
	private int _RewardType;

	/// <summary>
	/// Item ids in slot order, filled by the ticket info reply.
	/// </summary>
	private int[] _itemid = new int[5];

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
		_btnSelect.isEnabled = false;
	}
	
	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}
	
	public bool OnEscapeMessage()
	{
		OnClickClose();
		return true;
	}

	void OnClickClose()
	{
		OnClose();
	}

	public static void Show(MessageData data_, GameObject objMessageListUI_)
	{
		instance.OnShow(data_, objMessageListUI_);
	}

	protected void OnShow(MessageData data_, GameObject objMessageListUI_ )
	{
		base.OnShow(null, string.Empty);

		_objMessageListUI = objMessageListUI_;
		_itemSn= data_.sn;
		_RewardType = data_.msg_type;

		StringBuilder sb = new StringBuilder(50);
		sb.Append("getitemselectticketinfo?sid=").Append( FriendManager.instance.myData.sid );
		sb.Append("&msgtype=").Append(data_.msg_type);
		
		WWWUtil.instance.Get(sb.ToString(), gameObject, "onSuccessGetEquipmentTicketInfo", "onFailedGetTicketInfo", true, false);

		_labelTitle.text =Localization.Localize("REWARDNAME"+_RewardType);

		// Integer division keeps the leading digits; for example, a msg_type of 30012 gives 3 and
		// the key EQUIPMENT_PREMIUM_SELECT3.
		int ProductNum = data_.msg_type / 10000;
		_labelDes.text = Localization.Localize("EQUIPMENT_PREMIUM_SELECT" +ProductNum);

		_objMessageListUI.SendMessage("SetReWardType", _RewardType, SendMessageOptions.DontRequireReceiver);
    
	}

    void onSuccessGetEquipmentTicketInfo(string data)
	{
		int index = 0;

		JsonReader reader = new JsonReader(data);
		while (reader.Read())
		{
			// Parsing stops at the first array end token.
			if (JsonUtil.IsArrayEndToken(reader))
			{
				break;
			}
			else if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "item_id"))
				{
					// Each item_id fills the next slot, so the reply's order decides the slot
					// order.
					_itemid[index] = JsonUtil.GetValueInt(reader);
					_slotList[index].SetData(_itemid[index],index,_RewardType);
					index++;
				}
			}
		}
	    reader.Close();

    }

    void onFailedGetTicketInfo(string reason)
    {
		PopupUI.instance.ShowOk( reason, gameObject, "OnClickClose" );
    }

	//확인버튼
	[NGUIEventHandler]
    void OnClickOk()
    {
		int SelectItemId=0;

		// The first checked box wins; with no box checked the id sent is 0.
		for(int i=0; i<5 ; ++i)
		{
			if (_checkBoxes [i].isChecked == true)
			{
				SelectItemId = _itemid[i];
				break;
			}
		}

		// message read  
		StringBuilder sb = new StringBuilder ();
		
		sb.Append ("readmessage?sid=").Append (FriendManager.instance.myData.sid);
		sb.Append ("&sn=").Append (_itemSn);
		sb.Append ("&itemid=").Append (SelectItemId);
		// The reply is delivered to the message list object, not to this popup, which closes right
		// after sending.
		WWWUtil.instance.Get (sb.ToString (), _objMessageListUI, "onSuccessRead", "onErrorRead", true, true);

		OnClickClose();
    }
	//취소버튼
	[NGUIEventHandler]
	void OnClickCancel()
	{
		OnClickClose();
	}

	[NGUIEventHandler]
	void OnClick(bool bflag)
	{
		// Any checkbox click enables the select button, and nothing disables it again until the
		// next OnEnable.
		if (_btnSelect.isEnabled == false)
		{
			_btnSelect.isEnabled = true;
		}
	}

}
