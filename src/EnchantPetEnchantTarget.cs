/*
 * Draws a pet's enchant level, skill icons and exp bars from a PetEnchantCalculateData, either at
 * once or as an animated fill. UpdateUI splits into UpdateUIInfo for the level texts and icons and
 * UpdateUIExp for the exp label and two sliders. Play starts UpdateExpRoutine, which redraws
 * through those same methods and calls the stored delegate when it finishes; Stop cancels the
 * routine and its looping sound.
 */
using UnityEngine;
using System.Collections;
using System.Text;

[AddComponentMenu("Script/UI/newLobby/enchant/pet/EnchantPetEnchantTarget")]
public class EnchantPetEnchantTarget : MonoBehaviour
{
	// Enchant target view
	public UILabel m_labelLevel;
	public UILabel m_labelLevelAfter;
	public UILabel m_labelExp;
	public UISlider m_sliderExp;
	public UISlider m_sliderExpAfter;
	public PetSkillIcons m_skillIcons;
	public CustomEffectComponent m_levelUpEffect;

	public delegate void OnExpDelegate();
	/// <summary>
	/// Stored by Play and called once at the end of UpdateExpRoutine.
	/// </summary>
	private OnExpDelegate m_callbackDelegate;

	public void UpdateUI(PetEnchantCalculateData calData)
	{
		UpdateUIInfo(calData.Target, calData.Level, calData.LevelAfter - calData.Level);
		UpdateUIExp(calData);
	}

	public void UpdateUIInfo(PetData target, int level, int addLevel = 0)
	{
		StringBuilder sb = new StringBuilder(64);
		if (null != m_labelLevel)
		{
			sb.Remove(0, sb.Length);
			sb.AppendFormat("+{0}", level);
			m_labelLevel.text = sb.ToString();
		}

		if (null != m_labelLevelAfter)
		{
			sb.Remove(0, sb.Length);
			// Zero leaves the after label empty; a positive value uses the expect text, a negative
			// one the up text with its magnitude, e.g. -1 shows 1.
			if (addLevel != 0)
			{
				// AddLevel에 따라 표시되는 메시지가 다르다
				if (0 < addLevel)
				{
					sb.AppendFormat(Localization.Localize("EQUIPABIL_EXPECT_VALUE"), addLevel);
				}
				else
				{
					sb.AppendFormat(Localization.Localize("EQUIPABIL_UP_VALUE"), Mathf.Abs(addLevel));
				}
			}

			m_labelLevelAfter.text = sb.ToString();
		}

		if (null != m_skillIcons)
		{
			// The icons reflect level plus addLevel.
			m_skillIcons.SetEnchantPet(target, level + addLevel, MyCharacterSkillIcons.eSKILL_VIEW_FLAG.ALL);
		}
	}

	public void UpdateUIExp(PetEnchantCalculateData calData)
	{
		UpdateUIExp(calData.Level, calData.Exp, calData.GetFirstMaxExp(), calData.LevelAfter, calData.ExpAfter, calData.GetLastMaxExp(), calData.IsShowExp);
	}

	public void UpdateUIExp(int level, int exp, int maxExp, int levelAfter, int expAfter, int expMaxAfter, bool isShowExp = true)
	{
		StringBuilder sb = new StringBuilder(64);
		if (null != m_labelExp)
		{
			sb.Remove(0, sb.Length);
			// With isShowExp false the label is cleared; the spirit page always passes false.
			if (true == isShowExp)
			{
				sb.AppendFormat("{0}/{1}", expAfter, expMaxAfter);
			}

			m_labelExp.text = sb.ToString();
		}

		if (null != m_sliderExp)
		{
			m_sliderExp.gameObject.SetActive(false);
			// The current bar shows only when the level stays the same, and the after bar whenever
			// level or exp changes; e.g. level 10 to 10 with exp 0 to 300 of 500 shows both, the
			// after bar at 0.6.
			if (level == levelAfter)
			{
				m_sliderExp.gameObject.SetActive(true);
				m_sliderExp.value = (float)exp / (float)maxExp;
			}
		}

		if (null != m_sliderExpAfter)
		{
			m_sliderExpAfter.gameObject.SetActive(false);
			if (level != levelAfter || exp != expAfter)
			{
				m_sliderExpAfter.gameObject.SetActive(true);
				m_sliderExpAfter.value = (float)expAfter / (float)expMaxAfter;
			}
		}
	}

	public void Play(PetEnchantCalculateData calData, OnExpDelegate callback = null)
	{
		m_callbackDelegate = callback;

		Stop();

		// Started by name so that StopAllCoroutines in Stop can end it.
		StartCoroutine("UpdateExpRoutine", calData);
	}

	public void Stop()
	{
		StopAllCoroutines();
		AudioManager.StopSFXLoop();
	}

	void OnDisable()
	{
		AudioManager.StopSFXLoop();
		if (null != m_levelUpEffect)
		{
			m_levelUpEffect.gameObject.SetActive(false);
			m_levelUpEffect.Destroy();
		}
	}

	/// <summary>
	/// Makes one pass per MaxExps entry on a single shared clock, so the whole fill from Exp to Exp
	/// + AddExp takes about 1 / 0.3 ≈ 3.3 seconds across all bars.
	/// </summary>
	private IEnumerator UpdateExpRoutine(PetEnchantCalculateData calData)
	{
		int startExp = calData.Exp;
		int endExp = startExp + calData.AddExp;
		
		int expAfter = startExp;
		// Sums the completed bars so that expAfter stays relative to the current bar.
		int accMaxExp = 0;
		float time = 0.0f;

		for (int i = 0; i < calData.MaxExps.Count; ++i)
		{
			AudioManager.PlaySFXLoop("ui_gear_loop");
			// 펫 강화 경험치 그라데이션
			int maxExp = calData.MaxExps[i];
			UpdateUIInfo(calData.Target, calData.Level+i, 0);
			UpdateUIExp(calData.Level, calData.Exp, calData.GetFirstMaxExp(), calData.Level+i, expAfter, maxExp, calData.IsShowExp);

			while (true)
			{
				time += Time.deltaTime * 0.3f;
				
				int exp = (int)Mathf.Lerp(startExp, endExp, time);
				if (expAfter != exp - accMaxExp)
				{
					expAfter = exp - accMaxExp;
					// A full bar plays the level-up effect and sound and moves to the next entry;
					// e.g. AddExp 500 on a 500 bar ends here, while 300 stops at 300/500 when time
					// reaches 1.
					if (expAfter >= maxExp)
					{
						accMaxExp += maxExp;

						if (null != m_levelUpEffect)
						{
							m_levelUpEffect.gameObject.SetActive(true);
							m_levelUpEffect.Stop();
							m_levelUpEffect.Play();
						}
						AudioManager.StopSFXLoop();
						AudioManager.PlaySFX("ui_gear_up");
						break;
					}

					UpdateUIExp(calData.Level, calData.Exp, calData.GetFirstMaxExp(), calData.Level+i, expAfter, maxExp, calData.IsShowExp);
				}

				if (time >= 1.0f)
				{
					break;
				}

				yield return null;
			}
		}

		AudioManager.StopSFXLoop();

		// Holds the final values briefly before hiding the effect and calling back.
		yield return new WaitForSeconds(0.5f);

		if (null != m_levelUpEffect)
		{
			m_levelUpEffect.gameObject.SetActive(false);
		}

		if (null != m_callbackDelegate)
		{
			m_callbackDelegate();
		}
	}
}
