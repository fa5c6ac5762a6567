/*
 * Builds and refreshes a scrollable table of history-book rows, one row for each character class
 * in a fixed list. Enabling the component or calling UpdateAnchors raises m_update. The next
 * Update then builds or recounts the table and dispatches a UI_TITLE event with a localized title.
 * When the table is empty, UpdateUI fills it with HistoryBookData built from CharacterDataManager.
 * When it already has items, UpdateHistoryBookSlot only recomputes the opened counts.
 */
using UnityEngine;
using System.Collections.Generic;


[AddComponentMenu("Script/UI/newLobby/history/HistoryPanelSelect")]

public class HistoryPanelSelect : MonoBehaviour
{	
	public UIScrollView m_draggablePanel;
	public UICustomTable	m_table = null;
	public GameObject m_prefab = null;
	
	/// <summary>
	/// Set by OnEnable and UpdateAnchors and cleared after one Update pass, so the table work runs
	/// once per request.
	/// </summary>
	public bool m_update = false;


	#region MONOBEHAVIOUR_METHOD
	void OnEnable()
	{
		m_update = true;
	}	

	// Update is called once per frame
	void Update()
	{
		if(m_update == true)
		{
			UpdateUI();
			CustomEventObj _event = new CustomEventObj("UI_TITLE");
            _event.arguments.Add("title", Localization.Localize("TOPUI_TITLE10"));
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(_event);
			m_update = false;
		}
	}
	#endregion

	private void UpdateUI()
	{
		if(m_table != null)
		{
			// A filled table is only recounted; the rows are rebuilt only after a Clear, for
			// example from UpdateAnchors.
			if(0 < m_table.GetItemCount())
			{
                UpdateHistoryBookSlot(CHARACTER_CLASS.NONE);
			}
			else
			{
				// Without both the scroll view and the row prefab nothing is built and the table
				// stays empty, so the next request takes this branch again.
				if(m_draggablePanel != null && m_prefab != null)
				{
					m_table.Clear();
                    List<object> _itemList = new List<object>();
					// Row order follows this list, and every class gets a row even when it has no
					// characters.
					List<CHARACTER_CLASS> _listCategory = new List<CHARACTER_CLASS> {
						  CHARACTER_CLASS.NATURE
						, CHARACTER_CLASS.DIMENTIONAL	
						, CHARACTER_CLASS.DESTRUCTION
						, CHARACTER_CLASS.ORIENTAL
						, CHARACTER_CLASS.IMMORTAL
						, CHARACTER_CLASS.GUARDIAN	
						, CHARACTER_CLASS.ADVENTURER
                        , CHARACTER_CLASS.LAND_CHAOS
						, CHARACTER_CLASS.LAND_BORDERLINE
						, CHARACTER_CLASS.LAND_EAST
						, CHARACTER_CLASS.LAND_HEAVEN
						, CHARACTER_CLASS.LAND_DESPAIR
						, CHARACTER_CLASS.LAND_ADVENTURE
						, CHARACTER_CLASS.LAND_GROWTH
						, CHARACTER_CLASS.ETC
					};

					for(int i=0; i<_listCategory.Count; i++)
					{
						if(CHARACTER_CLASS.NONE != _listCategory[i])
						{
                            List<sCharacterData> _list = CharacterDataManager.GetCharacterDataListByCategory(_listCategory[i], CHARACTER_GROUP.NONE, CHARACTER_CATEGORY.NONE);

                            HistoryBookData _data = new HistoryBookData();
                            _data.characterClass = _listCategory[i];
                            // maxCount starts at the full list size, so null entries stay counted,
                            // and each history reward monster is then subtracted. Example: 10
                            // entries with 2 reward monsters and 3 other opened entries give
                            // maxCount 8 and count 3.
                            _data.maxCount = _list.Count;
                            _data.count = 0;

                            for ( int j = 0 ; j < _list.Count ; ++j )
                            {
                                if (null == _list[j])
                                    continue;

                                // A reward monster never adds to count, even when isOpened is set,
                                // because the opened check is in the else branch.
                                if (true == CharacterDataManager.IsHistoryRewardMonster(_list[j].id))
                                {
                                    _data.maxCount--;
                                }
		                        else if ( _list[j].isOpened )
		                        {
					                ++_data.count;
		                        }
                            }

							_itemList.Add(_data);
						}
					}

					if(0 < _itemList.Count)
					{
						m_table.SetDataList(m_prefab, _itemList);
					}

                    m_table.repositionNow = true;

                    m_draggablePanel.ResetPosition();
				}
			}
		}
	}

    /// <summary>
    /// Counts the opened non-reward entries of the slot's class again from CharacterDataManager, rather than
    /// using the data stored at build time.
    /// </summary>
    public void UpdateHistoryBookSlot(CHARACTER_CLASS _characterClass = CHARACTER_CLASS.NONE)
    {
        if (null != m_table)
        {
            for (int i = 0; i < m_table.GetItemCount(); ++i)
            {
                GameObject _go = m_table.GetItem(i);
                if (null != _go)
                {
                    HistoryBookSlot _slot = _go.GetComponent<HistoryBookSlot>();

                    if (null != _slot)
                    {
                        int _openCount = 0;
                        List<sCharacterData> _list = CharacterDataManager.GetCharacterDataListByCategory(_slot.data.characterClass, CHARACTER_GROUP.NONE, CHARACTER_CATEGORY.NONE);
		                for ( int j = 0 ; j < _list.Count ; ++j )
		                {
                            if (null == _list[j])
                                continue;

			                if ( _list[j].isOpened && false == CharacterDataManager.IsHistoryRewardMonster(_list[j].id) )
			                {
                                ++_openCount;
			                }
		                }

						// NONE refreshes every slot; any other class refreshes only the slot of
						// that class, and the others keep their counts.
						if((_slot.data.characterClass == _characterClass) || (CHARACTER_CLASS.NONE == _characterClass))
						{
		                    _slot.UpdateCount(_openCount);

		                    _slot.UpdateUI();
						}
                    }
                }
            }
        }
    }

	/// <summary>
	/// Empties the table without raising m_update, so nothing is rebuilt until OnEnable or
	/// UpdateAnchors.
	/// </summary>
	public void ClearGrid()
	{
		if(m_table != null)
		{
			m_table.Clear();
		}
	}
	
	/// <summary>
	/// Clearing first makes the next Update take the build branch instead of only recounting.
	/// </summary>
	public void UpdateAnchors()
	{
		if(m_table != null)
		{
			m_table.Clear();
			m_update = true;
		}
	}
}
