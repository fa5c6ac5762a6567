/*
 * Drives the equipment enchant preparation panel. SetItem loads the item's enchant material data,
 * the exp discount bonus and the selectable hammers and lucky charms. After that, the count
 * slider, the +/- steps and the slot checkbox events all lead into UpdateMaterialCountBar, which
 * redraws the expected exp bar and the price. The chosen material count stays between 1 and a
 * maximum that the calculator derives from the item and the current bonus. StartEnchant hides the
 * material controls, ResultEnchant runs a coroutine that animates the exp gain and level-ups
 * before handing the packet back, and StopEnchant fast-forwards that animation.
 */
using UnityEngine;
using Monster;
using System.Collections;
using System.Collections.Generic;
using GameDataLocalUtil;

[AddComponentMenu("Script/UI/newLobby/enchant/EquipmentEnchantReady")]
public class EquipmentEnchantReady : MonoBehaviour, IEventListener {
    //======================================
    #region Field
    public EquipmentEnchantItem itemInfo_;
    /// <summary>
    /// Holds the count controls; SetItem shows it and StartEnchant hides it.
    /// </summary>
    public GameObject ObjMaterial_;
    public UISprite sprMatIcon_;
    public UILabel labeMatCnt_;
    public UILabel labeEnchantPrice_;
    public UISlider sliderMaterialCnt_;
    /// <summary>
    /// Collider of the slider thumb, disabled by UpdateNeedCount when the maximum count is 1 so
    /// there is nothing to drag between.
    /// </summary>
    public BoxCollider2D boxSliderMatThumb_;
    /// <summary>
    /// Level-up effect whose parent object UpdateExpRoutine shows at each level-up and hides when
    /// the animation ends.
    /// </summary>
    public CustomEffectComponent effEnchantLevelUp_;

    //할인계산
    public GameObject dicountGroup_;
    public UILabel labelDiscount_;
    public UILabel labelDiscountPercent_;

    //강화성공률계산
    public GameObject enchantUpGroup_;
    public UILabel labelenchantUp_;

    /// <summary>
    /// Filled by UpdateEnchantItemList with one EquipmentMaterialListData per listable lucky charm
    /// or hammer, using materialSlotObj as the slot object.
    /// </summary>
    public UICustomGrid materialGrid_;
    public GameObject materialSlotObj;

    public EnchantSelectItemUI selectItemUI_;
    /// <summary>
    /// Kept within [1, maxMaterialCount_] by UpdateNeedCount, the +/- steps and the slider handler.
    /// </summary>
    private int curMaterialCount_;
    private int maxMaterialCount_;
    private int expPerMaterial_;
    /// <summary>
    /// Coin cost of one material, taken from the enchant data for the item's grade and limit level.
    /// </summary>
    private int pricePerMaterial_;

    private InventoryData itemData_;
    /// <summary>
    /// Set when code writes the slider value, so that the OnSliderChange raised by that write is
    /// swallowed once instead of recomputing the count from a rounded slider position.
    /// </summary>
    private bool updateMatSlider_ = false;
    private EquipEnchantMaterialData enchantData_;

    /// <summary>
    /// Smallest allowed material count and the lower clamp for both the current and the maximum
    /// count.
    /// </summary>
    private readonly int INIT_MATERIAL_NUM = 1;
    private readonly float INIT_ENCHANT_UP_BONUS = 1.0f;
    /// <summary>
    /// Shared calculator; UpdateNeedCount sets its bonus before asking it for the maximum count.
    /// </summary>
    private IEquipEnchantCalculator calculator_ = new EquipEnchantCalculator();
    /// <summary>
    /// Exp bonus multiplier: 1 with no exp discount, 1 + percent / 100 when one applies.
    /// </summary>
    private float enchantUpBonus_ = 1.0f;
    /// <summary>
    /// 0 means no material is selected; it changes only through slot check events and SetItem.
    /// </summary>
    private int selectEnchantItemId_ = 0;

