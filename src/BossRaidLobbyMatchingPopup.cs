/*
 * Shows raid matching as a small state machine: StartMatching enters MATCHING_START,
 * CompleteMatching enters COMPLETE, and Close returns to NONE and hides the popup. UpdateUI turns
 * the state into visuals and starts one coroutine. TimerRoutine sends the matching request, counts
 * seconds, rotates tips and watches the match server connection. CountingRoutine counts down and
 * then requests the game start. All coroutines are stopped whenever the state is redrawn or the
 * popup is disabled, so only one routine runs at a time.
 */
using System.Text;
using UnityEngine;

/// <summary>
/// 레이드 로비 매칭
/// </summary>
[AddComponentMenu("Script/UI/newLobby/BossRaid/BossRaidLobbyMatchingPopup")]
public class BossRaidLobbyMatchingPopup : MonoBehaviour, IEscapeListener
{
	/************************************************************************/
	/* public enum                                                          */
	/************************************************************************/
	public enum STATE : int
	{
		/// <summary>
		/// 비어있는 상태입니다.
		/// </summary>
		NONE = 0,
		/// <summary>
		/// 매칭 시작
		/// </summary>
		MATCHING_START = 1,
		/// <summary>
		/// 매칭 취소
		/// </summary>
		MATCHING_CANCEL = 2,
		/// <summary>
		/// 매칭이 완료된 상태입니다.
		/// </summary>
		COMPLETE = 3,
	};
	//---------------------------------------------------------------------------------------------------------
	// public
	//---------------------------------------------------------------------------------------------------------
	public BundleAnimation[]				m_animationMatching;

	public UISprite 						m_spriteBG; // spriteName: "base_{슬레이브인덱스}"
	public UISprite 						m_spriteImg; // spriteName: "img_matching_{슬레이브인덱스}"

	public UILabel							m_labelTime;

	public GameObject						m_objectComplete;
	public BundleAnimation					m_animationComplete;
	public UILabel							m_labelCompleteCounting;

	public UIButton							m_buttonCancel;

	public UILabel							m_labelTip;

	//---------------------------------------------------------------------------------------------------------
	// private
	//---------------------------------------------------------------------------------------------------------
	STATE							m_stateMatching = STATE.NONE;
	/// <summary>
	/// Show tweens on this object, collected in Awake and replayed each time matching starts.
	/// </summary>
	UITweener[]						m_tweenShow;
	//---------------------------------------------------------------------------------------------------------
	// public
	//---------------------------------------------------------------------------------------------------------
	public void StartMatching()
	{
		// The state is set before the popup is shown, because OnEnable draws from it.
		m_stateMatching = STATE.MATCHING_START;

		// If the popup is already visible, it is redrawn directly. Otherwise, activating it runs
		// OnEnable, which calls UpdateUI. Either way UpdateUI runs once.
		if(NGUITools.GetActive(gameObject) == true)
		{
			UpdateUI();
		}
		else
		{
			gameObject.SetActive(true);
		}
	}
	//---------------------------------------------------------------------------------------------------------
	public void CompleteMatching()
	{
		m_stateMatching = STATE.COMPLETE;

		if(NGUITools.GetActive(gameObject) == true)
		{
			UpdateUI();
		}
		else
		{
			gameObject.SetActive(true);
		}
	}
	//---------------------------------------------------------------------------------------------------------
	public void Close()
	{
		// Coroutines are stopped before the object is hidden. The state goes back to NONE after
		// that, and any loop still checking the state then ends.
		StopAllCoroutines();

		gameObject.SetActive(false);
		m_stateMatching = STATE.NONE;
	}

