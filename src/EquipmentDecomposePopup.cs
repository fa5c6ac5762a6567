/*
 * Lets the player pick inventory equipment to decompose and previews the materials it would yield.
 * On show, the grade checkboxes are set from the player's grade choices, unequipped and unlocked
 * items are sorted into EquipmentDecomposeSlot rows, and every slot of a checked grade is
 * selected. The selection lives in decomposeItemList_, and each change recomputes the button
 * state, the count and a per-material preview taken from decomposition data by grade. Decomposing
 * asks for confirmation, twice when a legendary-or-higher item is selected. It then sends the item
 * serial numbers and a grade mask to the server, applies the reply to inventory and materials,
 * rebuilds the list and opens the result popup.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using LitJson;

public class EquipmentDecomposePopup : AbstractPopupUI<EquipmentDecomposePopup>, IEscapeListener
{
    public UIScrollView panel_;                         // 아이템 목록이 무한 스크롤 적용
    public UIGrid grid_;
    public GameObject equipSlotPrefab_;

    public UIButton okButton_;                          // 분해
    public UILabel equipCount_;                         // 분해 갯수

    public UICustomCheckbox[] checkBoxes_;              // 장비 등급

    public UIScrollView resultPanel_;
    public UIGrid resultGrid_;
    public GameObject resultSlotPrefab_;

    /// <summary>
    /// Set by Show. True sorts higher grade values first; false reverses every key of the item
    /// sort.
    /// </summary>
    bool isHighGradeSort_ = true;

    List<InventoryData> curItemList_ = new List<InventoryData>();
    /// <summary>
    /// Slots currently selected for decomposition, held by reference in the order they were added.
    /// </summary>
    List<EquipmentDecomposeSlot> decomposeItemList_ = new List<EquipmentDecomposeSlot>();
    /// <summary>
    /// Material preview that CalcDecomposeResult rebuilds from the selected slots.
    /// </summary>
    List<DecomposeResultData> resultList_ = new List<DecomposeResultData>();

    /// <summary>
    /// Bit mask of the checked grade checkboxes, with bit i standing for checkbox i. It is sent
    /// with the request and saved on the player data.
    /// </summary>
    int selectGrades = 0;

    /// <summary>
    /// Scratch references reused while building or scanning grids. The lambdas in SetCheckSlot read
    /// this field at the time they run.
    /// </summary>
    EquipmentDecomposeSlot tempSlot_ = null;
    DecomposeResultSlot tempResultSlot_ = null;

    //=======================================================================
    // public functions
    //=======================================================================

    public static void Show(bool isSortHigh)
    {
        instance.OnShow(isSortHigh);
    }

    protected void OnShow(bool isSortHigh)
    {
        base.OnShow();
        isHighGradeSort_ = isSortHigh;

        // Runs on every show and again after a successful decomposition, so the list is rebuilt
        // from the current inventory.
        Init();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }
    
    //=======================================================================
    // MonoBehaviour functions
    //=======================================================================

    void Init()
    {
        // Checkboxes must be set before UpdateItems, because its UpdateItemsGrade call selects
        // slots from the checkbox states.
        CheckPackageGrade();
        UpdateItems();
    }

    void OnEnable()
    {
        LobbySceneBase.AddEscapeUI(this);
    }

    void OnDisable()
    {
        LobbySceneBase.RemoveEscapeUI(this);
    }

    public bool OnEscapeMessage()
    {
        OnClose();
        return true;
    }

    //=======================================================================
    // public functions
    //=======================================================================

    void UpdateItems()
    {
        curItemList_.Clear();

        // Candidates are the inventory entries that have item data and are neither equipped nor
        // locked.
        List<InventoryData> myItemList = FriendManager.instance.myData.inventory_list;

        for (int i = 0; i < myItemList.Count; i++)
        {
            if (myItemList[i].data == null)
                continue;

            if (myItemList[i].equipped == true || myItemList[i].locked == true)
                continue;

            curItemList_.Add(myItemList[i]);
        }

        // With isHighGradeSort_ true, the order is grade descending, then limitLv ascending when
        // both items are character equipment, then mainCate ascending, subCate ascending,
        // enchant_lv descending, item_id descending and isn ascending. False flips each key. For
        // example, with true, two items that differ only in enchant level put +7 before +3.
        curItemList_.Sort((L, R) =>
        {
            if (L.data.grade < R.data.grade)
            {
                if (isHighGradeSort_)
                    return 1;
                else
                    return -1;
            }
            else if (L.data.grade > R.data.grade)
            {
                if (isHighGradeSort_)
                    return -1;
                else
                    return 1;
            }
            else if (L.data.grade == EquipGrade.E_EG_CHARACTER_EQUIPMENT && R.data.grade == EquipGrade.E_EG_CHARACTER_EQUIPMENT)
            {
                if (L.data.limitLv < R.data.limitLv)
                {
                    if (isHighGradeSort_)
                        return -1;
                    else
                        return 1;
                }
                else if (L.data.limitLv > R.data.limitLv)
                {
                    if (isHighGradeSort_)
                        return 1;
                    else
                        return -1;
                }
             }  

            if (L.data.mainCate < R.data.mainCate)
            {
                if (isHighGradeSort_)
                    return -1;
                else
                    return 1;
            }
            else if (L.data.mainCate > R.data.mainCate)
            {
                if (isHighGradeSort_)
                    return 1;
                else
                    return -1;
            }
            else if (L.data.subCate < R.data.subCate)
            {
                if (isHighGradeSort_)
                    return -1;
                else
                    return 1;
            }
            else if (L.data.subCate > R.data.subCate)
            {
                if (isHighGradeSort_)
                    return 1;
                else
                    return -1;
            }
            else if (L.enchant_lv < R.enchant_lv)
            {
                if (isHighGradeSort_)
                    return 1;
                else
                    return -1;
            }
            else if (L.enchant_lv > R.enchant_lv)
            {
                if (isHighGradeSort_)
                    return -1;
                else
                    return 1;
            }
            else if (L.item_id < R.item_id)
            {
                if (isHighGradeSort_)
                    return 1;
                else
                    return -1;
            }
            else if (L.item_id > R.item_id)
            {
                if (isHighGradeSort_)
                    return -1;
                else
                    return 1;
            }
            else if (L.isn < R.isn)
            {
                if (isHighGradeSort_)
                    return -1;
                else
                    return 1;
            }
            else if (L.isn > R.isn)
            {
                if (isHighGradeSort_)
                    return 1;
                else
                    return -1;
            }
            else
            {
                return 0;
            }
       });

        // MakeItems must run first, because UpdateItemsGrade selects slots by scanning the freshly
        // built grid.
        MakeItems();
        UpdateItemsGrade();
    }

    void MakeItems()
    {
        // Slots are destroyed and then recreated, one per candidate. Each slot gets this popup's
        // GameObject as the target of its check messages.
        grid_.ClearImmediate();

        for (int i = 0; i < curItemList_.Count; ++i)
        {
            tempSlot_ = grid_.Add(equipSlotPrefab_).GetComponent<EquipmentDecomposeSlot>();
            tempSlot_.SetData(curItemList_[i], gameObject);
            tempSlot_ = null;
        }

        grid_.Reposition();
        panel_.ResetPosition();
    }

    void CheckPackageGrade()
    {
         for (int i = 0; i < checkBoxes_.Length; ++i)
         {
             // Checkbox i maps to the grade flag 2^i, so i=0 gives 1, i=1 gives 2 and i=2 gives 4.
             SELECT_GRADE select_grade = (SELECT_GRADE)(int)Mathf.Pow(2f, i);
             checkBoxes_[i].isChecked = FriendManager.instance.CheckDecomposeEquipmentGrades(select_grade);
        }
    }

    /// <summary>
    /// Applies one grade checkbox to every grid slot whose GetGrade equals the given id. The slot's
    /// checkbox is set, and the slot joins or leaves the selection; the Find checks keep a slot
    /// from being added twice.
    /// </summary>
    void SetCheckSlot(int grade, bool isCheck)
    {
        for (int i = 0, count = grid_.GetItemCount(); i < count; ++i)
        {
            tempSlot_ = grid_.GetItem(i).GetComponent<EquipmentDecomposeSlot>();

            if (null != tempSlot_ && tempSlot_.GetGrade() == grade)
            {
                tempSlot_.CheckBox.isChecked = isCheck;

                if (isCheck)
                {
                    if (null == decomposeItemList_.Find(arg => arg == tempSlot_))
                        decomposeItemList_.Add(tempSlot_);
                }
                else
                {
                    if (null != decomposeItemList_.Find(arg => arg == tempSlot_))
                        decomposeItemList_.Remove(tempSlot_);
                }
            }
        }
    }

    void UpdateItemsGrade()
    {
        // The mask is rebuilt from scratch each time. For example, checkboxes 0 and 2 checked give
        // 1 | 4 = 5.
        selectGrades = 0;

        for (int i = 0; i < checkBoxes_.Length; ++i)
        {
            int radioId = checkBoxes_[i].radioButtonID;

            // Every grade checkbox is applied on each call, so all slots of a grade follow that
            // grade's checkbox, replacing any per-item choice for that grade.
            SetCheckSlot(radioId, checkBoxes_[i].isChecked);

            if (checkBoxes_[i].isChecked)
                selectGrades |= (int)Mathf.Pow(2f, i);
        }

        UpdateDecomposeState();
    }

    void UpdateDecomposeState()
    {
        // The decompose button is enabled only while at least one slot is selected.
        if (null != okButton_)
            okButton_.isEnabled = decomposeItemList_.Count > 0;

        if (null != equipCount_)
            equipCount_.text = decomposeItemList_.Count.ToString();

        CalcDecomposeResult();
    }
    /// <summary>
    /// Sums, per material id, the yields listed for each selected item's grade. For example, two
    /// items whose grade lists material 10 with count 3 give one entry for material 10 with count
    /// 6.
    /// </summary>
    void CalcDecomposeResult()
    {
        resultList_.Clear();
        for(int i = 0; i < decomposeItemList_.Count; ++i)
        {
            // The lookup uses the raw grade value, and a grade with no decomposition data adds
            // nothing.
            EquipDecomposeData equipData = DecomposeDataManager.Instance.GetEquipData(decomposeItemList_[i].ItemGrade);
            if(equipData != null)
            {
                DecomposeResultData resultData = null;
                for(int j = 0; j < equipData.resultList.Count; ++j)
                {
                    DecomposeResultData tempData = equipData.resultList[j];

                    resultData = resultList_.Find(arg => arg.matId == tempData.matId);
                    if(resultData == null)
                    {
                        // A new entry is created instead of reusing the table's entry, so summing
                        // never changes the decomposition data.
                        resultData = new DecomposeResultData();

                        resultData.matId = tempData.matId;
                        resultData.count = tempData.count;
                        resultList_.Add(resultData);
                    }
                    else
                    {
                        resultData.count += tempData.count;
                    }

                    // chance becomes true once any contributing entry's count equals CHANCE_VALUE,
                    // and it then stays true for that material.
                    if(resultData.chance == false)
                        resultData.chance = DecomposeDataManager.CHANCE_VALUE == tempData.count;
                }
            }
        }

        // The preview is ordered by material id, the same order the result popup uses.
        resultList_.Sort((arg1, arg2) => { return arg1.matId.CompareTo(arg2.matId); });
        resultGrid_.ClearImmediate();
        for (int i = 0; i < resultList_.Count; ++i)
        {
            tempResultSlot_ = resultGrid_.Add(resultSlotPrefab_).GetComponent<DecomposeResultSlot>();
            tempResultSlot_.SetData(resultList_[i]);
            tempResultSlot_ = null;
        }

        resultGrid_.Reposition();
        resultPanel_.ResetPosition();
    }

    //=======================================================================
    // Callbacks
    //=======================================================================

    void UpdateItemCheckBySlot(EquipmentDecomposeSlot item)
    {
        // Slots call this through SendMessage when their checkbox changes or a lock prompt ends.
        // The slot's current checkbox state decides whether it joins or leaves the selection.
        EquipmentDecomposeSlot slot = decomposeItemList_.Find(arg => arg == item);

        if (item.CheckBox.isChecked)
        {
            if (null == slot)
                decomposeItemList_.Add(item);
        }
        else
        {
            if (null != slot)
                decomposeItemList_.Remove(slot);
        }

        UpdateDecomposeState();
    }

    void OnCheckGrade(bool isChecked)
    {
        // All grade checkboxes are re-read, rather than using the single isChecked value passed
        // in.
        UpdateItemsGrade();
    }

    void OnClickDecompose()
    {
        // When a legendary-or-higher item is selected, a warning comes first. Its OK leads to the
        // normal confirmation, and that OK sends the request.
        if (CheckHighGrade())
            ShowDecomposeWarningPopup();
        else
            ShowDecomposePopup();
    }

    bool CheckHighGrade() // 아크 이상 일때 true값 return
    {
        // Grades are compared as integers, so any grade numbered at or above E_EG_LEGENDARY
        // counts.
        return null != decomposeItemList_.Find(arg => (int)arg.Data.data.grade >= (int)EquipGrade.E_EG_LEGENDARY);

    }

    void ShowDecomposePopup()
    {
        // The confirmation text gets the number of selected items as its format argument.
        string message = string.Format(Localization.Localize("LOBBY91"), decomposeItemList_.Count);
        PopupUI.instance.ShowOkCancel(message, gameObject, "SendDecompose");
    }

    void ShowDecomposeWarningPopup()
    {
        string message = string.Format(Localization.Localize("LOBBY92"));
        PopupUI.instance.ShowOkCancel(message, gameObject, "ShowDecomposePopup");
    }

    void SendDecompose()
    {
        // Builds a query of the form decompositionitem?sid=S&isns=A&isns=B&grades=M, repeating
        // isns once for each selected item.
        StringBuilder oUrl = new StringBuilder(256);

        oUrl.Append("decompositionitem?sid=");
        oUrl.Append(FriendManager.instance.myData.sid);

        for (int i = 0; i < decomposeItemList_.Count; ++i)
        {
            oUrl.Append("&isns=");
            oUrl.Append(decomposeItemList_[i].Data.isn);
        }

        oUrl.Append("&grades=");
        oUrl.Append(selectGrades);
        // The sent grade mask is also stored on the player data.
        FriendManager.instance.myData.decompose_equip_grades = selectGrades;

        WWWUtil.instance.Get(oUrl.ToString(), gameObject, "onSuccessDecompose", "onFail", false, false, true);
        // The selection is cleared as soon as the request is issued, before any reply arrives.
        decomposeItemList_.Clear();
    }

    void onSuccessDecompose(string text)
    {
        // Top-level property names are routed to sub-parsers. The success_isns and item_list
        // parsers read tokens up to their ArrayEnd before the outer loop resumes.
        JsonReader reader = new JsonReader(text);

        List<CyraVan.DecomposeLogData> successIsnList = new List<CyraVan.DecomposeLogData>();
        List<CyraVan.ModifyMaterialData> modifyMaterialList = new List<CyraVan.ModifyMaterialData>();
        List<DecomposeResultData> decomposedResultList = new List<DecomposeResultData>();

        while (reader.Read())
        {
            if ("PropertyName" == reader.Token.ToString())
            {
                if (JsonUtil.IsPropertyName(reader, "success_isns"))
                {
                    ParseSuccesList(ref reader, ref successIsnList);
                }
                else if (JsonUtil.IsPropertyName(reader, "fail_isns"))
                {
                }
                else if (JsonUtil.IsPropertyName(reader, "item_list"))
                {
                    ParseMaterialList(ref reader, ref decomposedResultList, ref modifyMaterialList);
                }
                else if (JsonUtil.IsPropertyName(reader, "mission_list"))
                {
                    MissionManager.UpdateMissionList(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "president"))
                {
                    FriendManager.instance.ParsePresidentData(reader);
                }
            }
        }

        reader.Close();

        // Called only when the server reported at least one decomposed item.
        if (successIsnList.Count > 0)
            CyraVan.EquipmentDecompose(ref successIsnList, ref modifyMaterialList);

        GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
        AudioManager.PlaySFX("ui_transcendence_item_disassemble");
        // Init runs after the parsers have removed decomposed items from inventory, so the rebuilt
        // list no longer shows them.
        Init();
        Equip_Soulstone_DecomposeResultPopup.Show(ref decomposedResultList);
    }

    void onFail(string error)
    {
        // Two server error codes get their own message. Any other error shows a generic message
        // containing the error text, with LoadTitle as the callback on this object.
        if (error.Equals("locked-item"))
        {
            // 잠긴 장비
            PopupUI.instance.ShowOk(Localization.Localize("ERROR198"), null, "");
        }
        else if (error.Equals("equpped-or-locked-item"))
        {
            // 장착 중이거나 잠긴 장비
            PopupUI.instance.ShowOk(Localization.Localize("ERROR199"), null, "");
        }
        else 
        {
            PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
        }
    }

    // 분해된 재료 리스트 처리.
    void ParseMaterialList(ref JsonReader reader, ref List<DecomposeResultData> decomposedResultList, ref List<CyraVan.ModifyMaterialData> modfiyMaterialDataList)
    {
        // Each material object carries mitem_id and the new total in mitem_cnt. At ObjectEnd, the
        // gain is that total minus the stack held locally.
        DecomposeResultData tempResultData = null;

        int matId = 0;
        int newMatCount = 0;

        while (reader.Read())
        {
            if ("ArrayEnd" == reader.Token.ToString())
            {
                break;
            }
            else if ("ObjectStart" == reader.Token.ToString())
            {
            }
            else if ("ObjectEnd" == reader.Token.ToString())     // 하나의 분해 재료정보를 끝냈으니 둘중 하나를 핸들링
            {
                // This must be read before SetMaterialList overwrites the stack. For example,
                // holding 5 and receiving a total of 8 records a gain of 3, and a material not
                // held at all counts its whole total as the gain.
                int lastMatCount = 0;
                EnchantMaterialData tempMatData = FriendManager.instance.myData.MaterialList.Find(x => x.ItemID == matId);
                if (tempMatData != null)
                {
                    lastMatCount = tempMatData.StackCnt;
                }

                // The old and new totals are kept for the log that is passed to
                // CyraVan.EquipmentDecompose.
                modfiyMaterialDataList.Add(new CyraVan.ModifyMaterialData(matId, lastMatCount, newMatCount));

                FriendManager.instance.myData.SetMaterialList(matId, newMatCount);

                tempResultData = new DecomposeResultData();

                tempResultData.matId = matId;
                tempResultData.count = newMatCount - lastMatCount;

                decomposedResultList.Add(tempResultData);
            }
            else if ("PropertyName" == reader.Token.ToString())
            {
                if (JsonUtil.IsPropertyName(reader, "mitem_id"))
                {
                    matId = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "mitem_cnt"))
                {
                    newMatCount = JsonUtil.GetValueInt(reader);
                }
            }
        }
    }

    /// <summary>
    /// Reads each isn from the success array, records its item id and enchant level for the log,
    /// then removes the item from inventory.
    /// </summary>
    void ParseSuccesList(ref JsonReader reader, ref List<CyraVan.DecomposeLogData> successList)
    {
        while (reader.Read())
        {
            if ("ArrayEnd" == reader.Token.ToString())
            {
                break;
            }
            else if ("ObjectStart" == reader.Token.ToString())
            {

            }
            else if ("ObjectEnd" == reader.Token.ToString())
            {
            }
            else if ("PropertyName" == reader.Token.ToString())
            {
                if (JsonUtil.IsPropertyName(reader, "isn"))
                {
                    long isn = JsonUtil.GetValueLong(reader);

                    // Both lookups run before RemoveInventory, while the item is still in the
                    // inventory.
                    int itemId = FriendManager.instance.FindInventoryItemId(isn);
                    int enchantLv = FriendManager.instance.FindInventoryItem(isn).enchant_lv;

                    successList.Add(new CyraVan.DecomposeLogData(isn, itemId, enchantLv));

                    FriendManager.instance.RemoveInventory(isn);
                }
            }
        }
    }
}
