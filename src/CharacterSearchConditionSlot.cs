/*
 * Renders one condition entry: it picks the localized label for its condition and ticks the
 * checkbox when this entry matches the current selection.
 */
using UnityEngine;

public class CharacterSearchConditionSlot : MonoBehaviour{

	public UILabel m_labelText;
	public GameObject checkBoxSprite;

	private CharacterSearchConditionData m_data = null;
	
	public void SetData(CharacterSearchConditionData data_)
	{
		m_data = data_;
		UpdateUI();
	}
	
	void OnEnable()
	{
		UpdateUI();
	}

	void UpdateUI()
	{
		// Nothing is drawn until data and both widgets exist, so an OnEnable before SetData does
		// nothing.
		if(m_data != null && m_labelText != null && checkBoxSprite != null)
		{
			switch(m_data.condition)
			{
			case CONDITION_CHECK.ALL:
				m_labelText.text =  Localization.Localize("SEARCH_CONDITION_CHARACTER_ALL");
				break;
			case CONDITION_CHECK.TRAINING:
				m_labelText.text =  Localization.Localize("SEARCH_CONDITION_CHARACTER_TRAINING");
				break;
			case CONDITION_CHECK.SEVEN_STAR:
				m_labelText.text =  Localization.Localize("SEARCH_CONDITION_CHARACTER_SEVEN");
				break;
			case CONDITION_CHECK.SIX_STAR:
				m_labelText.text =  Localization.Localize("SEARCH_CONDITION_CHARACTER_SIX");
				break;
			case CONDITION_CHECK.FIVE_STAR:
				m_labelText.text =  Localization.Localize("SEARCH_CONDITION_CHARACTER_FIVE");
				break;
			case CONDITION_CHECK.NOT_EVOLUTION:
				m_labelText.text =  Localization.Localize("SEARCH_CONDITION_CHARACTER_NOT_EVOLUTION");
				break;
			}

			// Written back so the popup's selection label can show this same localized text once
			// the entry is picked.
			m_data.labelText = m_labelText.text;
			// Compares the live selection from the callback with this entry, so only the selected
			// entry shows a check.
			checkBoxSprite.SetActive(m_data.GetNowCondition() == m_data.condition);
		}
	}
}
