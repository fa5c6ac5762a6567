/*
 * Fills a popup list with search conditions and tracks the chosen one; picking an entry stores its
 * condition, shows its label and fires the search callback with true.
 */
using UnityEngine;

public class CharacterSearchCondition : MonoBehaviour
{
	public UICustomPopupList m_popupList;
	public UILabel m_selectLabel;
	public delegate void OnClickSearch(bool isSelectCondition);
	public OnClickSearch OnClickSearchButton;

	private CONDITION_CHECK m_nowCondition = CONDITION_CHECK.ALL;
	
	void OnEnable()
	{
		UpdateUI();
	}

	void UpdateUI()
	{
		m_popupList.Clear();
		if( m_popupList != null )
		{
			for(int i = 0; i < 6; i++)
			{
				// Each entry gets GetConditionCheck, so it reads the live selection rather than
				// the value at the time it was built.
				m_popupList.AddItem( new CharacterSearchConditionData((CONDITION_CHECK)i, GetConditionCheck));
			}
		}
	}

	[NGUIEventHandler]
	void OnChangePopupList()
	{
		CharacterSearchConditionData nowData = (UICustomPopupList.current.value as CharacterSearchConditionData);
		if(nowData != null)
		{
			m_nowCondition = nowData.condition;
			m_selectLabel.text = nowData.labelText;

			if( OnClickSearchButton != null )
				OnClickSearchButton( true );
		}
	}

	public CONDITION_CHECK GetConditionCheck()
	{
		return m_nowCondition;
	}
}
