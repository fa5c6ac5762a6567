/*
 * Runs guild creation: the player types a name and picks a join type, the name is checked locally,
 * the coin balance is compared with the creation price, and a createguild request is sent. On
 * success, the response's guild number, coin and missions are applied, the player's guild data is
 * set to a level 1 guild with the player as master, and a guild state refresh is requested. The
 * refresh callback then chains two OK popups: the first quotes the typed name and the second
 * passes MoveToLobby as its OK callback. Close clears the name field, so it runs only after the
 * first popup has used the name.
 */
using UnityEngine;
using System.Text;
using LitJson;

/// <summary>
/// Guild Create Popup
/// ================================
/// previous - GuildSquareName
/// ================================
/// MainDialog CommonPopup Object
/// </summary>
[AddComponentMenu ("Script/UI/newLobby/guild/New/GuildCreatePopup")]
public class GuildCreatePopup : MonoBehaviour, IEscapeListener
{
    public UIInput m_inputName = null;
    /// <summary>
    /// Radio-style join type checkboxes. Each radioButtonID is cast straight to GuildJoinType.
    /// </summary>
    public UICustomCheckbox[] m_checkBoxJoinTypes = null;
    public UILabel m_labelPrice = null;

    /// <summary>
    /// Escape 키 관리
    /// </summary>
    /// <returns></returns>
    public bool OnEscapeMessage()
    {
        Close();
        return true;
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
        // Because the field is cleared here, anything that needs the typed name must read it
        // before Close.
        m_inputName.value = string.Empty;
    }

    void OnEnable ()
    {
        LobbySceneBase.AddEscapeUI(this);
        // UpdateUI runs on every enable, so each opening resets the hint text, the price and the
        // default join type.
        UpdateUI();
    }

    void OnDisable ()
    {
        LobbySceneBase.RemoveEscapeUI(this);
    }

