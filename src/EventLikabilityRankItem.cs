/*
 * Fills one leaderboard row from an EventLikabilityRank: rank text, nickname, grouped score,
 * profile image and reward icons for that rank. SetData stores the entry and redraws at once. The
 * image loads asynchronously in a coroutine that is stopped and restarted on every redraw.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

[AddComponentMenu("Script/UI/newLobby/Event/EventLikabilityRankItem")]
public class EventLikabilityRankItem : MonoBehaviour {
	
	public UILabel m_labelRank;
	public UITexture m_textureProfile;
	public UILabel m_labelName;
	public UILabel m_labelLikability;
	public RewardIcon[] m_rewardIcons;
	public UILabel[] m_rewardCounts;
	
	EventLikabilityRank m_data;
	
	public void SetData( EventLikabilityRank data )
	{
		m_data = data;
		UpdateUI();
	}
	
	void UpdateUI()
	{
		if( null != m_data )
		{
			StringBuilder sb = new StringBuilder( 128 );
			
			// The localized template receives the rank as {0}.
			sb.AppendFormat( Localization.Localize("EVENT_LIKABILITY_RANK"), m_data.rank );
			if( null != m_labelRank )
			{
				m_labelRank.text = sb.ToString();
			}
			
			if( null != m_textureProfile )
			{
				// The image stays hidden until a new load succeeds. Stopping the previous load
				// keeps a reused row from showing an earlier entry's picture. An empty URL or a
				// set block_info leaves it hidden.
				m_textureProfile.gameObject.SetActive( false );
				
				StopCoroutine( "LoadProfileImage" );
				if( !string.IsNullOrEmpty( m_data.img_url ) && !m_data.block_info ) 
				{
					StartCoroutine( "LoadProfileImage", m_data.img_url );
				}
			}
			
			if( null != m_labelName )
			{
				m_labelName.text = m_data.nick;
			}
			
			sb.Remove( 0, sb.Length );
			sb.AppendFormat( "{0:#,###0}", m_data.likability_value );
			if( null != m_labelLikability )
			{
				m_labelLikability.text = sb.ToString();
			}

			if( null != m_rewardIcons && null != m_rewardCounts )
			{
				RewardData[] rds = EventLikabilityDataManager.instance.GetRewards( m_data.rank, -1 );
				
				// Loops over icon slots, not rewards. Slots past the reward count are hidden.
				for( int i=0; i<m_rewardIcons.Length; ++i )
				{
					if( null != m_rewardIcons[i] )
					{
						if( null != rds && rds.Length > i )
						{
							m_rewardIcons[i].gameObject.SetActive( true );
							m_rewardIcons[i].ShowSpriteIconWithTooltipData( rds[i].type, rds[i].id, rds[i].qty, TextAnchor.MiddleRight, false, rds[i].sub_data );
						}
						else
						{
							m_rewardIcons[i].gameObject.SetActive( false );
						}
					}
					
					if( m_rewardCounts.Length > i && null != m_rewardCounts[i] )
					{
						// A count is shown only when the quantity is above 1. For example, qty 1
						// hides the label and qty 3 shows "x3".
						if( null != rds && rds.Length > i && 1 < rds[i].qty )
						{
							m_rewardCounts[i].gameObject.SetActive( true );
							sb.Remove( 0, sb.Length );
							sb.AppendFormat( "x{0}", rds[i].qty );
							m_rewardCounts[i].text = sb.ToString();
						}
						else
						{
							m_rewardCounts[i].gameObject.SetActive( false );
						}
					}
				}
			}

		}
	}
	
	IEnumerator LoadProfileImage( string img_url )
	{
		var www = new WWW( img_url );
		yield return www;
		
		// On a download error the texture stays hidden.
		if( null == www.error && null != m_textureProfile )
		{
			m_textureProfile.gameObject.SetActive( true );
			m_textureProfile.mainTexture = www.texture;
		}
	}	
}
