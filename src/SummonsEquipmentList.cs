/*
 * Lobby grid of summonable equipment and exclusive items. Loading follows the same pattern as the
 * character list: slot 3 of SharedData.isManageClear is the dirty flag, and the equipment-update
 * event calls OnEnable by name. UpdateList clears grid_ and fills it in one of two ways. In owned
 * mode it takes every owned entry of both kinds, sorted by SortByOwned. Otherwise it takes every
 * table entry, exclusive items first and equipment after, with each owned entry merged into its
 * table position. It then repositions the grid and resets the scroll view, looking it up again if
 * Awake found none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/Summons/SummonsEquipmentList")]
public class SummonsEquipmentList : MonoBehaviour
{
	public GameObject _prefabSummonsEquipmentSlot = null;

    public UICustomGrid grid_;

	private bool onStart_ = false;
	private bool isSortByOwned = false;
    private UIScrollView drag_;

	void Awake()
    {
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_SUMMONS_EQUIPMENT_UPDATE,
    	    base.gameObject, "OnEnable");

        // This may be null here; UpdateList looks it up again when needed.
        drag_ = NGUITools.FindInParents<UIScrollView>(base.gameObject);
	}

	void OnDestroy()
	{
        if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
		{
            GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_SUMMONS_EQUIPMENT_UPDATE,
                base.gameObject);
		}
	}

	void Start()
	{
        if (SummonsDataManager.isDataSet == false)
        {
            string api_name = "getsummonlist";
            string uri = api_name + "?sid=" + FriendManager.instance.myData.sid;

            WWWUtil.instance.Get(uri, gameObject, "onSuccessSummonsData", string.Empty, true, false, true);
        }
        else
        {
            onStart_ = true;
            OnEnable();
        }
	}

    private void onSuccessSummonsData(string text)
    {
        SummonsDataManager.ParseSummonsData(text);

        // Marks the list stale so the first OnEnable after loading rebuilds it in the Manage scene
        // too.
        SharedData.isManageClear[3] = true;
        this.onStart_ = true;
        OnEnable();
    }

    void OnEnable()
    {
        if (this.onStart_ == false)
            return;

        // In the Manage scene the list is rebuilt only while slot 3 is set, and the flag is then
        // cleared; in other scenes every enable rebuilds.
        if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage))
        {
            if (SharedData.isManageClear[3])
            {
                UpdateList();
                SharedData.isManageClear[3] = false;
            }
        }
        else
        {
            UpdateList();
        }
	}
	
	void OnDisable()
	{
		if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage))
		{
			return;
		}
	
		grid_.Clear();
		
		// If this list's flag was clear, all flags are set so every list rebuilds on its next
		// enable.
		if (!SharedData.isManageClear[3])
		{
			for (int i = 0; i < SharedData.isManageClear.Length; i++)
			{
				SharedData.isManageClear[i] = true;
			}
		}
	}

	#region Event Method

	private void UpdateList()
	{
        grid_.Clear();
		
		if (isSortByOwned)
		{
            UpdateOwnedList();
        }
        else
        {
            UpdateTotalList();
        }

        // Both an immediate Reposition and a repositionNow request follow the new data.
        this.grid_.Reposition();
        this.grid_.repositionNow = true;

        if (this.drag_ == null)
            this.drag_ = NGUITools.FindInParents<UIScrollView>(gameObject);

        if (this.drag_ != null)
            this.drag_.ResetPosition();
    }
    #endregion

    private void UpdateOwnedList()
    {
        List<SummonsData> data_list = new List<SummonsData>();
        // Owned mode takes the held lists as they are, with no filter on haveCount, then orders
        // them by SortByOwned.
        data_list.AddRange(FriendManager.instance.myData.summons_ExclusiveItem_list);
        data_list.AddRange(FriendManager.instance.myData.summons_Equipment_list);
        data_list.Sort(SortByOwned);

        this.grid_.SetDataList<SummonsData>(_prefabSummonsEquipmentSlot, data_list);
    }

    private void UpdateTotalList()
    {
        List<SummonsData> data_list = new List<SummonsData>();
        // No sort here: the order is exclusive items then equipment, each in its table's
        // enumeration order.
        data_list.AddRange(GetExclusiveItemList());
        data_list.AddRange(GetEquipmentList());

        this.grid_.SetDataList<SummonsData>(_prefabSummonsEquipmentSlot, data_list);
    }

    private List<SummonsData> GetExclusiveItemList()
    {
        List<SummonsData> ownedList = new List<SummonsData>();
        ownedList.AddRange(FriendManager.instance.myData.summons_ExclusiveItem_list);
        // Sorted by id so a single cursor can walk it alongside the table.
        ownedList.Sort(SortByIndex);

        int curIdx = 0;
        var iter = SummonsDataManager.instance.ExclusiveItemTable_;
        Dictionary<int, sSummonsData>.Enumerator enumerator = iter.GetEnumerator();
        List<SummonsData> dataList = new List<SummonsData>();

        while (enumerator.MoveNext())
        {
            var data = enumerator.Current;
            REWARD_TYPE curType = REWARD_TYPE.SUMMON_EXCLUSIVE_ITEM;
            int curID = data.Key;

            // An owned entry is used only when it is the next one in id order and matches both the
            // current key and the type; otherwise a placeholder with zero held is made. Example:
            // owned ids 3 and 7 with table keys 1, 3, 5, 7 give placeholder 1, owned 3,
            // placeholder 5, owned 7.
            if(curIdx < ownedList.Count && ownedList[curIdx].rewardType == curType && ownedList[curIdx].id == curID)
            {
                dataList.Add(ownedList[curIdx++]);
            }
            else
            {
                dataList.Add(new SummonsData(curType, curID, 0, data.Value.needCount));
            }
        }

        return dataList;
    }

    private List<SummonsData> GetEquipmentList()
    {
        List<SummonsData> ownedList = new List<SummonsData>();
        ownedList.AddRange(FriendManager.instance.myData.summons_Equipment_list);
        ownedList.Sort(SortByIndex);

        int curIdx = 0;
        int curID = 0;

        var iter = SummonsDataManager.instance.EquipmentTable_;
        Dictionary<int, sSummonsData>.Enumerator enumerator = iter.GetEnumerator();
        List<SummonsData> dataList = new List<SummonsData>();

        while (enumerator.MoveNext())
        {
            var data = enumerator.Current;
            curID = data.Key;

            // Same cursor merge as for exclusive items, but without the reward type check.
            if (curIdx < ownedList.Count && ownedList[curIdx].id == curID)
            {
                dataList.Add(ownedList[curIdx++]);
            }
            else
            {
                dataList.Add(new SummonsData(REWARD_TYPE.SUMMON_EQUIPMENT, curID, 0, data.Value.needCount));
            }
        }

        return dataList;
    }

    /// <summary>
    /// The toggle handlers act only on activation and switch the mode before rebuilding.
    /// </summary>
    private void SortByOwned(bool isActive)
    {
        if (isActive == false)
            return;

        isSortByOwned = true;
        UpdateList();
    }

    private void SortByAll(bool isActive)
    {
        if (isActive == false)
            return;

        isSortByOwned = false;
        UpdateList();
    }

    /// <summary>
    /// Entries with haveCount strictly above needCount come first, then higher haveCount, then
    /// SortByIndex. Example: need 5 with have 6 precedes need 5 with have 5.
    /// </summary>
    public static int SortByOwned(SummonsData d1, SummonsData d2)
    {
        if (d1.needCount >= d1.haveCount && d2.needCount < d2.haveCount)
        {
            return 1;
        }
        else if (d1.needCount < d1.haveCount && d2.needCount >= d2.haveCount)
        {
            return -1;
        }

        if (d1.haveCount > d2.haveCount)
        {
            return -1;
        }
        else if (d1.haveCount < d2.haveCount)
        {
            return 1;
        }

        return SortByIndex(d1, d2);
    }

    /// <summary>
    /// Non-equipment entries such as exclusive items sort before equipment; within each kind, ids
    /// ascend.
    /// </summary>
    public static int SortByIndex(SummonsData d1, SummonsData d2)
    {
        if (d1.rewardType == REWARD_TYPE.SUMMON_EQUIPMENT && d2.rewardType != REWARD_TYPE.SUMMON_EQUIPMENT)
        {
            return 1;
        }
        else if (d1.rewardType != REWARD_TYPE.SUMMON_EQUIPMENT && d2.rewardType == REWARD_TYPE.SUMMON_EQUIPMENT)
        {
            return -1;
        }

        if (d1.id < d2.id)
        {
            return -1;
        }
        else if (d1.id > d2.id)
        {
            return 1;
        }

        return 0;
    }
}
