/*
 * Shows one player's line on the raid result screen: name, portrait, score, an offline marker, up
 * to three reward icons with counts and two reward boxes. SetData looks the player up in
 * BossRaidManager. When the player is found, it stores the reported damage back into that shared
 * player data before drawing. When the player is not found, the slot gets usn 0 and nothing is
 * redrawn. Box sprites come from the manager's box step for the hit rate, and the BONUS box is
 * shifted by this slot's m_rank.
 */
using System.Collections.Generic;
using UnityEngine;
using Monster;

/// <summary>
/// Boss 레이드 결과 슬롯
/// </summary>
[AddComponentMenu("Script/UI/newLobby/BossRaid/BossRaidResultRewardSlot")]
public class BossRaidResultRewardSlot : MonoBehaviour 
{
	public UILabel				m_labelName;
	public UITexture			m_texture;		// 캐릭터 초상화
	public UILabel				m_labelScroe;
	public GameObject			m_objectOffline;
	public BundleAnimation		m_animation;
	public int					m_rank;
	public List<RewardIcon>		m_rewardIcon		= new List<RewardIcon>(3);
	public List<UILabel>		m_labelRewardCount	= new List<UILabel>(3);
	public List<UISprite>		m_spriteBox			= new List<UISprite>(2);
	public List<CustomEffectComponent>	m_effectBox	= new List<CustomEffectComponent>(2);

	private	long				m_usn = 0L;

	/// <summary>
	/// Indexes into m_spriteBox and m_effectBox; MAX equals the number of boxes.
	/// </summary>
	public enum BOX
	{
		HP = 0,
		BONUS,
		MAX,
	}
	/// <summary>
	/// Indexes into m_rewardIcon and m_labelRewardCount, in the same order as the three reward
	/// arguments of SetData.
	/// </summary>
	public enum REWARD
	{
		RANK = 0,
		HP,
		BONUS,
		MAX,
	}

	public int rank { get { return m_rank; } }
	public long usn { get { return m_usn; } }

	public void Show()
	{
		gameObject.SetActive( true );

		if( null != m_animation )
			m_animation.Play();
	}

	public void SetData( int hitRate, long usn, long damage,
						 WWWBossRaidPacket.GameOver.Reward rank_reward, WWWBossRaidPacket.GameOver.Reward hp_reward, WWWBossRaidPacket.GameOver.Reward bonus_hp_reward )
	{
		BossRaidPlayerData data = TManager<BossRaidManager>.Instance.GetPlayerData( usn );

		if( data != null )
		{
			data.damage = damage;
			m_usn = usn;
			SetPlayerInfo( data );

			if( null != m_objectOffline )
				m_objectOffline.SetActive( null == hp_reward );

			SetRewardIcon( REWARD.RANK, rank_reward );
			SetRewardIcon( REWARD.HP, hp_reward );
			SetRewardIcon( REWARD.BONUS, bonus_hp_reward );

			// Each box appears only when the reward tested here has a positive msg_type and a
			// sprite name resolves for it.
			SetRewardBox( BOX.HP, hitRate, rank_reward != null && 0 < rank_reward.msg_type ? true : false );
			SetRewardBox( BOX.BONUS, hitRate, bonus_hp_reward != null && 0 < bonus_hp_reward.msg_type ? true : false );
		}
		else
			m_usn = 0L;
	}

	void OnDisable()
	{
		// The box effects are destroyed every time the slot is disabled.
		for( int i = 0; i < m_effectBox.Count; ++i )
		{
			if( null != m_effectBox[ i ] )
				m_effectBox[ i ].Destroy();
		}
	}

	private void SetPlayerInfo( BossRaidPlayerData data )
	{
		if( data != null )
		{
			if( null != m_labelName ) 
			{
				m_labelName.text = data.nick;
				if( usn == FriendManager.instance.myData.usn )
					m_labelName.color = new Color( 0.5f, 0.768f, 0.98f );
				else
					m_labelName.color = Color.white;
			}
		
			if( null != m_texture )
				CommonUtil.SetCharacterTexture( m_texture, 0 < data.costumeId ? data.costumeId : data.ctype , data.enchantLv);
		
			if( null != m_labelScroe )
			{
				m_labelScroe.gameObject.SetActive(true);
				m_labelScroe.text = string.Format( "{0:#,###0}", Mathf.FloorToInt( data.damage / 1000f ) ); // K 단위로 점수 표기
			}
		}
	}

	private void SetRewardBox( BOX box, int hitRate, bool isEnable = true )
	{
		int boxIdx = (int)box;

		string spriteName = isEnable ? GetRewardBoxSpriteName( box, hitRate ) : string.Empty;

		if( null != m_spriteBox && 0 <= boxIdx && m_spriteBox.Count > boxIdx && null != m_spriteBox[ boxIdx ] )
		{
			if( !string.IsNullOrEmpty( spriteName ) )
			{
				m_spriteBox[ boxIdx ].gameObject.SetActive( true );
				m_spriteBox[ boxIdx ].spriteName = spriteName;
			}
			else
			{
				m_spriteBox[ boxIdx ].gameObject.SetActive( false );
			}
		}

		if( null != m_effectBox && 0 <= boxIdx && m_effectBox.Count > boxIdx && null != m_effectBox[ boxIdx ] )
		{
			m_effectBox[ boxIdx ].enabled = !string.IsNullOrEmpty( spriteName ) ? true : false; 
		}
	}

	private string GetRewardBoxSpriteName( BOX box, int hitRate )
	{
		string[] name = new string[ ] {
				"raidbox1_normal",
				"raidbox2_normal",
				"raidbox3_normal",
				"raidbox4_normal"
		};

		// The manager's step number minus one indexes name. Any index outside 0 to 3 yields an
		// empty name, which hides the box and disables its effect.
		int rewardBoxStepIdx = TManager<BossRaidManager>.Instance.GetRewardBoxStepIdx( hitRate ) - 1;

		if( BOX.HP == box )
		{
			if( 0 <= rewardBoxStepIdx && name.Length > rewardBoxStepIdx )
			{
				return name[ rewardBoxStepIdx ];
			}
		}
		else if( BOX.BONUS == box )
		{
			// The BONUS box sits m_rank-1 steps lower: step 3 gives index 2, and with m_rank 2 the
			// bonus index becomes 1, which is "raidbox2_normal".
			rewardBoxStepIdx -= m_rank - 1;
			if( 0 <= rewardBoxStepIdx && name.Length > rewardBoxStepIdx )
			{
				return name[ rewardBoxStepIdx ];
			}
		}

		return string.Empty;
	}

	private void SetRewardIcon( REWARD type, WWWBossRaidPacket.GameOver.Reward reward )
	{
		int iconIdx = (int)type;
		int labelIdx = iconIdx;

		if( null != m_rewardIcon && 0 <= iconIdx && m_rewardIcon.Count > iconIdx && null != m_rewardIcon[ iconIdx ] )
		{
			// With no reward, or a msg_type of 0 or less, the icon is hidden and its count label
			// is left as it was.
			if( reward != null && 0 < reward.msg_type )
			{
				m_rewardIcon[ iconIdx ].ShowSpriteIcon( (REWARD_TYPE)reward.msg_type, reward.msg_value );

				if( null != m_labelRewardCount && 0 <= labelIdx && m_labelRewardCount.Count > labelIdx && null != m_labelRewardCount[ labelIdx ] )
				{
					m_labelRewardCount[ labelIdx ].text = string.Format( "x{0}", reward.qty );
				}
			}
			else
			{
				m_rewardIcon[ iconIdx ].gameObject.SetActive( false );
			}
		}
	}
}