    public int selectEnchantItemId { get { return selectEnchantItemId_; } }
    public int curMaterialCount { get { return curMaterialCount_; } }
    private int totalPrice_;
    /// <summary>
    /// Price after UpdatePriceDiscountInfo has applied any discount; 0 while a hammer is selected.
    /// </summary>
    public int totalPrice { get { return totalPrice_; } }

    /// <summary>
    /// True only when the selected material is the lucky charm and the player's material list holds
    /// at least one of it.
    /// </summary>
    public bool useLuckyCham {
        get {
            if (CommonConst.ENCHANT_LUCKY_CHAM_MAT_ID == selectEnchantItemId_) {
                var myMatData = FriendManager.instance.myData.MaterialList.Find(x => x.ItemID == selectEnchantItemId_);
                if (myMatData != null) {
                    return myMatData.StackCnt > 0;
                }
            }
            return false;
        }
    }
    /// <summary>
    /// True when the selected material's main type is hammer; false for no selection or an ID
    /// without material data.
    /// </summary>
    public bool useEnchantHammer {
        get {
            var selectMat = EnchantMaterialDataManager.instance.GetEnchantMaterialData(selectEnchantItemId_);
            if (selectMat != null) {
                return selectMat.MainType == EnchantMaterialMainType.eMMT_ENCHANT_HAMMER;
            }
            return false;
        }
    }
    /// <summary>
    /// Raised by StopEnchant so UpdateExpRoutine skips its waits and jumps to the final exp;
    /// cleared by StartEnchant and at the end of the routine.
    /// </summary>
    private bool isSkip;

    #endregion
    //======================================
    #region Mono
    void OnEnable() {
        // Receives slot toggle events only while enabled; OnDisable unsubscribes and also stops
        // any looping gear sound.
        EventManager.AddEventListener(GlobalEvents.EVENT_ENCHANT_MATERIAL_SLOT_CHECK, this, "OnCheck");
    }
    void OnDisable() {
        AudioManager.StopSFXLoop();
        // Unregisters only while the event manager instance exists.
        if (TManager<Monster.EventManager>.IsCreate()) {
            EventManager.RemoveEventListener(this);
        }
    }
    //======================================
    #endregion
    public void SetItem(InventoryData itemData) {
        itemData_ = itemData;
        itemInfo_.SetItem(itemData, false);
        ObjMaterial_.SetActive(true);

        // Per-item state is reset here, because the update calls below read the count, the bonus
        // and the selection.
        curMaterialCount_ = INIT_MATERIAL_NUM;
        enchantUpBonus_ = INIT_ENCHANT_UP_BONUS;
        selectEnchantItemId_ = 0;
        // Enchant data for this grade and limit level supplies the material ID and the price per
        // material.
        enchantData_ = EquipmentEnchantMaterialDataMgr.Instance.GetEnchantData((int)itemData_.grade, itemData_.limitLv);

        MaterialData materialDataInfo = EnchantMaterialDataManager.instance.GetEnchantMaterialData(enchantData_.matid);
        // Without material data, the icon uses sub type 0 and each material gives 0 exp.
        sprMatIcon_.spriteName = CommonUtil.GetSpriteName(materialDataInfo == null ? 0 : materialDataInfo.SubType);
        expPerMaterial_ = materialDataInfo != null ? materialDataInfo.Exp : 0;
        // The exp bonus is applied next, before the count is computed, because the calculator's
        // maximum depends on that bonus.
        pricePerMaterial_ = enchantData_.price;

        //할인 적용
        UpdateEnchantUpInfo();
        //필요개수 계산.
        UpdateNeedCount(false);

        //강화템 목록 갱신
        UpdateEnchantItemList();
        //강화템UI 갱신 
        UpdateEnchatItemInfo();
    }
    #region 강화
    /// <summary>
    /// Switches to enchanting: clears the skip flag, hides the material controls and shows the
    /// current exp against the current level's maximum, with no level gain and no target level in
    /// the description.
    /// </summary>
    public void StartEnchant() {
        isSkip = false;
        itemInfo_.StartEnchant();            
        ObjMaterial_.gameObject.SetActive(false);

        itemInfo_.UpdateExpValue(itemData_.enchant_exp, calculator_.GetCurMaxExp((int)itemData_.grade, itemData_.enchant_lv, itemData_.limitLv));
        itemInfo_.UpdateNextEnchantLv(0);
        itemInfo_.UpdateDesc(itemData_.enchant_lv, -1);
    }

