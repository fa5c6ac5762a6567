/*
 * Lists every inventory item that is locked and not equipped, sorted by grade, as checkable cells,
 * and removes the lock from the checked ones on the server in batches. InitCellList rebuilds the
 * grid and pre-checks cells from the grade and level checkboxes, and SetSellButtonEnable then
 * shows how many cells are checked. A release press collects the checked serial numbers into
 * isnList, and LockReleaseEquip sends up to ten of them per UpdateItemLockMultiple request. Each
 * success removes the returned numbers, updates local lock flags and the progress counters, and
 * sends the next batch half a second later until isnList is empty. While this loop runs,
 * isRunLockRelease stops escape from closing the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;

// 인벤토리 장비 잠금 해제UI
public class LockReleaseEquipPopup : AbstractPopupUI<LockReleaseEquipPopup>, IEscapeListener
{
    /// <summary>
    /// Values index checkEquipType; only UNIQUE is read, to find the unique-grade checkbox at index
    /// 5.
    /// </summary>
    private enum EQUIP_TYPE
    {
        NORMAL = 0,
        HIGH = 1,
        RARE = 2,
        LEGEND = 3,
        BEYOND = 4,
        UNIQUE = 5
    };
    /// <summary>
    /// Values match positions in checkLimitLevel; only the last one, LEVEL_45_OVER, changes
    /// matching, so that its checkbox covers every limit level at or above its radioButtonID rather
    /// than one exact level.
    /// </summary>
    private enum LIMIT_LEVEL
    {
        LEVEL_40 = 0,
        LEVEL_41 = 1,
        LEVEL_42 = 2,
        LEVEL_43 = 3,
        LEVEL_44 = 4,
        LEVEL_45_OVER = 5
    };

    public UIScrollView scrollView;
    public UIGrid grid;
    public GameObject equipmentPrefab;
    public UIButton releaseLock;
    public UICustomCheckbox[] checkEquipType;
    public UICustomCheckbox[] checkLimitLevel;
    public UILabel equipCountLabel;
    public GameObject emptyObject;
    public TweenAlpha lockNoticeObjectTweenAlpha;
    
    [HideInInspector]
    public bool m_isHighGradeSort = true;
    /// <summary>
    /// One cell per listed item, in the order of the sorted list from GetEquipmentListAbleSell;
    /// SetEquipmentData pairs cells and items by index.
    /// </summary>
    private List<EquipmentPackageSellCell> m_cellList;

    /// <summary>
    /// Serial numbers still waiting to be unlocked; LockReleaseEquip reads from the front and
    /// SetItemLockState removes the ones the server returns.
    /// </summary>
    private List<long> isnList = new List<long>();
    /// <summary>
    /// equipAllCount holds the total at the start and equipProgressCount the number confirmed so
    /// far; both feed the progress text and go back to zero on completion or failure.
    /// </summary>
    private int equipAllCount = 0;
    private int equipProgressCount = 0;
    /// <summary>
    /// Set from the first batch request until the last batch finishes or a request fails;
    /// OnEscapeMessage refuses to close while it is true.
    /// </summary>
    private bool isRunLockRelease = false;

    public GameObject blindObject;
    public GameObject lockNoticeObject;       // 잠금 표시 창
    public UILabel lockNoticeLabel;           // 장비 잠금 진행 상황 문자열

    public static void Show()
    {
        AbstractPopupUI<LockReleaseEquipPopup>.instance.m_isHighGradeSort = true;
        AbstractPopupUI<LockReleaseEquipPopup>.instance.OnShow();
    }

    private void OnEnable()
    {
        UpdateUI();
        LobbySceneBase.AddEscapeUI(this);
    }

    private void OnDisable()
    {
        LobbySceneBase.RemoveEscapeUI(this);
    }

    public bool OnEscapeMessage()
    {
        if (this.isRunLockRelease == false)
        {
            OnClose();
            return true;
        }

        return false;
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    private void UpdateUI()
    {
        // Started by name so InitCellList receives 0.01 as its delay argument before rebuilding
        // the grid.
        StartCoroutine("InitCellList", 0.01f);
    }

    private void OnClickEquipLockRelease()
    {
        isnList.Clear();
        // SetSellButtonEnable disables the release button whenever GetSellList returns null, so a
        // press normally finds at least one checked item here.
        isnList = GetSellList();

        equipAllCount = isnList.Count;
        
        // More than 50 items first asks for confirmation, handing the popup this object and the
        // method name LockReleaseEquip so that confirming can start the same batch loop.
        if (isnList.Count > 50)
        {
            PopupUI.instance.ShowOkCancel(Localization.Localize("COMMON193"), this.gameObject, "LockReleaseEquip");
        }
        else
        {
            LockReleaseEquip();
        }
    }

    private void LockReleaseEquip()
    {
        isRunLockRelease = true;
        // 실행전에 먼저 10개만 request 보낸다..
        List<string> sendIsnList = new List<string>();
        // Copies at most the first ten numbers; with 23 items it sends numbers 0 to 9, then 10 of
        // the remaining 13, then the last 3.
        for (int i = 0; i < isnList.Count; i++)
        {
            if (sendIsnList.Count < 10)
            {
                sendIsnList.Add(isnList[i].ToString());
            }
        }

        if (lockNoticeObject != null)
        {
            lockNoticeObject.SetActive(true);
        }

        if (lockNoticeLabel != null)
        {
            // Progress text before the request, for example 10 of 23 when the second batch goes
            // out.
            lockNoticeLabel.text = Localization.Localize("COMMON191", equipProgressCount, equipAllCount);
        }

        string strIsnList = CommonUtil.ParseListToString<string>(",", sendIsnList);
        StringBuilder sb = new StringBuilder(256);
        sb.Append("UpdateItemLockMultiple?sid=").Append(FriendManager.instance.myData.sid);
        sb.Append("&isnList=").Append(strIsnList);
        // lock_yn=0 asks the server to clear the lock; the lock_yn value in the reply is what gets
        // applied locally.
        sb.Append("&lock_yn=0");

        // Success and failure come back to this object by method name.
        WWWUtil.instance.Get(sb.ToString(), this.gameObject, "onSuccessUpdateItemLockRelease", "onFailedUpdateItemLockRelease");
    }

    /// <summary>
    /// 장비 잠금해제 성공
    /// </summary>
    /// <param name="data"></param>
    private void onSuccessUpdateItemLockRelease(string data)
    {
        // Runs as a coroutine so the wait before the next batch can be yielded.
        StartCoroutine("onSuccessUpdateItemLockReleaseCoroutine", data);
    }

    private IEnumerator onSuccessUpdateItemLockReleaseCoroutine(string data)
    {
        List<long> rcvIsnList = new List<long>();
        // If the reply carries no lock_yn, the returned items are marked unlocked.
        bool lock_yn = false;
        {
            JsonReader reader = new JsonReader(data);
            // Reads every token; only isnList, lock_yn and mission_list are used, and for
            // mission_list the reader is passed to MissionManager.
            while (reader.Read())
            {
                if (JsonUtil.IsPropertyToken(reader) == true)
                {
                    if (JsonUtil.IsPropertyName(reader, "isnList") == true)
                    {
                        rcvIsnList = CommonUtil.ParseStrToLongList(",", JsonUtil.GetValue(reader));
                    }
                    else if (JsonUtil.IsPropertyName(reader, "lock_yn") == true)
                    {
                        lock_yn = JsonUtil.GetValueBoolean(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "mission_list") == true)
                    {
                        MissionManager.UpdateMissionList(reader, true);
                    }
                }
            }
        }

        // Only numbers the server returned leave isnList; any sent but not returned stay at the
        // front and go out again in the next batch.
        SetItemLockState(rcvIsnList, lock_yn);

        // 아직 남아있는 물품이 있다면..
        if (isnList.Count <= 0)
        {
            // Last batch done: clear the flag, rebuild the list without the newly unlocked items,
            // broadcast a UI update and show the final count.
            isRunLockRelease = false;

            UpdateUI();

            GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));

            ShowLockStateNotice(Localization.Localize("COMMON192", equipProgressCount, equipAllCount));

            // Reset only after the final text is built, so the notice shows the real totals.
            equipAllCount = 0;
            equipProgressCount = 0;

            yield return null;
        }
        else
        {
            // 0.5초 뒤에 재실행
            yield return new WaitForSeconds(0.5f);

            if (lockNoticeLabel != null)
            {
                lockNoticeLabel.text = Localization.Localize("COMMON191", equipProgressCount, equipAllCount);
            }

            LockReleaseEquip();
        }
    }

    private void SetItemLockState(List<long> rcvIsnList, bool lock_yn)
    {
        for (int i = 0; i < rcvIsnList.Count; i++)
        {
            InventoryData invenData = FriendManager.instance.FindInventoryItem(rcvIsnList[i]);
            if (invenData != null)
            {
                invenData.locked = lock_yn;
            }

            // List.Remove drops only the first matching entry and ignores a number that is not in
            // isnList.
            isnList.Remove(rcvIsnList[i]);
        }

        // Counts every returned number, including ones not found in the inventory.
        equipProgressCount += rcvIsnList.Count;
    }

    private IEnumerator InitCellList(float delay = 0f)
    {
        yield return new WaitForSeconds(delay);

        if (m_cellList != null)
        {
            m_cellList = null;
        }

        // All cells are rebuilt from the current inventory on every call.
        grid.Clear();
        m_cellList = new List<EquipmentPackageSellCell>();

        List<InventoryData> listEquipmentAbleSell = GetEquipmentListAbleSell();
        // The empty placeholder is on by default and hidden only when at least one item qualifies.
        emptyObject.SetActive(true);

        if (listEquipmentAbleSell.Count > 0)
        {
            emptyObject.SetActive(false);

            for (int i = 0; i < listEquipmentAbleSell.Count; i++)
            {
                // A missing prefab or component is logged and skipped, which leaves m_cellList
                // shorter than the item list; SetEquipmentData then fills no cell at all.
                GameObject prefab = grid.Add(equipmentPrefab);
                if (prefab != null)
                {
                    EquipmentPackageSellCell cell = prefab.GetComponent<EquipmentPackageSellCell>();

                    if (cell != null)
                    {
                        m_cellList.Add(cell);
                    }
                    else
                    {
                        Debug.LogError("Cell has null.");
                    }
                }
                else
                {
                    Debug.LogError("prefab has null.");
                }


            }

            grid.Reposition();

            SetEquipmentData(listEquipmentAbleSell);
            // Reapplies the current checkbox state to the new cells, so the filters carry over
            // each rebuild.
            CheckPackageGradeLevel();
        }

        // Also runs for an empty list: GetSellList then returns null, so the button is disabled
        // and the count shows 0.
        SetSellButtonEnable();
        scrollView.ResetPosition();
    }

    private void onFailedUpdateItemLockRelease(string reason)
    {
        isRunLockRelease = false;

        if (lockNoticeObject != null)
        {
            lockNoticeObject.SetActive(false);
        }

        equipAllCount = 0;
        equipProgressCount = 0;

        // An invalid-request reason ends quietly; any other reason is shown in an OK popup with
        // the callback name LoadTitle.
        if (reason == "invalid-request")
        {
            return;
        }

        PopupUI.instance.ShowOk(reason, null, "LoadTitle");
    }

    /// <summary>
    /// 잠금 장비를 검색 (장착 중인 장비 제외)
    /// </summary>
    /// <returns></returns>
    private List<InventoryData> GetEquipmentListAbleSell()
    {
        List<InventoryData> list = new List<InventoryData>();
        List<InventoryData> inventory = FriendManager.instance.myData.inventory_list;

        for (int i = 0; i < inventory.Count; i++)
        {
            // Only items that are both locked and not equipped are listed.
            if (inventory[i].locked == false)
            {
                // 잠금이 안된 물품은 넘어감
                continue;
            }
            else if (inventory[i].equipped == true)
            {
                // 장비 중인 물품은 넘어감
                continue;
            }

            list.Add(inventory[i]);
        }

        list.Sort(SortByGrade);
        return list;
    }

    private void SetEquipmentData(List<InventoryData> inventory)
    {
        if (inventory == null)
        {
            Debug.LogWarning("inventory has null.");
            return;
        }

        // Needs exactly one item per cell; on any mismatch no cell gets data.
        if (inventory.Count == 0 || inventory.Count != m_cellList.Count)
        {
            Debug.LogWarning("inventory count has small than m_cellList's size.");
            return;
        }

        for (int i = 0; i < m_cellList.Count; i++)
        {
            m_cellList[i].SetData(inventory[i], this.gameObject);
        }
    }

    private void SetSellButtonEnable()
    {
        List<long> list = GetSellList();
        if (releaseLock != null)
        {
            // Enabled only when at least one cell is checked, since GetSellList returns null for
            // none.
            releaseLock.isEnabled = list != null;
        }

        if (equipCountLabel != null && m_cellList != null)
        {
            int count = 0;
            if (list != null)
            {
                count = list.Count;
            }
            equipCountLabel.text = count.ToString();
        }
    }

    private List<long> GetSellList()
    {
        // Returns null when there are no cells or none are checked, never an empty list.
        if (m_cellList == null)
        {
            return null;
        }
        else if (m_cellList.Count == 0)
        {
            Debug.Log("Inventory count is 0.");
            return null;
        }

        List<long> objectList = new List<long>();
        for (int i = 0; i < m_cellList.Count; i++)
        {
            if (m_cellList[i].IsChecekd == true)
            {
                objectList.Add(m_cellList[i].Data.isn);
            }
        }

        if (objectList.Count == 0)
        {
            return null;
        }

        return objectList;
    }

    private void CheckPackageGradeLevel()
    {
        CheckCellGradeLevel();
    }

    private void CheckCellGradeLevel()
    {
        // Each grade box sets or clears every cell whose grade equals its radioButtonID.
        for (int i = 0; i < checkEquipType.Length; i++)
        {
            int curGrade = checkEquipType[i].radioButtonID;
            if (checkEquipType[i].isChecked == true)
            {
                SetGradeCheckSell(curGrade, true);
            }
            else
            {
                SetGradeCheckSell(curGrade, false);
            }
        }
        
        bool isUnique = false;
        if (checkEquipType[(int)EQUIP_TYPE.UNIQUE].isChecked == true)
        {
            isUnique = true;
        }

        if (blindObject != null)
        {
            // Shown whenever the unique-grade box is unchecked.
            blindObject.SetActive(!isUnique);
        }

        // Level boxes run after the grade boxes and override them: a cell checked by its grade box
        // is unchecked again if its limitLv matches a level box that is unchecked, or any level
        // box while unique is unchecked, whatever the cell's grade.
        for(int i = 0; i < checkLimitLevel.Length; i++)
        {
            int curLevel = checkLimitLevel[i].radioButtonID;
            if(isUnique && checkLimitLevel[i].isChecked == true)
            {
                SetLevelCheckSell(curLevel, true, ((LIMIT_LEVEL)i == LIMIT_LEVEL.LEVEL_45_OVER)? true : false);
            }
            else
            {
                SetLevelCheckSell(curLevel, false, ((LIMIT_LEVEL)i == LIMIT_LEVEL.LEVEL_45_OVER) ? true : false);
            }
        }
    }

    private void SetGradeCheckSell(int grade, bool isCheck)
    {
        if (m_cellList != null)
        {
            for (int i = 0; i < m_cellList.Count; i++)
            {
                if (m_cellList[i].Data != null && m_cellList[i].GetGrade() == grade)
                {
                    m_cellList[i].IsChecekd = isCheck;
                }
            }
        }
    }

    private void SetLevelCheckSell(int level, bool isCheck, bool levelOver)
    {
        if (m_cellList != null)
        {
            for (int i = 0; i < m_cellList.Count; i++)
            {
                if(m_cellList[i].Data != null)
                {
                    // For the over box with ID 45, limitLv 45 and 50 both match; the other boxes
                    // need an exact match.
                    if (levelOver ? m_cellList[i].Data.limitLv >= level : m_cellList[i].Data.limitLv == level)
                    {
                        m_cellList[i].IsChecekd = isCheck;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Comparer for List.Sort. With m_isHighGradeSort true the order is grade high to low, then for
    /// character equipment limitLv low to high, then mainCate and subCate low to high, enchant_lv
    /// high to low, item_id high to low and isn low to high; false reverses each step.
    /// </summary>
    private int SortByGrade(InventoryData l, InventoryData r)
    {
        //다음 기준으로 소트
        //1. grade 오름차순 혹은 내림차순
        //2. 레벨 내림차순
        //3. 메인 카테고리 내림차순 (ex : 10 > 9 > 8)
        //4. 서브 카테고리 내림차순 (ex : 10 > 9)
        //5. 강화 수치 오름차순
        //6. itemID = 종류..
        //7. isn = itemID가 같을 경우를 위함..
        if (l.data.grade < r.data.grade)
        {
            return m_isHighGradeSort ? 1 : -1;
        }
        else if (l.data.grade > r.data.grade)
        {
            return m_isHighGradeSort ? -1 : 1;
        }
        else
        {
            if (l.data.grade == EquipGrade.E_EG_CHARACTER_EQUIPMENT && r.data.grade == EquipGrade.E_EG_CHARACTER_EQUIPMENT)
            {
                if (l.data.limitLv < r.data.limitLv)
                {
                    return m_isHighGradeSort ? -1 : 1;
                }
                else if (l.data.limitLv > r.data.limitLv)
                {
                    return m_isHighGradeSort ? 1 : -1;
                }
            }
        }

        if (l.data.mainCate < r.data.mainCate)
        {
            return m_isHighGradeSort ? -1 : 1;
        }
        else if (l.data.mainCate > r.data.mainCate)
        {
            return m_isHighGradeSort ? 1 : -1;
        }
        else
        {
            if (l.data.subCate < r.data.subCate)
            {
                return m_isHighGradeSort ? -1 : 1;
            }
            else if (l.data.subCate > r.data.subCate)
            {
                return m_isHighGradeSort ? 1 : -1;
            }
            else
            {
                if (l.enchant_lv < r.enchant_lv)
                {
                    return m_isHighGradeSort ? 1 : -1;
                }
                else if (l.enchant_lv > r.enchant_lv)
                {
                    return m_isHighGradeSort ? -1 : 1;
                }
                else
                {
                    if (l.item_id < r.item_id)
                    {
                        return m_isHighGradeSort ? 1 : -1;
                    }
                    else if (l.item_id > r.item_id)
                    {
                        return m_isHighGradeSort ? -1 : 1;
                    }
                    else
                    {
                        if (l.isn < r.isn)
                        {
                            return m_isHighGradeSort ? -1 : 1;
                        }
                        else if (l.isn > r.isn)
                        {
                            return m_isHighGradeSort ? 1 : -1;
                        }
                    }
                }
            }
        }

        // Reached only when all keys, isn included, are equal.
        return 0;
    }
    #region EventHandler
    /// <summary>
    /// A single cell's check changed, so only the count and button state are refreshed.
    /// </summary>
    private void OnActivateCell(EquipmentPackageSellCell sender)
    {
        if (sender != null) //check null
        {
            SetSellButtonEnable();
        }
    }

    /// <summary>
    /// Any filter box reapplies every filter, overwriting checks set on single cells.
    /// </summary>
    private void OnActivate(bool isChecked)
    {
        CheckCellGradeLevel();
        SetSellButtonEnable();
    }
    #endregion

    private void ShowLockStateNotice(string text)
    {
        if (lockNoticeObject != null)
        {
            lockNoticeObject.SetActive(true);
        }

        if (lockNoticeLabel != null)
        {
            lockNoticeLabel.text = text;
        }

        if (lockNoticeObjectTweenAlpha != null)
        {
            // Restarts the fade from its first frame on every call.
            lockNoticeObjectTweenAlpha.ResetToBeginning();
            lockNoticeObjectTweenAlpha.PlayForward();
        }
    }

    [NGUIEventHandler]
    private void HideLockStateNotice()
    {
        if (lockNoticeObject != null)
        {
            lockNoticeObject.SetActive(false);
        }
    }
}
