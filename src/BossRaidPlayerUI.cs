/*
 * Holds the boss raid participant slots and the static instance that other code reaches them
 * through. InitPlayer empties every slot, and AddPlayer then seats each player in the first slot
 * still holding usn 0. StartGame hides slots left empty, waits out the countdown, starts the game
 * in BossRaidManager and resumes the rank loop. While that loop runs, it refreshes ranks in the
 * manager every three seconds and redraws the occupied slots.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Monster;

/// <summary>
/// 보스레이드 플레이어 UI
/// </summary>
[AddComponentMenu("Script/UI/newLobby/BossRaid/BossRaidPlayerUI")]
public class BossRaidPlayerUI : MonoBehaviour
{
	public BossRaidPlayerSlot[] m_slot;
	public GameObject m_objectDieMessage;

	public static BossRaidPlayerUI instance = null;

	private bool m_needUpdateRank = false;

	void Awake()
	{
		instance = this;
	}
	void OnDestroy()
	{
		instance = null;
	}

	void OnEnable()
	{
		// This routine is started by name. The StopAllCoroutines calls in InitPlayer, StartGame
		// and OnDisable end it.
		StartCoroutine( "IRankRoutine2" );
	}

	void OnDisable()
	{
		StopAllCoroutines();
		m_needUpdateRank = false;
	}

	public void InitPlayer()
	{
		// This also stops the rank loop started in OnEnable. Only StartGame restarts it.
		StopAllCoroutines();
		if( null != m_slot )
		{
			for( int i = 0, max = m_slot.Length; i < max; ++i )
			{
				if( null != m_slot[i] )
				{
					m_slot[i].gameObject.SetActive( true );
					m_slot[i].SetData( 0L );
				}
			}
		}
	}

	public void AddPlayer( long usn )
	{
		if( null != m_slot )
		{
			for( int i = 0, max = m_slot.Length; i < max; ++i )
			{
				if( null != m_slot[i] && 0L == m_slot[i].usn )
				{
					m_slot[i].gameObject.SetActive( true );
					m_slot[i].SetData( usn );
					break;
				}
			}
		}
	}

	public void StartGame( int counting )
	{
		if( null != m_slot )
		{
			for( int i = 0, max = m_slot.Length; i < max; ++i )
			{
				if( null != m_slot[i] && 0L == m_slot[i].usn )
				{
					m_slot[i].gameObject.SetActive( false );
				}
			}
		}

		StopAllCoroutines();
		StartCoroutine( IRankRoutine( counting ) );
	}

	public void SetUpdateFlag( long usn, BossRaidPlayerSlot.eUpdateFlag flag )
	{
		if( null != m_slot )
		{
			for( int i = 0, max = m_slot.Length; i < max; ++i )
			{
				if( null != m_slot[i] )
				{
					// A usn of 0 matches the first non-null slot, and any other usn matches the
					// slot holding it. Because of the break, only one slot is touched.
					if( 0 != usn && m_slot[i].usn != usn )
						continue;

					m_slot[i].SetUpdateFlag( flag );
					break;
				}
			}
		}
	}

	public void UpdateScore( long usn )
	{
		if( null != m_slot )
		{
			for( int i = 0, max = m_slot.Length; i < max; ++i )
			{
				if( null != m_slot[i] )
				{
					if( 0 != usn && m_slot[i].usn != usn )
						continue;

					m_slot[i].UpdateScroe();
					break;
				}
			}
		}
	}

	public void UpdateDie( long usn )
	{
		if( null != m_slot )
		{
			for( int i = 0, max = m_slot.Length; i < max; ++i )
			{
				if( null != m_slot[i] && m_slot[i].usn == usn )
				{
					m_slot[i].UpdateDie();
					break;
				}
			}
		}
	}

	public void ShowDieMessage( bool show = true )
	{
		if( null != m_objectDieMessage )
			m_objectDieMessage.gameObject.SetActive( show );
	}

	IEnumerator IRankRoutine( float delay )
	{
		yield return new WaitForSeconds( delay );

		TManager<BossRaidManager>.Instance.StartGame();
		StartCoroutine( "IRankRoutine2" );

		yield return null;
	}

	IEnumerator IRankRoutine2()
	{
		m_needUpdateRank = true;
		while( m_needUpdateRank )
		{
			// The wait comes before the first refresh, so ranks first update three seconds after
			// the loop starts.
			yield return new WaitForSeconds( 3.0f );

			TManager<BossRaidManager>.Instance.RefreshPlayerRank();
			if( null != m_slot )
			{
				for( int i = 0, max = m_slot.Length; i < max; ++i )
				{
					if( null != m_slot[i] && 0 != m_slot[i].usn )
						m_slot[i].UpdateRank();
				}
			}
		}

		yield return null;
	}
}