    /// <summary>
    /// Only raises the skip flag; a running UpdateExpRoutine checks it every frame and at each
    /// level-up, and then finishes at once.
    /// </summary>
    public void StopEnchant() {
        isSkip = true;
    }

    /// <summary>
    /// Animates the received exp gain; expListener is invoked with the packet only after the
    /// animation has ended or been skipped.
    /// </summary>
    public void ResultEnchant(WWWPacket.EnchantEquipMaterial packet, int add_exp, System.Action<WWWPacket.EnchantEquipMaterial> expListener) {
        StartCoroutine(UpdateExpRoutine(packet, add_exp, expListener));
    }

    /// <summary>
    /// Returns the selected material only when it is a hammer; otherwise returns null.
    /// </summary>
    public MaterialData GetSelectEnchantMat() {
        var selectMat = EnchantMaterialDataManager.instance.GetEnchantMaterialData(selectEnchantItemId_);
        if (selectMat != null) {
            if (selectMat.MainType == EnchantMaterialMainType.eMMT_ENCHANT_HAMMER) {
                return selectMat;
            }
        }
        return null;
    }
    #endregion
    #region Private Func
    /// <summary>
    /// Shows the exp discount and sets the bonus; a percent of 20 gives 1.2. With no discount the
    /// group stays hidden and the bonus keeps its value, which SetItem resets to 1.
    /// </summary>
    void UpdateEnchantUpInfo() {
        enchantUpGroup_.SetActive(false);
        DiscountData data = SharedData.GetDiscountData(DefineDiscountKey.EQUIP_ENCHANT_EXP, (int)itemData_.grade);
        if (data != null) {
            enchantUpGroup_.SetActive(true);
            labelenchantUp_.text = string.Format(Localization.Localize("SALE02"), data.percent);
            enchantUpBonus_ = 1 + (data.percent * 0.01f);
        }
    }

