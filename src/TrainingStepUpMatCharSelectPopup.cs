/*
 * Popup for choosing characters to spend as training material. Show stores the target character,
 * the material entry, the required count and a completion callback, fills the grid and resets the
 * counter. Each slot click toggles one csn in collectedList_, capped at needCount_. The select
 * button asks for confirmation and then RunSelect sends every collected csn in one request.
 * onSuccess closes the popup and maps a failure text to a message. On success it removes the spent
 * characters, rebuilds the target's training_info from the reply, updates missions and reports
 * progress. The callback runs in both cases.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class TrainingStepUpMatCharSelectPopup : AbstractPopupUI<TrainingStepUpMatCharSelectPopup>, IEscapeListener
{
    public UIScrollView panel_;
    public UICustomGrid grid_;
    public GameObject slotPrefab_;
    public GameObject objEmpty_;
    public UIButton btnExchange_;
    public UILabel labelTitle_;
    public UILabel labelEmptyMsg_;

    private CharacterData targetCharData_;
    private int needCount_;
    private Action completeListener_;

    /// <summary>
    /// Supplies the material character id and the dan_lv that candidates must match.
    /// </summary>
    private TrainingStepUpMatCharData curMatData_;
    private int selCharId_ = CommonConst.InvalidCharacterId;
    /// <summary>
    /// Selected csns. Find returns 0 when a csn is absent, so a csn of 0 would count as unselected.
    /// </summary>
    private List<System.Int64> collectedList_ = new List<System.Int64>();

    public static void Show(ref CharacterData charData, TrainingStepUpMatCharData curMatData, int needCount, Action completeListener)
    {
        instance.OnShow(ref charData, curMatData, needCount, completeListener);
    }

    protected void OnShow(ref CharacterData charData, TrainingStepUpMatCharData curMatData, int needCount, Action completeListener)
    {
        // The base OnShow runs before any field is set, and UpdateList needs targetCharData_ and
        // curMatData_ already stored.
        OnShow();

        targetCharData_ = charData;
        curMatData_ = curMatData;
        selCharId_ = curMatData.id;
        needCount_ = needCount;
        completeListener_ = completeListener;

        UpdateList(selCharId_);
        UpdateCount(0);
    }

    protected override void OnClose()
    {
        base.OnClose();

    }

    private void OnEnable()
    {
        // The popup is registered for the escape key only while it is enabled.
        LobbySceneBase.AddEscapeUI(this);
    }

    private void OnDisable()
    {
        LobbySceneBase.RemoveEscapeUI(this);
    }

    public bool OnEscapeMessage()
    {
        OnClickClose();
        return true;
    }

    /// <summary>
    /// Candidates are the player's characters with the material id. Others are added only when the
    /// material is not beyond, its class is ADVENTURER or GUARDIAN, and IsBreakLimitMobID accepts
    /// the candidate. Among those, 3010 is always kept. Otherwise the material's attack type admits
    /// one id (Attack 3008, Solo_R 3006, Support 3007, Complex 3009), and any other attack type
    /// admits all of them. For example, with Support, 3007 and 3010 are added and 3008 is not.
    /// </summary>
    private void UpdateList(int selCharId)
    {
        grid_.Clear();

        List<CharacterData> charDataList = new List<CharacterData>();

        sCharacterData sdata = CharacterDataManager.GetCharacterData(selCharId);
        bool isTrainingChar = CharacterDataManager.IsTrainingCharacterWithClass(sdata.characterClass);

        for (int i = 0; i < FriendManager.instance.myData.character_list.Count; ++i)
        {
            CharacterData curCharData = FriendManager.instance.myData.character_list[i];
            bool isAdd = false;
            if (curCharData.character != selCharId)
            {
                if (!sdata.beyond)
                {
                    if (sdata.characterClass == CHARACTER_CLASS.ADVENTURER ||
                        sdata.characterClass == CHARACTER_CLASS.GUARDIAN)
                    {
                        if (CommonUtil.IsBreakLimitMobID(curCharData.character))
                        {
                            if (curCharData.character != 3010)
                            {
                                CharacterAttackType attackType = sdata.attackType;
                                if (attackType == CharacterAttackType.Attack)
                                {
                                    if (curCharData.character != 3008)
                                    {
                                        continue;
                                    }
                                }
                                else if (attackType == CharacterAttackType.Solo_R)
                                {
                                    if (curCharData.character != 3006)
                                    {
                                        continue;
                                    }
                                }
                                else if (attackType == CharacterAttackType.Support)
                                {
                                    if (curCharData.character != 3007)
                                    {
                                        continue;
                                    }
                                }
                                else if (attackType == CharacterAttackType.Complex)
                                {
                                    if (curCharData.character != 3009)
                                    {
                                        continue;
                                    }
                                }
                            }

                            isAdd = true;
                        }
                    }
                }
            }
            else
            {
                isAdd = true;
            }

            if (isAdd)
            {
                charDataList.Add(curCharData);
            }
        }


        // Drops the target itself, characters in use, and any character with a locked soul stone
        // or locked equipped item. For a training class, a candidate must also have the material's
        // dan at its own enchant_lv.
        List<CharacterData> filterCharDataList = charDataList.FindAll((CharacterData arg) => {

            if ((targetCharData_.csn == arg.csn) || CommonUtil.IsUsingCharacter(arg) || CommonUtil.CheckUsingCharacter(arg))
                return false;            

            //소울스톤 
            for (int i = 0; i < CommonConst.SoulStoneSlotCount; ++i)
            {
                SoulStoneItem soulStoneItem = arg.GetEpuipedSoulStoneItem(i);
                if ((null != soulStoneItem) && soulStoneItem.isLock)
                    return false;
            }

            List<InventoryData> inventoryDataList = arg.GetAllEquipedData();
            if(null != inventoryDataList)
            {
                for(int i = 0; i < inventoryDataList.Count; ++i)
                {
                    if (inventoryDataList[i].locked)
                        return false;
                }
            }

            if (isTrainingChar)
            {
                int dan = CharTrainingDataManager.GetDan(selCharId, arg.enchant_lv);
                if (curMatData_.dan_lv != dan)
                    return false;
            }

            return true;
        });

        if (filterCharDataList.Count <= 0)
        {
            // The grid has already been cleared. Training classes get a message with the name, dan
            // and count; other classes get the generic empty object.
            objEmpty_.SetActive(!isTrainingChar);

            labelEmptyMsg_.gameObject.SetActive(isTrainingChar);
            if (labelEmptyMsg_.gameObject.activeSelf)
            {                
                labelEmptyMsg_.text = string.Format(Localization.Localize("TRAINIG_STEPUP15"), sdata.name, curMatData_.dan_lv, needCount_);
            }
            return;
        }

        filterCharDataList.Sort(SortTraingMaterial);

        List<object> dataList = new List<object>();
        for (int i = 0; i < filterCharDataList.Count; ++i)
        {
            dataList.Add(new EventExchangeCharSelectSlotData(
                filterCharDataList[i], OnClickSlotListener));
        }

        grid_.SetDataList(slotPrefab_, dataList);
        grid_.repositionNow = true;
        panel_.ResetPosition();
    }

    /// <summary>
    /// Sorts by ascending level, then higher grade first, then ascending enchant_lv, then ascending
    /// id. For example, two level 10 characters of grades 5 and 4 put the grade 5 one first.
    /// </summary>
    private int SortTraingMaterial(CharacterData d1, CharacterData d2)
    {
        int lt1 = CharacterDataManager.GetCharacterGrade(d1.character);
        int lt2 = CharacterDataManager.GetCharacterGrade(d2.character);

        if (d1.level > d2.level)
        {
            return 1;
        }
        else if (d1.level < d2.level)
        {
            return -1;
        }

        if (lt1 > lt2)
        {
            return -1;
        }
        else if (lt1 < lt2)
        {
            return 1;
        }

        if (d1.enchant_lv > d2.enchant_lv)
        {
            return 1;
        }
        else if (d1.enchant_lv < d2.enchant_lv)
        {
            return -1;
        }

        if (d1.character > d2.character)
        {
            return 1;
        }
        else if (d1.character < d2.character)
        {
            return -1;
        }

        return 0;
    }

    private void UpdateCount(int count)
    {
        labelTitle_.text = string.Format(Localization.Localize("TRAINIG_STEPUP07"), count, needCount_);
        // The button turns on with one selection; reaching needCount_ is not required.
        btnExchange_.isEnabled = (0 < count);
    }

    /// <summary>
    /// Returns false when an add is refused at the cap, and true whenever the list changed.
    /// </summary>
    private bool OnClickSlotListener(Int64 csn, EventExchangeCharSelectSlot slot)
    {

        Int64 id = collectedList_.Find((arg) => { return (arg == csn); });
        if (id == 0)
        {
            if (collectedList_.Count >= needCount_)
            {
                PopupUI.instance.ShowOk(Localization.Localize("EVENT_EXCHANGE_12"), null, string.Empty);
                return false;
            }
            collectedList_.Add(csn);
        }
        else
        {
            collectedList_.Remove(csn);
        }

        UpdateCount(collectedList_.Count);
        return true;
    }

    //
    //Event Listener
    //
    [NGUIEventHandler]
    private void OnClickClose()
    {
        OnClose();
    }

    [NGUIEventHandler]
    private void OnClickSelect()
    {
        // Names RunSelect as the method to run on this object when the player confirms.
        PopupUI.instance.ShowOkCancel(Localization.Localize("TRAINIG_STEPUP10"), gameObject, "RunSelect", string.Empty);
    }

    /// <summary>
    /// Sends sid, the target csn, material_ctype set to the material id, and one src_csns parameter
    /// for each selected csn.
    /// </summary>
    private void RunSelect()
    {
        StringBuilder builder = new StringBuilder(128);
        builder.Append("enchantorientaladdmaterial?sid=").Append(FriendManager.instance.myData.sid);
        builder.Append("&csn=").Append(targetCharData_.csn);
        builder.Append("&material_ctype=").Append(selCharId_);

        for (int i = 0; i < collectedList_.Count; ++i)
            builder.Append("&src_csns=").Append(collectedList_[i]);

        WWWUtil.instance.Get(builder.ToString(), this, typeof(WWWPacket.EnchantOrientalAddMaterial), "onSuccess", true);
    }

    private void onSuccess(IJsonPacket response, string text, bool failed)
    {
        // Closes the popup before any result is handled.
        OnClose();

        if (failed)
        {
            // Failure texts are compared exactly; unknown ones appear inside the generic ERROR0
            // message.
            if (text.Equals("locked-soulstone"))
            {
                PopupUI.instance.ShowOk(Localization.Localize("ERROR197"), null, string.Empty);
            }
            else if (text.Equals("locked-item"))
            {
                PopupUI.instance.ShowOk(Localization.Localize("ERROR198"), null, string.Empty);
            }            
            else if (text.Equals("character-in-party"))
            {
                PopupUI.instance.ShowOk(Localization.Localize("ERROR236"), null, string.Empty);
            }
            else if (text.Equals("character-in-arena-defense"))
            {
                PopupUI.instance.ShowOk(Localization.Localize("ERROR237"), null, string.Empty);
            }
            else if (text.Equals("character-in-pvp-deck"))
            {
                PopupUI.instance.ShowOk(Localization.Localize("ERROR238"), null, string.Empty);
            }
            else if (text.Equals("character-in-capture-deck"))
            {
                PopupUI.instance.ShowOk(Localization.Localize("ERROR212"), null, string.Empty);
            }
            else if (text.Equals("character-in-raid-deck"))
            {
                PopupUI.instance.ShowOk(Localization.Localize("LOBBY_BOSSRAID_ERROR1"), null, string.Empty);
            }
            else if (text.Equals("stored-character"))
            {
                PopupUI.instance.ShowOk(Localization.Localize("STORAGE_CHAR_IN_STORAGE"), null, string.Empty);
            }
            else if (text.Equals("character-in-gb-deck"))
            {
                PopupUI.instance.ShowOk(Localization.Localize("ERROR232"), null, string.Empty);
            }
            else
            {
                PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR0"), text), null, string.Empty);
            }
        }
        else
        {
            List<int> selCharIdList = new List<int>();
            for (int i = 0; i < collectedList_.Count; ++i)
            {
                // Each character id is read before RemoveMyCharacter, so the lookup by csn runs
                // while the character is still held.
                selCharIdList.Add(CharacterDataManager.instance.GetMyCharacterData(collectedList_[i]).character);
                FriendManager.instance.RemoveMyCharacter(collectedList_[i]);
            }

            WWWPacket.EnchantOrientalAddMaterial result = response as WWWPacket.EnchantOrientalAddMaterial;
            if (null != result)
            {
                // The target's training_info is replaced by the server's list, not merged with it.
                targetCharData_.training_info.Clear();
                for (int i = 0; i < result.detail.training_info.Count; ++i)
                {
                    WWWPacket.TrainingInfo info = result.detail.training_info[i];
                    targetCharData_.training_info.Add(new TrainingMaterialCharData(info.ctype, info.qty, info.mlv));
                }

                MissionManager.UpdateMissionList(result.detail.mission_list);
            }

            CyraVan.TrainingProgress(targetCharData_.csn, targetCharData_.character, targetCharData_.enchant_lv, collectedList_, selCharIdList);
        }

        // Runs after both failure and success.
        if(null != completeListener_)
        {
            completeListener_();
        }
    }
}
