/*
 * Fills the boss raid result screen from a game-over packet and reveals it. SetData first gives
 * slots, in order, to players in reward_list. It then fills the later slots with the remaining
 * known players, who get no rewards, and blanks the rest. It also passes the ruby totals on and
 * sets the message-box note. Slots are hidden in SetData and shown only by the routine started on
 * enable, so SetData must run before the object is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Monster;

/// <summary>
/// Boss 레이드 결과 보상
/// </summary>
[AddComponentMenu("Script/UI/newLobby/BossRaid/BossRaidResultReward")]
public class BossRaidResultReward : MonoBehaviour 
{
	public BossRaidResultRewardSlot[]	m_slot;
	public UIButton						m_buttonSummary;
	public UIButton						m_buttonExit;
	public GuildGetRubyResultPanel		m_getRuby;
	public UILabel						m_labelMessageBoxMsg;

	private UITweener[] m_tweenSummary = null;
	private UITweener[] m_tweenExit = null;

	public void SetData( WWWBossRaidPacket.GameOver.Detail detail )
	{
		var usedUSNs = new List<long> ();
		for (int i = 0; i < m_slot.Length; i++) {
			if (null != m_slot [i]) {
				m_slot [i].gameObject.SetActive (false);
				// A slot past the end of reward_list stays hidden and the loop stops; the second
				// loop carries on from usedUSNs.Count.
				if (i >= detail.reward_list.Count)
					break;
				m_slot [i].SetData (detail.hp_hit_rate, detail.reward_list [i].usn, detail.reward_list [i].damage,
				                   detail.reward_list [i].rank_reward, detail.reward_list [i].hp_reward, detail.reward_list [i].bonus_hp_reward);
				usedUSNs.Add (detail.reward_list [i].usn);
			}
		}

		List<BossRaidPlayerData> usns = TManager<BossRaidManager>.Instance.FindAllPlayerDatas (x => !usedUSNs.Contains (x.usn));
		int cnt = 0;
		for (int i = usedUSNs.Count; i < m_slot.Length; i++) {
			if (null != m_slot [i]) {
				m_slot [i].gameObject.SetActive (false);
				if (usns != null && usns.Count > cnt && usns [cnt] != null) {
					// Players missing from reward_list get a hit rate of 0 and null rewards, so
					// their slot shows the offline marker.
					m_slot [i].SetData (0, usns [cnt].usn, usns [cnt].damage, null, null, null);
					cnt++;
				} else {
					m_slot [i].SetData (0, 0, 0, null, null, null);
				}
			}
		}

		if( null != m_getRuby )
		{
			m_getRuby.SetData( detail.add_ruby, detail.daily_ruby, detail.max_daily_ruby );
			m_getRuby.UpdateUI();
		}

		if( null != m_labelMessageBoxMsg )
		{
			bool isShow = false;
			// The note is shown when any of the three drop-item rewards has a positive message_box
			// value.
			if(detail.drop_item.hp_reward != null && 0 < detail.drop_item.hp_reward.message_box)
			{
				isShow = true;
			}
			if(detail.drop_item.rank_reward != null && 0 < detail.drop_item.rank_reward.message_box)
			{
				isShow = true;
			}
			if(detail.drop_item.bonus_hp_reward != null && 0 < detail.drop_item.bonus_hp_reward.message_box)
			{
				isShow = true;
			}
			m_labelMessageBoxMsg.gameObject.SetActive(isShow);
		}
	}

	void Awake()
	{
		if( null != m_buttonSummary )
			m_tweenSummary = m_buttonSummary.GetComponents<UITweener>();

		if( null != m_buttonExit )
			m_tweenExit = m_buttonExit.GetComponents<UITweener>();
	}

	void OnEnable()
	{
		StopAllCoroutines();
		StartCoroutine( IShowRoutine() );
	}

	IEnumerator IShowRoutine()
	{
		for( int i = 0; i < m_slot.Length; ++i )
		{
			// Only slots whose usn SetData left positive are shown; slots with usn 0 stay hidden.
			if( null != m_slot[i] && 0L < m_slot[i].usn )
				m_slot[i].Show();
		}

		if( null != m_tweenSummary )
		{
			for( int i = 0; i < m_tweenSummary.Length; ++i )
			{
				if( null != m_tweenSummary[i] )
				{
					m_tweenSummary[i].ResetToBeginning();
					m_tweenSummary[i].PlayForward();
				}
			}
		}

		if( null != m_tweenExit )
		{
			for( int i = 0; i < m_tweenExit.Length; ++i )
			{
				if( null != m_tweenExit[i] )
				{
					m_tweenExit[i].ResetToBeginning();
					m_tweenExit[i].PlayForward();
				}
			}
		}

		// The summary and exit buttons are enabled only after a three-second wait.
		yield return new WaitForSeconds( 3.0f );

		if( null != m_buttonSummary )
			m_buttonSummary.isEnabled = true;

		if( null != m_buttonExit )
			m_buttonExit.isEnabled = true;

		yield return null;
	}
}
