/*
 * Popup listing the costumes a selection ticket of a given type can grant. Show registers escape
 * handling and stores the type and listener. While m_isUpdate is false, the next Update subscribes
 * to slot selection, disables the select button, builds the sorted owned-character list and
 * requests the costume list. The reply is parsed into CatalogueSlotData items for the grid.
 * Selecting a slot previews the character in that costume, shows its stats and owned state, and
 * decides between the select button and the owned label. Confirming sends the costume id and
 * character csn to the listener. OnSuccessGetCostume then applies the skin, broadcasts
 * UI_COSTUME_CHANGE, shows a message and logs the choice.
 */
using UnityEngine;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class SelectCostumePopup : AbstractPopupUI<SelectCostumePopup>, IEscapeListener
{
	public LobbyCharacterView m_characterView;
	public UICustomGrid m_grid;
	public GameObject m_prefab;
	public CostumeSkinStatus m_skinStatus;
	public UIButton m_selectButton;
	public GameObject m_ownedLabel;
	GameObject _objMessageSlot = null;
	CatalogueSlotData nowSlot = null;
	List<CharacterData> myCharacterList = new List<CharacterData>();

	REWARD_TYPE m_costumeType;
	/// <summary>
	/// While this is false, the next Update runs the one-time load and sets it true.
	/// </summary>
	public bool m_isUpdate = false;

	bool IEscapeListener.OnEscapeMessage()
	{
		OnClose();
		return false;
	}
	
	public static void OnShow(REWARD_TYPE type, GameObject eventListener = null, string methodName = "")
	{
		instance.Show(type, eventListener, methodName);
	}

	public static void OnSuccessGetCostume(long csn, int costume_id, int costume_grade)
	{
		instance.ShowGetCostumePopup(csn, costume_id, costume_grade);
	}

	protected override void OnClose()
	{
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_COSTUME_SELECT_SLOT, gameObject);
		}
		// Closing unsubscribes from slot selection and clears the grid, the character list, the
		// listener and the method name.
		m_grid.Clear();
		myCharacterList.Clear();
		_objMessageSlot = null;
		methodName_ = string.Empty;

		base.OnClose();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		LobbySceneBase.RemoveEscapeUI(this);
	}

	void Update()
	{
		if (!m_isUpdate)
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_COSTUME_SELECT_SLOT, gameObject, "OnSelectSlot");

			m_selectButton.isEnabled = false;

			SetMyCharacterList();
			SendSelectCostumeList();

			m_isUpdate = true;
		}
	}

	void Show(REWARD_TYPE type, GameObject eventListener = null, string methodName = "")
	{
		LobbySceneBase.AddEscapeUI(this);

		m_costumeType = type;
		_objMessageSlot = eventListener;
		OnShow(eventListener, methodName);
	}

	void ShowGetCostumePopup(long csn, int costume_id, int costume_grade)
	{
		if (nowSlot != null)
		{
			// skinIdx changes only for a non-zero csn that matches and the same costume id. The
			// change event and message go out either way.
			if(nowSlot.cData.csn != 0 && nowSlot.cData.csn == csn && nowSlot.costume_Id == costume_id)
			{
				nowSlot.cData.skinIdx = nowSlot.costume_Id;
			}
			var evt = new CustomEventObj(CustomEventObj.UI_COSTUME_CHANGE);
			evt.arguments.Add("data", nowSlot.costume_Id);
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(evt);

			var text = string.Format(Localization.Localize("COSTUME08"), CharacterDataManager.GetCharacterName(nowSlot.costume_Id, 0));
			PopupUI.instance.ShowOk(text, gameObject, "OnClose");

			var logList = new List<CyraVanCostumeData>(1);
			// The log entry records the costume id, the grade owned before, and the granted grade.
			logList.Add(new CyraVanCostumeData(costume_id, nowSlot.detail.owned_grade, costume_grade));
			CyraVan.SelectCostumeTicket(csn, logList);
		}
		else
		{
			Debug.LogError("nowSlot has null.");
		}
	}

	void SetMyCharacterList()
	{
		myCharacterList.AddRange(FriendManager.instance.myData.character_list);
		myCharacterList.Sort(SortByLevel);
		// The final order comes from this second sort: equipped slot first, then
		// CommonUtil.SortByGrade.
		myCharacterList.Sort(SortByGradeUp);
	}

	CharacterData GetCostumeCharacterData(int id)
	{
		return myCharacterList.Find((CharacterData cd) => cd.character == id);
	}

	[NGUIEventHandler]
	void OnClickClose()
	{
		OnClose();
	}

	void OnClickSelectCharacter()
	{
		if (nowSlot != null)
		{
			var text = string.Format(Localization.Localize("COSTUME07"), CharacterDataManager.GetCharacterName(nowSlot.costume_Id, 0));
			// OK on this confirmation calls OnSendReadMessage.
			PopupUI.instance.ShowOkCancel(text, gameObject, "OnSendReadMessage", string.Empty);
		}
		else
		{
			Debug.LogError("nowSlot has null.");
		}
	}

	//Event
	void OnSelectSlot(CustomEventObj evt)
	{
		var slot = (CatalogueSlotData)evt.arguments["data"];
		if (slot != null)
		{
			nowSlot = slot;
			m_characterView.LoadCharacter(1, slot.character_id, true, false, slot.costume_Id, false, 0);
			m_skinStatus.SetSkinIndex(slot.costume_Id, slot.detail.grade);
			m_skinStatus.SetOwnState(slot.detail.owned_yn, slot.detail.owned_grade);

			if(slot.detail != null)
			{
				m_selectButton.isEnabled = true;
				// The button shows when the costume is not owned or the offered grade is higher.
				// Owning grade 2 with grade 3 offered shows the button; owning grade 3 with grade
				// 3 offered shows the owned label.
				bool hasUpgradeSkin = slot.detail.grade > slot.detail.owned_grade;
				m_selectButton.gameObject.SetActive(!slot.detail.owned_yn || hasUpgradeSkin);
				m_ownedLabel.SetActive(slot.detail.owned_yn && !hasUpgradeSkin);
			}
			else
			{
				m_selectButton.gameObject.SetActive(false);
				m_ownedLabel.SetActive(false);
			}

			for (int idx = 0; idx < m_grid.GetItemCount(); idx++)
			{
				CatalogueSlotData data = (CatalogueSlotData)m_grid.GetItemObject(idx);
				if (data != null)
				{
					// Every grid item's data gets its flag, so slots drawn later show the right
					// selection.
					data.isSelect = data == slot;
				}
			}
		}
		else
		{
			Debug.LogError("slot has null.");
		}
	}

	void OnSendReadMessage()
	{
		if (nowSlot != null)
		{
			if (_objMessageSlot != null)
			{
				Hashtable args = new Hashtable();
				args.Add("costume_id", nowSlot.costume_Id);
				args.Add("csn", nowSlot.cData.csn);
				// The listener receives costume_id and csn under the method name stored by the
				// base OnShow. DontRequireReceiver keeps a missing handler from raising an error.
				_objMessageSlot.SendMessage(methodName_, args, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				Debug.LogError("_objMessageSlot has null.");
			}
		}
		else
		{
			Debug.LogError("nowSlot has null.");
		}
	}

	CatalogueSlotData CreateSlotData(int costume_id, bool owned_yn, int costume_grade, int owned_grade)
	{
		var cat_detail = new CatalogueSlotData();
		cat_detail.isFirstSlot = false;
		cat_detail.isSelect = false;
		cat_detail.detail = new CatalogueDetailData();
		cat_detail.detail.costume_id = costume_id;
		cat_detail.detail.owned_yn = owned_yn;
		cat_detail.detail.grade = costume_grade;
		cat_detail.detail.owned_grade = owned_grade;
		// cData is the player's character matching the costume's character id. If there is none, a
		// stand-alone record is created with the default max level and that character id.
		cat_detail.cData = myCharacterList.Find((CharacterData cd) => cd.character == cat_detail.character_id);
		if (cat_detail.cData == null)
		{
			cat_detail.cData = new CharacterData();
			cat_detail.cData.level = CommonConst.DefaultMaxCharacterLevel;
			cat_detail.cData.character = cat_detail.character_id;
		}
		return cat_detail;
	}

	//Http
	void SendSelectCostumeList()
	{
		StringBuilder sb = new StringBuilder(100);
		// The resulting query is getcostumeselectticketdisplay?sid=<sid>&msgtype=<type as int>.
		sb.Append("getcostumeselectticketdisplay?sid=").Append(FriendManager.instance.myData.sid);
		sb.Append("&msgtype=").Append((int)m_costumeType);
		WWWUtil.instance.Get(sb.ToString(), gameObject, "OnSuccessSelectCostumeList", "OnFailSelectCostumeList", true, false, true);
	}

	void OnSuccessSelectCostumeList(string text)
	{
		var list = new List<object>();

		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			// Tokens are skipped until the costume_list property; the inner loop then reads that
			// array.
			if (!JsonUtil.IsPropertyToken(reader) || !JsonUtil.IsPropertyName(reader, "costume_list"))
			{
				continue;
			}

			int costume_id = 0;
			int costume_grade = 0;
			bool owned_yn = false;
			int owned_grade = 0;

			while (reader.Read())
			{
				// ArrayEnd ends the list and ObjectStart resets the fields, so missing keys
				// default to 0 or false. ObjectEnd emits one slot from the values read.
				if ("ArrayEnd" == reader.Token.ToString())
				{
					break;
				}
				else if ("ObjectStart" == reader.Token.ToString())
				{
					costume_id = 0;
					costume_grade = 0;
					owned_yn = false;
					owned_grade = 0;
				}
				else if ("ObjectEnd" == reader.Token.ToString())
				{
					list.Add(CreateSlotData(costume_id, owned_yn, costume_grade, owned_grade));
				}
				else if (JsonUtil.IsPropertyToken(reader))
				{
					if (JsonUtil.IsPropertyName(reader, "costume_id"))
					{
						costume_id = JsonUtil.GetValueInt(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "grade"))
					{
						costume_grade = JsonUtil.GetValueInt(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "owned_yn"))
					{
						owned_yn = JsonUtil.GetValueBoolean(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "owned_grade"))
					{
						owned_grade = JsonUtil.GetValueInt(reader);
					}
				}
			}
		}
		reader.Close();

		m_grid.SetDataList(m_prefab, list);
	}

	void OnFailSelectCostumeList(string text)
	{
		// On failure, the server text is shown, and OK calls OnRefreshUI.
		PopupUI.instance.ShowOk(text, gameObject, "OnRefreshUI");
	}

	//Static
	static int GetUsingSlot(long csn)
	{
		// Outside the UserInfo scene, the slot comes from the player's data: main csn gives 1,
		// slot2csn 2, slot3csn 3, anything else 0. In that scene UserInfoMain decides.
		if (!LobbySceneBase.IsCurrentScene(LobbyScene.UserInfo))
		{
			//현재 장착되어있는지 적용
			if (csn == FriendManager.instance.myData.csn)
			{
				return 1;
			}
			else if (csn == FriendManager.instance.myData.slot2csn)
			{
				return 2;
			}
			else if (csn == FriendManager.instance.myData.slot3csn)
			{
				return 3;
			}
			else
			{
				return 0;
			}
		}
		else
		{
			return UserInfoMain.instance.GetUsingSlot(csn);
		}
	}

	static int SortByLevel(object l_value, object r_value)
	{
		CharacterData l_data = (CharacterData)l_value;
		CharacterData r_data = (CharacterData)r_value;

		int l_slot = GetUsingSlot(l_data.csn);
		int r_slot = GetUsingSlot(r_data.csn);

		// Equipped characters come first in slot order 1, 2, 3, with unequipped ones last. For
		// example, with l_slot 0 and r_slot 2 the checks reach r_slot == 2 and return 1, so the
		// right one comes first.
		if (l_slot != r_slot)
		{
			if (l_slot == 1)
			{
				return -1;
			}
			else if (r_slot == 1)
			{
				return 1;
			}
			else if (l_slot == 2)
			{
				return -1;
			}
			else if (r_slot == 2)
			{
				return 1;
			}
			else if (l_slot == 3)
			{
				return -1;
			}
			else if (r_slot == 3)
			{
				return 1;
			}
		}

		int l_grade = CharacterDataManager.GetCharacterGrade(l_data.character);
		int r_grade = CharacterDataManager.GetCharacterGrade(r_data.character);

		// Equal slots fall through to level descending, then character grade descending, then
		// enchant level descending, then name ascending.
		if (l_data.level > r_data.level)
		{
			return -1;
		}
		else if (l_data.level < r_data.level)
		{
			return 1;
		}

		if (l_grade > r_grade)
		{
			return -1;
		}
		else if (l_grade < r_grade)
		{
			return 1;
		}

		if (l_data.enchant_lv > r_data.enchant_lv)
		{
			return -1;
		}
		else if (l_data.enchant_lv < r_data.enchant_lv)
		{
			return 1;
		}

		return string.Compare(CharacterDataManager.GetCharacterName(l_data.character, 0), CharacterDataManager.GetCharacterName(r_data.character, 0));
	}

	static int SortByGradeUp(object l_value, object r_value)
	{
		CharacterData l_data = (CharacterData)l_value;
		CharacterData r_data = (CharacterData)r_value;

		int l_slot = GetUsingSlot(l_data.csn);
		int r_slot = GetUsingSlot(r_data.csn);

		if (l_slot != r_slot)
		{
			if (l_slot == 1)
			{
				return -1;
			}
			else if (r_slot == 1)
			{
				return 1;
			}
			else if (l_slot == 2)
			{
				return -1;
			}
			else if (r_slot == 2)
			{
				return 1;
			}
			else if (l_slot == 3)
			{
				return -1;
			}
			else if (r_slot == 3)
			{
				return 1;
			}
		}

		// Equal slots are ordered by CommonUtil.SortByGrade.
		return CommonUtil.SortByGrade(l_data, r_data);
	}
}
