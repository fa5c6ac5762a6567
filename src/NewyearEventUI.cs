/*
 * Runs a New Year fortune draw popup. Showing it asks the server for the player's remaining draw
 * count, then loads a local table of fortune results keyed by id. A draw request's reply is parsed
 * into a FortuneItemInfo, which updates the shared draw count and missions, shows the reward icon
 * and text, and keeps the drawn item id. OpenFortune then reveals the result panel, and NewOpen
 * looks that id up in the table for the title and message. Server errors either end the event in
 * the lobby (for "no-sale") or show a generic error popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;


// 신년 이벤트
public class FortuneItemInfo : JsonParser<FortuneItemInfo>
{
    public Boolean message_box = false;
    public Boolean new_char_hist = false;
    public int item_id = 0;
    public List< int > isn_array;
    public List< int > csn_array;
    public List<int> ssn_array;
    public int msg_type = 0; // 커쉬 ,부스터, 캐릭터 ?
    public int qty = 0;
    public int msg_value = 0;
    public int order = 0;


    public string subData = string.Empty; // string type 일경우
 

    public FortuneItemInfo () {}


    /// <summary>
    /// Casts msg_type straight to REWARD_TYPE, so msg_type must hold that enum's numeric value.
    /// </summary>
    public REWARD_TYPE rewardType {
        get {
            return (REWARD_TYPE)msg_type;
        }
    }

    /// <summary>
    /// Builds a new list on each call and copies only the array that matches the reward type.
    /// Character uses csn_array, equipment uses isn_array and soul stone uses ssn_array. Any other
    /// type returns an empty list.
    /// </summary>
    public List<int> serialNumber {
        get {
            List<int> sn = new List<int> ();

            if ( rewardType == REWARD_TYPE.CHARACTER ) {
                sn.AddRange ( csn_array );
            } 
            else if ( rewardType == REWARD_TYPE.EQUIPMENT ) {
                sn.AddRange ( isn_array );
            }
            else if ( rewardType == REWARD_TYPE.SOUL_STONE ) {
                sn.AddRange ( ssn_array );
            }

            return sn;
        }
    }
}

public class NewyearEventUI : AbstractPopupUI<NewyearEventUI>, IEscapeListener
{
    public GameObject	resultUI_;
    public UISprite defaultSpr;
    public UISprite fortuneSprite;

    public RewardIcon	rewardIcon;
    public UILabel		rewardLabel;
    public UILabel		resultTitle;
    public UILabel		resultcomment;
    public UILabel		count;
    public CustomEffectComponent[]		effs;


	/// <summary>
	/// Set in OnSuccess from item_id and read by NewOpen as the key into eventNewyearTable_, so it
	/// must match an id in that table.
	/// </summary>
	private      int                     nID = 0;    // 뽑은 결과 id 
    /// <summary>
    /// Maps each result id to its NewYearEventData. LoadTable fills it once, and it then stays for
    /// the life of this popup instance.
    /// </summary>
    Hashtable eventNewyearTable_ = new Hashtable();
    public RewardIcon[] m_previewRewardIcons;       // 뒷면 미리보기용


    void OnEnable()
    {
        // Registered only while enabled, so the back key reaches OnEscapeMessage only when the
        // popup is active.
        LobbySceneBase.AddEscapeUI( this );
    }
    void OnDisable()
    {
        LobbySceneBase.RemoveEscapeUI( this );
    }

    public bool OnEscapeMessage()
    {
        OnClose();
        return false;
    }

    public static void Show()
    {
        AbstractPopupUI<NewyearEventUI>.instance.OnShow();
    }

    /// <summary>
    /// Resets the visuals right away: the face-down sprite is shown, the result is hidden and the
    /// reveal effect is off. The count request in CheckCount finishes later, through its callback.
    /// </summary>
    void OnShow()
    {
        base.OnShow(null, string.Empty);

        CheckCount();

        SetFortuneSprite(true);
        ResultOff();
        effs[0].gameObject.SetActive(false);
    }
    
    /// <summary>
    /// 운세 뽑기 초기화
    /// </summary>
    void CheckCount()
    {
        string param = "getfortune?sid=";
        param += FriendManager.instance.myData.sid;
        // Callbacks are resolved by method name on this gameObject, so renaming OnOpenPopup or
        // OnOpenPopupeError would silently break this request.
        WWWUtil.instance.Get(param, gameObject, "OnOpenPopup"
            , "OnOpenPopupeError", true, false, true);
    }

    void OnOpenPopup( string param )
    {
        int count = 0;
        JsonReader Jr = new JsonReader( param ); 
        // Walks every token and stores only fortune_qty in the shared player data. If the reply
        // lacks that property, the stored count is left unchanged.
        while ( Jr.Read() )
        { 
            if( JsonUtil.IsPropertyName( Jr , "fortune_qty" ) ) {
                count = JsonUtil.GetValueInt( Jr );
                FriendManager.instance.myData.fortune_qty = count;
            }
        }
        Jr.Close();

        ShowPopup();
    }

    void OnOpenPopupeError( string error )
    {
        // "no-sale" means the event is over. The code closes the popup, hides the lobby button and
        // clears the fortune_event flag, so the event is not offered again.
        if ( error == "no-sale" )
        {
			PopupUI.instance.ShowOk(Localization.Localize("ERROR62") , null, string.Empty); //이벤트판매기간이 아닙니다
            OnClose();
            if (LobbyMainNew.instance.fortuneButton != null)
            {
                LobbyMainNew.instance.fortuneButton.gameObject.SetActive(false);
            }
            FriendManager.instance.myData.fortune_event = false;
        }
        else
        {
            PopupUI.instance.ShowOk( string.Format( Localization.Localize("ERROR4"), error ) , base.gameObject , "LoadTitle" );
        }
    }

    void ShowPopup()
    {
        LoadTable();
        UpdateUI();
        resultUI_.SetActive(false);
        SetFortuneSprite(true);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }
    void UpdateUI()
    {
        count.text = string.Format( "x{0}" , FriendManager.instance.myData.fortune_qty );
    }

    private void LoadTable()
    {
        // A non-empty table means it is already loaded, so the asset is parsed at most once per
        // instance.
        if(eventNewyearTable_.Count != 0 ){
            return ;
        }

        TextAsset table	= AssetBundleLoader.Load<TextAsset>( "text/data/eventNewyear.txt" );
		
        NewYearEventData data = null;
        JsonReader Jr = new JsonReader( table.text );
        
        while ( Jr.Read() )
        {
            // Each object start creates a fresh record, its properties fill it, and the object end
            // adds it under its id. Hashtable.Add throws if an id repeats.
            if ( JsonUtil.IsObjectEndToken(Jr) )
            {
                eventNewyearTable_.Add( data.id, data );
            } 
            else if ( JsonUtil.IsObjectStartToken(Jr) )
            {
                data = new NewYearEventData();
            }
            else if ( Jr.Token.ToString() == "PropertyName" )
            {
                if ( JsonUtil.IsPropertyName( Jr, "id" ) )
                {
                    data.id = JsonUtil.GetValueInt( Jr );
                } 
                else if ( JsonUtil.IsPropertyName( Jr, "result" ) )
                {
                    data.result = JsonUtil.GetValueInt( Jr );
                }
                else if ( JsonUtil.IsPropertyName( Jr, "msg" ) )
                {
                    data.msg = JsonUtil.GetValue( Jr );
                }
            }
        }
        Jr.Close();
    }
    
    void ClickUserFortune()
    {
        // A count of zero or less shows the out-of-draws message and sends no request.
        if ( FriendManager.instance.myData.fortune_qty <= 0 )
        {
            PopupUI.instance.ShowOk(Localization.Localize("NEWYEAREVENT7"), gameObject, "FortuneResultClose");
            return;
        }
        resultUI_.SetActive(false);
        SetFortuneSprite(true);
        string param = "fortuneevent?sid=";
        param += FriendManager.instance.myData.sid;
        // Hides any earlier result before the request, so the face-down card shows while waiting
        // for the reply.
        WWWUtil.instance.Get(param, gameObject, "OnSuccess", "OnFail", true, false, true);
    }

    void OpenShop()
    {
        LobbySceneBase.instance.SwitchScene(LobbyScene.Shop, false, -1, null, null);
        Monster.EventManager.SendEvent(GlobalEvents.UI_OPEN_SHOP, true, new object[] { SHOP_TAB.CASH });
        OnClose();
    }
  
    void OnSuccess( string param )
    {
        FortuneItemInfo item = new FortuneItemInfo();
        JsonReader Jr = new JsonReader( param ); 
        while ( Jr.Read() )
        { 
            if ( JsonUtil.IsPropertyName( Jr , "drop" ) ) {
				// Reads the properties inside "drop" into item until that object's first end
				// token.
				while ( Jr.Read() ) {
					if ( JsonUtil.IsObjectEndToken( Jr ) ) {
						break;
					}
					else {
						if ( JsonUtil.IsPropertyToken( Jr ) ) {
								item.Parse(item, Jr );
						}
					}
				}
            }
			else if ( JsonUtil.IsPropertyName( Jr , "fortune_qty" ) ) {
                FriendManager.instance.myData.fortune_qty = JsonUtil.GetValueInt( Jr );
            }
			else if ( JsonUtil.IsPropertyName( Jr , "mission_list" ) ) {
				MissionManager.UpdateMissionList( Jr , true );
			}
        }
        Jr.Close();

        rewardIcon.ShowSpriteIcon( item.rewardType, item.msg_value );
		// These localized fragments are passed to the reward-text builder along with the reward
		// data.
		string[] deleteString = { Localization.Localize("DELETE_TEXT1")  // 삭제 문구가 길어서 줄임
			, Localization.Localize("DELETE_TEXT2")
			, Localization.Localize("DELETE_TEXT4") 
		};

		rewardLabel.text	= CommonUtil.GetStringRewardTextOfSubString( item.rewardType, item.msg_value, item.qty, item.subData , deleteString );
		this.nID = item.item_id;

        UpdateUI();
        OpenFortune();
		
		// Marks one unread message and notifies listeners so the message badge refreshes.
		FriendManager.instance.SetUnreadMessage(1);
		EventManager.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
    }

    void OnFail( string error )
    {
        if ( error == "not-enough-fortune_qty" )
        {
            PopupUI.instance.ShowOk(Localization.Localize("NEWYEAREVENT7"), gameObject, "FortuneResultClose");
        }
        else
        {
            PopupUI.instance.ShowOk( string.Format( Localization.Localize("ERROR4"), error ) , gameObject  , "LoadTitle");
        }
    }

    IEnumerator AniFortune()
    {
        // Opens the result after a one-second delay. This only works when started as a coroutine.
        yield return new WaitForSeconds(1.0f);
        OpenFortune();
    }


    void OpenFortune()
    {
        resultUI_.SetActive(true);
        // effs[0] is the reveal effect and effs[1] the face-down effect, so effs must hold at
        // least two elements.
        effs[1].gameObject.SetActive(false);
        effs[0].gameObject.SetActive(true);
        effs[0].Play();
        NewOpen();
    }

    void NewOpen()
    {
        NewYearEventData data	= (NewYearEventData)eventNewyearTable_[nID];

        // The title key comes from the result value; a result of 3, for example, gives the key
        // NEWYEAR_RESULT3.
        resultTitle.text		= Localization.Localize( string.Format("NEWYEAR_RESULT{0}",data.result) );
        resultcomment.text		= data.msg;
        SetFortuneSprite(false);
		AudioManager.PlaySFX("item_lottery" , 0 , false);
	}

    /// <summary>
    /// true shows the face-down sprite and its effect, and false hides both. effs[1].Play runs
    /// either way. The sprite name changes only when a non-empty name is given.
    /// </summary>
    void SetFortuneSprite(bool bActive, string SpriteName = "")
    {
        defaultSpr.gameObject.SetActive(bActive);
        if (!string.IsNullOrEmpty(SpriteName))
        {
            defaultSpr.spriteName = SpriteName;
        }
        effs[1].gameObject.SetActive(bActive);
        effs[1].Play();
    }

    void ResultOff()
    {
        resultUI_.SetActive(false);
    }

    public void OnClickRewardIconTooltip(int idx)
    {
        // idx is 1-based: idx 1 maps to element 0, and any idx from 1 to Length is accepted.
        if (m_previewRewardIcons != null && idx > 0 && m_previewRewardIcons.Length >= idx)
        {
            TooltipUI.ShowRewardToolTip(m_previewRewardIcons[idx - 1].RewardType, m_previewRewardIcons[idx - 1].RewardID, 0, m_previewRewardIcons[idx - 1].transform.position.x, m_previewRewardIcons[idx - 1].transform.position.y, TextAnchor.UpperRight);
        }
    }

}
