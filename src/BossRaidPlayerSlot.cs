/*
 * Shows one boss raid participant, looked up by usn in BossRaidManager, with name, portrait, score
 * in thousands, rank badge, a dead-or-left marker and an online or offline state. SetData does a
 * full refresh. After that, callers either call the Update* methods directly or queue changes with
 * SetUpdateFlag, which are merged and applied once in the next Update. Each Update* method fetches
 * the player data itself when passed null.
 */
using System;
using System.Text;
using UnityEngine;
using Monster;

/// <summary>
/// Boss 레이드 슬롯.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/BossRaid/BossRaidPlayerSlot")]
public class BossRaidPlayerSlot : MonoBehaviour 
{
	public GameObject	m_objectOnline;
	public UILabel		m_labelName;
	public UITexture	m_texture;		// 캐릭터 초상화
	public UILabel		m_labelScroe;
	public GameObject[] m_objectRank;
	public GameObject	m_objectDie;
	public GameObject	m_objectOffline;

	private long		m_usn;
	private int			currentRank = -1;

	/// <summary>
	/// Holds the flags OR-ed together by SetUpdateFlag until Update applies them and clears them,
	/// so several requests in one frame cause only one refresh of each part.
	/// </summary>
	private eUpdateFlag	m_updateFlag = eUpdateFlag.None;

	[Flags]
	public enum eUpdateFlag
	{
		None	= 0x0000,
		Score	= 0x0001,
		Rank	= 0x0002,
		Die		= 0x0004,
		HpRate	= 0x0008,
	}

	public long usn { get { return m_usn; } }

	public void SetData( long usn_ )
	{
		m_usn = usn_;
		UpdateUI();
	}

	/// <summary>
	/// UI를 업데이트한다.
	/// </summary>
	private void UpdateUI()
	{
		BossRaidPlayerData data = TManager<BossRaidManager>.Instance.GetPlayerData( usn );

		// The online and offline objects are exclusive: a usn with no player data shows only the
		// offline object.
		if( null != m_objectOnline )
			m_objectOnline.gameObject.SetActive( data != null );

		if( null != m_objectOffline )
			m_objectOffline.gameObject.SetActive( data == null );

		if( data != null )
		{
			if( null != m_labelName ) 
			{
				m_labelName.text = data.nick;
				// The local player's own name gets a distinct color and every other player's name
				// is white.
				if( usn == FriendManager.instance.myData.usn )
					m_labelName.color = new Color( 0.5f, 0.768f, 0.98f );
				else
					m_labelName.color = Color.white;
			}
		
			if( null != m_texture )
				CommonUtil.SetCharacterTexture( m_texture, 0 < data.costumeId ? data.costumeId : data.ctype, data.enchantLv );

			if( null != m_objectDie )
				m_objectDie.gameObject.SetActive( data.isDie );

			UpdateDie( data );
			UpdateScroe( data );
			UpdateRank( data );
			UpdateHPRate( data );
		}
	}

	public void SetUpdateFlag( eUpdateFlag flag )
	{
		m_updateFlag |= flag;
	}

	void Update()
	{
		if( m_updateFlag != eUpdateFlag.None )
		{
			BossRaidPlayerData data = TManager<BossRaidManager>.Instance.GetPlayerData( usn );

			if( (eUpdateFlag.Score & m_updateFlag) == eUpdateFlag.Score )
				UpdateScroe( data );

			if( (eUpdateFlag.Rank & m_updateFlag) == eUpdateFlag.Rank )
				UpdateRank( data );

			if( (eUpdateFlag.Die & m_updateFlag) == eUpdateFlag.Die )
				UpdateDie( data );

			if( (eUpdateFlag.HpRate & m_updateFlag) == eUpdateFlag.HpRate )
				UpdateHPRate( data );

			m_updateFlag = eUpdateFlag.None;
		}
	}

	public void UpdateScroe( BossRaidPlayerData data = null )
	{
		if( data == null )
			data = TManager<BossRaidManager>.Instance.GetPlayerData( usn );

		if( null != m_labelScroe )
		{
			if( data != null )
			{
				m_labelScroe.gameObject.SetActive( true );
				StringBuilder s = new StringBuilder( 64 );
				// Damage is floored to whole thousands and digit-grouped, so 1234567 damage
				// becomes 1234 and is shown as 1,234.
				s.AppendFormat( "{0:#,###0}", Mathf.FloorToInt( data.damage / 1000f ) ); // K 단위로 점수 표기
				m_labelScroe.text = s.ToString();
			}
			else
				m_labelScroe.gameObject.SetActive( false );
		}
	}

	public void UpdateRank( BossRaidPlayerData data = null )
	{
		if( data == null )
			data = TManager<BossRaidManager>.Instance.GetPlayerData( usn );

		// currentRank starts at -1, so the first call that has data always redraws the badges.
		// When there is no data, the old rank is kept.
		int oldRank = currentRank;
		currentRank = data != null ? data.rank : currentRank;

		if( null != m_objectRank )
		{
			for( int i = 0; i < m_objectRank.Length; ++i )
			{
				if( oldRank != currentRank )
				{
					// Badge i stands for rank i+1: rank 2 shows only badge 1, while a rank of 0 or
					// one past the array hides every badge.
					if( i + 1 == currentRank )
					{
						m_objectRank[i].gameObject.SetActive( true );
					}
					else
					{
						m_objectRank[i].gameObject.SetActive( false );
					}
				}
				else if( currentRank == 0 )
				{
					m_objectRank[i].gameObject.SetActive( false );
				}
			}
		}
	}

	public void UpdateDie( BossRaidPlayerData data = null )
	{
		const bool actLeaveToDie = true;

		if( data == null )
			data = TManager<BossRaidManager>.Instance.GetPlayerData( usn );

		if( null != m_objectDie )
			m_objectDie.gameObject.SetActive( data != null && (data.isDie || actLeaveToDie == data.isLeave) );

		UpdateHPRate( data );
	}

	public void UpdateHPRate( BossRaidPlayerData data = null )
	{
	}
}
