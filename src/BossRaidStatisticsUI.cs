/*
 * Shows the shared statistics list, sorted on each enable, with one slot per index and slots
 * lacking data hidden. After Close hides the panel, it runs the callback given to Show.
 */
using System;
using UnityEngine;

/// <summary>
/// Boss 레이드 통계 UI
/// </summary>
[AddComponentMenu("Script/UI/newLobby/BossRaid/BossRaidStatisticsUI")]
public class BossRaidStatisticsUI : MonoBehaviour 
{
	public PVPStatisticsSlot[] m_statisticsSlot;
	private Action m_closeAction = null;

	public void Show( Action action )
	{
		m_closeAction = action;
		gameObject.SetActive( true );
	}

	public void Close()
	{
		// The object is hidden before the callback runs, so the callback sees the panel already
		// closed.
		gameObject.SetActive( false );
		if( m_closeAction != null )
			m_closeAction();
	}

	void OnEnable()
	{
		UpdateUI();
	}

	private void UpdateUI()
	{
		SharedData.SetStatisticsSort();

		for( int i = 0; i < m_statisticsSlot.Length; ++i )
		{
			if( null != m_statisticsSlot[i] )
			{
				StatisticsData data = SharedData.GetStatisticsDataByIndex( i );

				if( data != null )
				{
					m_statisticsSlot[i].gameObject.SetActive( true );
					m_statisticsSlot[i].SetData( data );
				}
				else
					m_statisticsSlot[i].gameObject.SetActive( false );
			}
		}
	}

	[NGUIEventHandler]
	void OnClickClose()
	{
		Close();
	}
}
