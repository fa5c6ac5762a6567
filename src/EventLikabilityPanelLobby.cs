/*
 * Lobby panel of the likability event: shows the collection widget only while the event is
 * enabled, sets the player's rank text, and opens the rank popup on click. The first-contact
 * balloon is shown once and the flag cleared, so the next UpdateUI hides it.
 */
using UnityEngine;
using System.Text;

//-----------------------------------------------------------------------------
/// <summary>
/// イベント：幼馴染好感度 ロビーパネルクラス
/// </summary>
//-----------------------------------------------------------------------------
public class EventLikabilityPanelLobby : EventLikabilityPanel
{
	//-------------------------------------------------------------------------
	public EventLikabilityCollect	m_collect = null;
	public UILabel					m_labelRank = null;
	public EventLikabilityRankPopup	m_rankPopup = null;
	public EventLikabilityMessage	m_messageTutorial = null;

	//-------------------------------------------------------------------------
	public override void UpdateUI()
	{
		if( null != EventLikabilityMain.instance &&
			NGUITools.GetActive( gameObject ) )
		{
			if( null != m_collect )
			{
				if( EventLikabilityMain.instance.status.IsEnable() )
				{
					m_collect.gameObject.SetActive( true );
					m_collect.UpdateUI();
				}
				else
				{
					m_collect.gameObject.SetActive( false );
				}
			}

			if( null != m_labelRank )
			{
				int rank = -1;
				if( null != EventLikabilityMain.instance )
				{
					rank = EventLikabilityMain.instance.status.my_likability_rank;
				}

				StringBuilder SB = new StringBuilder( 32 );
				SB.AppendFormat( Localization.Localize("EVENT_LIKABILITY_RANK") ,
								( 0 < rank ) ? rank.ToString() : "-" );
				m_labelRank.text = SB.ToString();
			}

			if( EventLikabilityMain.instance.status.first_contact == 1 &&
				EventLikabilityMain.instance.status.IsEnable() )
			{
				if( null != m_messageTutorial )
				{
					m_messageTutorial.gameObject.SetActive( true );
				}

				// Clearing the flag means the else branch hides the balloon on the next refresh.
				EventLikabilityMain.instance.status.first_contact = 0;
			}
			else
			{
				if( null != m_messageTutorial )
				{
					m_messageTutorial.gameObject.SetActive( false );
				}
			}
		}
	}

	//-------------------------------------------------------------------------
	[NGUIEventHandler]
	private void OnClickTotalRank()
	{
		if( null != m_rankPopup )
		{
			m_rankPopup.Show();
		}
	}
}