    //exp, next enchant lv Update
    IEnumerator UpdateExpRoutine(WWWPacket.EnchantEquipMaterial packet, int add_exp, System.Action<WWWPacket.EnchantEquipMaterial> expListener) {
        // GetExp is used as the cumulative exp threshold of a level, so prevExp is the item's
        // total exp and nextExp is that total plus the gain.
        var nextEnchantLv = itemData_.enchant_lv + 1;
        var prevExp =  EquipmentEnchantExpDataManager.instance.GetExp((int)itemData_.grade, itemData_.limitLv, itemData_.enchant_lv) + itemData_.enchant_exp;
        var nextExp = prevExp + add_exp;

        // curMaxExp is the threshold of the next level and prevMaxExp that of the current one; the
        // bar shows exp - prevMaxExp out of curMaxExp - prevMaxExp.
        var curMaxExp = EquipmentEnchantExpDataManager.instance.GetExp((int)itemData_.grade, itemData_.limitLv, nextEnchantLv);
        var addEnchantLv = 0;

        var prevMaxExp = EquipmentEnchantExpDataManager.instance.GetExp((int)itemData_.grade, itemData_.limitLv, itemData_.enchant_lv);
        var curEnchantLv = itemData_.enchant_lv;

        AudioManager.PlaySFXLoop("ui_gear_loop");
        var time = 0.0f;
        WaitForSeconds delay = new WaitForSeconds(0.2f);
        while (true) {
            // Each frame adds a quarter of its duration, so time reaches 1 after about four
            // seconds and the lerp moves from prevExp to nextExp over that span.
            time += Time.deltaTime * 0.25f;
            var exp = (int)Mathf.Lerp(prevExp, nextExp, time);

            // One frame's exp can pass several thresholds, so this loops. With thresholds 100 then
            // 250 and an exp of 260, two level-ups happen in that frame; each fills the bar, plays
            // the effect and sound, waits 0.2 s unless skipping, and moves both thresholds up one
            // level.
            while (exp >= curMaxExp) {
                addEnchantLv++;
                curEnchantLv++;

                itemInfo_.UpdateDesc(curEnchantLv, -1);
                itemInfo_.UpdateCurEnchantLv(curEnchantLv);
                itemInfo_.UpdateExpValue(curMaxExp - prevMaxExp, curMaxExp - prevMaxExp);

                effEnchantLevelUp_.transform.parent.gameObject.SetActive(true);
                if (null != effEnchantLevelUp_) {
                    effEnchantLevelUp_.Stop();
                    effEnchantLevelUp_.Play();
                }
                AudioManager.StopSFXLoop();
                AudioManager.PlaySFX("ui_gear_up", 0f, false);
                if (!isSkip)
                    yield return delay;
    
                prevMaxExp = curMaxExp;
                curMaxExp = EquipmentEnchantExpDataManager.instance.GetExp((int)itemData_.grade, itemData_.limitLv, nextEnchantLv + addEnchantLv);
                AudioManager.PlaySFXLoop("ui_gear_loop");

                // Stops at the max enchant level; the check below then leaves the frame loop
                // without drawing a partial bar.
                if(curEnchantLv >= CommonConst.MaxEquipmentEnchantLevel) {
                    break;
                }
            }

            if (curEnchantLv >= CommonConst.MaxEquipmentEnchantLevel) {
                break;
            }

            itemInfo_.UpdateExpValue(exp - prevMaxExp, curMaxExp - prevMaxExp);
            // At the end, or when skipping, the bar is drawn from the exact nextExp, because the
            // lerped value is truncated to int.
            if (time >= 1.0f || isSkip) {
                itemInfo_.UpdateExpValue(nextExp - prevMaxExp, curMaxExp - prevMaxExp);
                break;
            }

            yield return null;
        }
        AudioManager.StopSFXLoop();
        
        // The 0.5 s pause before hiding the effect and calling back is dropped when skipping;
        // isSkip is cleared last so the next run starts unskipped.
        if(!isSkip)
            yield return new WaitForSeconds(0.5f);

        effEnchantLevelUp_.transform.parent.gameObject.SetActive(false);
        expListener.Invoke(packet);
        isSkip = false;
    }

    //강화재료 리스트 갱신
    void UpdateEnchantItemList() {
        if(itemData_ == null) {
            return;
        }

        var dataList = new List<object>();

        // Lucky charms are collected before hammers, so they appear first in the grid.
        var tmpMatParentList = new List<MaterialData>();
        tmpMatParentList.AddRange(EnchantMaterialDataManager.instance.GetDataListWithMainType(EnchantMaterialMainType.eMMT_ENCHANT_LUCKY_CHAM));
        tmpMatParentList.AddRange(EnchantMaterialDataManager.instance.GetDataListWithMainType(EnchantMaterialMainType.eMMT_ENCHANT_HAMMER));

        for (var i = 0; i < tmpMatParentList.Count; i++) {
            var matParentData = tmpMatParentList[i];
            if (matParentData != null) {
                if (matParentData.MainType == EnchantMaterialMainType.eMMT_ENCHANT_LUCKY_CHAM) {
                    dataList.Add(new EquipmentMaterialListData(this, matParentData.ItemID));
                }
                else if (matParentData.MainType == EnchantMaterialMainType.eMMT_ENCHANT_HAMMER) {
                    // Lucky charms are always listed, but a hammer is listed only when its ItemID
                    // modulo 100 is above the item's enchant level; for example, ID 3012 gives 12
                    // and is listed only below level 12.
                    var subType = matParentData.ItemID % 100;
                    if (subType > itemData_.enchant_lv) {
                        dataList.Add(new EquipmentMaterialListData(this, matParentData.ItemID));
                    }
                }
            }
        }

        // The grid is cleared before the new list is set, so slots from a previous item are not
        // kept.
        materialGrid_.Clear();
        materialGrid_.SetDataList(materialSlotObj, dataList);
    }

