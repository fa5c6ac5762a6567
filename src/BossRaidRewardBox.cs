/*
 * Polls the boss raid reward-box step every frame. When the step changes, it shows only the sprite
 * whose index equals the step and plays the effect for steps above 0. The step reads as -1, which
 * hides every sprite, while the boss HP bar is inactive or BossRaidManager has not been created.
 */
using UnityEngine;
using Monster;
	
/// <summary>
/// 보스 레이드 보상별 박스.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/BossRaid/BossRaidRewardBox")]
public class BossRaidRewardBox : MonoBehaviour
{
	public UISprite[] m_spriateRewardBox;
	public CustomEffectComponent m_effect;

	private int rewardBoxStepIdx = 0;

	void Awake()
	{
	}

	void OnDisable()
	{
		if( null != m_effect )
			m_effect.Destroy();
	}

	void Update()
	{
		int stepIdx = -1;
		if( null != BossHPBar.instance && NGUITools.GetActive( BossHPBar.instance.gameObject )
			&& TManager<BossRaidManager>.IsCreate() )
		{
			stepIdx = TManager<BossRaidManager>.Instance.GetRewardBoxStepIdx();
		}

		if( stepIdx != rewardBoxStepIdx )
		{
			rewardBoxStepIdx = stepIdx;

			if( null != m_spriateRewardBox )
			{
				for( int i = 0; i < m_spriateRewardBox.Length; ++i )
				{
					if( null != m_spriateRewardBox[i] )
						m_spriateRewardBox[i].gameObject.SetActive( i == stepIdx ? true : false );
				}
			}

			if( 0 < stepIdx && null != m_effect )
				m_effect.Play();
		}
	}
}
