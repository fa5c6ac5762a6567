/*
 * Shows one selection slot: a character portrait and the exclusive equipment that character would
 * receive. SetData restarts a coroutine that steps through the given entries. For each entry it
 * looks up the equipment limited to that character and shows its parent ID, cycling every 1.5
 * seconds when there is more than one entry. Opening the item tooltip pauses the cycling, and the
 * callback passed to the tooltip may resume it. Clicking the portrait asks the open popup to
 * remove this slot's entry.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/popup/SummonExclusiveItemSlot")]
public class SummonExclusiveItemSlot : MonoBehaviour
{
	public RewardIcon m_rewardIcon;
	public UITexture m_texture;
	public CustomEffectComponent m_effect;
	public EquipmentEffect m_rewardEffect;

	private List<ExclusiveEquipGroupItem> m_datas;
	private ExclusiveEquipGroupItem m_data;
	/// <summary>
	/// Falls back to 0 without data, and 0 finds no character data.
	/// </summary>
	private int m_characterId
	{
		get { return m_data != null ? m_data.charID : 0; }
	}
	/// <summary>
	/// Reset only when a null list is given; an entry with no matching equipment keeps the previous
	/// reward.
	/// </summary>
	private int m_rewardId;
	private List<EquipData> m_equipList;
	private int m_rollingIndex;
	/// <summary>
	/// Set only once the list has more than one entry, and used as the guard for pausing and
	/// resuming.
	/// </summary>
	private bool m_isRolling = false;

	public void SetData(List<ExclusiveEquipGroupItem> datas, List<EquipData> equipList)
	{
		m_datas = datas;
		m_equipList = equipList;

		m_rollingIndex = 0;
		// Stopping by name only affects coroutines started by name, which is why both calls use
		// the string form.
		StopCoroutine("RoutineRolling");
		StartCoroutine("RoutineRolling");
	}

	private void OnDisable()
	{
		StopCoroutine("RoutineRolling");
		if (null != m_effect)
		{
			m_effect.Destroy();
		}
	}

	/// <summary>
	/// The icon and the effect show only for a positive reward ID. The portrait shows only when
	/// character data exists.
	/// </summary>
	private void UpdateUI()
	{
		if (null != m_rewardIcon)
		{

			if (0 < m_rewardId)
			{
				m_rewardIcon.gameObject.SetActive(true);
				m_rewardIcon.ShowSpriteIconWithTooltipData(REWARD_TYPE.EQUIPMENT, m_rewardId, 1, TextAnchor.MiddleLeft, false);
			}
			else
			{
				m_rewardIcon.gameObject.SetActive(false);
			}
		}

		// 캐릭터 갱신
		sCharacterData charData = CharacterDataManager.GetCharacterData(m_characterId);
		if (charData != null)
		{
			if (null != m_texture)
			{
				m_texture.gameObject.SetActive(true);
				CommonUtil.SetCharacterTexture(m_texture, m_characterId, 0, false);
			}
		}
		else
		{
			if (null != m_texture)
			{
				m_texture.gameObject.SetActive(false);
			}
		}

		// 보상 출력시 이펙트 재생
		if (null != m_effect)
		{
			if (0 < m_rewardId)
			{
				m_effect.Play();
			}
			else
			{
				m_effect.Destroy();
			}
		}

		if (null != m_rewardEffect)
		{
			m_rewardEffect.Init(m_rewardId);
		}
	}

	/// <summary>
	/// With one entry, the loop shows it once, the index reaches 1 and the routine ends without
	/// waiting. With three entries, it shows 0, 1, 2 and wraps forever. An empty list changes
	/// nothing.
	/// </summary>
	private IEnumerator RoutineRolling()
	{
		WaitForSeconds delay = new WaitForSeconds(1.5f);

		if (m_datas != null)
		{
			while (m_rollingIndex < m_datas.Count)
			{
				m_data = m_datas[m_rollingIndex];

				if (m_equipList != null && m_characterId > 0)
				{
					EquipData data = m_equipList.Find(arg => arg.limitCharID == m_characterId);
					if (data != null)
					{
						// 아이템 아이콘 갱신
						m_rewardId = data.parentID;
					}
				}

				UpdateUI();

				m_rollingIndex += 1;
				if (m_datas.Count > 1)
				{
					m_isRolling = true;
					if (m_rollingIndex >= m_datas.Count)
					{
						m_rollingIndex = 0;
					}

					yield return delay;
				}
			}
		}
		else
		{
			m_data = null;
			m_rewardId = 0;
			m_rollingIndex = 0;

			UpdateUI();
		}
	}

	private void RollingWithTooltipTurnOff()
	{
		if (m_isRolling)
		{
			m_isRolling = false;
			StopCoroutine("RoutineRolling");
		}
	}

	/// <summary>
	/// Resumes only when the slot was not rolling and the current entry is a group type.
	/// </summary>
	private void RollingWithTooltipTurnOn()
	{
		if (m_isRolling)
		{
			return;
		}

		if (m_data != null && m_data.isGroupType)
		{
			// 그룹 복제에 의해 인덱스는 증가되여 있는 상태이니 한칸 전으로 이동
			if (m_datas != null && m_datas.Count - 1 > -1)
			{
				// The index was already advanced past the shown entry, so stepping back replays
				// it; for example, index 0 of 3 becomes 2.
				m_rollingIndex -= 1;
				if (m_rollingIndex < 0)
				{
					m_rollingIndex = m_datas.Count - 1;
				}
			}
			StartCoroutine("RoutineRolling");
		}
	}

	[NGUIEventHandler]
	void OnClickCharacter()
	{
		if (SummonExclusiveItemPopupUI.IsShow())
		{
			SummonExclusiveItemPopupUI.instance.UnSelectedCharacter(m_data);
		}
	}

	[NGUIEventHandler]
	private void OnClickItemSlot()
	{
		// The title combines the grade and the base name. The description depends on the
		// sub-category, and any of the other sub-categories gives an empty description.
		EquipData equipData = EquipDataManager.GetEquipData(m_rewardId);

		if (null != equipData)
		{
			StringBuilder sb = new StringBuilder(128);
			sb.AppendFormat(Localization.Localize("TOOLTIP6"), Localization.Localize("TOOLTIPGRADE" + CommonUtil.ConvertGradeToString((int)equipData.grade)), equipData.base_name);
			string title = sb.ToString();

			sb.Remove(0, sb.Length);
			if (equipData.subCate == E_SUB_CATE.eSC_CHAR_WEAPON)
			{
				sb.Append(Localization.Localize("EXCLUSIVE_DROPITEM_TOOLTIP_01"));
			}
			else if (equipData.subCate == E_SUB_CATE.eSC_CHAR_ARMOR)
			{
				sb.Append(Localization.Localize("EXCLUSIVE_DROPITEM_TOOLTIP_02"));
			}
			else if (equipData.subCate == E_SUB_CATE.eSC_CHAR_NECKLACE)
			{
				sb.Append(Localization.Localize("EXCLUSIVE_DROPITEM_TOOLTIP_03"));
			}
			else if (equipData.subCate == E_SUB_CATE.eSC_CHAR_RING)
			{
				sb.Append(Localization.Localize("EXCLUSIVE_DROPITEM_TOOLTIP_04"));
			}
			else if (equipData.subCate == E_SUB_CATE.eSC_CHAR_ORB)
			{
				sb.Append(Localization.Localize("EXCLUSIVE_DROPITEM_TOOLTIP_05"));
			}
			string desc = sb.ToString();

			RollingWithTooltipTurnOff();
			TooltipUI.Show(title, desc, m_rewardIcon.transform.position.x, m_rewardIcon.transform.position.y, 26.0f, TextAnchor.LowerLeft, 0.0f, true, true, RollingWithTooltipTurnOn);
		}
	}
}
