/*
 * A popup that lets the player choose unequipped, unlocked soul stones and break them down into
 * materials. Opening it restores the saved grade checkboxes and theme, lists matching stones
 * sorted by grade, theme and slot direction, and marks every unenchanted stone whose grade
 * checkbox is on. decomposeItemList_ holds the selected slot data, and every change to it
 * refreshes the OK button, the count label and a preview of summed materials. Confirming sends the
 * stone serials and options to the server. The response updates materials, removes stones,
 * rebuilds the list through Init and shows a result popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Text;

/// <summary>
/// Per-slot state shared by the popup and its slot component: the slot writes isChecked and calls
/// method, which the popup sets to UpdateItemCheckBySlot.
/// </summary>
public class SoulStoneDecomposeSlotData
{
    public SoulStoneItem item = null;
    public System.Action<SoulStoneDecomposeSlotData> method;
    public bool isChecked = false;

    public SoulStoneDecomposeSlotData(SoulStoneItem item_, System.Action<SoulStoneDecomposeSlotData> method_)
    {
        item = item_;
        method = method_;
        isChecked = false;
    }
}

public class SoulStoneDecomposePopup : AbstractPopupUI<SoulStoneDecomposePopup>, IEscapeListener
{
    public UIScrollView panel_;
    public UICustomGrid grid_;
    public GameObject slotPrefab_;

    public UIButton okButton_;
    public UILabel equipCount_;

    public UICustomCheckbox[] checkBoxes_;

    public UICustomCheckbox[] dungeonTypes_;

    public UIScrollView resultPanel_;
    public UIGrid resultGrid_;
    public GameObject resultSlotPrefab_;

    private List<SoulStoneItem> curItemList_ = new List<SoulStoneItem>();
    /// <summary>
    /// Selected slots, compared by reference; every add is guarded by a Find, so the same entry is
    /// never listed twice.
    /// </summary>
    private List<SoulStoneDecomposeSlotData> decomposeItemList_ = new List<SoulStoneDecomposeSlotData>();
    private List<DecomposeResultData> resultList_ = new List<DecomposeResultData>();
    /// <summary>
    /// Bit mask of checked grades, where grade g contributes 2^(g-1). It is rebuilt in
    /// UpdateItemsGrade and sent with the request.
    /// </summary>
    private int selectGrades = 0;
    private StageTheme curStageTheme_;

    private DecomposeResultSlot tempResultSlot_ = null;

    public static void Show()
    {
        instance.OnShow();
    }
    public static void Close()
    {
        instance.OnClose();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    void OnShow()
    {
        base.OnShow();
        Init();
    }


    /// <summary>
    /// Checkboxes and theme are set before UpdateItems because UpdateItemsGrade reads the checkbox
    /// states to select slots.
    /// </summary>
    void Init()
    {
        CheckPackageGrade();

        // The theme last used for a decomposition is restored and its radio button checked.
        curStageTheme_ = FriendManager.instance.myData.decompose_soulstone_theme;
        for (int i = 0; i < dungeonTypes_.Length; ++i)
        {
            if(dungeonTypes_[i].radioButtonID == (int)curStageTheme_)
                dungeonTypes_[i].isChecked = true;
        }

        UpdateItems(curStageTheme_);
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

    void CheckPackageGrade()
    {
        for (int i = 0; i < checkBoxes_.Length; ++i)
        {
            // Checkbox radioButtonID g maps to flag 2^(g-1), so ID 1 gives 1, ID 2 gives 2 and ID
            // 3 gives 4.
            SELECT_GRADE grade = (SELECT_GRADE)Mathf.Pow(2, checkBoxes_[i].radioButtonID - 1);
            checkBoxes_[i].isChecked = FriendManager.instance.CheckDecomposeSoulStoneGrades(grade);
        }
    }

    /// <summary>
    /// Same steps as UpdateItems(StageTheme) but without a theme filter.
    /// </summary>
    void UpdateItems()
    {
        curItemList_.Clear();

        var items = FriendManager.instance.myData.soulStoneItemList;
        for(int i = 0; i < items.Count; ++i)
        {
            if (items[i].data != null && items[i].equipped == false && items[i].isLock == false)
            {
                curItemList_.Add(items[i]);
            }
        }

        // Ascending grade, then theme value, then slot direction.
        curItemList_.Sort(delegate (SoulStoneItem left, SoulStoneItem right)
        {
            if (left.data.grade < right.data.grade) return -1;
            else if (left.data.grade > right.data.grade) return 1;
            else if ((int)left.data.theme < (int)right.data.theme) return -1;
            else if ((int)left.data.theme > (int)right.data.theme) return 1;
            else if (left.data.slot_direction < right.data.slot_direction) return -1;
            else if (left.data.slot_direction > right.data.slot_direction) return 1;

            return 0;
        }
        );

        MakeItems();

        UpdateItemsGrade();
    }

    void MakeItems()
    {
        // Old slots are cleared and fresh slot data is created, so earlier manual checks are
        // dropped and only the grade rules re-check stones.
        grid_.Clear();

        List<object> dataList = new List<object>();
        for (int i = 0; i < curItemList_.Count; ++i)
        {
            dataList.Add(new SoulStoneDecomposeSlotData(curItemList_[i], UpdateItemCheckBySlot));
        }

        grid_.SetDataList(slotPrefab_, dataList);
        grid_.Reposition();

        // Started by name. The short wait lets the grid settle before the scroll view is reset to
        // its start.
        StartCoroutine("startScrollView");
    }

    IEnumerator startScrollView()
    {
        yield return new WaitForSeconds(0.1f);
        panel_.ResetPosition();
    }

    void OnCheckGrade(bool isChecked)
    {
        UpdateItemsGrade();
    }

    /// <summary>
    /// Applies one grade checkbox to every slot of that grade with enchant level 0. The check state
    /// is written to the slot data, the slot object is redrawn when one exists for that index, and
    /// checked entries join the selection.
    /// </summary>
    void SetCheckSlot(int grade, bool isCheck)
    {
        int size = grid_.GetItemCount();

        for (int i = 0; i < size; ++i)
        {
            var slotData = grid_.GetItemObject(i) as SoulStoneDecomposeSlotData;
            if (slotData != null)
            {
                // Enchanted stones are never changed by a grade checkbox.
                if (slotData.item.data.grade == grade && slotData.item.enchant_lv == 0)
                {
                    if (slotData.isChecked != isCheck)
                    {
                        slotData.isChecked = isCheck;

                        var slotObj = grid_.GetItem(i);
                        if (null != slotObj)
                        {
                            var slot = slotObj.GetComponent<SoulStoneDecomposeSlot> ();
                            if (null != slot)
                                slot.UpdateUI();
                        }
                    }

                    if (isCheck && decomposeItemList_.Find(arg => arg == slotData) == null)
                    {//추가
                        decomposeItemList_.Add(slotData);
                    }
                }
                else if(slotData.item.enchant_lv > 0 && slotData.isChecked == true)//확성된 아이템은 무조건 리스트에 들어가져있어야함
                {
                    // A manually checked enchanted stone is put back into the selection because
                    // UpdateItemsGrade cleared it. This branch runs once per checkbox, and the
                    // Find keeps it from being added again.
                    if(decomposeItemList_.Find(arg => arg == slotData) == null)
                    {
                        decomposeItemList_.Add(slotData);
                    }
                }
            }
        }
    }

    void UpdateItemsGrade()
    {
        // The selection is rebuilt from scratch, so the clear must come before the SetCheckSlot
        // calls. For example, checkboxes with IDs 1 and 3 checked leave selectGrades at 1 | 4 = 5.
        decomposeItemList_.Clear();
        selectGrades = 0;

        for (int i = 0; i < checkBoxes_.Length; ++i)
        {
            int grade = checkBoxes_[i].radioButtonID;

            SetCheckSlot(grade, checkBoxes_[i].isChecked);

            if (checkBoxes_[i].isChecked == true)
                selectGrades |= (int)Mathf.Pow(2, checkBoxes_[i].radioButtonID - 1);
        }

        UpdateDecomposeState();
    }

    void UpdateDecomposeState()
    {
        // The OK button is enabled only while at least one stone is selected.
        if(okButton_ != null)
            okButton_.isEnabled = decomposeItemList_.Count > 0;

        if(equipCount_ != null)
            equipCount_.text = decomposeItemList_.Count.ToString();

        CalcDecomposeResult();
    }

    /// <summary>
    /// Builds the material preview. Each selected stone's table entry, looked up by theme and
    /// grade, is merged into resultList_ by material id: two stones each yielding 3 of material
    /// 1202 give one entry with count 6.
    /// </summary>
    void CalcDecomposeResult()
    {
        resultList_.Clear();
        for (int i = 0; i < decomposeItemList_.Count; ++i)
        {
            var decomposeData = DecomposeDataManager.Instance.GetSoulStoneData((int)decomposeItemList_[i].item.data.theme, decomposeItemList_[i].item.data.grade);
            if (decomposeData != null)
            {
                for (int j = 0; j < decomposeData.resultList.Count; ++j)
                {
                    var tempData = decomposeData.resultList[j];
                    var result = resultList_.Find(arg => arg.matId == tempData.matId);
                    if (result == null)
                    {
                        result = new DecomposeResultData();
                        result.matId = tempData.matId;
                        result.count = tempData.count;
                        resultList_.Add(result);
                    }
                    else
                        result.count += tempData.count;

                    // The chance flag turns on when any contributing entry's count equals
                    // CHANCE_VALUE and stays on afterwards.
                    if(result.chance == false)
                        result.chance = DecomposeDataManager.CHANCE_VALUE == tempData.count;
                }
            }
        }

        resultList_.Sort(delegate (DecomposeResultData arg1, DecomposeResultData arg2)
        {
            if (arg1.matId < arg2.matId) return -1;
            else if (arg1.matId > arg2.matId) return 1;
            return 0;
        }
        );

        // The result grid is emptied immediately and refilled in ascending material id order.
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

    /// <summary>
    /// Slot checkbox callback. It adds the slot data on check if absent, removes it on uncheck if
    /// present, then refreshes the counts and preview.
    /// </summary>
    void UpdateItemCheckBySlot(SoulStoneDecomposeSlotData slotData)
    {
        var findData = decomposeItemList_.Find(arg => arg == slotData);
        if(slotData.isChecked == true)
        {
            if (findData == null)
            {
                decomposeItemList_.Add(slotData);
            }
        }
        else
        {
            if (findData != null)
                decomposeItemList_.Remove(findData);
        }

        UpdateDecomposeState();
    }

    /// <summary>
    /// Theme radio callback. It ignores notifications for an unchecked box and reselection of the
    /// current theme, so the list is rebuilt only on a real theme change.
    /// </summary>
    void OnSelectTheme()
    {
        var selected = UICustomCheckbox.current;
        if (null == selected || !selected.isChecked)
            return;

        if (UICustomCheckbox.current.radioButtonID == (int)curStageTheme_)
            return;
        
        curStageTheme_ = (StageTheme)UICustomCheckbox.current.radioButtonID;
        UpdateItems(curStageTheme_);
    }

    void UpdateItems(StageTheme selectTheme)
    {
        curItemList_.Clear();

        var items = FriendManager.instance.myData.soulStoneItemList;
        for (int i = 0; i < items.Count; ++i)
        {
            if (items[i].data != null && items[i].equipped == false && items[i].isLock == false)
            {
                // Theme value 0 lists stones of every theme.
                if(selectTheme == 0)//전체
                {
                    curItemList_.Add(items[i]);
                }
                else
                {
                    if(selectTheme == items[i].data.theme)
                    {
                        curItemList_.Add(items[i]);
                    }
                }
            }
        }

        curItemList_.Sort(delegate (SoulStoneItem left, SoulStoneItem right)
        {
            if (left.data.grade < right.data.grade) return -1;
            else if (left.data.grade > right.data.grade) return 1;
            else if ((int)left.data.theme < (int)right.data.theme) return -1;
            else if ((int)left.data.theme > (int)right.data.theme) return 1;
            else if (left.data.slot_direction < right.data.slot_direction) return -1;
            else if (left.data.slot_direction > right.data.slot_direction) return 1;

            return 0;
        }
        );

        MakeItems();

        UpdateItemsGrade();
    }

    void OnClickDecompose()
    {
        // The confirmation text receives the selected count; choosing OK calls SendDecompose by
        // name.
        string desc = string.Format(Localization.Localize("SOULSTONE_DECOMPOSE_SEEL_POPUP_DESC"), decomposeItemList_.Count);
        PopupUI.instance.ShowOkCancel(desc, gameObject, "SendDecompose");
    }

    void SendDecompose()
    {
        // The path takes the form "decompositionsoulstone?sid=S&ssns=A&ssns=B&option=T,G", with
        // one ssns pair per selected stone, T the theme value and G the grade mask.
        StringBuilder sb = CommonUtil.GetStringBuilder(256);

        sb.Append("decompositionsoulstone?");
        sb.Append("sid=");
        sb.Append(FriendManager.instance.myData.sid);

        for (int i = 0; i < decomposeItemList_.Count; ++i)
        {
            sb.Append("&");
            sb.Append("ssns=");
            sb.Append(decomposeItemList_[i].item.ssn.ToString());
        }
        //options=theme(i),grades(i)
        sb.Append("&option=").Append(string.Format("{0},{1}", (int)curStageTheme_, selectGrades));

        // The theme and grade mask are stored locally when the request is sent, before any
        // response arrives.
        FriendManager.instance.myData.decompose_soulstone_theme = curStageTheme_;
        FriendManager.instance.myData.decompose_soulstone_grades = selectGrades;
        WWWUtil.instance.Get(sb.ToString(), gameObject, "onSuccessDecompose", "onFail");

        // The selection is emptied once the request is issued; Init rebuilds it after a successful
        // response.
        decomposeItemList_.Clear();
    }

    void onSuccessDecompose(string text)
    {
        // Walks the response tokens; each recognized property hands the reader to a routine that
        // consumes its value. "fail_ssns" is matched without its contents being read.
        var reader = new JsonReader(text);

        List<CyraVan.DecomposeLogData> successList = new List<CyraVan.DecomposeLogData>();
        List<CyraVan.ModifyMaterialData> modfiyMaterialDataList = new List<CyraVan.ModifyMaterialData>();
        List<DecomposeResultData> decomposedResultList = new List<DecomposeResultData>();
        while (reader.Read())
        {
            if (JsonUtil.IsPropertyToken(reader))
            {
                if (JsonUtil.IsPropertyName(reader, "success_ssns"))
                {
                    ParseSuccesList(ref reader, ref successList);
                }
                else if (JsonUtil.IsPropertyName(reader, "fail_ssns"))
                {
                }
                else if (JsonUtil.IsPropertyName(reader, "item_list"))
                {
                    ParseMaterialList(ref reader, ref decomposedResultList, ref modfiyMaterialDataList);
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

        if (successList.Count > 0)
        {
            // The log call runs only when at least one stone was removed.
            CyraVan.SoulStoneDecompose(ref successList, ref modfiyMaterialDataList);
        }

        GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
        AudioManager.PlaySFX("ui_transcendence_item_disassemble");
        // Init runs after the inventory changes, so the list and selection reflect the removed
        // stones and new materials.
        Init();
        Equip_Soulstone_DecomposeResultPopup.Show(ref decomposedResultList);
    }

    void onFail(string error)
    {
        // On OK, the error popup calls LoadTitle by name on this object.
        PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
    }

    //[{"mitem_id": 1202,"mitem_cnt": 100},{"mitem_id": 3202,"mitem_cnt": 41}]
    void ParseMaterialList(ref JsonReader reader, ref List<DecomposeResultData> decomposedResultList, ref List<CyraVan.ModifyMaterialData> modfiyMaterialDataList)
    {
        // Reads an array of material objects and applies the last read id and count at each
        // ObjectEnd. Tokens are compared by their enum name as strings.
        DecomposeResultData tempData = null;

        int itemID = 0;
        int matCount = 0;
        while (reader.Read())
        {
            if (reader.Token.ToString() == "ArrayEnd")
                break;

            if (reader.Token.ToString() == "ObjectStart")
            {
            }
            else if (reader.Token.ToString() == "ObjectEnd")
            {
                // mitem_cnt is the new total stack, so the gain comes from reading the held count
                // before SetMaterialList overwrites it. Holding 90 and receiving 100 gives a gain
                // of 10; a material not held counts as 0.
                int currCount = 0;
                EnchantMaterialData item = FriendManager.instance.myData.MaterialList.Find(x => x.ItemID == itemID);
                if (item != null)
                {
                    currCount = item.StackCnt;
                }

                modfiyMaterialDataList.Add(new CyraVan.ModifyMaterialData(itemID, currCount, matCount));

                FriendManager.instance.myData.SetMaterialList(itemID, matCount);

                tempData = new DecomposeResultData();
                tempData.matId = itemID;
                tempData.count = matCount - currCount;
                decomposedResultList.Add(tempData);
            }
            else if (reader.Token.ToString() == "PropertyName")
            {
                if (JsonUtil.IsPropertyName(reader, "mitem_id"))
                {
                    itemID = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "mitem_cnt"))
                {
                    matCount = JsonUtil.GetValueInt(reader);
                }
            }
        }
    }

    /// <summary>
    /// Collects each "ssn" from the array of success objects and removes that stone from the
    /// inventory.
    /// </summary>
    void ParseSuccesList(ref JsonReader reader, ref List<CyraVan.DecomposeLogData> successList)
    {
        while (reader.Read())
        {
            if (reader.Token.ToString() == "ArrayEnd")
                break;

            if (reader.Token.ToString() == "ObjectStart")
            {
                continue;
            }
            else if (reader.Token.ToString() == "ObjectEnd")
            {
                continue;
            }
            else if (reader.Token.ToString() == "PropertyName")
            {
                if (JsonUtil.IsPropertyName(reader, "ssn"))
                {
                    var ssn = JsonUtil.GetValueLong(reader);
                    // The item is looked up before RemoveSoulStone so its item id and enchant
                    // level can still be logged.
                    var item = FriendManager.instance.FindSoulStoneItem(ssn);
                    successList.Add(new CyraVan.DecomposeLogData(ssn, item.item_id, item.enchant_lv));
                    FriendManager.instance.RemoveSoulStone(ssn);
                }
            }
        }
    }
}//end class
