/*
 * Indexes character-only equipment by character once, when the singleton is first touched, and
 * uses that index to filter what the server sends back. The master request rebuilds the list of
 * selectable characters and groups. Characters with no indexed equipment are dropped, and each
 * group's member IDs are filtered the same way. The use request sends the chosen characters and
 * groups as comma-separated query lists. Its response rebuilds the player's target list in
 * FriendManager, updates the remaining count and shows a confirmation popup. Destructor empties
 * every collection and drops the singleton, so the next access builds and loads a fresh one.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class CrackBlessDataManager : IDataManager
{
    /// <summary>
    /// Keyed by the item's limitCharID. Each entry covers one equipment line with the lowest and
    /// highest limitLv seen for it.
    /// </summary>
    private Dictionary<int, List<CrackEquipData>> m_equipData = new Dictionary<int, List<CrackEquipData>>();
    private List<CrackBlessMaster> m_masterData = new List<CrackBlessMaster>();
    /// <summary>
    /// Group ID to member character IDs. This is filled only by the master response and holds only
    /// IDs that have an entry in m_equipData.
    /// </summary>
    private Dictionary<int, List<int>> m_groupCharacterIDs = new Dictionary<int, List<int>>();

    #region Public Singleton Var
    private static CrackBlessDataManager instance_ = null;
    /// <summary>
    /// The equipment index is built before registering with DataManagerHelper, so EquipDataManager
    /// must already be able to return its root data the first time this property is read.
    /// </summary>
    public static CrackBlessDataManager instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = new CrackBlessDataManager();
                instance_.LoadEquipData();
                DataManagerHelper.Instance.Add(instance_);
            }
            return instance_;
        }
    }

#endregion //Public Singleton Var

    public List<CrackBlessMaster> masterData { get { return m_masterData; } }

    /// <summary>
    /// After this, the next read of instance creates a new manager and runs LoadEquipData again.
    /// </summary>
    public void Destructor()
    {
        m_equipData.Clear();
        m_masterData.Clear();
        m_groupCharacterIDs.Clear();
        instance_ = null;
    }

    /// <summary>
    /// Walks every main and sub category of the equipment tree, skipping null nodes, lists and
    /// items.
    /// </summary>
    private void LoadEquipData()
    {
        Dictionary<E_MAIN_CATE, EquipDataNode> equipRootData = EquipDataManager.instance.GetEquipRootData();
        foreach (E_MAIN_CATE mainCate in equipRootData.Keys)
        {
            EquipDataNode node = equipRootData[mainCate];
            if (node != null)
            {
                Dictionary<E_SUB_CATE, List<EquipData>> storage = node.GetStorage();
                foreach (E_SUB_CATE subCate in storage.Keys)
                {
                    List<EquipData> list = storage[subCate];
                    if (null != list)
                    {
                        for (int i = 0; i < list.Count; i++)
                        {
                            EquipData data = list[i];
                            if (data == null)
                            {
                                continue;
                            }
                            // Items that are not character equipment are ignored entirely.
                            if (data.isCharacterEquipment)
                            {
                                List<CrackEquipData> equipList = null;
                                // An item is merged into an existing entry only when its parentID
                                // equals that entry's _equipID. Otherwise it starts a new entry
                                // under its own id, so a child item seen before its parent becomes
                                // a separate entry.
                                if (m_equipData.TryGetValue(data.limitCharID, out equipList))
                                {
                                    CrackEquipData cedata = equipList.Find(x => x._equipID == data.parentID);

                                    if (cedata != null)
                                    {
                                        // Widens the range. Example: an entry for equip 100 at
                                        // level 10, then an item whose parentID is 100 with
                                        // limitLv 30, gives a range of 10 to 30.
                                        cedata._minLv = Mathf.Min(cedata._minLv, data.limitLv);
                                        cedata._maxLv = Mathf.Max(cedata._maxLv, data.limitLv);
                                    }
                                    else
                                    {
                                        cedata = new CrackEquipData();
                                        cedata._equipID = data.id;
                                        cedata._minLv = data.limitLv;
                                        cedata._maxLv = data.limitLv;
                                        equipList.Add(cedata);
                                    }
                                }
                                else
                                {
                                    // The first item found for a character always starts a new
                                    // entry without checking parentID.
                                    equipList = new List<CrackEquipData>();

                                    CrackEquipData cedata = new CrackEquipData();
                                    cedata._equipID = data.id;
                                    cedata._minLv = data.limitLv;
                                    cedata._maxLv = data.limitLv;
                                    equipList.Add(cedata);

                                    m_equipData.Add(data.limitCharID, equipList);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the stored list itself rather than a copy, or null for a character with no indexed
    /// equipment.
    /// </summary>
    public List<CrackEquipData> GetEquipList(int characterId_)
    {
        if (m_equipData.ContainsKey(characterId_))
        {
            return m_equipData[characterId_];
        }
        return null;
    }

    public List<int> GetGroupCharacterIDs(int groupID_)
    {
        if (m_groupCharacterIDs.ContainsKey(groupID_))
        {
            return m_groupCharacterIDs[groupID_];
        }
        return null;
    }


    /// <summary>
    /// The reply is parsed as CrackBlessCharList and handled by onResponseCrackblessMaster.
    /// </summary>
    public void RequestCrackblessMaster()
    {
        StringBuilder sb = new StringBuilder(50);
        sb.Append("getcrackblessmaster?sid=").Append(FriendManager.instance.myData.sid);

        WWWUtil.instance.Get(
            sb.ToString(),
            typeof(WWWPacket.CrackBlessCharList),
            WWWEventDeliveryJsonPacket.CreateObject(onResponseCrackblessMaster)
        );
    }
    /// <summary>
    /// On failure the server's text is shown as is, and master data is left untouched.
    /// </summary>
    public void onResponseCrackblessMaster(IJsonPacket packet, string text, bool failed)
    {
        if (failed)
        {
            PopupUI.instance.ShowOk(text);
        }
        else
        {
            WWWPacket.CrackBlessCharList pWWW = packet as WWWPacket.CrackBlessCharList;
            if (pWWW == null)
            {
                Debug.Log("Packet Data is NULL");
                return;
            }

            // Both collections are cleared before rebuilding, so repeated requests do not pile up
            // duplicates. Characters are added before groups, which fixes their order in
            // masterData.
            m_masterData.Clear();
            m_groupCharacterIDs.Clear();

            for (int i = 0; i < pWWW.detail.char_id_list.Count; i++)
            {
                int char_id = pWWW.detail.char_id_list[i];
                // A character the server lists but that has no indexed equipment is left out.
                if (m_equipData.ContainsKey(char_id))
                {
                    m_masterData.Add(new CrackBlessMaster(CrackBlessTarget.TYPE.CHARACTER, char_id, true));
                }
            }

            for (int i = 0; i < pWWW.detail.char_select_group_list.Count; i++)
            {
                WWWPacket.ExclusiveEquipGroupObject groupData = pWWW.detail.char_select_group_list[i];
                if (groupData == null) continue;

                // Groups with an empty char_id list are skipped. A group is still added when none
                // of its members has indexed equipment, and its member list is then empty.
                if (0 < groupData.char_id.Count)
                {
                    m_masterData.Add(new CrackBlessMaster(CrackBlessTarget.TYPE.GROUP, groupData.group_id, groupData.is_multi_selectable));

                    // If the same group_id appears twice, its members are appended to one list.
                    if (!m_groupCharacterIDs.ContainsKey(groupData.group_id))
                    {
                        m_groupCharacterIDs.Add(groupData.group_id, new List<int>());
                    }
                    // The predicate keeps a member only when it has an entry in m_equipData.
                    m_groupCharacterIDs[groupData.group_id].AddRange(groupData.char_id.FindAll(x => { bool result = true; return result == m_equipData.ContainsKey(x); }));
                }
            }
        }
    }

    /// <summary>
    /// Only a positive messageSN is sent. Characters and groups go into separate comma-separated
    /// parameters, in list order. Example: targets char 5, group 2, char 7 produce
    /// "&amp;ctypes=5,7&amp;group_ids=2". A null or empty list sends only sid and the optional
    /// message_sn.
    /// </summary>
    public void RequestUseCrackBless(long messageSN_, List<CrackBlessTarget> list_)
    {
        StringBuilder sb = new StringBuilder(100);
        sb.Append("usecrackbless?sid=").Append(FriendManager.instance.myData.sid);
        if (0L < messageSN_)
        {
            sb.Append("&message_sn=").Append(messageSN_);
        }

        if (list_ != null)
        {
            List<CrackBlessTarget> charList = list_.FindAll(x => { return CrackBlessTarget.TYPE.CHARACTER == x.type; });
            if (charList != null && charList.Count > 0)
            {
                sb.Append("&ctypes=");
                for (int i = 0; i < charList.Count; i++)
                {
                    if (i != 0)
                        sb.Append(",");
                    sb.Append(charList[i].id);
                }
            }

            List<CrackBlessTarget> groupList = list_.FindAll(x => { return CrackBlessTarget.TYPE.GROUP == x.type; });
            if (groupList != null && groupList.Count > 0)
            {
                sb.Append("&group_ids=");
                for (int i = 0; i < groupList.Count; i++)
                {
                    if (i != 0)
                        sb.Append(",");
                    sb.Append(groupList[i].id);
                }
            }
        }

        WWWUtil.instance.Get(
            sb.ToString(),
            typeof(WWWPacket.CrackBless),
            WWWEventDeliveryJsonPacket.CreateObject(onResponseUseCrackbless)
        );
    }
    /// <summary>
    /// One specific server error text is replaced by a localized message. Any other failure text is
    /// shown directly.
    /// </summary>
    private void onResponseUseCrackbless(IJsonPacket packet, string text, bool failed)
    {
        if (failed)
        {
            if ("empty-crack-bless" == text)
            {
                PopupUI.instance.ShowOk(Localization.Localize("CRACK_BLESS_ERROR01"));
            }
            else
            {
                PopupUI.instance.ShowOk(text);
            }
        }
        else
        {
            WWWPacket.CrackBless pWWW = packet as WWWPacket.CrackBless;
            if (pWWW == null)
            {
                Debug.Log("Packet Data is NULL");
                return;
            }

            // A positive message_sn in the reply removes that message from the message list.
            if (0L < pWWW.detail.message_sn)
            {
                Monster.EventManager.SendEvent(GlobalEvents.UI_MESSAGELIST_REMOVE_SN, true, pWWW.detail.message_sn);
            }

            // The target list is rebuilt from the reply, groups first and then characters, and
            // sorted afterwards.
            FriendManager.instance.myData.ClearCrackBlessTarget();
            for (int i = 0; i < pWWW.detail.group_id.Count; i++)
            {
                FriendManager.instance.myData.AddCrackBlessTarget(CrackBlessTarget.TYPE.GROUP, pWWW.detail.group_id[i]);
            }
            for (int i = 0; i < pWWW.detail.char_id.Count; i++)
            {
                FriendManager.instance.myData.AddCrackBlessTarget(CrackBlessTarget.TYPE.CHARACTER, pWWW.detail.char_id[i]);
            }
            FriendManager.instance.myData.SortCrackBlessTarget();

            // The old count is read before being overwritten so that CyraVan.UseCrackBless
            // receives both the new and the previous value.
            int prevCount = FriendManager.instance.myData.crackBlessCount;
            FriendManager.instance.myData.crackBlessCount = pWWW.detail.crack_bless_cnt;
            CyraVan.UseCrackBless(FriendManager.instance.myData.crackBlessTargets, FriendManager.instance.myData.crackBlessCount, prevCount);

            // Replies tied to a message open the completion popup. Others only show a change
            // notice.
            if (0L < pWWW.detail.message_sn)
            {
                CrackBlessCompletePopup.instance.ShowPopup();
            }
            else
            {
                PopupUI.instance.ShowOk(Localization.Localize("CRACK_BLESS_CHANGE_MSG"));
            }
        }
    }
}
