/*
 * Drives the special-missions lobby screen, which has daily, weekly, event, challenge and login
 * tabs. Each enable raises a request flag, and the next Update sends a getmissionlist request.
 * onSuccess resets and reloads the mission data, starts the daily countdown and reapplies the
 * selected tab, which shows that tab's objects and activates its list grid. The tab lives in
 * selectedTab_, but GetSelectedTab first takes any pending SharedData.missionTabForce, so a tab
 * forced from outside wins once. Tab changes made before the data arrives only store the tab. On
 * the daily tab, the list is requested again when the countdown to next0am runs out.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Serializable, so Unity shows and stores these widget references in the inspector as a field of
/// MissionSpecialMain.
/// </summary>
[Serializable]
public class MissionSpecialDailyUI
{
	public UILabel m_cntLabel;
	public UILabel m_timerLabel;
	public UISlider m_slider;
	public List<RewardObject> m_rewardList;
	public List<GameObject> m_rewardEffectList;
	public List<GameObject> m_stampList;
	/// <summary>
	/// Set by SetTimer. MissionSpecialMain clears it when the countdown hits zero, so the refresh
	/// request fires only once per setup.
	/// </summary>
	public bool m_isSetTimer = false;
	
	public TimerData m_timer = new TimerData();
	
	/// <summary>
	/// Counts down from the player's server now value to next0am, both taken from FriendManager's
	/// player data.
	/// </summary>
	public void SetTimer()
	{
		// daily 미션 타이머
		m_timer.Setup(FriendManager.instance.myData.now, FriendManager.instance.myData.next0am);
		m_isSetTimer = true;
	}

	public void UpdateUI()
	{
		MissionData prevMission = null;
		
		// Index i pairs dailyRewardIdArr[i] with the i-th reward icon, effect and stamp, so those
		// lists must be at least as long as the array.
		for ( int i = 0; i < CommonConst.dailyRewardIdArr.Length; ++i )
		{
			int missionId = CommonConst.dailyRewardIdArr[i];
			MissionData curMission = MissionManager.GetMissionData( missionId );
			
			if ( curMission != null )
			{
				// The effect box shows for a mission that is accomplished but not yet rewarded;
				// the stamp shows once it is rewarded.
				m_rewardList[i].ShowSpriteIconWithTooltipData((REWARD_TYPE)curMission.reward_type, curMission.reward_value, curMission.reward_qty, TextAnchor.UpperLeft);
				
				// show EffectBox
				m_rewardEffectList[i].SetActive( curMission.accomplish_yn && !curMission.reward_yn );
				
				// show Stamp
				m_stampList[i].SetActive( curMission.reward_yn );
				
				// Only the last mission in the array drives the progress label and slider. For
				// example, acc_cnt 3 and MaxProgressCount 5 give "3/5" and 0.6. If that mission is
				// missing, progress is left as it was.
				if ( i == CommonConst.dailyRewardIdArr.Length -1 )
				{
					prevMission = curMission;
				}
			}
		}
		
		// progress 정보
		if ( prevMission != null )
		{
			m_cntLabel.text = string.Format("{0}/{1}", prevMission.acc_cnt, prevMission.MaxProgressCount );
			m_slider.value = (float)prevMission.acc_cnt / prevMission.MaxProgressCount;
		}
	}

	public void UpdateTimer()
	{
		m_timerLabel.text = TimerManager.GetDayGourMinuteTimeString( m_timer.remainTime, true );
	}
}

[AddComponentMenu("Script/UI/newLobby/mission/MissionSpecialMain")]
public class MissionSpecialMain : MonoBehaviour
{
	/// <summary>
	/// SelectTab checks checkbox[value - 1], so checkbox order must follow these values 1 to 5. The
	/// integer value is also passed to MissionManager.GetMissionDataList.
	/// </summary>
	public enum TAB
	{
		NONE 		= 0,
		DAILY 		= 1,
		EVENT 		= 2,
		WEEKLY 		= 3,
        CHALLENGE   = 4,
		LOGIN 		= 5,
	}
	
	public UICustomCheckbox[] checkbox;
	public GameObject[] dailyObj;
	public GameObject[] weeklyObj;
	public GameObject[] eventObj;
	public GameObject[] loginObj;
    public GameObject[] ChallengeObj;
	public GameObject[] newIcons;
	public MissionList weeklyMissionListGrid;
	public MissionList dailyMissionListGrid;
	
	public GameObject	getAllTakeImage;
	public UILabel		countLabel;
	public UISprite		countRewardIcon;
	public UILabel		countRewardName;
	public UILabel		countSliderLabel;
	public UISlider		countSlider;
	public UIButton		countRewardBtn;
	
	// 도전과제만 사용.
    public MissionBaseTab challengeTab;    	// 도전과제만 적용

    // 일일미션만 사용.
    public MissionSpecialDailyUI dailyMissionUI;	// 일일미션만 적용
	
	private TAB selectedTab_;
	
	/// <summary>
	/// isRequested_ is raised by OnEnable and by the daily countdown expiring, and Update consumes
	/// it once. isDataRecevied_ keeps SelectTab from switching objects until onSuccess has run.
	/// </summary>
	private bool isRequested_ = false;
	private bool isDataRecevied_ = false;
	
	/// <summary>
	/// Only WEEKLY maps to the weekly grid. Every other tab, NONE included, uses the daily grid.
	/// </summary>
	private MissionList nowMissionListGrid
	{
		get
		{
			if ( GetSelectedTab() == TAB.WEEKLY )
			{
				return weeklyMissionListGrid;
			}
			else
			{
				return dailyMissionListGrid;
			}
		}
	}

	void Awake()
	{
		// Registers itself with the lobby and starts hidden until the lobby activates it.
		gameObject.SetActive( false );
		
		if ( null != LobbySceneBase.instance )
		{
			LobbySceneBase.instance.AddUI( LobbyScene.MissionSpecial, gameObject );
		}
	}
	
	void Start ()
	{
		EventManager.Instance.addEventListener(CustomEventObj.UI_SPECIALMISSION_NEW_UPDATE,	gameObject,	"UpdateNewIcons");
        EventManager.Instance.addEventListener(CustomEventObj.UI_MISSION_INFO_UPDATE,		gameObject,	"UpdateUI");
		// This event calls OnEnable by name, which raises the request flag again so the list is
		// fetched on the next frame.
		EventManager.Instance.addEventListener(CustomEventObj.UI_MISSION_DATA_UPDATE,		gameObject,	"OnEnable");
	}
	
	void OnDestroy()
	{
		// Removal is skipped when no EventManager exists, so destroying this object does not
		// create one.
		if ( EventManager.IsCreated() )
		{
			EventManager.Instance.removeEventListener(CustomEventObj.UI_SPECIALMISSION_NEW_UPDATE,	gameObject );
			EventManager.Instance.removeEventListener(CustomEventObj.UI_MISSION_INFO_UPDATE,		gameObject );
			EventManager.Instance.removeEventListener(CustomEventObj.UI_MISSION_DATA_UPDATE,		gameObject );
		}
	}

	void OnEnable()
	{
		isRequested_ = true;
		isDataRecevied_ = false;
	}

	void OnDisable()
	{
		if ( eventObj != null )
		{
			SetActiveObjArr( ref eventObj, false );
		}
		
		if ( dailyObj != null )
		{
			SetActiveObjArr( ref dailyObj, false );
		}
		
		if ( loginObj != null )
		{
			SetActiveObjArr( ref loginObj, false );
		}

        if (ChallengeObj != null)
        {
            SetActiveObjArr(ref ChallengeObj, false);
        }
	}

	void CountMissionSetActive( bool active )
	{
		countLabel.gameObject.SetActive( active );
		countRewardIcon.gameObject.SetActive( active );
		countRewardName.gameObject.SetActive( active );
		countSliderLabel.gameObject.SetActive( active );
		countSlider.gameObject.SetActive( active );
		countRewardBtn.gameObject.SetActive( active );
	}
	
	// 타이머 처리를 위해...
	void Update()
	{
		// The request is sent from the first Update after enabling. UpdateNewIcons and UpdateUI
		// then run on whatever mission data is currently held.
		if ( isRequested_ == true )
		{
			SendGetMissionList ();
			isRequested_ = false;
			
			UpdateNewIcons();
            UpdateUI();
		}
		
		// The timer advances on every tab, but its label and the expiry check run only on the
		// daily tab. When remainTime reaches zero while the timer is set, the flag is cleared and
		// a new list request waits for the next frame.
		if ( dailyMissionUI.m_timer.IsTimeOver() == false )
		{
			dailyMissionUI.m_timer.UpdateTimer();
			
			if ( GetSelectedTab() == TAB.DAILY )
			{
				dailyMissionUI.UpdateTimer();
				
				if ( dailyMissionUI.m_isSetTimer == true
				  && dailyMissionUI.m_timer.remainTime <= 0 )
				{
					dailyMissionUI.m_isSetTimer = false;
					isRequested_ = true;
				}
			}
		}
	}

	void UpdateUI ()
	{
		CountMissionSetting();
	}
	
	void CountMissionSetting()
	{
		// All count widgets are hidden first. Only WEEKLY can show them again, and only when its
		// count mission exists.
		CountMissionSetActive( false );
		
		bool active = false;
		
		switch( GetSelectedTab() )
		{
		
		case TAB.DAILY:
			dailyMissionUI.UpdateUI();
			break;
			
		case TAB.WEEKLY:
			active = true;
			countLabel.text = string.Format( "{0} {1} {2}", Localization.Localize("MISSION2"), Localization.Localize("MISSION10"), Localization.Localize("MISSION11") );
			break;
		}
		
		if ( active == true )
		{
			List<MissionData> missions = MissionManager.GetMissionDataList( (int)GetSelectedTab(), false, false ); // 반복 미션이 완료되면 visible이 false 되서 체크가 안됨.
			int finishedCount = 0;
			
			// 임시로 미달성 + 진행중 + 완료 카운트.
			for ( int i = 0; i < missions.Count; ++i )
			{
				MissionData data = missions[i];
				
				if ( data != null
					&& data.visible == true
					&& data.reward_yn == true )
				{
					finishedCount++;
				}
			}
			
            if ( SetCountReardInfo() == true )
			{
				CountMissionSetActive( active );
			}
		}
	}

	TAB GetSelectedTab()
	{
		// A forced tab above NONE replaces the current one and is reset to NONE, so it applies
		// once. Any caller of GetSelectedTab may be the one that takes it.
		if ( (int)SharedData.missionTabForce > 0 )
		{
			selectedTab_ = SharedData.missionTabForce;
			SharedData.missionTabForce = TAB.NONE;
		}
		
		return selectedTab_;
	}
	
	MissionData GetCountMissionData( TAB selectedTab )
	{
		// Only the weekly tab has a count mission; other tabs get null, and the count widgets stay
		// hidden.
		if ( selectedTab == TAB.WEEKLY )
		{
			return MissionManager.GetMissionData( CommonData.WeeklyCountMissionID );
		}
		else
		{
			return null;
		}
	}

    bool SetCountReardInfo ()
    {
	    MissionData countMission = GetCountMissionData( GetSelectedTab() );
	    
	    if ( null != countSliderLabel && countMission != null )
	    {
		    countSliderLabel.text = string.Format( "{0} / {1}", countMission.acc_cnt, countMission.cond1 );
	    }
	    
	    // The ratio of acc_cnt to cond1 fills the slider; for example, 7 of 10 gives 0.7.
	    if ( countSlider && countMission != null )
	    {
		    // 현재 가지고 있는 수량과 임계점을 기준으로 슬라이드 바 세팅
		    countSlider.value = (float)countMission.acc_cnt/(float)countMission.cond1;
	    }

        if (countMission != null)
        {
	        string rewardSpriteName = CommonUtil.GetRewardSpriteName( (REWARD_TYPE)countMission.reward_type, 0, false );
        
            countRewardName.text	= countMission.desc;
            countRewardIcon.spriteName	= rewardSpriteName;
            
	        // The button is enabled only when the mission is accomplished and not yet rewarded,
	        // and its scale tween pulses only in that state.
	        countRewardBtn.isEnabled									= ( countMission.reward_yn == false && countMission.accomplish_yn == true );			// 보상 받기 상태인지
	        countRewardBtn.GetComponent<TweenScale>().enabled	        = countRewardBtn.isEnabled;																		// 보상 받기 상태인 경우 애니메이션 효과
			
			return true;
        }
		
		return false;
    }
    
    void OnClickCountRewardBtn ()
    {
	    MissionData countMission = GetCountMissionData( GetSelectedTab() );
		
		// 보상 확인
		if ( countMission != null
		  && countMission.accomplish_yn == true
		  && countMission.reward_yn == false
		  && null != nowMissionListGrid )
		{
			// The reward call is handed to the current list grid by message; DontRequireReceiver
			// keeps a missing SendGetReward from raising an error. The pulse stops at once,
			// without waiting for refreshed data.
			nowMissionListGrid.SendMessage ("SendGetReward", countMission.id, SendMessageOptions.DontRequireReceiver );
			
			// 보상을 획득한 경우에는 애니메이션 효과를 종료
			countRewardBtn.GetComponent<TweenScale>().enabled = false;
		}
    }

	void OnClickDailyRewardButton ( int index )
	{
		// Button indices are 1-based, so index 1 maps to dailyRewardIdArr[0]; indices outside the
		// array are ignored.
		index--;
		
		// CHECK index
		if ( 0 <= index && CommonConst.dailyRewardIdArr.Length > index )
		{
			int dailyMissionId = CommonConst.dailyRewardIdArr[ index ];
			MissionData dailyMission = MissionManager.GetMissionData( dailyMissionId );
			
			// 보상 확인
			if ( dailyMission != null
			  && dailyMission.accomplish_yn == true
			  && dailyMission.reward_yn == false )
			{
				 dailyMissionListGrid.SendMessage ("SendGetReward", dailyMission.id, SendMessageOptions.DontRequireReceiver );
			}
		}
	}

	// with NewIcon in NoticeBtn
	void UpdateNewIcons ()
	{
		bool isOn = false;
		
		// Each icon position is fixed. Slot 0 follows the login-reward check, and slots 1 to 4 ask
		// MissionManager whether a reward is waiting for the listed mission types.
		for ( int i = 0; i < newIcons.Length; ++i )
		{
			if ( i == 0 ) // 출첵
			{
				isOn = CommonUtil.isLoginMissionReward();
			}
			else if ( i == 1 ) // 업적
			{
				isOn = MissionManager.IsRewardExist( 2 );
			}
			else if ( i == 2 ) // 시즌별 이벤트.
			{
				isOn = MissionManager.IsRewardExist( 6 ) || MissionManager.IsRewardExist( 5 );
			}
			else if ( i == 3 ) // 데일리
			{
				isOn = MissionManager.IsRewardExist( 1 );
			}
            else if ( i == 4 ) // 도전
            {
                isOn = MissionManager.IsRewardExist(3);
            }
			
			newIcons[i].gameObject.SetActive( isOn );
		}
	}

	void SendGetMissionList()
	{
		// Uses the player's sid. onSuccess is the success callback; the other arguments are passed
		// to WWWUtil.Get as they stand.
		string url = "getmissionlist?sid=" + FriendManager.instance.myData.sid;
		WWWUtil.instance.Get( url, gameObject, "onSuccess", "LoadTitle", true, false, true );
	}

	void onSuccess( string text )
	{
		// The daily, weekly and event mission types are reset before the reply is parsed.
		MissionManager.InitMissionByType( MissionType.DAILY );
		MissionManager.InitMissionByType( MissionType.WEEKLY );
		MissionManager.InitMissionByType( MissionType.EVENT );
		
		MissionManager.ReceiveMissionList( text );
		isDataRecevied_ = true;
		
		// 출석 데일리 타이머 설정
		dailyMissionUI.SetTimer();

		// Reapplies the stored tab now that isDataRecevied_ is true, so the tab objects get
		// switched for data that has just arrived.
		SelectTab( GetSelectedTab() );
		
		UpdateNewIcons();
	}

	void SelectTabLogin( bool bChecked )
	{
		// Only the checked event acts; the uncheck sent by the tab being left is ignored.
		if ( bChecked == true )
		{
			SelectTab( TAB.LOGIN );
		}
	}
	
	void SelectTabChallenge(bool bChecked)
	{
		if (bChecked == true)
		{
			SelectTab(TAB.CHALLENGE);
		}
	}
	
	void SelectTabDaily( bool bChecked )
	{
		if ( bChecked == true )
		{
			SelectTab( TAB.DAILY );
		}
	}

	void SelectTabEvent( bool bChecked )
	{
		if ( bChecked == true )
		{
			SelectTab( TAB.EVENT );
		}
	}

	void SelectTabWeekly( bool bChecked )
	{
		if ( bChecked == true )
		{
			SelectTab( TAB.WEEKLY );
		}
	}
	
	void SelectTab( TAB tab )
	{
		selectedTab_ = tab;
        
		// getAllTakeImage shows on every tab except LOGIN, even before the data arrives.
		if (getAllTakeImage != null)
		{
            getAllTakeImage.SetActive( selectedTab_ != TAB.LOGIN );
		}
        
        if (!isDataRecevied_) return;
        
        // Reading the tab back through GetSelectedTab lets a pending forced tab override the one
        // just passed in.
        var tabID = GetSelectedTab();
        
        SetActiveObjsWithType(tabID);
        
        if ( tabID == TAB.DAILY )
		{
			dailyMissionListGrid.OnActivate( 1 );
		}
		else if ( tabID == TAB.WEEKLY )
		{
			weeklyMissionListGrid.OnActivate( 2 );
        }
        
		for ( int i = 0; i < checkbox.Length; ++i )
		{
			if ( checkbox[i] != null )
			{
				// Checkbox i is on when the tab value minus 1 equals i. For example, WEEKLY (3)
				// checks checkbox[2], and NONE checks no checkbox.
				checkbox[i].isChecked = ( (int)GetSelectedTab() - 1 == i ) ? true : false;
			}
		}
	}

	void SetActiveObjsWithType( TAB type )
	{
		SetActiveObjArr( ref eventObj, ( TAB.EVENT == type ) );
		SetActiveObjArr( ref dailyObj, ( TAB.DAILY == type ) );
		SetActiveObjArr( ref weeklyObj, ( TAB.WEEKLY == type ) );
		SetActiveObjArr( ref loginObj, ( TAB.LOGIN == type ) );
        SetActiveObjArr(ref ChallengeObj, (TAB.CHALLENGE == type));
	}
	
	void SetActiveObjArr( ref GameObject[] arr, bool isActive )
	{
		// Null arrays and null entries are skipped.
		if ( arr != null )
		{
			for( int i = 0; i < arr.Length; ++i )
			{
				if ( null != arr[i] )
				{
				    arr[i].SetActive( isActive );
				}
			}
		}
	}
}
