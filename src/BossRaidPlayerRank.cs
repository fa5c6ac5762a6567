/*
 * Replays the components found on this object in Awake, its BundleAnimation and every UITweener
 * rewound to the start, either when Play is called or on each enable if playOnEnabled is set.
 */
using UnityEngine;

/// <summary>
/// Boss 레이드 순위.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/BossRaid/BossRaidPlayerRank")]
public class BossRaidPlayerRank : MonoBehaviour 
{
	private BundleAnimation	m_animation;
	private UITweener[]		m_tweens;
	public	bool			playOnEnabled;

	void Awake()
	{
		m_animation = gameObject.GetComponent<BundleAnimation>();
		m_tweens = gameObject.GetComponents<UITweener>();
	}
	void OnEnable()
	{
		if( playOnEnabled )
			Play();
	}

	public void Play()
	{
		if( null != m_animation )
			m_animation.Play();

		if( null != m_tweens )
		{
			for( int i = 0; i < m_tweens.Length; ++i )
			{
				if( null != m_tweens[i] )
				{
					m_tweens[i].ResetToBeginning();
					m_tweens[i].PlayForward();
				}
			}
		}
	}
}