    //필요개수 갱신
    void UpdateNeedCount(bool useLuckyCham) {
        if(itemData_ == null) {
            return;
        }

        //필요개수 & 강화 max 포인트 계산
        if (useLuckyCham) {
            // The lucky charm bonus multiplies in only when the caller passes true; SetItem passes
            // false and OnCheck passes useLuckyCham.
            calculator_.SetBonus(enchantUpBonus_, CommonData.EquipEnchantLuckyChamBonus);
        } else {
            calculator_.SetBonus(enchantUpBonus_, 1);
        }
        maxMaterialCount_ = calculator_.NeedMaterialCount(itemData_);
        // Clamps the current count into [1, max] and the max to at least 1; a needed count of 0
        // gives a max of 1 and a current count of 1.
        curMaterialCount_ = curMaterialCount_ > maxMaterialCount_ ? maxMaterialCount_ : curMaterialCount_;
        curMaterialCount_ = curMaterialCount_ < INIT_MATERIAL_NUM ? INIT_MATERIAL_NUM : curMaterialCount_;
        maxMaterialCount_ = maxMaterialCount_ < INIT_MATERIAL_NUM ? INIT_MATERIAL_NUM : maxMaterialCount_;
        // With only one possible count, the thumb collider is turned off.
        if ( maxMaterialCount_ == INIT_MATERIAL_NUM ) {
            boxSliderMatThumb_.enabled = false;
        } else {
            boxSliderMatThumb_.enabled = true;
        }

        //강화재료 UI 갱신
        UpdateMaterialCountBar();
    }

    //강화 후 Exp, 다음강화레벨과 예상 강화 재료템 개수, Exp 바
    void UpdateExpBar() {
        if(itemData_ == null) {
            return;
        }

        int enchant_lv = 0;
        int add_exp = 0;
        // Asks the calculator for the levels that curMaterialCount_ would add and an exp value
        // that is shown against the max exp of the resulting level.
        calculator_.ExpectEnchantResult(itemData_, curMaterialCount_, out enchant_lv, out add_exp);

        var max = calculator_.GetCurMaxExp((int)itemData_.grade, itemData_.enchant_lv + enchant_lv, itemData_.limitLv);
        // When the resulting level reaches the max enchant level, the exp is set to that level's
        // maximum so the bar shows full.
        add_exp = itemData_.enchant_lv + enchant_lv >= CommonConst.MaxEquipmentEnchantLevel ? (int)max : add_exp;

        itemInfo_.UpdateAfterExpBar(add_exp, max);
        itemInfo_.UpdateCurExpLabe(add_exp, (int)max);
        itemInfo_.UpdateNextEnchantLv(enchant_lv);
        // The current bar is drawn from the item's own exp and current level max, and is told how
        // many levels are gained.
        itemInfo_.UpdateCurExpBar(enchant_lv, itemData_.enchant_exp, calculator_.GetCurMaxExp((int)itemData_.grade, itemData_.enchant_lv, itemData_.limitLv));
        itemInfo_.UpdateDesc(itemData_.enchant_lv, itemData_.enchant_lv + enchant_lv);
    }

