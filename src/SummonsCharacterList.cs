/*
 * Lobby grid of summonable characters. Start either requests the summon list from the server or,
 * if SummonsDataManager already holds it, goes straight to OnEnable; the server callback parses
 * the reply and does the same. OnEnable also runs by name on the character-update event, and it
 * rebuilds the grid through UpdateList. UpdateList lists either owned characters only or every
 * table entry, depending on the flag set by the two toggle handlers. Slot 1 of
 * SharedData.isManageClear acts as a dirty flag, so in the Manage scene the list is rebuilt only
 * when it was marked stale.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/Summons/SummonsCharacterList")]
public class SummonsCharacterList : MonoBehaviour
{
	public GameObject _prefabSummonsCharSlot = null;
	
	private UICustomGrid _uiGrid = null;
	
	private UIScrollView _draggablePanel = null;
	
	private List<object> _gridDataListSummonCharacter = new List<object>();
	
	private bool _beStarted = false;

	private bool _isSortByOwned = false;

	void Awake()
	{
		// The event invokes OnEnable by name, so any character update rebuilds the list through
		// the same gates as re-enabling the object.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_SUMMONS_CHARACTER_UPDATE,
             base.gameObject, "OnEnable");
		 
		_uiGrid 			= base.gameObject.GetComponent<UICustomGrid>();
		_draggablePanel 	= NGUITools.FindInParents<UIScrollView>(base.gameObject);
	}
	
	void OnDestroy()
	{
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_SUMMONS_CHARACTER_UPDATE, 
                base.gameObject);
		}	
	}

	void Start()
	{
		if (false == SummonsDataManager.isDataSet)
		{
			string api_name = "getsummonlist";
	    	string uri = api_name + "?sid=" + FriendManager.instance.myData.sid;
	    	
	    	// The reply is delivered to onSuccessSummonsData by name; until then _beStarted stays
	    	// false and OnEnable does nothing.
	    	WWWUtil.instance.Get(uri, gameObject, "onSuccessSummonsData", string.Empty, true, false, true);
	    }
	    else
	   	{
			_beStarted	= true;
			OnEnable();
		}	   	
	}
	
	private void onSuccessSummonsData(string text)
	{
		SummonsDataManager.ParseSummonsData(text);
		// Marks the list stale so the following OnEnable rebuilds it even in the Manage scene.
		SharedData.isManageClear[1] = true;
		
		_beStarted	= true;
		OnEnable();		
	}

	void OnEnable()
	{
        if(_beStarted == false)
            return;

		// In the Manage scene the list is rebuilt only when slot 1 is set, and the flag is cleared
		// after rebuilding; in any other scene every enable rebuilds.
		if (true == LobbySceneBase.IsCurrentScene(LobbyScene.Manage))
		{
			if (true == SharedData.isManageClear[1])
			{
				UpdateList();
				SharedData.isManageClear[1] = false;
			}
		}
		else
		{
			UpdateList();
		}
	}

	void OnDisable()
	{
		// In the Manage scene the grid is kept. Elsewhere it is emptied, and if slot 1 was already
		// clear, every slot of isManageClear is set so all lists rebuild on their next enable.
		if (true == LobbySceneBase.IsCurrentScene(LobbyScene.Manage))
		{
			return;
		}
	
		_uiGrid.Clear();
		
		if (false == SharedData.isManageClear[1])
		{
			for (int i=0; i<SharedData.isManageClear.Length; i++)
			{
				SharedData.isManageClear[i] = true;
			}
		}
	}
	
	private void UpdateList()
	{
		_uiGrid.Clear();
		_gridDataListSummonCharacter.Clear();
        
		List<SummonsData> ownedSummons = FriendManager.instance.myData.summons_Character_list;
        
        if (_isSortByOwned)
        {
			// Owned mode keeps only entries with at least one held copy.
			for (int i=0; i < ownedSummons.Count; i++)
			{
				if (ownedSummons[i].haveCount > 0)
				{
            		_gridDataListSummonCharacter.Add(ownedSummons[i]);
            	}
			}
			// This resolves to the static comparison overload, not the bool toggle handler of the
			// same name.
			_gridDataListSummonCharacter.Sort(SortByOwned);
        }
        else
        {
        	foreach(KeyValuePair<int, sSummonsData> iter in SummonsDataManager.instance.characterTable_)
			{
				int summonCharacterID = iter.Key;
				
				// Guardian-class characters appear only when the player owns an entry for them.
				if (CHARACTER_CLASS.GUARDIAN == CharacterDataManager.GetCharacterClass(summonCharacterID))
				{
					SummonsData guardianSummons = ownedSummons.Find
					(
						delegate (SummonsData arg) { return arg.id == summonCharacterID; }
					);
					
					if (null == guardianSummons)
					{
						continue;
					}
				}

				SummonsData ownedData = ownedSummons.Find
				(
					delegate (SummonsData data) { return data.id == summonCharacterID; }
				);

				if (null == ownedData)
				{	
	            	// An unowned character gets a placeholder with zero held and the table's
	            	// needCount.
	            	_gridDataListSummonCharacter.Add(new SummonsData(REWARD_TYPE.SUMMON_CHARACTER, summonCharacterID, 0, iter.Value.needCount));
				}
				else
				{
	       			_gridDataListSummonCharacter.Add(ownedData);
				}				
			}
			_gridDataListSummonCharacter.Sort(SortByIndex);				
        }
        
        _uiGrid.SetDataList(_prefabSummonsCharSlot, _gridDataListSummonCharacter);
		_uiGrid.repositionNow = true;

		if (null != _draggablePanel)
		{
			_draggablePanel.ResetPosition();

			if (null != _draggablePanel.verticalScrollBar)
			{
				// The scrollbar is hidden when the list is empty.
				_draggablePanel.verticalScrollBar.gameObject.SetActive((_gridDataListSummonCharacter.Count > 0));
			}
		}
	}
	
	private void Reposition(CustomEventObj evt)
	{
		// The "index" argument must be a boxed long for this cast to succeed; it is compared with
		// slot ids.
		long characterID = (long)evt.arguments["index"];
		
		int size = _uiGrid.GetItemCount();
		for(int i = 0; i < size; i++)
		{
			GameObject item = _uiGrid.GetItem(i);
			if(item == null)
				continue;
			
			SummonsCharacterSlot slot = item.GetComponent<SummonsCharacterSlot>();
			if(slot == null)
				continue;
				
			// Only the first slot with a matching id is removed.
			if(slot.data.id == characterID)
			{
				_uiGrid.DeleteItem(i);
				break;
			}
		}
		
		// With 8 or fewer items left, the scroll position is reset.
		if(_uiGrid.GetItemCount() <= 8)
		{
			if(null == _draggablePanel)
				_draggablePanel = NGUITools.FindInParents<UIScrollView>(gameObject);
			
			if(null != _draggablePanel)
				_draggablePanel.ResetPosition();
		}
	}
	
	/// <summary>
	/// Toggle handler that acts only when the toggle becomes active; a false call is ignored so the
	/// paired handler decides the mode.
	/// </summary>
	private void SortByOwned(bool isActive)
	{
		if (false == isActive)
		{
			return;
		}
	
		_isSortByOwned = true;		
		UpdateList();
	}

	private void SortByAll(bool isActive)
	{
		if (false == isActive)
		{
			return;
		}
		
		_isSortByOwned = false;
		UpdateList();	
	}	
	
	/// <summary>
	/// Entries whose haveCount is strictly above needCount come first, then higher haveCount, then
	/// ascending id. Example: need 10 with have 12 precedes need 10 with have 10, and two not-ready
	/// entries holding 4 and 2 order as 4 then 2.
	/// </summary>
	private static int SortByOwned(object l_value, object r_value)
	{
		SummonsData left_data = (SummonsData)l_value;
		SummonsData right_data = (SummonsData)r_value;
	
		if (left_data.needCount >= left_data.haveCount && right_data.needCount < right_data.haveCount)
        {
			return 1;
		}
		else if (left_data.needCount < left_data.haveCount && right_data.needCount >= right_data.haveCount)
		{
			return -1;
		}

		if (left_data.haveCount > right_data.haveCount)
		{
			return -1;
		}
		else if (left_data.haveCount < right_data.haveCount)
		{
			return 1;
		}
		
		return SortByIndex(left_data, right_data);		
	}

    /// <summary>
    /// Ascending id order; equal ids compare as 0.
    /// </summary>
    private static int SortByIndex(object l_value, object r_value)
    {
        SummonsData left_data = (SummonsData)l_value;
        SummonsData right_data = (SummonsData)r_value;

        if (left_data.id < right_data.id)
        {
            return -1;
        }
        else if (left_data.id > right_data.id)
        {
            return 1;
        }

        return 0;
    }
}
