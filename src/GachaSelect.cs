/*
 * Lets the player redeem a character-select ticket. Show stores the message serial and reward
 * type, then asks the server for the selectable character IDs. The reply fills a grid of
 * SelectCharacterSlot items, and a slot click stores the chosen ID and fills the stat panel. The
 * select button opens GachaSelectPopup, whose confirmation calls SendUseMonsterSelectTicket; that
 * reply closes the popup, adds the new character, tells the message list to drop the message and
 * shows the reward screen. The horizontal flag picks the grid and layout, and whether slots sort
 * by recommendation or by grade.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using UnityEngine;
using gu3.Localization;
using LitJson;

public class GachaSelect : AbstractPopupUI<GachaSelect>, IEscapeListener
{
	/// <summary>
	/// Serializable so the stat panel's widgets can be assigned as one group in the Inspector;
	/// UpdateUICharacterInfo is the only code here that writes them.
	/// </summary>
	[Serializable]
	public class CharacterInfoUI
	{
		public UILabel _labelName;
		public LobbyCharacterView _viewPort;
		public UIImageGauge _imgGuageGrade;
		public UILabel _labelAttackType;
		public UILabel _labelHP;
		public UILabel _labelAtk;
		public UILabel _labelDef;
		public MyCharacterSkillIcons _skillIcons;
	}

	/// <summary>
	/// Every list operation goes through this property, so the grid used always matches the layout
	/// chosen in the last OnShow.
	/// </summary>
	private UIGrid _grid { get { return _horizontal ? _gridCharacterList : _gridCharacterList_Vertical; } }
	public UIGrid _gridCharacterList;
	public UIGrid _gridCharacterList_Vertical;
	public GameObject _objHorizontal;
	public GameObject _objVertical;
	public GameObject _prefabCharacterSlot;
	public GachaSelect.CharacterInfoUI _characterInfoUI;
	public UIButton _buttonSelect;
	public GachaSelectPopup _gachaSelectPopup;

	public UICustomCheckbox[] recommendTab;
	/// <summary>
	/// Passed to each slot to decide its recommend marker and the recommend-first sort; UpdateUI
	/// forces NONE in the vertical layout.
	/// </summary>
	CHARACTER_RECOMMEND _recommendType = CHARACTER_RECOMMEND.DUNGEON;
	/// <summary>
	/// Starts at 1, and ClickTab ignores a click on the current index, so a click on tab 1 does
	/// nothing until another tab has been chosen.
	/// </summary>
	int _tabIdx = 1;

	public UILabel titleLabel;
	public UILabel noticeLabel;

	/// <summary>
	/// Receives RemoveMessage or SendGetMessageList through SendMessage once the ticket request
	/// succeeds or fails.
	/// </summary>
	private GameObject _objMessageListUI;
	/// <summary>
	/// Serial of the ticket message; sent as sn when the ticket is used.
	/// </summary>
	private long _messageSN;
	private int _selectedCharacterID;
	public int SelectedCharacterID { get { return _selectedCharacterID; } }
	/// <summary>
	/// Null until the info reply arrives and again after closing; UpdateUICharacterList does
	/// nothing while it is null.
	/// </summary>
	private int[] _arrCharacterIDs;
	private REWARD_TYPE _rewardType;

	private bool _horizontal = true;

	public static void Show(long messageSN, REWARD_TYPE rewardType, GameObject objMessageListUI, bool horizontal)
	{
		instance.OnShow(messageSN, rewardType, objMessageListUI, horizontal);
	}

	/// <summary>
	/// Called by a slot's OnClick; the select button is enabled here and disabled again only by
	/// Awake and OnClickClose.
	/// </summary>
	public void SetSelectedCharacter(int selectedCharacter)
	{
		_selectedCharacterID = selectedCharacter;
		UpdateUICharacterInfo();
		_buttonSelect.isEnabled = true;
	}

	// IEscapeListener

	public bool OnEscapeMessage()
	{
		// Escape closes the popup the same way as the close button, resetting the stored
		// selection.
		OnClickClose();
		return true;
	}

    #region MonoBehaviour functions

    /// <summary>
    /// The select button starts disabled so nothing can be submitted before a slot is clicked.
    /// </summary>
    void Awake()
	{
		_messageSN = 0;
		_selectedCharacterID = 0;
		_buttonSelect.isEnabled = false;
	}

	void OnEnable()
	{
		// Registration here and removal in OnDisable keep the escape handler active only while the
		// popup object is enabled.
		LobbySceneBase.AddEscapeUI(this);
		recomputeCheckBox();
	}

	/// <summary>
	/// Packs the active recommend tabs left to right: each tab is placed at the running x, then x
	/// grows by its widget width plus a 5-unit gap. With two active tabs 100 and 80 wide, they land
	/// at x = 0 and x = 105; inactive tabs keep their position and take no space.
	/// </summary>
	void recomputeCheckBox()
	{
		float vPos = 0;
		float height = 5;
		for (int n = 0; n < recommendTab.Length; n++)
		{
			if (recommendTab[n].gameObject.activeInHierarchy == false)
				continue;
			Vector3 vTemp = recommendTab[n].transform.localPosition;
			vTemp.x = vPos;
			recommendTab[n].transform.localPosition = vTemp;
			Bounds bd = NGUIMath.CalculateRelativeWidgetBounds(recommendTab[n].gameObject.transform);
			vPos += bd.size.x + height;
		}
	}

	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}

	#endregion
	#region Events

	void OnClickClose()
	{
		// Clearing the ID array makes list rebuilds no-ops until the next server reply, and a zero
		// selection blanks the stat panel the next time it is drawn.
		_messageSN = 0;
		_selectedCharacterID = 0;
		_arrCharacterIDs = null;
		_buttonSelect.isEnabled = false;

		base.OnClose();
	}

	void OnClickSelectCharacter()
	{
		// Confirmation is handed to the popup; only its submit button runs
		// SendUseMonsterSelectTicket, using the selection as it is at that moment.
		_gachaSelectPopup.Show(_selectedCharacterID, SendUseMonsterSelectTicket);
	}

	#endregion
	#region Protected

	/// <summary>
	/// Callback type for the popup's submit; it takes no arguments, so the receiver reads its own
	/// state.
	/// </summary>
	public delegate void OnEventSubmitCharacter();

	protected void OnShow(long messageSN, REWARD_TYPE rewardType, GameObject objMessageListUI, bool horizontal)
	{
		base.OnShow();

		// The title is blanked so nothing stale shows while waiting for the server; UpdateUI sets
		// it once the character list arrives.
		titleLabel.SetText(string.Empty);

		_objMessageListUI = objMessageListUI;
		_messageSN = messageSN;
		_selectedCharacterID = 0;
		_rewardType = rewardType;
		_horizontal = horizontal;

        // Layout, labels and list are set up in UpdateUI after the reply, so the popup is open but
        // empty until then.
        SendGetMonsterSelectTicketInfo();
	}
	#endregion
	#region Protected - Functions

	void UpdateUI()
	{
		_objHorizontal.SetActive(_horizontal);
		_objVertical.SetActive(!_horizontal);

		// The vertical layout shows no recommendations: slots get NONE and the list is sorted by
		// grade instead.
		if (_horizontal == false)
			_recommendType = CHARACTER_RECOMMEND.NONE;

		string[] deleteText = { Localization.Localize("DELETE_TEXT3") };

		string title = CommonUtil.GetStringRewardTextOfSubString(_rewardType, 1, 1, null, deleteText);
		titleLabel.SetText(title);
		// Only these five reward types set the notice; for any other type noticeLabel keeps its
		// current text.
		if (_rewardType == REWARD_TYPE.CHARACTER_SELECT_EVENT_BEYOND || _rewardType == REWARD_TYPE.CHARACTER_SELECT_BEYOND_40 || _rewardType == REWARD_TYPE.CHARACTER_SELECT_BEYOND_40_ADVENTURER )
		{
            noticeLabel.SetText(Localization.LocalizeStatic("GACHASELECT5"));
		}
		else if (_rewardType == REWARD_TYPE.CHARACTER_SELECT_BEYOND_30)
		{
            noticeLabel.SetText(Localization.LocalizeStatic("GACHASELECT6"));
		}
        else if (_rewardType == REWARD_TYPE.CHARACTER_SELECT_IMMORTAL_7)
        {
            // The notice is filled with the immortal max level and enchant level, the same values
            // UpdateUICharacterInfo uses for this type.
            string noticeLabelText = string.Format(Localization.LocalizeStatic("GACHASELECT7"),
                CommonConst.BreakLimitImmortalCharacterMaxLevel, CommonConst.BreakLimitImmortalEnchantLevel);
            noticeLabel.SetText(noticeLabelText);
        }

		UpdateUICharacterInfo();
		UpdateUICharacterList();
	}

	void UpdateUICharacterInfo()
	{
		// Zero means no selection: the panel is blanked and the grade gauge is given 0.
		if (_selectedCharacterID == 0)
		{
			_characterInfoUI._viewPort.SetCharacterBackgroundImageByGrade(0);
			_characterInfoUI._labelName.text = string.Empty;
			_characterInfoUI._imgGuageGrade.SetCountForCharacterGrade(_selectedCharacterID);
			_characterInfoUI._labelAttackType.text = string.Empty;
			_characterInfoUI._labelHP.text = string.Empty;
			_characterInfoUI._labelAtk.text = string.Empty;
			_characterInfoUI._labelDef.text = string.Empty;
			_characterInfoUI._skillIcons.Clear();
		}
		else
		{
			_characterInfoUI._viewPort.LoadCharacter(1, _selectedCharacterID, true);
			// Stats are previewed at the level and enchant the ticket grants: the default max
			// level with enchant 0, unless a reward type below raises the level, the enchant or
			// both. CHARACTER_SELECT_BEYOND_30 keeps the default level but uses the max enchant.
			int maxLevel = CommonConst.DefaultMaxCharacterLevel;
			int enchantLevel = 0;
			if (_rewardType == REWARD_TYPE.CHARACTER_SELECT_EVENT_BEYOND)
			{
				// 비욘드
				maxLevel = CommonConst.BeyondCharacterMaxLevel;
				enchantLevel = CommonConst.MaxEnchantLevel;
			}
			else if (_rewardType == REWARD_TYPE.CHARACTER_SELECT_BEYOND_30)
			{
				maxLevel = CommonConst.DefaultMaxCharacterLevel;
				enchantLevel = CommonConst.MaxEnchantLevel;
			}
			else if (_rewardType == REWARD_TYPE.CHARACTER_SELECT_BEYOND_40 || _rewardType == REWARD_TYPE.CHARACTER_SELECT_BEYOND_40_ADVENTURER)
			{
				// 브레이크
				maxLevel = CommonConst.BreakLimitMaxLevel;
				enchantLevel = CommonConst.MaxEnchantLevel;
			}
            else if (_rewardType == REWARD_TYPE.CHARACTER_SELECT_IMMORTAL_7)
            {
                // 불멸의 용사, 오염된 수호의 정령
                maxLevel = CommonConst.BreakLimitImmortalCharacterMaxLevel;
                enchantLevel = CommonConst.BreakLimitImmortalEnchantLevel;
            }

			_characterInfoUI._labelName.text = "LV" + maxLevel;
			_characterInfoUI._labelAttackType.text = Localization.Localize("ATKTYPE" + (int)CharacterDataManager.GetCharacterAttackType(_selectedCharacterID));
			// Base stats at maxLevel are computed first and ApplyEnchantStatus then adjusts the
			// same struct in place, so the labels show the enchanted values.
			sStatusData status = CharacterDataManager.GetStatusData(-1, _selectedCharacterID, maxLevel, CharacterType.Player, false);
            CharacterDataManager.ApplyEnchantStatus(_selectedCharacterID, enchantLevel, ref status);
			_characterInfoUI._labelHP.text = status.hp.ToString();
			_characterInfoUI._labelAtk.text = status.atk.ToString();
			_characterInfoUI._labelDef.text = status.def.ToString();
			_characterInfoUI._skillIcons.UpdateUI(null, _selectedCharacterID, 0, maxLevel, maxLevel);

			// Stopping by name before starting again means quick clicks across slots leave only
			// the latest voice pending; both calls must use the string form for the stop to match.
			StopCoroutine("startVoice");
			StartCoroutine("startVoice", _selectedCharacterID);
			
		}
	}

	IEnumerator startVoice(int characterID)
	{
		// The half-second delay lets a newer click cancel this voice before anything plays.
		yield return new WaitForSeconds(0.5f);

		NGUITools.StopSound();

		int grade = CharacterDataManager.GetCharacterGrade(characterID);
		bool isPet = CharacterDataManager.GetPetData(characterID) != null;

		// Voices play only for pets or grade 6 and up; non-pets get a random suffix _01, _02 or
		// _03, because Random.Range with int bounds excludes the upper bound 4.
		if (isPet || grade >= 6)
		{
			string voice = CharacterDataManager.GetCharacterVoice(characterID);
			if(!isPet)
				voice += string.Format("_0{0}", UnityEngine.Random.Range(1, 4));
			AudioManager.PlayVoice(voice);
		}
	}

	void UpdateUICharacterList()
	{
		if (_arrCharacterIDs == null)
			return;

		// The grid is rebuilt from scratch each time, one slot per ID, so a tab change simply
		// reruns this method.
		_grid.Clear();
		for (int i = 0; i < _arrCharacterIDs.Length; i++)
		{
			GameObject objCharacterSlot = _grid.Add(_prefabCharacterSlot);
            CommonUtil.ChangeLayer(objCharacterSlot, gameObject.layer);
			// Each slot keeps a reference back to this popup for its click and cursor handling,
			// plus the recommend type that the sort below reads.
			objCharacterSlot.GetComponent<SelectCharacterSlot>().SetData(_arrCharacterIDs[i], this, _recommendType);
		}
		
		if(_horizontal)
			_grid.Sort(SortByRecommend);
		else
			_grid.Sort(SortByGrade);

		_grid.Reposition();
		// Assumes the grid's parent holds a UIScrollView; the scroll is reset to its start after
		// each rebuild.
		var vp = _grid.transform.parent.GetComponent<UIScrollView>();
		vp.ResetPosition();
	}

	void ClickTab(ClickRecommendTab tab)
	{
		int tabIndex = tab.tabIndex;
		// Clicking the active tab is ignored, so the list isn't rebuilt needlessly.
		if (_tabIdx == tabIndex)
		{
			return;
		}
		_tabIdx = tabIndex;
		_recommendType = tab.recommendTab;
		OpenTab(_tabIdx, tab.checkObj);
	}

	/// <summary>
	/// Checks only the box at tabIdx; the list is rebuilt only when a checkbox is passed, as
	/// ClickTab does, so a call without one changes the marks but not the slots.
	/// </summary>
	void OpenTab(int tabIdx, UICustomCheckbox checkbox = null)
	{
		for (int n = 0; n < recommendTab.Length; n++)
		{
			recommendTab[n].isChecked = (n == tabIdx);
			if (n == tabIdx && checkbox != null)
			{
				checkbox.isChecked = true;
				UpdateUICharacterList();
			}
		}
	}

	/// <summary>
	/// Recommended slots come first, then ascending ID; e.g. IDs 300 (recommended), 100 and 200
	/// sort as 300, 100, 200.
	/// </summary>
	public static int SortByRecommend(Transform a, Transform b)
	{
		var slotA = a.GetComponent<SelectCharacterSlot>();
		var slotB = b.GetComponent<SelectCharacterSlot>();

		if (slotA.GetRecommend() && !slotB.GetRecommend())
			return -1;
		else if (!slotA.GetRecommend() && slotB.GetRecommend())
			return 1;

		if (slotA.GetID() < slotB.GetID())
			return -1;
		else if (slotA.GetID() > slotB.GetID())
			return 1;

		return 0;
	}

	/// <summary>
	/// Higher grade first, then ascending ID among equal grades; grades are looked up again for
	/// each comparison.
	/// </summary>
	public static int SortByGrade(Transform a, Transform b)
	{
		var slotA = a.GetComponent<SelectCharacterSlot>();
		var slotB = b.GetComponent<SelectCharacterSlot>();

		if (CharacterDataManager.GetCharacterGrade(slotA.GetID()) > CharacterDataManager.GetCharacterGrade(slotB.GetID()))
			return -1;
		else if (CharacterDataManager.GetCharacterGrade(slotA.GetID()) < CharacterDataManager.GetCharacterGrade(slotB.GetID()))
			return 1;

		if (slotA.GetID() < slotB.GetID())
			return -1;
		else if (slotA.GetID() > slotB.GetID())
			return 1;

		return 0;
	}
	#endregion

	#region Web - GetMonsterSelectTicketInfo
	private void SendGetMonsterSelectTicketInfo()
	{
		// 서버에 요청
		StringBuilder sbUrl = new StringBuilder(50);
		// The reward type is sent as its integer value; the handler names are passed as strings,
		// so renaming those methods means updating these strings.
		sbUrl.Append("getmonsterselectticketinfo?sid="). Append(FriendManager.instance.myData.sid);
		sbUrl.Append("&msgtype="). Append((int)_rewardType);
		WWWUtil.instance.Get(sbUrl.ToString(), gameObject, "onSuccessGetMonsterSelectTicketInfo", "onFailedGetMonsterSelectTicketInfo", true);
	}

	void onSuccessGetMonsterSelectTicketInfo(string data)
	{
		// Any property other than ticket_info is skipped; a reply without it gives an empty list
		// and an empty grid.
		List<int> listCharacterIDs = new List<int>(20);

		JsonReader reader = new JsonReader(data);
		while (reader.Read())
		{
			if (JsonUtil.IsObjectStartToken(reader))
			{

			}
			else if (JsonUtil.IsObjectEndToken(reader))
			{
				continue;
			}
			else if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "ticket_info"))
				{
					// ParseCharacterList consumes the reader up to the array's end, and this loop
					// then continues with the tokens after it.
					ParseCharacterList(reader, ref listCharacterIDs);
				}
			}

		}
		reader.Close();

		_arrCharacterIDs = listCharacterIDs.ToArray();
		UpdateUI();
	}

	/// <summary>
	/// Builds the ID list from an array of objects: array start clears the list, each object starts
	/// at ID 0, ctype sets it and the object end appends it. So [{ctype:101},{ctype:205}] gives
	/// 101, 205, and an object without ctype adds 0.
	/// </summary>
	void ParseCharacterList(JsonReader reader, ref List<int> listCharacterIDs)
	{
		int characterID = 0;
		while (reader.Read())
		{
			if (JsonUtil.IsArrayStartToken(reader))
			{
				listCharacterIDs.Clear();
			}
			else if (JsonUtil.IsArrayEndToken(reader))
			{
				// The first array end stops the parse, with that token already consumed.
				break;
			}
			else  if (JsonUtil.IsObjectStartToken(reader))
			{
				characterID = 0;
			}
			else if (JsonUtil.IsObjectEndToken(reader))
			{
				listCharacterIDs.Add(characterID);
			}
			else if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "ctype"))
				{
					characterID = JsonUtil.GetValueInt(reader);
				}
                else if (JsonUtil.IsPropertyName(reader, "grade"))
                {
                }
			}
		}
	}

	void onFailedGetMonsterSelectTicketInfo(string reason)
	{
		// The OK button is wired to a LoadTitle message on this object; the server's reason is
		// shown inside the ERROR4 text.
		PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), reason), gameObject, "LoadTitle");
	}
	#endregion

	#region Web - UseMonsterSelectTicket
	void SendUseMonsterSelectTicket()
	{
		// 서버에 요청
		StringBuilder sbUrl = new StringBuilder(50);
		sbUrl.Append("usemonsterselectticket?sid="). Append(FriendManager.instance.myData.sid);
		sbUrl.Append("&sn="). Append(_messageSN);
		sbUrl.Append("&ctype="). Append(_selectedCharacterID);

		WWWUtil.instance.Get(sbUrl.ToString(), gameObject, "onSuccessUseMonsterSelectTicket", "onFailedUseMonsterSelectTicket", true, true);
	}

	void onSuccessUseMonsterSelectTicket(string data)
	{
		// The popup closes before parsing, so it closes even if the reply carries no character.
		base.OnClose();

		long csn = 0;
		bool isFirstGetCharacter = false;
		CharacterData myNewCharacter = null;
		JsonReader reader = new JsonReader(data);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "mission_list"))
				{
					MissionManager.UpdateMissionList(reader, true);
				}
				else if (JsonUtil.IsPropertyName(reader, "character"))
				{
					ParseRewardCharacter(reader, out myNewCharacter, out isFirstGetCharacter);
				}
				else if (JsonUtil.IsPropertyName(reader, "sn"))
				{
					// The top-level sn becomes csn and is what the message list is told to remove;
					// the csn inside character is read by ParseRewardCharacter, since that method
					// consumes the whole character object.
					csn = JsonUtil.GetValueLong(reader);
				}
			}
		}
		reader.Close();

		// The character is added to the roster only with a csn other than -1; the new-history flag
		// is set first when the server reports a first acquisition.
		if (myNewCharacter != null && myNewCharacter.csn != -1L)
		{
			if (isFirstGetCharacter)
				CharacterDataManager.SetHistoryNew(myNewCharacter.character, true);

			FriendManager.instance.AddMyCharacter(myNewCharacter);
			CyraVan.SelectCharacterTicket(csn, myNewCharacter.csn, myNewCharacter.character, myNewCharacter.grade);
		}

		_objMessageListUI.SendMessage("RemoveMessage", csn);

		string reward = Localization.instance.Get("GACHASELECTREWARD" + (int)_rewardType);

        // The reward screen needs only a parsed character object; it uses the reward-type text and
        // the enchant level from the reply.
        if (myNewCharacter != null)
            RewardCharacterUI.ShowCharacterSelect(_rewardType,myNewCharacter.character, reward, myNewCharacter.enchant_lv);
	}

	/// <summary>
	/// Fills a fresh CharacterData from the object's properties until the first object end;
	/// unlisted properties are ignored, unset fields keep their defaults, and isFirstGetCharacter
	/// stays false unless new_char_hist says otherwise.
	/// </summary>
	void ParseRewardCharacter(JsonReader reader, out CharacterData characterData, out bool isFirstGetCharacter)
	{
		characterData = new CharacterData();
		isFirstGetCharacter = false;
		while (reader.Read())
		{
			if (JsonUtil.IsObjectStartToken(reader))
			{

			}
			else if (JsonUtil.IsObjectEndToken(reader))
			{
				break;
			}
			else if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "enchant_pnt"))
				{
					characterData.enchant_pnt = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "exp"))
				{
					characterData.exp = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "lv"))
				{
					characterData.level = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "ctype"))
				{
					characterData.character = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "new_char_hist"))
				{
					isFirstGetCharacter = JsonUtil.GetValueBoolean(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "csn"))
				{
					characterData.csn = JsonUtil.GetValueLong(reader);
				}
                else if (JsonUtil.IsPropertyName(reader, "enchant_lv"))
                {
                    characterData.enchant_lv = JsonUtil.GetValueInt(reader);
                }
                else if(JsonUtil.IsPropertyName(reader, "max_exp"))
                {
                    characterData.maxExp = JsonUtil.GetValueInt(reader);
                }
			}
		}
	}

	void onFailedUseMonsterSelectTicket(string reason)
	{
		// The two message-related errors also ask the message list to reload; a full character
		// slot only shows ERROR14, and any other reason is shown as received.
		if (reason == "message-not-exists")
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("GACHASELECTERROR01"));
			_objMessageListUI.SendMessage("SendGetMessageList");
		}
		else if (reason == "message-is-not-select-ticket")
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("GACHASELECTERROR02"));
			_objMessageListUI.SendMessage("SendGetMessageList");
		}
		else if (reason == "not-enough-character-slot")
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR14"));
		}
		else
		{
			PopupUI.instance.ShowOk(reason);
		}
	}
	
	#endregion
}
