using UnityEngine;

	/// <summary>
	/// 배고픔 사전 기능 - 사용할 횟수 결정 팝업 
	/// </summary>

public class FeedlipinPopup : AbstractPopupUI<FeedlipinPopup>, IEscapeListener {



    public UILabel m_eatNameLabel;
    public UILabel m_eatUseCountLabel;
    public UILabel m_getSatietyLabel;

    public UISlider m_useCountSlider;

    public UITexture m_eatTexture;

	int m_eatType;
	int m_getSatietyPoint;

    int m_haveCount;
    int m_nowSatietyPoint;
    int m_maxUseCount;
    int m_eatCount;

    float m_stepSlider;

    public delegate void SendLipinEat(int count);

    SendLipinEat requestLipinEat;




    /// <summary>
    /// Registered only while enabled, so the escape key closes this popup only when it is showing.
    /// </summary>
    void OnEnable()
    {
        LobbySceneBase.AddEscapeUI(this);

    }

    void OnDisable()
    {
        LobbySceneBase.RemoveEscapeUI(this);

    }

    public bool OnEscapeMessage()
    {

        OnClose();
        return true;
    }

    /// <summary>
    /// 팝업 시작 
    /// </summary>
    /// 입력: 약물타입, 배고픔 회복포인트, 약물보낼 때 호출할 메소드, 약물썸네일 번호 
    public static void Show(int eatType, int getSatietyPoint, SendLipinEat method, int shop_sn)
    {
        instance.OnShow(eatType, getSatietyPoint, method, shop_sn);
    }

    /// <summary>
    /// 팝업 유아이 불러오기 
    /// </summary>
    void OnShow(int eatType, int getSatietyPoint, SendLipinEat method, int shop_sn)
    {
        m_eatType = eatType;               //eat type
		m_getSatietyPoint = getSatietyPoint; //getSatietyPoint

        ShopMasterData iconData = ShopManager.instance.MasterTable.GetData(shop_sn);
        if (iconData != null && m_eatTexture != null)      //약물 이미지 처리 
        {
            m_eatTexture.mainTexture = iconData.GetIconMainTexture();
            m_eatTexture.alphaTexture = iconData.GetIconAlphaTexture();
        }

        requestLipinEat = method;       //약물보내는 메소드 연결 
        SetValue();                     //value로 라벨처리 
        SetDeaultUI();                  //디폴트 ui 처리  

        base.OnShow();                  //팝업 show
    }

    /// <summary>
    /// 팝업 유아이 내림 
    /// </summary>
    protected override void OnClose() 
    {
        base.OnClose();
    }

    /// <summary>
    /// value로 라벨처리 하는 함수 
    /// </summary>
    void SetValue()
    {
        m_eatNameLabel.text = Localization.Localize("GUILD_MONSTER_EAT_NAME_" + m_eatType);

        m_haveCount = GuildMain.instance.guildData.monster.GetEatHaveCountFromType(m_eatType);      //보유수량 
        m_nowSatietyPoint = GuildMain.instance.guildData.monster.satietyPoint;        //배고픔 게이지양 

        // Integer division drops the remainder. For example, if the max point were 100, the
        // current point 40 and each item gave 15, then (100-40)/15 = 4. A result of zero or less
        // means nothing fits.
        m_maxUseCount = ( (GuildDataManager.MONSTER_EAT_MAX_POINT - m_nowSatietyPoint) / m_getSatietyPoint ); //max갯수: (최대포인트-배고픔양) / 회복포인트
    }

    /// <summary>
    /// 디폴트 ui 처리 
    /// </summary>
    void SetDeaultUI(int value = 1)
    {
        UpdateAllUI( value ); 
    }

    /// <summary>
    /// 하나로 할 처리 
    /// </summary>
    void UpdateAllUI(int value)
    {
        UpdateSlideUI(value);
        UpdateLabelUI();
    }

    /// <summary>
    /// 슬라이드 바 처리 
    /// </summary>
    void UpdateSlideUI(int value)
    {
        // The slider position is the chosen count as a fraction of the owned count. For example, 3
        // of 12 owned gives 0.25.
        m_useCountSlider.value = (float)value / m_haveCount;

    }

    /// <summary>
    /// 라벨 처리 
    /// </summary>
    void UpdateLabelUI()
    {
        // The count is read back from the slider and rounded, so 0.25 * 12 gives 3. m_eatCount is
        // what gets sent on OK.
        m_eatCount = Mathf.RoundToInt(m_useCountSlider.value * m_haveCount);

        //pupup --- 하단 라벨 
        m_eatUseCountLabel.text = string.Format(Localization.Localize("GUILD_MONSTER17"), m_eatCount, m_haveCount);  //약물사용량 
        m_getSatietyLabel.text = string.Format(Localization.Localize("GUILD_MONSTER18") ,(m_eatCount * m_getSatietyPoint).ToString());      //배고픔회복량 

    }

    /// <summary>
    /// 슬라이드바 조작 
    /// </summary>
    [NGUIEventHandler]
    void OnSliderChange()
    {
        // When not even one item fits, the popup shows the message and closes instead of moving
        // the slider.
        if( m_maxUseCount > 0)
        {
            // A count above the fitting maximum snaps back to that maximum. A count below 1 resets
            // to 1.
            if (Mathf.RoundToInt(m_useCountSlider.value * m_haveCount) > m_maxUseCount)
            {
                PopupUI.instance.ShowOk(Localization.Localize("GUILD_MONSTER19"));
                SetDeaultUI(m_maxUseCount);
            }
            else if(Mathf.RoundToInt(m_useCountSlider.value * m_haveCount) < 1)
            {
                SetDeaultUI();
            }
            else
            {
                UpdateLabelUI();
            }
        } else
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD_MONSTER19"));

            OnClose();
        }
    }


    /// <summary>
    /// ok버튼 클릭 
    /// </summary>
    [NGUIEventHandler]
    void OnClickEat()
    {
        // Sends the count last shown in the labels through the caller's delegate, then closes.
        requestLipinEat(m_eatCount);   //요청 

        OnClose();
    }
    
    /// <summary>
    /// 다운 업 버튼조작 
    /// </summary>
    void UpDownButton(int count )
    {
        if( (m_eatCount + count) > m_maxUseCount)
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD_MONSTER19"));
            SetDeaultUI(m_maxUseCount);
        } else
        {
            m_eatCount += count ;

            if (m_eatCount < 1)
                m_eatCount = 1;

            UpdateAllUI(m_eatCount);
        }
    }


    

}
