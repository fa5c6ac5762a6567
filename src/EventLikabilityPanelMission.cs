/*
 * Shows the event's current random mission on a panel and counts down its timer. UpdateUI reads
 * the mission id from EventLikabilityMain's status. While the mission data exists and its timer
 * has not ended, it fills the labels and then either asks for the reward or starts TimerRoutine
 * and sets the character's reaction. Otherwise it hides the widgets and asks for a new mission.
 * TimerRoutine advances the shared mission_timer once a second and pushes the remaining seconds to
 * the labels through UpdateTimer. OnClickQuickLink reuses the mission id saved by UpdateUI.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class EventLikabilityPanelMission : EventLikabilityPanel {

	public UILabel m_labelTitle;
	public UILabel m_labelDesc;
	public UILabel m_labelCount;
	public UILabel m_labelTime;
	public RewardIcon m_rewardIcon;
	public UILabel m_labelRewardCount;
	public UILabel m_labelReward;
	public UILabel m_labelLikability;
	public GameObject m_objectComplete;
	public UILabel m_labelCompleteTime;
	public UIButton m_buttonQuickLink;
	public GameObject m_objectLikabilityIcon;

	/// <summary>
	/// Set only by a successful UpdateUI pass. After the hidden branch it keeps the previous id, or
	/// 0, and OnClickQuickLink looks that id up again.
	/// </summary>
	int m_missionId;

	void OnDisable()
	{
		// The routine is started by its name string, so this stop-by-name call matches it.
		StopCoroutine("TimerRoutine");
	}

	public override void UpdateUI()
	{
		base.UpdateUI ();

		// Stops a running countdown before one may be restarted below. Without this, repeated
		// UpdateUI calls would run several routines, each calling Elapse on the same timer.
		StopCoroutine( "TimerRoutine" );

		if( NGUITools.GetActive( gameObject ) && null != EventLikabilityMain.instance )
		{
			MissionData md = MissionManager.GetMissionData( EventLikabilityMain.instance.status.random_mission_id );
			if( null != md && !EventLikabilityMain.instance.status.mission_timer.IsTimeEnd() )
			{
				m_missionId = EventLikabilityMain.instance.status.random_mission_id;

				if( null != m_labelTitle )
				{
					m_labelTitle.gameObject.SetActive( true );
					m_labelTitle.text = md.title;
				}
				if( null != m_labelDesc )
				{
					m_labelDesc.gameObject.SetActive( true );
					m_labelDesc.text = md.desc;
				}

				StringBuilder sb = new StringBuilder( 128 );

				sb.Remove( 0, sb.Length );
				// The target is cond2 when positive, else cond1. For example, acc_cnt 1500, cond1
				// 3 and cond2 2000 give "(1,500/2,000)" when the culture groups with commas, and
				// "0" is printed for a zero count.
				sb.AppendFormat( "({0:#,###0}/{1:#,###0})", md.acc_cnt, 0 < md.cond2 ? md.cond2 : md.cond1 );
				if( null != m_labelCount )
				{
					m_labelCount.gameObject.SetActive( true );
					m_labelCount.text = sb.ToString();
				}

				// Turns the raw reward type and sub data into the object the icon needs for its
				// tooltip.
				IRewardSubData rewardSub = CommonUtil.GetRewardSubDataWithType( md.reward_type, md.reward_subData );
				
				if( null != m_rewardIcon )
				{
					m_rewardIcon.gameObject.SetActive( true );
					m_rewardIcon.ShowSpriteIconWithTooltipData( (REWARD_TYPE)md.reward_type, md.reward_value, md.reward_qty, TextAnchor.MiddleRight, false, rewardSub );
				}
				
				sb.Remove( 0, sb.Length );
				// Plain {0} here, so 1500 shows as "x1500" without grouping, unlike the "#,###0"
				// label below.
				sb.AppendFormat( "x{0}", md.reward_qty );
				if( null != m_labelRewardCount )
				{
					m_labelRewardCount.text = sb.ToString();
				}
				
				sb.Remove( 0, sb.Length );
				sb.AppendFormat( "{0} x{1:#,###0}", CommonUtil.GetRewardName( (REWARD_TYPE)md.reward_type, md.reward_value ), md.reward_qty );
				if( null != m_labelReward )
				{
					m_labelReward.gameObject.SetActive( true );
					m_labelReward.text = sb.ToString();
				}
				
				sb.Remove( 0, sb.Length );
				// The likability gain is one CommonData constant, not a per-mission value.
				// OnClickLikabilityTooltip builds the same text.
				sb.AppendFormat( "{0} x{1:#,###0}", Localization.Localize("EVENT_LIKABILITY"), CommonData.EventLikabilityMissionReward );
				if( null != m_labelLikability )
				{
					m_labelLikability.gameObject.SetActive( true );
					m_labelLikability.text = sb.ToString();
				}

				// An accomplished but unclaimed mission only triggers the reward request. On this
				// path the complete marker, the timer and the speech are left untouched.
				if( md.accomplish_yn && !md.reward_yn )
				{
					EventLikabilityMain.instance.RequestMissionReward( md.id );
				}
				else
				{
					// isCompleted is true only when the mission is both accomplished and rewarded. It
					// shows the complete marker and clears the character's speech.
					bool isCompleted = md.accomplish_yn && md.reward_yn ? true : false;
					if( null != m_objectComplete )
					{
						m_objectComplete.gameObject.SetActive( isCompleted );
					}

					// Runs for both pending and completed missions. When completed, the
					// complete-time label shows how long remains.
					StartCoroutine( "TimerRoutine" );

					if( !isCompleted )
					{
						// The request line is looked up by speech type plus this mission's id. If
						// none is found, the character reaction is not changed.
						EventLikabilitySpeechData speechData = EventLikabilityDataManager.instance.GetSpeechData( EventLikabilityDataManager.SPEECH_TYPE.MISSION_REQUEST, md.id );
						if( null != speechData )
						{
							EventLikabilityMain.instance.SetCharacterCutReaction( speechData.text, speechData.face, true );
						}
					}
					else
					{
						EventLikabilityMain.instance.SetCharacterCutReaction( string.Empty, 0 );
					}
				}

				if( null != m_buttonQuickLink )
				{
					// Shown only for a positive quick_link, the same condition OnClickQuickLink
					// checks.
					m_buttonQuickLink.gameObject.SetActive( 0 < md.quick_link );
				}
			}
			else
			{	
				if( null != m_labelTitle )
				{
					m_labelTitle.gameObject.SetActive( false );
				}
				if( null != m_labelDesc )
				{
					m_labelDesc.gameObject.SetActive( false );
				}
				if( null != m_labelCount )
				{
					m_labelCount.gameObject.SetActive( false );
				}
				if( null != m_labelTime )
				{
					m_labelTime.gameObject.SetActive( false );
				}
				if( null != m_rewardIcon )
				{
					m_rewardIcon.gameObject.SetActive( false );
				}
				if( null != m_labelReward )
				{
					m_labelReward.gameObject.SetActive( false );
				}
				if( null != m_labelLikability )
				{
					m_labelLikability.gameObject.SetActive( false );
				}
				if( null != m_objectComplete )
				{
					m_objectComplete.gameObject.SetActive( false );
				}
				if( null != m_buttonQuickLink )
				{
					m_buttonQuickLink.gameObject.SetActive( false );
				}

				// Reached when the mission data is missing or the timer has run out. The widgets
				// are hidden, and a refresh is requested from the main controller.
				EventLikabilityMain.instance.RequestRefreshMission();
			}
		}
	}

	void UpdateTimer( int remainTime )
	{
		// remainTime is whole seconds, truncated by the caller.
		string strTime = TimerManager.GetKoreanTimeString( remainTime );
		if( null != m_labelTime )
		{
			m_labelTime.gameObject.SetActive( true );
			m_labelTime.text = strTime;
		}

		// Updated only while that label is active, that is, while it is actually shown.
		if( null != m_labelCompleteTime && NGUITools.GetActive( m_labelCompleteTime ) )
		{
			StringBuilder sb = new StringBuilder( 128 );
			sb.AppendFormat( Localization.Localize("EVENT_LIKABILITY_MISSION_AFTER"), strTime );
			m_labelCompleteTime.text = sb.ToString();
		}
	}

	/// <summary>
	/// With no main instance at start, the routine ends at once. Each pass calls Elapse first, so
	/// this loop is what advances the timer. For example, 59.7 seconds left displays 59 and then
	/// waits one second. At 0 or below it shows 0, requests a refresh and stops.
	/// </summary>
	IEnumerator TimerRoutine()
	{
		if( null != EventLikabilityMain.instance )
		{
			while( true )
			{
				EventLikabilityMain.instance.status.mission_timer.Elapse();
				float remainTime = EventLikabilityMain.instance.status.mission_timer.remainTime;
				if( 0.0f >= remainTime )
				{
					UpdateTimer( 0 );

					// Checked again because the instance may be gone after the one-second wait.
					if( null != EventLikabilityMain.instance )
					{
						EventLikabilityMain.instance.RequestRefreshMission();
					}
					yield break;
				}
				UpdateTimer( (int)remainTime );
				yield return new WaitForSeconds( 1.0f );
			}
		}
	}

	[NGUIEventHandler]
	void OnClickQuickLink()
	{
		MissionData md = MissionManager.GetMissionData( m_missionId );
		if( null != md && 0 < md.quick_link )
		{
			// cond1 is passed as the link argument. The panel flag is written only when the link
			// call returns true.
			if( CommonUtil.QuickLink( (QUICK_LINK_TYPE)md.quick_link, md.cond1 ) )
			{
				SharedData.open_event_likability_panel = 2;
			}
		}
	}


	[NGUIEventHandler]
	void OnClickLikabilityTooltip()
	{
		if( null != m_objectLikabilityIcon )
		{
			StringBuilder sb = new StringBuilder( 64 );
			sb.AppendFormat( "{0} x{1:#,###0}", Localization.Localize("EVENT_LIKABILITY"), CommonData.EventLikabilityMissionReward );
			Vector3 position = m_objectLikabilityIcon.transform.position;
			// The tooltip is anchored at the likability icon's world position.
			TooltipUI.Show( sb.ToString(), string.Empty, position.x, position.y, 26.0f, TextAnchor.UpperRight );
		}
	}
}
