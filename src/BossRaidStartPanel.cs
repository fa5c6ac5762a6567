/*
 * Drives the boss raid pre-game panel. ShowWait counts down the given seconds on a label and then
 * asks BossRaidClient to start the raid. ShowStart and ShowPlay both run the same three-second
 * countdown, which also tells BossRaidPlayerUI to start its own timed game start. After the
 * countdown, the routine shows the start banner and turns on chat, mob AI and regen, scoring time,
 * the level UI, controls and the battle timer, then hides the panel two seconds later. Every entry
 * point and OnDisable go through Reset, which stops running routines and hides all three sections.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Monster;

/// <summary>
/// Boss 레이드 시작패널.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/BossRaid/BossRaidStartPanel")]
public class BossRaidStartPanel : MonoBehaviour 
{
	public GameObject			m_objectWait;
	public BundleAnimation		m_animationWait;
	public UILabel				m_labelWaitCount;		// 몇초후에 게임 스타트에 대한?

	public GameObject			m_objectCounting;
	public BundleAnimation		m_animationCounting;
	public UISprite				m_spriteCounting;
	
	public GameObject			m_objectStart;
	public BundleAnimation		m_animationStart;

	private UITweener[]			m_tweenCounting = null;

	public void ShowWait( int waitTime )
	{
		// The object is activated before StartCoroutine because Unity cannot start a coroutine on
		// an inactive object.
		gameObject.SetActive( true ); 
		Reset();

		StartCoroutine( WaitRoutine( waitTime ) );
	}

	public void ShowStart()
	{
		gameObject.SetActive( true );
		Reset();
		StartCoroutine( StartRoutine( 3 ) );
	}

	public void ShowPlay()
	{
		gameObject.SetActive( true );
		Reset();

		StartCoroutine( StartRoutine( 3 ) );
	}

	void Awake()
	{
		if( null != m_spriteCounting )
			m_tweenCounting = m_spriteCounting.GetComponents<UITweener>();
	}

	void OnEnable()
	{
	}

	void OnDisable()
	{
		Reset();
	}

	public void Reset()
	{
		StopAllCoroutines();

		if( null != m_objectWait )
			m_objectWait.gameObject.SetActive( false );

		if( null != m_objectCounting )
			m_objectCounting.gameObject.SetActive( false );

		if( null != m_objectStart )
			m_objectStart.gameObject.SetActive( false );
	}

	IEnumerator WaitRoutine( int time )
	{
		yield return new WaitForSeconds( 0.1f );
			
		if( null != m_objectWait )
			m_objectWait.gameObject.SetActive( true );

		if( null != m_animationWait )
			m_animationWait.Play();
				
		// A wait of 0 or less skips the label and requests the start right after the short initial
		// delay.
		while( 0 < time )
		{
			if( null != m_labelWaitCount )
			{
				m_labelWaitCount.gameObject.SetActive( true );
				m_labelWaitCount.text = time.ToString();
			}
			
			yield return new WaitForSeconds( 1.0f );			
			--time;
		}

		TManager<BossRaidClient>.Instance.RequestInGameRaidStart();

		yield return null;
	}

	IEnumerator StartRoutine( int counting )
	{
		if( null != BossRaidPlayerUI.instance )
			BossRaidPlayerUI.instance.StartGame( counting );

		if( 0 < counting )
		{
			if( null != m_objectCounting )
				m_objectCounting.gameObject.SetActive( true );

			if( null != m_animationCounting )
				m_animationCounting.Play();
			
			while( 0 < counting )
			{
				if( null != m_spriteCounting )
					m_spriteCounting.spriteName = "c_" + counting.ToString();
				
				if( null != m_tweenCounting )
				{
					for( int i = 0; i < m_tweenCounting.Length; ++i )
					{
						m_tweenCounting[ i ].ResetToBeginning();
						m_tweenCounting[ i ].PlayForward();
					}
				}
				
				yield return new WaitForSeconds( 1.0f );
				--counting;
			}
			
			if( null != m_objectCounting )
				m_objectCounting.gameObject.SetActive( false );
		}

		if( null != m_objectStart )
			m_objectStart.gameObject.SetActive( true );

		if( null != m_animationStart )
			m_animationStart.Play();

		ChatUI.Show( true );
		LevelRoundData.instance.SetMobAIEnable( true );
		LevelRoundData.instance.StartMobRegen();
		LevelScoreData.instance.OnStartTime();
		LevelManager.instance.ShowLevelUI( true, true );
		LevelManager.instance.SetControlEnabled( true );
		LevelManager.instance.SetBattleTimer( LevelManager.instance.GetClearTime() );

		yield return new WaitForSeconds( 2.0f );
		// Disabling the panel triggers OnDisable, which calls Reset and stops this routine.
		gameObject.SetActive( false );

		yield return null;
	}
}