    //필요 강화 개수, 가격, 슬라이더 갱신
    void UpdateMaterialCountBar(bool updateSlider = true) {
        labeMatCnt_.text = curMaterialCount_.ToString();
        // Records that code is about to write the slider. A call from the slider handler passes
        // false, so the flag stays clear and the next drag is handled.
        updateMatSlider_ = updateSlider;
        if(updateSlider) {
            // Slider position is count over max, so 3 of 12 gives 0.25.
            sliderMaterialCnt_.value = curMaterialCount_ < INIT_MATERIAL_NUM ? 0 : curMaterialCount_ / (float)maxMaterialCount_;
        }

        //강화 예상결과 exp 필요가격 계산.
        UpdateExpBar();
        UpdatePriceDiscountInfo();
    }

    void UpdatePriceDiscountInfo() {
        // A selected hammer makes the enchant free; otherwise the price is count times the price
        // per material, e.g. 3 × 500 = 1500.
        if(useEnchantHammer) {
            totalPrice_ = 0;
        } else {
            totalPrice_ = curMaterialCount_ * pricePerMaterial_;
        }

        // The price gets an NGUI colour tag when it is above the player's coin, and the reset tag
        // [-] otherwise; {0:#,###0} groups thousands, so 1500 shows as 1,500.
        labeEnchantPrice_.text = (totalPrice_ > FriendManager.instance.myData.coin ? "[FF1111]" : "[-]") + string.Format("{0:#,###0}", totalPrice_);

        // The price label above is written even without an item; the discount part needs the
        // item's grade.
        if (itemData_ == null) {
            return;
        }

        dicountGroup_.SetActive(false);
        var data = SharedData.GetDiscountData(DefineDiscountKey.EQUIP_ENCHANT_PRICE, (int)itemData_.grade);
        if (data != null && !useEnchantHammer) {
            dicountGroup_.SetActive(true);
            // Places the discount label 5 units to the right of the price label's rendered width.
            Bounds boundSize = NGUIMath.CalculateRelativeWidgetBounds(labeEnchantPrice_.transform, false);
            var pos = labelDiscount_.transform.localPosition;
            pos.x = labeEnchantPrice_.transform.localPosition.x + boundSize.size.x + 5;
            labelDiscount_.transform.localPosition = pos;

            // Price becomes total + total × percent / 100, truncated to int; 1500 with a percent
            // of 10 gives 1650. This value replaces totalPrice_, and the percent label shows the
            // percent negated.
            var discountPrice = (int)(totalPrice_ + (totalPrice_ * (data.percent / 100.0f)));
            labelDiscount_.text = string.Format("{0:#,###0}", discountPrice);

            totalPrice_ = discountPrice;

            labelDiscountPercent_.text = string.Format(Localization.Localize("SALE01"), data.percent * -1);
        }
    }

    void UpdateEnchatItemInfo() {
        selectItemUI_.UpdateUI(selectEnchantItemId_);
    }

    /// <summary>
    /// A checked slot selects its material ID and an unchecked one clears the selection to 0; an
    /// event without both keys keeps the selection but still refreshes. The hammer preview runs
    /// after UpdateNeedCount because that call redraws the count-based preview, which the hammer
    /// preview then overrides.
    /// </summary>
    void OnCheck(Hashtable hashTable) {
        if (hashTable.ContainsKey("mat_id") && hashTable.ContainsKey("active")) {
            var toggle = (bool)hashTable[("active")];
            if (toggle) {
                selectEnchantItemId_ = (int)hashTable[("mat_id")];
            } else {
                selectEnchantItemId_ = 0;
            }
        }

        UpdateNeedCount(useLuckyCham);
        UpdateSelectEnchantUpItem(selectEnchantItemId_);
        UpdatePriceDiscountInfo();
        UpdateEnchatItemInfo();
    }

