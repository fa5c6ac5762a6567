/*
 * Open stores the kind, the id and the needed and held counts, registers for the back key, and
 * draws the icon and name. It also shows the summon button and hides the result. OnClickSummon
 * checks the counts and sends the request for the character or equipment kind. OnSuccessSummon
 * adds the new character or item to the player's data, records the pieces left and broadcasts the
 * matching update events. It then calls ShowResult, which hides the button and count and shows the
 * result object.
 */
using System.Text;
using LitJson;
using UnityEngine;

/// <summary>
/// Summons a character or a piece of equipment from its summon pieces: shows what it is and the
/// pieces held against those needed; the summon button sends summoncharacter (ctype) or
/// summonequipment (item_id). The reply gives the new character's csn or the new item's isn and
/// the pieces left (cnt), which go into the player's data; the popup then shows the result.
/// ShowExclusiveItemResult shows an exclusive item summoned elsewhere.
/// </summary>
public class SummonsUI : AbstractPopupUI<SummonsUI>, IEscapeListener
{
	public UITexture iconTexture;
	public UILabel nameLabel;
	public UILabel countLabel;
	public UIButton summonButton;
	public GameObject resultObject;

	private REWARD_TYPE type_;
	private int id_;
	private int needCount_;
	/// <summary>
	/// Pieces held. After a summon it takes the count left from the reply.
	/// </summary>
	private int haveCount_;

	public static void ShowCharacter(int id, int needCount, int haveCount)
	{
		instance.Open(REWARD_TYPE.SUMMON_CHARACTER, id, needCount, haveCount);
	}

	public static void ShowEquipment(int id, int needCount, int haveCount)
	{
		instance.Open(REWARD_TYPE.SUMMON_EQUIPMENT, id, needCount, haveCount);
	}

	public static void ShowExclusiveItemResult(int itemId)
	{
		// Opens with 0 needed and 0 held and goes straight to the result view, so the summon
		// button is hidden.
		instance.Open(REWARD_TYPE.SUMMON_EXCLUSIVE_ITEM, itemId, 0, 0);
		instance.ShowResult();
	}

	private void Open(REWARD_TYPE type, int id, int needCount, int haveCount)
	{
		type_ = type;
		id_ = id;
		needCount_ = needCount;
		haveCount_ = haveCount;
		OnShow();
		LobbySceneBase.AddEscapeUI(this);

		bool isCharacter = REWARD_TYPE.SUMMON_CHARACTER == type;
		// Only characters skip the equipment lookup, so the exclusive item kind is drawn as
		// equipment by its id. A missing equip entry leaves the icon untouched and the name empty.
		EquipData equip = isCharacter ? null : EquipDataManager.GetEquipData(id);
		if (null != iconTexture)
		{
			if (isCharacter)
				CommonUtil.SetCharacterTexture(iconTexture, id);
			else if (null != equip)
				CommonUtil.SetExtendEquipTexture(iconTexture, equip.icon);
		}
		if (null != nameLabel)
			nameLabel.text = isCharacter ? CharacterDataManager.GetCharacterName(id) : (null != equip ? equip.name : string.Empty);
		if (null != countLabel)
			countLabel.text = string.Format("{0}/{1}", haveCount, needCount);
		if (null != summonButton)
			summonButton.gameObject.SetActive(true);
		if (null != resultObject)
			resultObject.SetActive(false);
	}

	private void ShowResult()
	{
		if (null != summonButton)
			summonButton.gameObject.SetActive(false);
		if (null != countLabel)
			countLabel.text = string.Empty;
		if (null != resultObject)
			resultObject.SetActive(true);
	}

	[NGUIEventHandler]
	void OnClickSummon()
	{
		// Refuses when fewer pieces are held than needed, or when nothing is needed (0, as after
		// ShowExclusiveItemResult). For example, 35 held of 50 shows the message and sends no
		// request.
		if (haveCount_ < needCount_ || needCount_ <= 0)
		{
			PopupUI.instance.ShowOk(Localization.Localize("SUMMONS_POPUP_NOT_ENOUGH"));
			return;
		}

		StringBuilder sb = new StringBuilder(64);
		// Every kind other than character goes to summonequipment, with the id sent as item_id.
		if (REWARD_TYPE.SUMMON_CHARACTER == type_)
			sb.Append("summoncharacter?sid=").Append(FriendManager.instance.myData.sid).Append("&ctype=").Append(id_);
		else
			sb.Append("summonequipment?sid=").Append(FriendManager.instance.myData.sid).Append("&item_id=").Append(id_);
		WWWUtil.instance.Get(sb.ToString(), gameObject, "OnSuccessSummon", "OnFailSummon", true, false, true);
	}

	void OnSuccessSummon(string text)
	{
		long sn = 0;
		// Count left if the reply has no cnt: held minus needed, for example 60 - 50 = 10.
		int left = haveCount_ - needCount_;
		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if (!JsonUtil.IsPropertyToken(reader))
				continue;
			// Either csn or isn fills the same serial; it stays 0 if the reply carries neither.
			if (JsonUtil.IsPropertyName(reader, "csn") || JsonUtil.IsPropertyName(reader, "isn"))
				sn = JsonUtil.GetValueLong(reader);
			else if (JsonUtil.IsPropertyName(reader, "cnt"))
				left = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "mission_list"))
				MissionManager.UpdateMissionList(reader, true, true);
		}
		reader.Close();

		if (REWARD_TYPE.SUMMON_CHARACTER == type_)
		{
			// The new character starts with only its serial, its character id and the new flag
			// set.
			CharacterData data = new CharacterData();
			data.csn = sn;
			data.character = id_;
			data.isNew = true;
			FriendManager.instance.AddMyCharacter(data);
			FriendManager.instance.AddCharacterSummons(id_, left, false);
			CyraVan.GetChar(sn, id_);
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_SUMMONS_CHARACTER_UPDATE));
		}
		else
		{
			FriendManager.instance.AddInventory(sn, id_, true, false);
			FriendManager.instance.AddEquipmentSummons(id_, left, false);
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_SUMMONS_EQUIPMENT_UPDATE));
		}
		// The held count follows the reply. Manage flag 1 is set before the general UI_UPDATE
		// broadcast.
		haveCount_ = left;
		SharedData.isManageClear[1] = true;
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
		ShowResult();
	}

	void OnFailSummon(string reason)
	{
		// A shortage of pieces reuses the same message as the local check, and a full inventory
		// gets ERROR37. Any other reason is shown inside ERROR4.
		switch (reason)
		{
		case "not-enough-summon-item":
			PopupUI.instance.ShowOk(Localization.Localize("SUMMONS_POPUP_NOT_ENOUGH"));
			break;
		case "not-enough-inventory-slot":
			PopupUI.instance.ShowOk(Localization.Localize("ERROR37"));
			break;
		default:
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), reason));
			break;
		}
	}

	[NGUIEventHandler]
	void OnClickClose()
	{
		OnClose();
	}

	public bool OnEscapeMessage()
	{
		OnClose();
		return true;
	}

	protected override void OnClose()
	{
		// Releases the back key that Open registered before the base close.
		LobbySceneBase.RemoveEscapeUI(this);
		base.OnClose();
	}
}
