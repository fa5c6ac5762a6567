/*
 * Drives the two-step panel where the player picks one of two offered characters after a compose
 * or an exchange. UpdateUI, triggered by UI_OPEN_CHAR_MIX_PANEL, loads exactly two candidates and
 * records the mode. OnConfirmLeft or OnConfirmRight stores the chosen index and asks for
 * confirmation, and OnConfirmSelect sends the choicecharacter request. A successful reply updates
 * the local character list, chat and presentation, then switches from the Select step to the
 * Confirm step; OnClose tears the view down and returns to the previous scene.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/enchant/EnchantMixSelectPanel")]
public class EnchantMixSelectPanel : MonoBehaviour
{
	/// <summary>
	/// Values index stepList_, so the inspector array must hold the Select object at 0 and the
	/// Confirm object at 1.
	/// </summary>
	private enum eStep
	{
		Select = 0,					// 선택
		Confirm,					//　결과
		Max,
	}

	private enum ePosition
	{
		None = -1,
		Left = 0,
		Right,
		Max
	}

	public UILabel[] name_ = new UILabel[2];
	public UIImageGauge[] grade_ = new UIImageGauge[2];

	public GameObject[] stepList_ = new GameObject[2];
	public UnityEngine.GameObject enchantBG_;

	public EnchantCharacterView selectCharaView_ = null;

	List<CharacterData> charlist_;
	/// <summary>
	/// -1 means nothing is chosen, and OnConfirmSelect refuses to send a request in that state.
	/// </summary>
	int selectedIndex_ = -1;

	public LobbyCharacterView confirmCharView_ = null;
	public UILabel confirmMsg_ = null;
	public EnchantResultEffects reusltEffects_ = null;

	public GameObject whitePanel_ = null;


	void Awake()
	{
		// Registered in Awake and removed in OnDestroy rather than on enable and disable, so the
		// open event is received even while the panel object is inactive.
		EventManager.Instance.addEventListener(CustomEventObj.UI_OPEN_CHAR_MIX_PANEL, this.gameObject, "UpdateUI");
    }

	void OnDestroy()
	{
		if (EventManager.IsCreated())
		{
			EventManager.Instance.removeEventListener(CustomEventObj.UI_OPEN_CHAR_MIX_PANEL, this.gameObject);
		}
	}

	void OnEnable()
	{
		CommonUtil.ResetFadeInOut(whitePanel_);

		// Each enable starts over at the Select step with no choice made and with the result-only
		// widgets hidden.
		selectedIndex_ = -1;
		stepList_[(int)eStep.Select].SetActive(true);
		confirmCharView_.gameObject.SetActive(false);

		confirmGauge.gameObject.SetActive(false);

        aliMixTooltipImmortal_.SetActive(false);

		if (null != m_buttonShowoff)
		{
			m_buttonShowoff.gameObject.SetActive(false);
		}
	}

	void OnConfirmLeft()
    {
		selectedIndex_ = (int)ePosition.Left;
        String msg = string.Empty;
        // Exchange mode uses a side-specific prompt key, CHAR_RESELECT4 here and CHAR_RESELECT5 on
        // the right, while compose uses ENCHANT4 for both sides.
        if (isExchange_)
        {
            msg = string.Format( Localization.instance.Get("CHAR_RESELECT4"), this.charlist_[ selectedIndex_ ].name );
        }
        else
        {
            msg = string.Format( Localization.instance.Get("ENCHANT4"), this.charlist_[ selectedIndex_ ].name );
        }

		// OK on the popup calls OnConfirmSelect by name on this object; cancel leaves
		// selectedIndex_ set but sends nothing.
		PopupUI.instance.ShowOkCancel(msg, this.gameObject, "OnConfirmSelect", string.Empty);
    }

	void OnConfirmRight()
    {
		selectedIndex_ = (int)ePosition.Right;
        String msg = string.Empty;
        if (isExchange_)
        {
            msg = string.Format(Localization.instance.Get("CHAR_RESELECT5"), this.charlist_[selectedIndex_].name);
        }
        else
        {
            msg = string.Format(Localization.instance.Get("ENCHANT4"), this.charlist_[selectedIndex_].name);
        }
        PopupUI.instance.ShowOkCancel(msg, this.gameObject, "OnConfirmSelect", string.Empty);
    }

    void OnConfirmSelect()
    {
		if (selectedIndex_ == -1) return;

		// For example, with sid 7, a chosen csn of 100 and character type 12 in exchange mode, the
		// URL becomes choicecharacter?sid=7&csn=100&ctype=12&exchange=1.
		string requestUrl = "choicecharacter?sid=" + FriendManager.instance.myData.sid;
		requestUrl += "&csn=" + charlist_[ selectedIndex_ ].csn;

		requestUrl += "&ctype=" + charlist_[ selectedIndex_ ].character;

        if (isExchange_)
        {
            requestUrl += "&exchange=1";
        }

		// The reply arrives later through OnSuccessMixSelect or onFailSelect, both looked up by
		// name on this object.
		WWWUtil.instance.Get(requestUrl, gameObject, "OnSuccessMixSelect", "onFailSelect");
		CommonUtil.ResetFadeInOut(whitePanel_);
	}

    /// <summary>
    /// Set on every UpdateUI, defaulting to false when the event carries no isExchange entry, and
    /// read by the prompt, the request and the result handling.
    /// </summary>
    bool isExchange_;

    void OnSuccessMixSelect(string result)
    {	
		long ownerCsn = 0;
        long deletedCsn = 0;
        int ctype = 0;
        bool is_new = false;

        // Scans every token of the reply; fields absent from it keep the defaults above, and
        // mission_list is passed to MissionManager together with the reader.
        JsonReader jsonReader = new JsonReader(result);
        while (jsonReader.Read())
        {
            if (JsonUtil.IsPropertyName(jsonReader, "csn"))
                ownerCsn = JsonUtil.GetValueLong(jsonReader);
            if (JsonUtil.IsPropertyName(jsonReader, "del_csn"))
                deletedCsn = JsonUtil.GetValueLong(jsonReader);
            else if (JsonUtil.IsPropertyName(jsonReader, "ctype"))
                ctype = JsonUtil.GetValueInt(jsonReader);
            else if (JsonUtil.IsPropertyName(jsonReader, "new_char_hist"))
                is_new = JsonUtil.GetValueBoolean(jsonReader);
            else if (JsonUtil.IsPropertyName(jsonReader, "mission_list"))
                MissionManager.UpdateMissionList(jsonReader, true, true);
        }
        jsonReader.Close();

        CharacterData selectData = new CharacterData();
        selectData.csn = ownerCsn;
        selectData.character = ctype;
        selectData.isNew = is_new;

        // In compose mode the entry with the returned csn is removed and added again, so the local
        // list holds the new character data.
        if (!isExchange_)
        {
            FriendManager.instance.RemoveMyCharacter(selectData.csn);
            FriendManager.instance.AddMyCharacter(selectData, isNotify: true);
        }

        if (is_new)
        {
            CharacterDataManager.SetHistoryNew(selectData.character, true);
        }

        // A nonzero del_csn names a character the server deleted; it is dropped from the local
        // list and the selected data is added.
        if (deletedCsn != 0)
        {
            FriendManager.instance.RemoveMyCharacter(deletedCsn);
            FriendManager.instance.AddMyCharacter(selectData, isNotify:true);
        }

        CHARACTER_CLASS charClass = CharacterDataManager.GetCharacterClass(selectData.character);
        // 수호신
        bool isGuardian = charClass == CHARACTER_CLASS.GUARDIAN  ||  charClass == CHARACTER_CLASS.IMMORTAL ? true : false;
        bool isBeyondCharacter = selectData.isBeyondCharacter;

        // 수호신
        if (isExchange_)
        {
            if (isGuardian)
            {
                _successTitleObj.Show(Localization.LocalizeStatic("CHAR_RESELECT6"));
            }
            else
            {
                _successTitleObj.Show(Localization.LocalizeStatic("CHAR_RESELECT5"));
            }

            // 챗 보내기
            if (isBeyondCharacter ||
                charClass == CHARACTER_CLASS.GUARDIAN || charClass == CHARACTER_CLASS.IMMORTAL)
            {
                // The message is the character type formatted into CHAT_PARSER02 with the class
                // number. Exchange mode sends it with the EXCTKT tag only when a character was
                // deleted, while compose sends it with COM for these classes every time.
                string strSend = selectData.character.ToString();
                strSend = string.Format(Localization.Localize("CHAT_PARSER02"), (int)charClass, strSend);
                if (deletedCsn != 0)
                {
                    ChatUI.SendChat("EXCTKT", strSend);
                }
            }
        }
        else
        {
            if ( isGuardian )
            {
                _successTitleObj.Show(Localization.Localize("ENCHANT95"));
            }
            else
            {
                _successTitleObj.Show(Localization.Localize("ENCHANT90"));
            }

            // 챗 보내기
            if (isBeyondCharacter ||
                charClass == CHARACTER_CLASS.GUARDIAN || charClass == CHARACTER_CLASS.IMMORTAL)
            {
                string strSend = selectData.character.ToString();
                strSend = string.Format(Localization.Localize("CHAT_PARSER02"), (int)charClass, strSend);
                ChatUI.SendChat("COM", strSend);
            }
        }

        stepList_[(int)eStep.Select].SetActive(false);
        stepList_[(int)eStep.Confirm].SetActive(true);

        confirmCharView_.gameObject.SetActive(true);
        // The confirm view always shows the result in its Right slot, regardless of which side was
        // chosen.
        confirmCharView_.LoadCharacter((int)ePosition.Right, selectData, true);
        confirmCharView_.PlayAnimation((int)ePosition.Right, "succ", "wait");

		if( null != confirmGauge )
		{
			confirmGauge.gameObject.SetActive(true);
            confirmGauge.SetCountForCharacterGrade(selectData, 1.0f);
		}

        if (charClass == CHARACTER_CLASS.GUARDIAN)
        {
			AudioManager.PlaySFX("item_compose");
        }
		else if (charClass == CHARACTER_CLASS.IMMORTAL)
		{
			AudioManager.PlaySFX("ui_immotal_get");
		}
        else
        {
			AudioManager.PlaySFX("intension");
        }

        int grade = CharacterDataManager.GetCharacterGrade(ctype);

        // Characters of grade 6 or above also play a voice line named after their voice id plus
        // _01; for example, a voice id of abc gives abc_01.
        if (6 <= grade)
        {
            string tempsString = string.Format("{0}_01", CharacterDataManager.GetCharacterVoice(ctype));
            AudioManager.PlayVoice(tempsString, 1.0f);
        }

        // 수호신
        if (charClass == CHARACTER_CLASS.GUARDIAN)
        {
            confirmMsg_.text = string.Format(Localization.Localize("COMMON1"),
                CharacterDataManager.GetCharacterName(ctype));
        }
        // 강림 캐릭터
        else if (charClass == CHARACTER_CLASS.IMMORTAL)
        {
            confirmMsg_.text = string.Format(Localization.Localize("COMMON6"),
                CharacterDataManager.GetCharacterName(ctype));
        }
        else
        {
            confirmMsg_.text = CharacterDataManager.GetCharacterName(ctype);
        }


        // 강림
        aliMixTooltipImmortal_.SetActive(charClass == CHARACTER_CLASS.IMMORTAL);

		reusltEffects_.Show(CharacterDataManager.GetCharacterGrade(ctype), ctype);

		if ( null != m_buttonShowoff )
		{
			if ( m_buttonShowoff.SetBoardShowoffFromCharacter( ctype ) )
			{
				m_buttonShowoff.gameObject.SetActive( true );
			}
			else
			{
				m_buttonShowoff.gameObject.SetActive( false );
			}
		}

        CyraVan.FinalSelectCharacter(ownerCsn, ctype, isExchange_ ? EXCHANGE_TYPE.EXCHANGE : EXCHANGE_TYPE.COMPOSE);
	}

	void onFailSelect(string error)
    {
		// A stored-character error gets a dedicated message, and any other error text is inserted
		// into ERROR4. Both popups call LoadTitle by name when dismissed.
		if (error.Equals("stored-character"))
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("STORAGE_CHAR_IN_STORAGE")), this.gameObject, "LoadTitle");
            return;
		}

		PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), this.gameObject, "LoadTitle");
    }

    #region 강림 캐릭터
    void OpenImmortalTooltip()
    {
        CommonUtil.OpenImmortalTooltip();
    }
    #endregion

    void UpdateUI(CustomEventObj evt)
	{
		this.enchantBG_.SetActive(true);

		// charlist_ is the same list object the event carried, not a copy, so clearing it in
		// OnClose also empties the sender's list.
		charlist_ = evt.arguments["dataList"] as List<CharacterData>;
        
        isExchange_ = false;
        if (evt.arguments.Contains("isExchange"))
        {
            isExchange_ = (bool)evt.arguments["isExchange"];
        }

        // The background is shown and the mode recorded before these checks, so a null list or one
        // without exactly two entries leaves the candidate views and labels unchanged.
        if (null == charlist_ )
        {
            return;
        }

        if( 2 != charlist_.Count)
        {
            return;
        }

        for( int i = 0; i < charlist_.Count; ++i)
        {
            selectCharaView_.LoadCharacter( i, charlist_[i], true );        

            name_[i].text = string.Format("{0}", charlist_[i].name);

            if( null != grade_[i] )
            {
                grade_[i].SetCountForCharacterGrade( charlist_[i], 1.0f );
            }
        }
    }
    
    void OnClose()
	{
		for (int i = 0; i < stepList_.Length; i++)
		{
			stepList_[i].SetActive(false);
        }
        
		reusltEffects_.HideAll();
		selectCharaView_.RemoveAllCharacter();
		this.enchantBG_.SetActive(false);
        LobbySceneBase.instance.SwitchToPrevScene();
        
        if ( null != charlist_ )
        {
            charlist_.Clear();
        }
    }	

	/// <summary>
	/// Shown in the Confirm step only when the chosen character is immortal, and hidden again on
	/// every enable.
	/// </summary>
	public UIButtonLabelAlign aliMixTooltipImmortal_;		// 강림 key

    public EnchantSuccessTitleAnimation _successTitleObj;

	public GuildBoardShowoffButton m_buttonShowoff = null;

	public UIImageGauge confirmGauge;
}