    /// <summary>
    /// Reads the last two digits of the material ID as a target level, e.g. 30015 gives 15, and
    /// does so only for IDs longer than two digits. A target above the current level jumps the
    /// preview straight to it, with a full bar at max level and an empty one otherwise; a target at
    /// or below the current level leaves the preview untouched. Unknown or short IDs fall back to
    /// the count-based preview.
    /// </summary>
    void UpdateSelectEnchantUpItem(int selectEnchantItemId_) {
        var statMat = EnchantMaterialDataManager.instance.GetEnchantMaterialData(selectEnchantItemId_);
        if (statMat != null) {
            var enchantItemIdToStr = selectEnchantItemId_.ToString();
            if (enchantItemIdToStr.Length - 2 > 0) {
                var strEnchantLv = enchantItemIdToStr.Substring(enchantItemIdToStr.Length - 2);
                var enchantLvBySelectedItem = System.Convert.ToInt32(strEnchantLv);
                if (enchantLvBySelectedItem > 0 && itemData_.enchant_lv < enchantLvBySelectedItem) {
                    var max = calculator_.GetCurMaxExp((int)itemData_.grade, enchantLvBySelectedItem, itemData_.limitLv);
                    itemInfo_.UpdateAfterExpBar(CommonConst.MaxEquipmentEnchantLevel == enchantLvBySelectedItem ? max : 0, max);
                    itemInfo_.UpdateCurExpLabe(CommonConst.MaxEquipmentEnchantLevel == enchantLvBySelectedItem ? (int)max : 0, (int)max);
                    itemInfo_.UpdateNextEnchantLv(enchantLvBySelectedItem);
                    itemInfo_.UpdateCurExpBar(enchantLvBySelectedItem, itemData_.enchant_exp, calculator_.GetCurMaxExp((int)itemData_.grade, itemData_.enchant_lv, itemData_.limitLv));
                    itemInfo_.UpdateDesc(itemData_.enchant_lv, enchantLvBySelectedItem);
                }
            } else {
                UpdateExpBar();
            }
        } else {
            UpdateExpBar();
        }
    }

    [NGUIEventHandler]
    void OnClickSelectItem() {
        // Does nothing without a selection or without reward text; otherwise shows a tooltip at
        // the selected item's texture.
        if (0 >= selectEnchantItemId_) return;

        RewardTextData rewardTextData = RewardLocalizeManager.GetData(45, selectEnchantItemId_);
        if (rewardTextData == null) return;

        var pos = selectItemUI_.m_itemTexture.cachedTransform.position;
        TooltipUI.Show(rewardTextData.name, rewardTextData.detail_desc, pos.x, pos.y, 53f, TextAnchor.UpperRight, 0f, true);
    }

    /// <summary>
    /// Steps down one, clamps at 1 and redraws, including the slider position.
    /// </summary>
    void DecreaseCnt() {
        curMaterialCount_--;
        if (curMaterialCount_ <= INIT_MATERIAL_NUM) {
            curMaterialCount_ = INIT_MATERIAL_NUM;
        }
        UpdateMaterialCountBar();
    }

    /// <summary>
    /// Steps up one, clamps at the maximum and redraws, including the slider position.
    /// </summary>
    void IncreaseCnt() {
        curMaterialCount_++;
        if (curMaterialCount_ >= maxMaterialCount_) {
            curMaterialCount_ = maxMaterialCount_;
        }
        UpdateMaterialCountBar();
    }

    #endregion

    #region UGUI Func
    /// <summary>
    /// 슬라이더 조절시.
    /// </summary>
    [NGUIEventHandler]
    void OnSliderChange() {
        if(itemData_ == null) {
            return;
        }

        // Swallows the one event raised when code wrote the slider value in
        // UpdateMaterialCountBar.
        if (updateMatSlider_) {
            updateMatSlider_ = false;
            return;
        }

        // Count is the max times the slider value, truncated, with a floor of 1; 12 × 0.3 = 3.6
        // gives 3. The redraw passes false so the slider is not snapped back to 3/12.
        var tempVal = (int)(maxMaterialCount_ * sliderMaterialCnt_.value);
        curMaterialCount_ = tempVal < INIT_MATERIAL_NUM ? INIT_MATERIAL_NUM : tempVal;
        UpdateMaterialCountBar(false);
    }

    #endregion
}