	// 2레벨 이상의 ESC 팝업이 떠 있을 시, 
	public	bool	OnEscapeMessage()
	{
		// Escape acts like Cancel, but only while matching is running and Cancel is enabled. It
		// returns whether the key was handled.
		if(null != m_buttonCancel && m_buttonCancel.isEnabled == true && m_stateMatching == STATE.MATCHING_START)
		{
			OnClickCancel();
			return	true;
		}

		return	false;
	}
	//---------------------------------------------------------------------------------------------------------
	// private
	//---------------------------------------------------------------------------------------------------------
	void Awake()
	{
		m_tweenShow = gameObject.GetComponents<UITweener>();
	}
	//---------------------------------------------------------------------------------------------------------
	void OnDestroy()
	{
	}
	//---------------------------------------------------------------------------------------------------------
	void OnEnable()
	{
		// Registered as an escape target only while visible. OnDisable removes it.
		LobbySceneBase.AddEscapeUI(this);

		UpdateUI();
	}
	//---------------------------------------------------------------------------------------------------------
	void OnDisable()
	{
		StopAllCoroutines();

		LobbySceneBase.RemoveEscapeUI(this);
	}
	//---------------------------------------------------------------------------------------------------------
	// custom
	//---------------------------------------------------------------------------------------------------------
	void UpdateUI()
	{
		// Any running timer or countdown is stopped first, so switching state never leaves two
		// coroutines running.
		StopAllCoroutines();

		if(m_stateMatching == STATE.MATCHING_START)
		{
			// show - tween
			if(m_tweenShow != null)
			{
				for(int i=0; i<m_tweenShow.Length; i++)
				{
					if(null != m_tweenShow[i])
					{
						m_tweenShow[i].ResetToBeginning();
						m_tweenShow[i].PlayForward();
					}
				}
			}

			StringBuilder sb = new StringBuilder(32);

			if( null != m_spriteBG )
			{
				sb.Remove(0, sb.Length);
				sb.AppendFormat("base_{0}", SharedData.stageIndex);
				m_spriteBG.spriteName = sb.ToString();
			}

			if( null != m_spriteImg )
			{
				sb.Remove(0, sb.Length);
				sb.AppendFormat("img_matching_{0}", SharedData.stageIndex);
				m_spriteImg.spriteName = sb.ToString();
			}

			if(null != m_objectComplete)
			{
				m_objectComplete.gameObject.SetActive(false);
			}

			if(null != m_animationComplete)
			{
				m_animationComplete.gameObject.SetActive(false);
			}

			if(null != m_buttonCancel)
			{
				m_buttonCancel.isEnabled = true;
				m_buttonCancel.SetState(UIButtonColor.State.Normal, true);
			}

			// The timer starts at zero every time, which also sends the matching request again.
			StartCoroutine(TimerRoutine());
		}
		else if(m_stateMatching == STATE.COMPLETE)
		{
			if(m_animationMatching != null)
			{
				for(int i=0; i<m_animationMatching.Length; i++)
				{
					if(null != m_animationMatching[i])
					{
						// Once matching is complete, the searching animations are hidden and the
						// completion animation is played.
						m_animationMatching[i].gameObject.SetActive(false);
					}
				}
			}

			if(null != m_objectComplete)
			{
				m_objectComplete.gameObject.SetActive(true);
			}

			if(null != m_animationComplete)
			{
				m_animationComplete.gameObject.SetActive(true);
				m_animationComplete.Play();
			}

			if(null != m_buttonCancel)
			{
				m_buttonCancel.isEnabled = false;
				m_buttonCancel.SetState(UIButtonColor.State.Disabled, true);
			}


			StopAllCoroutines();
			// The countdown starts from 5 seconds before the game starts.
			StartCoroutine(CountingRoutine(5));
		}
	}
	//---------------------------------------------------------------------------------------------------------
	// ex) 00:12 처럼 1분단위로 시간을 보여준다
	System.Collections.IEnumerator TimerRoutine()
	{
		// loop
		bool isRequestMatchingStart = false;
		// isConnectMatchServer becomes true once the match server connection is seen. From then
		// on, a lost connection closes the popup.
		bool isConnectMatchServer = false;

		int elapsedTime = 0;
		// Tip numbers cycle 1 to 4.
		int currentTipId = 1;
		StringBuilder sb = new StringBuilder(64);
		WaitForSeconds delay = new WaitForSeconds(1.0f);

		while(m_stateMatching == STATE.MATCHING_START)
		{
			// matching check
			if(isRequestMatchingStart == true && isConnectMatchServer == false)
			{
				// Polling for the connection starts only on the loop after the request was sent,
				// because on the first pass the request has not gone out yet.
				isConnectMatchServer = BossRaidClient.IsConnectMatchServer();
			}
			else if(isConnectMatchServer == true)
			{
				// 접속 도중 서버에 문제가 생긴 경우 매칭 화면 종료
				if(BossRaidClient.IsConnectMatchServer() == false)
				{
					// Close sets the state to NONE, which ends this loop.
					Close();
				}
			}

			// (request) matching start (처음 한번만 호출한다)
			if(elapsedTime == 0)
			{
				// The request goes out once, when elapsedTime is 0 on the first loop.
				Monster.TManager<BossRaidClient>.Instance.RequestMatchingStart();
				isRequestMatchingStart = true;
			}

			// 매치 시간 카운팅
			if(null != m_labelTime)
			{
				sb.Remove(0, sb.Length);
				// Elapsed whole seconds are formatted by TimerManager.GetHourMinuteTimeString into
				// the BOSSRAID_MATCH_TIME text.
				sb.AppendFormat(Localization.Localize("BOSSRAID_MATCH_TIME"), TimerManager.GetHourMinuteTimeString(elapsedTime));
				m_labelTime.text = sb.ToString();
			}

			// update 버튼 상태
			if(null != m_buttonCancel)
			{
				// Inside the loop the state is MATCHING_START, so this only turns the button back
				// on if something else disabled it.
				bool isEnable = m_stateMatching == STATE.MATCHING_START ? true : false;

				if(isEnable != m_buttonCancel.isEnabled)
				{
					m_buttonCancel.isEnabled = isEnable;
					m_buttonCancel.SetState(isEnable ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
				}
			}

			// Tip
			if(0 == (elapsedTime % 5) && null != m_labelTip)
			{
				sb.Remove(0, sb.Length);
				sb.AppendFormat("BOSSRAID_MATCH_TIP{0}", currentTipId);
				m_labelTip.text = Localization.Localize(sb.ToString());

				// The tip changes every 5 seconds. At 0 s it shows TIP1, at 5 s TIP2, at 10 s
				// TIP3, at 15 s TIP4, and at 20 s it wraps back to TIP1.
				if(++currentTipId > 4)
				{
					currentTipId = 1;
				}
			}

			++elapsedTime;

			yield return delay;
		}

		yield return null;
	}
	//---------------------------------------------------------------------------------------------------------
	// 카운팅이 종료되면 게임으로 넘어간다
	System.Collections.IEnumerator CountingRoutine(int count)
	{
		StringBuilder sb = new StringBuilder(64);
		WaitForSeconds delay = new WaitForSeconds(1.0f);

		// With count 5, it shows 5, 4, 3, 2, 1, one per second, then leaves the loop after the
		// fifth wait.
		while(0 < count)
		{
			if(null != m_labelCompleteCounting)
			{
				sb.Remove(0, sb.Length);
				sb.AppendFormat(Localization.Localize("BOSSRAID_MATCH_SUCCESS"), count);
				m_labelCompleteCounting.text = sb.ToString();
			}

			// next
			--count;
			// 접속 종료등 예외처리
			yield return delay;

			// The in-game server connection is checked after each wait. If it drops, Close sets
			// the state to NONE, so the game-start request below is skipped.
			if(BossRaidClient.IsConnectInGameServer() == false)
			{
				// Popup 정리 등(OnDisable로 통합)
				Close();
			}
		}

		// Popup 정리(정상 종료에만 수행)
		if(m_stateMatching == STATE.COMPLETE)
		{
			// The game start is requested only when the countdown ends with the state still
			// COMPLETE.
			Monster.TManager<BossRaidClient>.Instance.WWWRequestGameStart();
		}

		// 분기 처리 OnDisable로 통합
		yield return null;
	}

	//---------------------------------------------------------------------------------------------------------
	// custom
	//---------------------------------------------------------------------------------------------------------
	#region NGUI - Custom function using "NGUIEventHandler"
	//---------------------------------------------------------------------------------------------------------
	[NGUIEventHandler]
	void OnFinishedTweenShow()
	{
		// Runs when the show tween ends. The matching animations start only if matching has not
		// been cancelled or completed in the meantime.
		if(m_stateMatching == STATE.MATCHING_START && m_animationMatching != null)
		{
			for(int i=0; i<m_animationMatching.Length; i++)
			{
				if(null != m_animationMatching[i])
				{
					m_animationMatching[i].gameObject.SetActive(true);
					m_animationMatching[i].Play();
				}
			}
		}
	}

	[NGUIEventHandler]
	void OnClickCancel()
	{
		// The same guard as OnEscapeMessage, so a click during the countdown or after Close sends
		// no cancel.
		if(null != m_buttonCancel && m_buttonCancel.isEnabled == true &&  m_stateMatching == STATE.MATCHING_START)
		{
			// (request) matching cancel
			Monster.TManager<BossRaidClient>.Instance.RequestMatchingCancel();

			// popup close
			Close();
		}
	}
	#endregion
}
