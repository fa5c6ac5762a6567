/*
 * Drives a 5x5 bingo event popup with two tabs: a mission list, and a board of 25 cells kept in
 * m_isOpenBingo. Showing the popup requests the board state from the server and loads mission IDs
 * from a bundled JSON text asset. Pressing open sends a request whose reply marks one cell and
 * starts the BingoOpenEffect coroutine. That coroutine and the tab switch both count completed
 * lines, stamp the 4, 8 and 12 line tiers, and pop queued rewards from m_rewardData one per click.
 * m_openActivating is set while an opening animation runs, and it blocks closing, escape and new
 * open requests.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Text;

public class EventBingoPopup :  AbstractPopupUI <EventBingoPopup> , IEscapeListener {
	/// <summary>
	/// Values match the tabs' radioButtonID: MISSION is 0 and BINGO is 1, which is also the index
	/// into m_tabs and m_tabObjects.
	/// </summary>
	public enum BINGO_TAB_TYPE
	{
		MISSION,
		BINGO,
	}


	private BINGO_TAB_TYPE m_currentTabType = BINGO_TAB_TYPE.BINGO;
	public UILabel                m_remainKey;
	public UICustomCheckbox[]       m_tabs;
    public GameObject[]        m_tabObjects;
	public Transform           m_bingoKeyPosition;
	private bool               m_isUpdatingTab;

	/// <summary>
	/// Per-cell arrays are indexed 0 to 24 in row-major order, so cell number n shown to the player
	/// is index n - 1.
	/// </summary>
	public GameObject[] m_eachBingoBox; 
	public CustomEffectComponent[] m_openedBingo;
	public TweenScale[] m_eachBingoYellowSprite;
	/// <summary>
	/// Twelve line stamps: index 0 is the anti-diagonal, 1 to 5 are rows 0 to 4, 6 is the main
	/// diagonal, and 7 to 11 are the columns in reverse (column 4 is 7, column 0 is 11).
	/// </summary>
	public GameObject[] m_rewardItemStamp; 
	/// <summary>
	/// One stamp per line-count tier: 0 for 4 lines, 1 for 8 and 2 for 12; m_isGetLineReward uses
	/// the same indices.
	/// </summary>
	public GameObject[] m_lineRewardItemStamp; 

	public TweenScale[] m_rewardItemStampTween;
	public TweenScale[] m_lineRewardItemStampTween;

	public GameObject            m_bingoOpenBubble;
	public UILabel               m_bingoOpenBubbleLabel;


	/// <summary>
	/// Line effects 0 to 4 are rows, 5 to 9 are columns, 10 is the main diagonal and 11 is the
	/// anti-diagonal.
	/// </summary>
	public CustomEffectComponent[] m_bingoLineEffect;
	public UILabel[]               m_BingoLineCountLabel;
	private bool[]                 m_isOpenBingo = new bool[25];
	/// <summary>
	/// Indices of the line effects currently playing; BingoLineEffect returns this same list, and
	/// it is cleared once the effects are hidden.
	/// </summary>
	private List<int> 			   m_horiVer 	= new List<int>();
	/// <summary>
	/// Zero-based index of the last opened cell, or -1 when no cell needs its animation reset.
	/// </summary>
	private int                    m_openNum = -1;
	public GameObject              m_rewardWindow;
	public RewardIcon              m_getRewardWindowIcon;
	public UILabel                 m_rewardItemLabel;
	public UILabel                 m_rewardSubTitle;
	private bool[]                 m_isGetLineReward = new bool[3];
	/// <summary>
	/// Queue of rewards from open replies; GetReward shows and removes the head, and SortReward
	/// puts drops before tier rewards.
	/// </summary>
	private List<BingoRewardData>  m_rewardData  = new List<BingoRewardData>();
	public GameObject              m_msgView;


	/// <summary>
	/// Remaining keys; stays -1 until a server reply or SetRemainKey sets it.
	/// </summary>
	private int                    m_myBingoKey = -1;
	private bool                   m_openActivating;

	public EventBingoMissionSlot[]                 m_missionSlot;
	/// <summary>
	/// Mission IDs as strings in slot order; entry i goes to m_missionSlot[i].
	/// </summary>
	private List<string>                           m_missionIDParse = new List<string>();

	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI (this);
	}

	void OnDisable()
	{
		// Ends UpdateTimer and any running BingoOpenEffect when the popup is hidden.
		StopAllCoroutines ();
		LobbySceneBase.RemoveEscapeUI (this);
	}

	public bool OnEscapeMessage()
	{
		// Returns false and does nothing while an opening animation runs.
		if (m_openActivating == false){
			OnClose ();
			return true;
		}
		return false;
	}

	protected override void OnClose()
	{
		if( !m_openActivating)
		{
			base.OnClose ();
		}
	}

	public static void Show( bool from_missionComplete = false )
	{
		if (from_missionComplete == false) {
			instance.OnShow (false);
		}
		else if (from_missionComplete == true) {
			instance.OnShow (true);
		}
	}

	private void OnShow( bool from_missionComplete = false)
	{
		base.OnShow( null, string.Empty );

		// From a mission-complete entry the mission tab is selected first; setting m_isUpdatingTab
		// keeps OnActivate from re-entering while UpdateTab checks the tabs.
		if (from_missionComplete) {
			this.m_currentTabType = BINGO_TAB_TYPE.MISSION;
			m_isUpdatingTab  = true;
			UpdateTab();
		}

		// The board request below is sent after the tab switch, so on the mission path two status
		// requests go out, each with its own reply handler.
		m_horiVer.Clear ();
		UpdateBingoTabList();
		// Parsing must run before MissionSetting, which reads m_missionIDParse.
		MissionDataParse ();
		MissionSetting ();
	}

	private void UpdateTab()
	{
		if (m_currentTabType == BINGO_TAB_TYPE.BINGO) {

			StopCoroutine( "UpdateTimer" );

			// The loop returns at the first null tab or tab object, which skips the activation
			// below.
			for (int i = 0; i < m_tabObjects.Length; i++) 
			{
				if( m_tabs[i] == null || m_tabObjects[i] == null )
				{						
					return;
				}
				
				m_tabObjects[i].SetActive(false);
				m_tabs[i].isChecked  = false;
			}	

			m_tabObjects[1].SetActive(true);
			m_tabs[1].isChecked = true;
			SetLineCountLabel ();

		}			
		else if ( m_currentTabType == BINGO_TAB_TYPE.MISSION)
		{
			// Stopping the open effect during its wait skips that coroutine's own cleanup, so the
			// lines below hide the bubble, reset the opened cell and line effects, and clear
			// m_openActivating in its place.
			StopCoroutine( "BingoOpenEffect" );

			// Refreshes mission progress only; the reply goes to
			// OnSuccessRequestMissionWithUpdate.
			RequestBingoState(true);
			StopCoroutine( "UpdateTimer" );
			// Stopped before starting, so at most one countdown runs.
			StartCoroutine( "UpdateTimer" );

			m_bingoOpenBubble.SetActive(false);

			if( m_openNum != -1)
			{
				m_eachBingoYellowSprite[m_openNum].enabled = false;
				m_eachBingoYellowSprite[m_openNum].gameObject.transform.SetLocalScaleXY(1.0f,1.0f);
				m_eachBingoBox[m_openNum].DestroyChild("CustomEffect");		
				m_openNum = -1 ;
			}
			if( m_horiVer.Count > 0 )
			{
				for(int i = 0 ; i < m_horiVer.Count ; i++)
				{
					m_bingoLineEffect[m_horiVer[i]].gameObject.SetActive (false);
				}
				m_horiVer.Clear();
			}
			m_openActivating = false;

			for (int i = 0; i < m_tabObjects.Length; i++) 
			{
				if( m_tabs[i] == null || m_tabObjects[i] == null )
				{						
					return;
				}
				
				m_tabObjects[i].SetActive(false);
				m_tabs[i].isChecked  = false;
			}	

			m_tabObjects[0].SetActive(true);
			m_tabs[0].isChecked = true;

			// Only the highest tier reached is checked: with 9 lines only tier 1 (8 lines) is
			// considered, so tier 0 is not stamped in this call if it was still unset.
			int nTemp = BingoLineCount();
			if( nTemp == 12)
			{
				if( m_isGetLineReward[2] == false)
				{
					m_isGetLineReward[2] = true;
					m_lineRewardItemStamp[2].SetActive(true);
				}
			}
			else if( nTemp >= 8 )
			{
				if( m_isGetLineReward[1] == false)
				{
					m_isGetLineReward[1] = true;
					m_lineRewardItemStamp[1].SetActive(true);
				}
			}
			else if( nTemp >= 4 )
			{
				if( m_isGetLineReward[0] == false)
				{
					m_isGetLineReward[0] = true;
					m_lineRewardItemStamp[0].SetActive(true);
				}
			}
			// Rewards are shown only when the reward window is closed; otherwise they stay queued,
			// and OnClickGetReward shows them one by one.
			if (m_rewardData.Count > 0)
			{
				if(m_rewardWindow.activeSelf == false)
				{
					SortReward();
					GetReward();
				}
			}
		}
		m_isUpdatingTab  = false;
	}

	public void SetRemainKey(int remain)
	{
		m_remainKey.SetText(remain.ToString());
		this.m_myBingoKey = remain;
	}

	public int GetRemainKey()
	{
		return this.m_myBingoKey;
	}

	private void MissionSetting()
	{
		// Empty entries still use up their slot index and leave that slot unchanged; a non-numeric
		// entry makes Convert.ToInt32 throw, and more IDs than slots throws
		// IndexOutOfRangeException.
		for (int i = 0; i < m_missionIDParse.Count; i++) 
		{
			if(string.IsNullOrEmpty(m_missionIDParse[i]) == false)
			{
				int nTemp = System.Convert.ToInt32(m_missionIDParse[i]);
				m_missionSlot[i].myMissionID = nTemp;

				MissionData data = MissionManager.GetMissionData (nTemp);
				m_missionSlot[i].data = data;
			}
		}
	}

	IEnumerator UpdateTimer()
	{
		// Seconds until the next 0 AM reset are re-read each second rather than decremented; if
		// the value is already 0 or less, the loop is skipped and Reset runs at once.
		float seconds = TimerManager.instance.next0AmData.UpdateTimer();
		
		while (seconds > 0.0f)
		{	
			string time = Localization.Localize("MISSION_RESET_TIME");
			time = string.Format(time, TimerManager.GetKoreanTimeString(seconds));
			for (int i = 0; i < m_missionSlot.Length; i++) 
			{
				m_missionSlot[i].SetTimeLabel(time);
			}

			yield return new WaitForSeconds( 1.0f );
			seconds = TimerManager.instance.next0AmData.UpdateTimer();
		}
		Reset ();
	}

	/// <summary>
	/// Requests mission data only, not the board.
	/// </summary>
	void Reset()
	{

		RequestBingoState (true);
	}
	
	private void MissionDataParse()
	{
		// EventBingoRewardIcon reads the same asset for its reward icons.
		TextAsset data = AssetBundleLoader.Load<TextAsset>("text/data/EventBingoData.txt");
		string text = (data as TextAsset).text;
		var reader = new LitJson.JsonReader(text);

		while (reader.Read()) 
		{
			if (!JsonUtil.IsPropertyToken(reader)) {
				continue;
			}
			
			if(JsonUtil.IsPropertyName(reader, "missionsid")) {
				string temp = JsonUtil.GetValue (reader);				
				// Splitting on both separators can yield empty strings, which MissionSetting
				// skips; a later missionsid property replaces an earlier one.
				m_missionIDParse = (temp.Split(',','\u0001')).ToList();
			}
		}
		reader.Close();
	}
		

	private void UpdateBingoTabList()
	{
		RequestBingoState(false);
	}

	void OnActivate( bool isChecked )
	{
		// Only the checked event is handled, so the tab being unchecked does nothing; the flag
		// blocks re-entry while UpdateTab checks and unchecks tabs itself.
		if( m_isUpdatingTab == false && isChecked == true && UICustomCheckbox.current != null ) 	
		{
			m_currentTabType   = (BINGO_TAB_TYPE)UICustomCheckbox.current.radioButtonID;
			
			m_isUpdatingTab  = true;
			UpdateTab();		
		}
	}

	void SetLineCountLabel()
	{
		// Each label shows progress toward its tier, capped at the tier once passed: 6 lines give
		// 4/4, 6/8 and 6/12, and 3 lines give 3/4, 3/8 and 3/12.
		int temp = BingoLineCount ();
		m_BingoLineCountLabel [2].text = temp + "/12";
		m_BingoLineCountLabel [0].text = "4/4";
		m_BingoLineCountLabel [1].text = "8/8";
		if (temp <= 8)
			m_BingoLineCountLabel [1].text = temp + "/8";
		if (temp <= 4)
			m_BingoLineCountLabel [0].text = temp + "/4";
	}

	void OnClickPlay ()
	{
		// Only the field and the checkbox are set here; UpdateTab is not called directly.
		m_currentTabType = BINGO_TAB_TYPE.MISSION;
		m_tabs [0].isChecked = true;
	}

	void OnClickBingoKey()
	{
		// Shows the key's localized name and description as a tooltip anchored at
		// m_bingoKeyPosition.
		RewardTextData data = RewardLocalizeManager.GetData (10008, 0);
		TooltipUI.Show (data.name, data.detail_desc, m_bingoKeyPosition.position.x, m_bingoKeyPosition.position.y, 0, TextAnchor.UpperRight, 0.0f, true, true);	   		
	}

	public void OnClickBingoOpen()
	{
		// Ignored while an opening animation runs, so no open request is sent during another's
		// effect.
		if (m_openActivating == false)
		{
			RequestBingoOpen();
		}
	}

	/// <summary>
	/// Checks only the lines through the newly opened 1-based cell num: its row, its column, and a
	/// diagonal when the cell lies on one. Each full line has its effect played, its index added to
	/// m_horiVer and its stamp shown. For num 13 (index 12, the center) all four lines are checked;
	/// for num 2 (index 1) only row 0 and column 1 are.
	/// </summary>
	private List<int> BingoLineEffect(int num)
	{
		// Row of the cell: num 7 gives (7 - 1) / 5 = 1, which is cells 5 to 9.
		int line = (num - 1) / 5;
		int count = 0;	
		for (int index = line * 5; index < line * 5 + 5; index ++) 
		{
			if( m_isOpenBingo[index] == true)
			{
				count++;
				if( count == 5)
				{
					// Rows map to stamp indices 1 to 5: row 0 is stamp number 2, index 1.
					int stampNumber = line + 2;
					m_bingoLineEffect[line].gameObject.SetActive(true);
					m_bingoLineEffect [ line ].Play ();
					m_horiVer.Add(line);
					m_rewardItemStamp[stampNumber-1].SetActive(true);
				}
			}
		}
		count = 0;

		// Column of the cell: num 7 gives 6 % 5 = 1, which is cells 1, 6, 11, 16 and 21; the
		// effect index is column + 5.
		line = (num - 1) % 5;
		for (int i = line; i < m_isOpenBingo.Length; i += 5) 
		{
			if( m_isOpenBingo[i] == true)
			{
				count++;
				if( count == 5)
				{		
					int stampNumber = 0;
					line += 5;
					m_bingoLineEffect[line].gameObject.SetActive(true);
					m_bingoLineEffect [ line ].Play ();
					// Columns map to stamp indices in reverse: column 0 (effect 5) is index 11 and
					// column 4 (effect 9) is index 7.
					switch(line)
					{
					case 5:
						stampNumber = 12;
						break;
					case 6:
						stampNumber = 11;
						break;
					case 7:
						stampNumber = 10;
						break;
					case 8:
						stampNumber = 9;
						break;
					case 9:
						stampNumber = 8;
						break;
					}
					m_horiVer.Add(line);
					m_rewardItemStamp[stampNumber-1].SetActive(true);
				}
			}	
		}
		count = 0;

		// Main diagonal cells 0, 6, 12, 18 and 24 are exactly the indices from 0 to 24 divisible
		// by 6.
		if((num - 1) % 6 == 0)
		{
			for (int i = 0; i < m_isOpenBingo.Length; i += 6) 
			{
				if( m_isOpenBingo[i] == true )
				{
					count++;
					if( count == 5)
					{		
						m_bingoLineEffect[10].gameObject.SetActive(true);
						m_bingoLineEffect [10].Play ();
						m_horiVer.Add(10);
						m_rewardItemStamp[6].SetActive(true);
					}
				}	
			}
		}
		count = 0;

		// Anti-diagonal cells 4, 8, 12, 16 and 20 are the multiples of 4 other than 0 and 24, so
		// both are excluded here and 24 is skipped in the loop.
		if((num - 1) % 4 == 0 && num - 1 != 24 && num - 1 != 0)
		{
			for (int i = 4; i < m_isOpenBingo.Length; i += 4) 
			{
				if( m_isOpenBingo[i] == true && i != 24 )
				{
					count++;
					if( count == 5)
					{		
						m_bingoLineEffect[11].gameObject.SetActive(true);
						m_bingoLineEffect [11].Play ();
						m_horiVer.Add(11);
						m_rewardItemStamp[0].SetActive(true);
					}
				}
			}
		}
		// Returns the shared list, not a copy, so clearing m_horiVer also empties the caller's
		// result.
		return m_horiVer;
	}

	/// <summary>
	/// Counts every complete line on the board, up to 12 (5 rows, 5 columns, 2 diagonals), unlike
	/// BingoLineEffect, which checks only the lines through one cell.
	/// </summary>
	private int BingoLineCount()
	{
		int temp = 0;
		int count = 0;             
		for (int index = 0; index < m_isOpenBingo.Length; index++) 
		{
			// The running count restarts at the start of each row, so 5 is reached only by a full
			// row.
			if( index % 5 == 0 )
			{			
				count = 0;
			}
			if( m_isOpenBingo[index] == true )
			{
				count++;
				if( count == 5)
				{
					temp++;
				}
			}

		}

		count = 0;
		for (int index = 0; index < 5; index ++) 
		{
			count = 0;
			for (int i = index; i < m_isOpenBingo.Length; i += 5) 
			{
				// Also requiring the column's top cell gives the same result, since a closed top
				// cell keeps the count at 0.
				if(m_isOpenBingo[i] == true && m_isOpenBingo[index] == true)
				{
					count++;
					if( count == 5)
					{
						temp++;
					}
				}	
			}
		}
		count = 0;
		
		for (int i = 0; i < m_isOpenBingo.Length; i += 6) 
		{
			if( m_isOpenBingo[i] == true )
			{
				count++;
				if( count == 5)
				{
					temp++;
				}
			}	
		}
		count = 0;

		// Same anti-diagonal as in BingoLineEffect: 4, 8, 12, 16 and 20, skipping 24.
		for (int i = 4; i < m_isOpenBingo.Length; i += 4) 
		{
			if( m_isOpenBingo[i] == true && i != 24)
			{
				count++;
				if( count == 5)
				{
					temp++;
				}
			}
		}

		return temp;
	}

	/// <summary>
	/// num is 1-based. m_openActivating stays true through the whole effect, including the wait.
	/// </summary>
	IEnumerator BingoOpenEffect(int num)
	{
		m_openActivating = true;
		m_openedBingo[num-1].Play ();
		m_bingoOpenBubble.SetActive (true);
		m_bingoOpenBubbleLabel.text = string.Format (Localization.Localize ("EVENT_BINGO_BUBBLE"), num.ToString ());
		List<int> alreadyEffected = BingoLineEffect (num); 
		// The wait lets the cell and line effects play before the tier check; rewards parsed later
		// in the same reply are already queued by then, because OnSuccessBingoOpen finishes
		// parsing in the same frame.
		yield return new WaitForSeconds (2.0f);

		// Same tier rules as the mission-tab path in UpdateTab.
		int countBingoLine = BingoLineCount ();
		if( countBingoLine == 12)
		{
			if( m_isGetLineReward[2] == false)
			{
				m_isGetLineReward[2] = true;
				m_lineRewardItemStamp[2].SetActive(true);
			}
		}
		else if( countBingoLine >= 8 )
		{
			if( m_isGetLineReward[1] == false)
			{
				m_isGetLineReward[1] = true;
				m_lineRewardItemStamp[1].SetActive(true);
			}
		}
		else if( countBingoLine >= 4 )
		{
			if( m_isGetLineReward[0] == false)
			{
				m_isGetLineReward[0] = true;
				m_lineRewardItemStamp[0].SetActive(true);
			}

		}
		if (m_rewardData.Count > 0)
		{
			if(m_rewardWindow.activeSelf == false)
			{
				SortReward();
				GetReward();
			}
		}
		
		m_openedBingo[num-1].gameObject.SetActive (false);
		m_bingoOpenBubble.SetActive (false);
		
		// Hides the line effects started for this cell before the shared list is cleared.
		for(int i = 0 ; i < alreadyEffected.Count ; i++)
		{
			if(m_horiVer.Count > 0)
			{
				m_bingoLineEffect [ alreadyEffected[i] ].gameObject.SetActive (false);
			}
		}
		m_horiVer.Clear ();
		m_openActivating = false;

		yield break;
	}

	/// <summary>
	/// Rebuilds m_rewardData with every "drop" entry first and then every "reward" entry, each
	/// group ordered by m_index; entries of any other type are left out.
	/// </summary>
	void SortReward()
	{
		if (m_rewardData != null) {
			List<BingoRewardData> dropData = new List<BingoRewardData>();
			List<BingoRewardData> rewardData = new List<BingoRewardData>();
			for(int i = 0 ; i < m_rewardData.Count ; i++)
			{
				if( m_rewardData[i].m_type.Equals("drop") )
				{
					dropData.Add(m_rewardData[i]);
				}
				else if( m_rewardData[i].m_type.Equals("reward") )
				{
					rewardData.Add(m_rewardData[i]);
				}
			}

			dropData.Sort(delegate (BingoRewardData a, BingoRewardData b)
            {
                return a.m_index.CompareTo(b.m_index);
            }
            );
			rewardData.Sort(delegate (BingoRewardData a, BingoRewardData b)
            {
                return a.m_index.CompareTo(b.m_index);
            }
            );

			m_rewardData.Clear();
			for(int i = 0 ; i < dropData.Count ; i++)
			{
				m_rewardData.Add(dropData[i]);
			}
			for(int i = 0 ; i < rewardData.Count ; i++)
			{
				m_rewardData.Add(rewardData[i]);
			}
		}
	}
	/// <summary>
	/// Each click closes the window and shows the next queued reward, so the queue drains one entry
	/// per click.
	/// </summary>
	void OnClickGetReward()
	{
		m_msgView.SetActive (false);
		m_rewardWindow.SetActive (false);
		m_rewardSubTitle.gameObject.SetActive (false);
		if (m_rewardData.Count > 0) {
			GetReward ();
		}
	}

	/// <summary>
	/// Shows the head of m_rewardData and removes it; its callers check that the list is not empty
	/// first.
	/// </summary>
	void GetReward()
	{	
		m_getRewardWindowIcon.ShowSpriteIconWithTooltipData(m_rewardData[0].m_reward_type, m_rewardData[0].m_reward_id, m_rewardData[0].m_reward_qty, TextAnchor.UpperRight, false, null);
		m_rewardItemLabel.text = CommonUtil.GetMissionRewardText(m_rewardData[0].m_reward_type, m_rewardData[0].m_reward_id, m_rewardData[0].m_reward_qty, true);
		// Only "reward" entries turn the subtitle on, with text picked by m_index 1, 2 or 3;
		// OnClickGetReward turns it off again.
		if( m_rewardData[0].m_type == "reward")
		{
			m_rewardSubTitle.gameObject.SetActive (true);
			if(m_rewardData[0].m_index == 1)
			{
				m_rewardSubTitle.text = string.Format (Localization.Localize ("EVENT_BINGO5"));			}
			else if (m_rewardData[0].m_index == 2)
			{
				m_rewardSubTitle.text = string.Format (Localization.Localize ("EVENT_BINGO6"));			}
			else if (m_rewardData[0].m_index == 3)
			{
				m_rewardSubTitle.text = string.Format (Localization.Localize ("EVENT_BINGO7"));			}
		}
		m_rewardWindow.SetActive (true);
		m_msgView.SetActive (true);
		m_rewardData.RemoveAt(0);
		FriendManager.instance.SetUnreadMessage (1);
		AudioManager.PlaySFX ("mission_reward");
	}

	/// <summary>
	/// Callback for the not-event-period message: switches to the main lobby scene, sends the
	/// home-button event and closes the popup.
	/// </summary>
	public void OnClickPopupOK()
	{
		LobbySceneBase.instance.SwitchScene (LobbyScene.Main, false);
		Monster.EventManager.SendEvent (GlobalEvents.GNB_OnClickButton, true, GNB.GNBButtonType.Home);
		OnClose ();
	}

	private int BingoOpenNumCount()
	{
		int temp = 0;
		for (int i = 0; i < m_isOpenBingo.Length; i++) 
		{
			if( m_isOpenBingo[i] == true)
			{
				temp++;
			}
		}
		return temp;
	}

	#region BingoOpenRequest
	/// <summary>
	/// The handlers are passed to WWWUtil by method name, so these strings must match the method
	/// names below.
	/// </summary>
	private void RequestBingoOpen()
	{	
		StringBuilder builder = new StringBuilder(256);
		builder.Append("bingoopen?sid=").Append(FriendManager.instance.myData.sid);			
		WWWUtil.instance.Get(builder.ToString(), gameObject, "OnSuccessBingoOpen", "OnFailBingoOpen");
	}

	/// <summary>
	/// Reads the open reply: reward_data objects are appended to the queue, open_num is the 1-based
	/// opened cell, and bingo_Key is the number of keys left.
	/// </summary>
	private void OnSuccessBingoOpen(string text)
	{
		var reader = new LitJson.JsonReader( text );

		// Key count before the reply, passed to CyraVan.BingoEventBingoTab at the end.
		int beforeKey = m_myBingoKey;
		// Stays -1 when the reply has no open_num, so cell 0 is passed on.
		int open_num = -1;
		BingoRewardData data = null;
		while( reader.Read() ) 
		{
			if( JsonUtil.IsPropertyToken( reader ) )
			{
				if (JsonUtil.IsPropertyName(reader, "reward_data"))
				{
					// Reads the reward array up to its end; each object's fields fill one
					// BingoRewardData, which is added when the object closes.
					while( reader.Read() ) 
					{
						if (JsonUtil.IsArrayEndToken(reader))
						{ 
							break;
						}
						else if (JsonUtil.IsObjectStartToken(reader))
						{
							data = new BingoRewardData();
						}
						else if( JsonUtil.IsPropertyToken(reader) )
						{
							if (JsonUtil.IsPropertyName(reader, "index"))
							{
								data.m_index = JsonUtil.GetValueInt(reader);
							}
							else if (JsonUtil.IsPropertyName(reader, "reward_type"))
							{
								data.m_reward_type = (REWARD_TYPE)JsonUtil.GetValueInt(reader);
							}
							else if (JsonUtil.IsPropertyName(reader, "reward_id"))
							{
								data.m_reward_id = JsonUtil.GetValueInt(reader);
							}
							else if (JsonUtil.IsPropertyName(reader, "reward_qty"))
							{
								data.m_reward_qty = JsonUtil.GetValueInt(reader);
							}
							else if (JsonUtil.IsPropertyName(reader, "type"))
							{
								data.m_type = JsonUtil.GetValue(reader);
							}
						}
						else if (JsonUtil.IsObjectEndToken(reader))
						{ 
							m_rewardData.Add(data);
							data = null;
						}
					}
				}
				else if (JsonUtil.IsPropertyName(reader, "open_num"))
				{
					open_num = JsonUtil.GetValueInt(reader) - 1;
					m_openNum = open_num;
					m_isOpenBingo[open_num] = true;
					m_eachBingoBox[open_num].SetActive(true);
					
					// Restarting by name stops any earlier effect; the coroutine gets the 1-based
					// number again.
					StopCoroutine("BingoOpenEffect");
					StartCoroutine("BingoOpenEffect", open_num+1);	
				}
				else if (JsonUtil.IsPropertyName(reader, "bingo_Key"))
				{
					m_myBingoKey = JsonUtil.GetValueInt(reader);
					m_remainKey.text = m_myBingoKey.ToString();
				}
			}
		}
		reader.Close();

		// Labels are refreshed once the whole reply has been read.
		SetLineCountLabel();

		int line_count = BingoLineCount ();
		int num_count = BingoOpenNumCount ();

		// Passes the pending reward list, or null when the queue is empty.
		if(m_rewardData.Count >= 1)
		{
			CyraVan.BingoEventBingoTab(m_myBingoKey, beforeKey, num_count, open_num+1, line_count, m_rewardData);
		}
		else if(m_rewardData.Count < 1)
		{
			CyraVan.BingoEventBingoTab(m_myBingoKey, beforeKey, num_count, open_num+1, line_count, null);
		}
	}

	private void OnFailBingoOpen(string reason)
	{	
		// Known reasons show localized messages, and only not-event-period leaves through
		// OnClickPopupOK; any other reason is shown as raw text with LoadTitle as the OK callback.
		if (reason.Equals("not-enough-key"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("EVENT_BINGO_ERROR1"), gameObject, string.Empty);
		}
		else if (reason.Equals("not-event-period"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("EVENT_BINGO_ERROR3"), gameObject, "OnClickPopupOK");
		}
		else if (reason.Equals("already-all-open"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("EVENT_BINGO_ERROR2"), gameObject, string.Empty);
		}
		else
		{
			PopupUI.instance.ShowOk(reason, gameObject, "LoadTitle");
		}
	}

	/// <summary>
	/// Both modes call the same bingostatus endpoint, and the flag only picks the reply handler:
	/// false loads the full board, true refreshes the missions only.
	/// </summary>
	private void RequestBingoState( bool updateMissionUI = false)
	{	
		if (updateMissionUI == false) {
			StringBuilder builder = new StringBuilder (256);
			builder.Append ("bingostatus?sid=").Append (FriendManager.instance.myData.sid);			
			WWWUtil.instance.Get (builder.ToString (), gameObject, "OnSuccessBingoState", "OnFailBingoState");
		}
		else if (updateMissionUI == true) {
			StringBuilder builder = new StringBuilder (256);
			builder.Append ("bingostatus?sid=").Append (FriendManager.instance.myData.sid);			
			WWWUtil.instance.Get (builder.ToString (), gameObject, "OnSuccessRequestMissionWithUpdate", "OnFailBingoState");
		}

	}
	/// <summary>
	/// Restores the board from the server: opened cells, drop stamps and tier stamps are set in
	/// their final state with tweens disabled and scale 1, so nothing animates. This handler only
	/// ever sets flags to true and never clears them.
	/// </summary>
	private void OnSuccessBingoState(string text)
	{
		var reader = new LitJson.JsonReader(text);
		
		while(reader.Read())
		{
			if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "mission_data"))
				{
					MissionManager.UpdateMissionList(reader, false);
					MissionManager.SetLoginNewIcon();
				}
				else if (JsonUtil.IsPropertyName(reader, "bingo_Key"))
				{
					m_myBingoKey = JsonUtil.GetValueInt(reader);
					m_remainKey.text = m_myBingoKey.ToString();
				}
				else if (JsonUtil.IsPropertyName(reader, "open_num"))
				{
					string temp = JsonUtil.GetValue(reader);
					List<string> arr = new List<string>();
					arr = (temp.Split(',','\u0001')).ToList();
					
					for(int i = 0 ; i < arr.Count ; i++)
					{
						if(string.IsNullOrEmpty(arr[i]) == false)
						{
							// Server cell numbers are 1-based: 13 becomes index 12.
							int cellIndex = System.Convert.ToInt32(arr[i]) -1;
							m_eachBingoBox[cellIndex].SetActive(true);
							m_eachBingoYellowSprite[cellIndex].enabled = false;
							m_eachBingoYellowSprite[cellIndex].cachedTransform.SetLocalScaleXY(1.0f,1.0f);
							m_eachBingoBox[cellIndex].DestroyChild("CustomEffect");	
							m_isOpenBingo[cellIndex] = true;
						}
					}
				}
				else if (JsonUtil.IsPropertyName(reader, "get_drop"))
				{
					string temp = JsonUtil.GetValue(reader);
					List<string> arr = new List<string>();
					arr = (temp.Split(',','\u0001')).ToList();
					
					for(int i = 0 ; i < arr.Count ; i++)
					{
						if(string.IsNullOrEmpty(arr[i]) == false)
						{
							// 1-based stamp numbers into m_rewardItemStamp, in the same order that
							// BingoLineEffect uses.
							int stampIndex = System.Convert.ToInt32(arr[i]) -1;

							m_rewardItemStamp[stampIndex].SetActive(true);
							m_rewardItemStampTween[stampIndex].enabled = false;
							m_rewardItemStampTween[stampIndex].cachedTransform.SetLocalScaleXY(1.0f,1.0f);
						}
					}
				}
				else if (JsonUtil.IsPropertyName(reader, "get_reward"))
				{
					string temp = JsonUtil.GetValue(reader);
					List<string> arr = new List<string>();
					arr = (temp.Split(',','\u0001')).ToList();
					
					for(int i = 0 ; i < arr.Count ; i++)
					{
						if(string.IsNullOrEmpty(arr[i]) == false)
						{
							int milestoneIndex = System.Convert.ToInt32(arr[i]) -1;
							
							m_lineRewardItemStamp[milestoneIndex].SetActive(true);
							// Marking the tier as taken keeps UpdateTab and BingoOpenEffect from
							// stamping it again.
							m_isGetLineReward[milestoneIndex] = true;
							m_lineRewardItemStampTween[milestoneIndex].enabled = false;
							m_lineRewardItemStampTween[milestoneIndex].cachedTransform.SetLocalScaleXY(1.0f,1.0f);
						}
					}

				}
			}
		}
		reader.Close();
		SetLineCountLabel();
	}

	/// <summary>
	/// Mission-only refresh: other fields in the reply are ignored, then every slot redraws its
	/// status.
	/// </summary>
	private void OnSuccessRequestMissionWithUpdate(string text)
	{
		var reader = new LitJson.JsonReader(text);
		
		while(reader.Read())
		{
			if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "mission_data"))
				{
					MissionManager.UpdateMissionList(reader, false);
				}
				
			}
		}
		reader.Close();

		for (int i = 0; i < m_missionSlot.Length; i++) 
		{
			m_missionSlot[i].UpdateStatusUI();
		}

	}

	private void OnFailBingoState(string reason)
	{	
		if (reason.Equals("not-event-period"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("EVENT_BINGO_ERROR3"), gameObject, "OnClickPopupOK");
		}
		else
		{
			PopupUI.instance.ShowOk(reason, gameObject, "LoadTitle");
		}
	}

	#endregion
}

/// <summary>
/// One reward entry from an open reply; m_type is "drop" or "reward" for SortReward, and m_index
/// orders entries and picks the subtitle.
/// </summary>
public class BingoRewardData
{
	public int m_index;
	public REWARD_TYPE m_reward_type;
	public int m_reward_id;
	public int m_reward_qty;
	public string m_type;
}
