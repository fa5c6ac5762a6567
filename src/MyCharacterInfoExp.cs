/*
 * Experience panel that animates the gauge toward a pending exp total. UpdateExpGuage adds to
 * m_nextExp, capped at data.maxExp, and starts UpdateRoutine unless it is already running. The
 * routine lerps data.exp toward the pending value, restarts the lerp when more exp arrives, plays
 * a sound on each level change and finally tells the root to hide its effect. IsMaxLevel is judged
 * on the pending total. Disabling mid-animation snaps data.exp to that total.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using PlayerInfo;

public class MyCharacterInfoExp : MyCharacterBaseInfo
{
	public GameObject m_root;
	[HideInInspector]
	public bool m_isAni = false;

	private bool m_auto = true;
	/// <summary>
	/// Pending exp, including uses not yet animated.
	/// </summary>
	private int m_nextExp;
	/// <summary>
	/// Level at the last gauge step. The cells' hold delay reads it through PrevLevel.
	/// </summary>
	private int m_prevLevel;
	private float m_audioDelay;

	public int PrevLevel
	{
		get{ return m_prevLevel; }
	}

	public void Init()
	{
		m_nextExp = data.exp;
	}

	public void UpdateUI()
	{
		update_ = true;
	}

	public void UpdateExpGuage(int nextExp)
	{
		if(IsMaxLevel())
		{
			Debug.Log("Aleady character max level.");
			return;
		}

		// For example, with a pending total of 900, adding 200 and a maxExp of 1000, the total
		// becomes 1000.
		m_nextExp = m_nextExp + nextExp < data.maxExp ? m_nextExp + nextExp : data.maxExp;
		
		if(!m_isAni)
		{
			StartCoroutine("UpdateRoutine");
		}
	}

	public bool IsMaxLevel()
	{
		int lv = CharacterDataManager.GetLevel(m_nextExp);
		return lv >= data.maxLevel;
	}

	public void OnBack()
	{
		if(m_root != null)
		{
			m_root.SendMessage("OnBack");
		}
	}

	private void OnDisable()
	{
		if(m_isAni == true)
		{
			m_isAni = false;
			StopCoroutine("UpdateRoutine");
			// Without this, data.exp would keep the partly animated value.
			data.exp = m_nextExp;
		}
	}

	protected override void Update()
	{
		m_audioDelay -= Time.deltaTime;
		// update_ is raised by UpdateUI and consumed once.
		if (!update_) return;
		update_ = false;
		UpdateNameLabels();
		UpdateExpGuage();
	}

	private IEnumerator UpdateRoutine()
	{
		int prev = data.exp;
		int next = m_nextExp;
		float t = 0f;

		m_prevLevel = CharacterDataManager.GetLevel(prev);
		UpdateExp(prev);

		m_isAni = true;

		if(m_auto == true)
		{
			while(true)
			{
				// More exp arrived mid-animation, so the lerp restarts from the value shown now.
				if(next < m_nextExp)
				{
					t = 0f;
					prev = data.exp;
					next = m_nextExp;
				}

				// t reaches 1 after _EXPUP_HOLD_DELAY_ seconds.
				t += Time.deltaTime * (1f / CommonConst._EXPUP_HOLD_DELAY_);
				UpdateExp((int)Mathf.Lerp(prev, m_nextExp, t));

				if (t >= 1f)
					break;

				yield return 0;
			}
		}
		else
		{
			UpdateExp(m_nextExp);
			Debug.Log("nextExp" + m_nextExp);
		}

		m_root.SendMessage("SetExpUpEffectActive", false);
		m_isAni = false;
	}

	private void UpdateExp(int exp)
	{
		int level = CharacterDataManager.GetLevel(exp);
		if (m_prevLevel != level)
		{
			PlayLevelupAudio();
		}
		m_prevLevel = level;
		
		if (level == data.maxLevel)
		{
			expGauge.value = 1;
			expLabel.text = "100%";
		}
		else
		{
			int prevMaxExp = 0;
			// Level 1 starts at 0 exp. With a previous max of 100, a max of 300 and exp of 200,
			// the gauge reads 0.5 and "50%".
			if (level > 1)
			{
				prevMaxExp = CharacterDataManager.GetMaxExpByLevel(level - 1);
			}
			int maxExp = CharacterDataManager.GetMaxExpByLevel(level);
			float val = (float)(exp - prevMaxExp) / (float)(maxExp - prevMaxExp);
			expGauge.value = val;
			expLabel.text = Mathf.FloorToInt(val * 100) + "%";
		}
		// Written each step so a restart or a disable starts from the value shown.
		data.exp = exp;
		UpdateNameLabels();
	}
	
	private void PlayLevelupAudio()
	{
		AudioManager.PlaySFX("level up");
	}
}