    /// <summary>
    /// UI 갱신
    /// </summary>
    private void UpdateUI()
    {
        if (null != m_inputName)
        {
            m_inputName.defaultText = Localization.Localize("GUILD_SQUARE_26");
        }

        if(null != m_labelPrice)
        {
            // The price comes from the player's data, and 50000 shows as 50,000.
            m_labelPrice.text = string.Format("{0:#,###0}", FriendManager.instance.myData.guild_create_price);
        }

        if (null != m_checkBoxJoinTypes)
        {
            for (int i = 0; i < m_checkBoxJoinTypes.Length; i++)
            {
                // The box with radioButtonID 1 becomes the default. The others are unchecked
                // unless IsStart() reports true for them.
                if (1 == m_checkBoxJoinTypes[i].radioButtonID)
                {
                    m_checkBoxJoinTypes[i].isChecked = true;
                }
                else
                {
                    if (false == m_checkBoxJoinTypes[i].IsStart())
                    {
                        m_checkBoxJoinTypes[i].isChecked = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 자동가입유형을 체크한다
    /// </summary>
    /// <returns></returns>
    private GuildJoinType GetJoinType()
    {
        // Returns the first checked box's ID. If no box is checked, the join type falls back to
        // Request.
        for (int i = 0; i < m_checkBoxJoinTypes.Length; i++)
        {
            if (true == m_checkBoxJoinTypes[i].isChecked)
            {
                return (GuildJoinType)m_checkBoxJoinTypes[i].radioButtonID;
            }
        }

        //기본
        return GuildJoinType.Request;
    }

    /// <summary>
    /// 길드 생성
    /// </summary>
    [NGUIEventHandler]
    private void OnClickCreate()
    {
        if( null != m_inputName)
        {
            //String Trim
            string name = m_inputName.value.Trim();
            // The name is trimmed first, so a name made only of spaces counts as empty.
            if ( string.IsNullOrEmpty(name))
            {
                PopupUI.instance.ShowOk(Localization.Localize("GUILD_SQUARE_12")); // 길드의 이름을 입력해 주세요
            }
            else
            {
                // The length bounds come from CommonData. Codes -7, -8 and -11 get their own
                // messages, and any other nonzero code is reported with the length message
                // GUILD82.
                int nResult = CommonUtil.CheckValidNickname(name, CommonData.nameGuildMin, CommonData.nameGuildMax);
                if (0 == nResult) // 길드이름 정상
                {
                    RequestCreateGuild();
                }
                else if (-7 == nResult) // 금지단어
                {
                    PopupUI.instance.ShowOk(Localization.Localize("GUILD83"));
                }
                else if (-8 == nResult) // 불량 문자
                {
                    PopupUI.instance.ShowOk(Localization.Localize("TITLE8"));
                }
                else if (-11 == nResult) //길드이름 중복불가
                {
                    PopupUI.instance.ShowOk(Localization.Localize("GUILD84"));
                }
                else
                {
                    PopupUI.instance.ShowOk(Localization.Localize("GUILD82")); // 길드 이름 길이 오류
                }
            }
        }
    }

    /// <summary>
    /// Network Server에게 길드 생성 요청을 보낸다
    /// </summary>
    private void RequestCreateGuild()
    {
        // Coins are compared with the price on the client before sending. A not-enough-coin answer
        // is also handled in onFailed.
        if (FriendManager.instance.myData.coin < FriendManager.instance.myData.guild_create_price)
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD8")); // 코인이 부족합니다.
        }
        else
        {
            StringBuilder builder = new StringBuilder(100);
            builder.Append("createguild?sid=").Append(FriendManager.instance.myData.sid);
            // The trimmed name is URI-escaped so that spaces and symbols survive the query string.
            builder.Append("&name=").Append(CommonUtil.EscapeUriString(m_inputName.value.Trim()));
            builder.Append("&autojoin=").Append((int)GetJoinType());
            // The client sends the price it displayed. An invalid-guild-create-price answer gets
            // the ERROR204 popup with LoadTitle as the OK callback.
            builder.Append("&price=").Append(FriendManager.instance.myData.guild_create_price);
			// onSuccess and onFailed are passed by name, so renaming either breaks the callback
			// without a compile error.
			WWWUtil.instance.Get(builder.ToString(), this.gameObject, "onSuccess", "onFailed", true, false, true);
        }
    }

    /// <summary>
    /// 길드 생성 성공
    /// </summary>
    /// <param name="text"></param>
    private void onSuccess(string text)
    {
        int gid = 0;
		JsonReader reader = new JsonReader(text);

        while (reader.Read())
        {
            if(JsonUtil.IsPropertyName(reader, "guild_no"))
            {
                gid = JsonUtil.GetValueInt(reader);
            }
            else if(JsonUtil.IsPropertyName(reader, "coin"))
            {
                FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "mission_list"))
            {
                MissionManager.UpdateMissionList(reader, true, true);
            }
        }

		reader.Close();

        // A missing or zero guild_no leaves local state untouched and shows no popup.
        if (0 < gid)
        {
            // Local data is set before the refresh: the raid charge count is reset, and the new
            // guild is given level 1 with the player at master grade.
            FriendManager.instance.myData.GuildRaidChargeCountReset();
            FriendManager.instance.myData.guildData.gid = gid;
            FriendManager.instance.myData.guildData.level = 1;
            FriendManager.instance.myData.guildData.my_grade = (int)GuildGradeType.MASTER;

            //길드 내정보를 갱신한다
            UserDataUpdateUtil.Instance.SendRefreshGuildState(this.gameObject, "onSuccessRefresh");

            //길드 생성 로그
            CyraVan.CreateGuild(FriendManager.instance.myData.guildData.gid);
        }
    }

    /// <summary>
    /// 길드 정보 갱신 성공
    /// </summary>
    private void onSuccessRefresh()
    {
        // Reads m_inputName, which still holds the name because Close has not run yet.
        PopupUI.instance.ShowOk( string.Format(Localization.Localize("GUILD6"), m_inputName.value), this.gameObject, "OnPopupUICreatedOK");
    }

    /// <summary>
    /// 길드 생성 성공
    /// </summary>
    private void OnPopupUICreatedOK()
    {
        // Close clears the name, which is why it runs after the first popup rather than before it.
        Close();

        PopupUI.instance.ShowOk(Localization.Localize("GUILD18"), this.gameObject, "MoveToLobby");    // 길드 로비로 이동
    }

    /// <summary>
    /// 길드 생성 실패
    /// </summary>
    /// <param name="reason"></param>
    private void onFailed(string reason)
    {
        if (reason == "bad-guild-name-length")
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD82"));   // 이름 길이가 부적당
        }
        else if(reason == "session-expired")
        {
            PopupUI.instance.ShowOk(Localization.Localize("ERROR2"), this.gameObject, "LoadTitle");    // 세션이 만료됨
        }
        else if (reason == "guild-member")  // 이미 길드가 있다
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD17"));  // 길드를 탈퇴한 후에 가입하세요
        }
        else if (reason == "bad-guild-name")
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD83"));  // 사용할 수 없는 이름
        }
        else if (reason == "not-enough-coin")      //코인이 부족
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD8"));   // 코인 부족
        }
        else if ( reason == "exist-name")  // 이미 사용중인 길드명
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD7"));   // 이미 사용중인 길드명
        }
        else if (reason == "another-waiting-another-guild") // 가입한 다른 길드에들어 갈수 없습니다.
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD16"));
        }
        else if (reason == "guild-master-join-another-guild") // 군주가 다른 길드에 가입하려 함
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD17"));  // 길드군주는 다른길드에 가입할 수 없습니다.
        }
        else if (reason == "guild-no-not-exists")            // 가입을 하지 않은 상태에서 출발에 길드가 없거나 삭제
        {
            // This reason passes no receiver object, only the MoveToLobbyStateAlram callback name.
            PopupUI.instance.ShowOk(Localization.instance.Get("ERROR56"), null, "MoveToLobbyStateAlram");
        }
        else if (reason == "invalid-guild-create-price")
        {
            PopupUI.instance.ShowOk(Localization.Localize("ERROR204"), this.gameObject, "LoadTitle");
        }
        else
        {
            // Unknown reasons show the raw text and pass Close as the OK callback.
            PopupUI.instance.ShowOk(reason, this.gameObject, "Close");
        }
    }

    /// <summary>
    /// 취소 버튼
    /// </summary>
    [NGUIEventHandler]
    private void OnClickCancel()
    {
        Close();
    }
}
