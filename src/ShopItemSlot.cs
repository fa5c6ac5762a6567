/*
 * Drives one NGUI shop slot. SetData stores a ShopMasterData entry, clears the timer flags and
 * calls UpdateUI. UpdateUI fills the name, description, price, discount, ribbon, bonus, limit,
 * step-up, week-day and icon widgets from that entry and from ShopManager, TimerManager and
 * FriendManager state. Countdowns run through boolean flags: UI methods turn a flag on, and
 * UpdateRoutine, started in OnEnable and stopped in OnDisable, calls the matching timer method
 * every 0.3 seconds until that method clears its own flag. When a countdown ends, some timers
 * re-run their UI method, while others reload through RefreshTab or a ShopManager refresh and end
 * in a UI_REFRESH_SHOP event. The slot also redraws on the GlobalEvents.UpdateUIShopItemSlot event
 * it joins in Awake, and passes purchases to ShopBuyClient with itself as the result listener.
 */
using System.Collections;
using System.Text;
using UnityEngine;

/// <summary>
/// Implements Monster.IEventListener for the UpdateUIShopItemSlot event and IBillingResultListener,
/// and is passed as the listener to ShopBuyClient.Buy. Many of the Inspector fields below may be
/// left unassigned, and many uses check them for null before touching them.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/shop/ShopItemSlot")]
public class ShopItemSlot : MonoBehaviour, Monster.IEventListener, IBillingResultListener
{
    // define NGUI unity component
    public UILabel nameLabel;
    public UILabel descLabel;
    public UILabel priceLabel;
    /// <summary>
    /// Index 1 is read as holding a UILabel for the discounted amount and index 2 a UISprite sized
    /// to the price label's printed width; all entries are shown or hidden together in UpdateUI and
    /// UpdateBuyButton.
    /// </summary>
    public GameObject[] discount;           // 할인된 가격 정보 표시
    /// <summary>
    /// Indexed by GetPriceTypeIndex(priceType) - 1, so the sprite at index 7 belongs to RUBY (8)
    /// and index 6 is shared by KEY and MILEAGE (7).
    /// </summary>
    public UISprite[] priceTypeSprites;     // cost를 사용했을 때 UX 이미지
    public UITexture iconTexture;
    public UISprite spriteTopSideTag;       // icon ribbon 표시
    public UISprite bonusSprite;
    public UILabel labelBuyFree;
    public UIButton buttonBuy;
    public GameObject disableObj;
    public GameObject needBuyPrevItem;      //이전 구매 필요
    public GameObject sequenceItemBanner;
    public GameObject buttonPercentInfo;
    public GameObject limitedObj;           //한정상품
    public UISprite priceGrade;
    public Animation animation;
    public UIButton buttonTooltip;
    public GameObject objectGachaRateEvent;
    public UILabel labelGachaRateEvent;
    public GameObject objectBonus;
    public UILabel labelBonus;
    public UISprite spriteNewIcon;
    public UISprite spriteFocus;
    public GameObject shopBuyComplete;
    public UILabel bonusCntLabel;
    public UILabel bonusInfoLabel;
    public GameObject bonusObject;

    // 단계형 Object
    public GameObject bonusCntDescObj;
    public GameObject bonusCntObj;
    public GameObject StepUpObj;
    public UITexture StepUpTexture;
    public UILabel StepUpLabel;
    public GameObject WeekDayObj;
    public UILabel WeekDayTitleLabel;

    /// <summary>
    /// Clip that ShowIconAnimation plays; it stays empty until UpdateTextureIcon loads an icon
    /// while the GameObject is active.
    /// </summary>
    private string nowPlayAnimation = string.Empty;
    private readonly string smallIconAniName = "shop_icon_ani_small";

    /// <summary>
    /// UpdateTextureIcon replaces the icon's local Y with ItemUpIconPosY when the bonus or step-up
    /// object is showing; otherwise it leaves the icon's Y unchanged.
    /// </summary>
    public float ItemCenterIconPosY = -140f;
    public float ItemUpIconPosY = -104f;

    /// <summary>
    /// Entry and extra data set in SetData. UpdateUI may fetch the extra data again, and
    /// UpdateDoubleBonusTimer fetches it when it is null.
    /// </summary>
    private ShopMasterData data_;
    private ShopExtraData extraData_;
    /// <summary>
    /// Base description text, the purchase-limit line from UpdateUI or the week-day line from
    /// UpdateUIWeekDay. The spot-item and week-day timers rebuild descLabel from it on every tick
    /// and add the countdown after a newline.
    /// </summary>
    private string itemDesciption = string.Empty;
    //월정액숍 아이템별 시간이 서로 충돌하지 않도록 타이머 변수를 분리함
    private bool isMonthlyShopItemUpdateTimer = false;
    private bool isMonthlyMaterialUpdateTimer = false;
    private bool isMonthlyCristalUpdateTimer = false;
    private bool isMonthlyFreeAutoEnchantUpdateTimer = false;
    private bool isMonthlyAdvBoostUpdateTimer = false;
    /// <summary>
    /// Each flag turns on one branch of UpdateRoutine. A UI method sets it when a countdown starts,
    /// the matching timer method clears it when the countdown ends, and Init clears every one of
    /// them on SetData.
    /// </summary>
    private bool isUpdateTimer = false;
    private bool isUpdateGachaRateTimer = false;
    private bool isUpdateSpotItemTimer = false;
    private bool isUpdateDoubleBonusTimer = false;
    private bool isStepUpTimer = false;
    private bool isDailySpecialGachaTimer = false;
    /// <summary>
    /// spotItemTimer is shared by the newbie, spot, exchange-gacha, discounted-monthly and week-day
    /// paths. The last Setup call in an UpdateUI pass sets the end time that both
    /// UpdateTimerSpotItem and UpdateUIWeekDayTimer read.
    /// </summary>
    private ShopTimer spotItemTimer;
    private ShopTimer doubleBonusTimer;
    /// <summary>
    /// Set by the first ShowIconAnimation call, after which that method does nothing.
    /// </summary>
    private bool isShowTextureAni;
    /// <summary>
    /// Step-up order saved by UpdateUIStepUp so UpdateStepUpTimer can look up the same step again;
    /// it is -1 until step-up data has been seen.
    /// </summary>
    private int StepUp_Oder = -1;
    private bool isWeekDayTimer = false;
    /// <summary>
    /// Stored by SetData before UpdateUI runs. UpdateUISequenceItem reads it and hides the sequence
    /// banner when the slot is drawn for the buy popup.
    /// </summary>
    private bool isCallFromBuyPopup = false;

    /// <summary>
    /// Copies this entry's tab index into SharedData.prevShopTab; with no entry set the shared
    /// value is left untouched.
    /// </summary>
    public void onSetPrevShopTab()
    {
        if (data_ != null)
        {
            SharedData.prevShopTab = data_.GetTabIndex();
        }
    }

    /// <summary>
    /// Asks the shop to rebuild through the same UI_REFRESH_SHOP event that UpdateUI and
    /// OnSuccessLoadData send.
    /// </summary>
    public void onReloadShopData()
    {
        SendRefreshTabEvent();
    }

    /// <summary>
    /// Both purchase-result callbacks have empty bodies, so a result changes nothing in this slot
    /// by itself.
    /// </summary>
    public void onSuccessBuyItem()
    {
    }

    public void onFailedBuyItem()
    {
    }

    /// <summary>
    /// Overload for normal shop lists. It is the same as passing fromBuyPopup = false, which lets
    /// sequence items show their banner.
    /// </summary>
    public void SetData(ShopMasterData itemData)
    {
        SetData(itemData, false);
    }

    /// <summary>
    /// Order matters here. Init clears the flags left from the previous entry before UpdateUI sets
    /// new ones, and isCallFromBuyPopup must be stored before UpdateUI because UpdateUISequenceItem
    /// reads it. A null itemData throws at GetExtraData.
    /// </summary>
    public void SetData(ShopMasterData itemData, bool fromBuyPopup)
    {
        data_ = itemData;
        extraData_ = data_.GetExtraData();
        Init();
        isCallFromBuyPopup = fromBuyPopup;

        UpdateUI();
    }

    /// <summary>
    /// Read-only access to the entry set by SetData; it is null until the first call.
    /// </summary>
    public ShopMasterData GetData { get { return data_; } }

    /// <summary>
    /// Plays the clip only when a name is set, the GameObject is active and an Animation is
    /// assigned. The flag is set even when nothing plays, so a call made before the icon loads uses
    /// up the single play.
    /// </summary>
    public void ShowIconAnimation()
    {
        if (isShowTextureAni == false)
        {
            if (string.IsNullOrEmpty(nowPlayAnimation) == false && gameObject.activeSelf == true && animation != null)
            {
                animation.Play(nowPlayAnimation);
            }

            isShowTextureAni = true;
        }
    }


    /// <summary>
    /// The listener is registered with the string "UpdateUI", which has to match the UpdateUI
    /// method below. The focus sprite starts hidden until ActiveFucus turns it on.
    /// </summary>
    private void Awake()
    {
        Monster.EventManager.AddEventListener(GlobalEvents.UpdateUIShopItemSlot, this, "UpdateUI");

        if (spriteFocus != null)
        {
            spriteFocus.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The tick coroutine runs only while the component is enabled. The timer flags are fields, so
    /// countdowns that were on when the slot was disabled resume on the next enable.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine(UpdateRoutine());
    }

    /// <summary>
    /// Stops UpdateRoutine along with any other coroutine on this component; the timer flags keep
    /// their values.
    /// </summary>
    void OnDisable()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Leaves the global event and removes the OnSuccessResponseEvent handler that UpdateTimer adds
    /// to ShopManager, so the manager stops calling into this slot once it is destroyed.
    /// </summary>
    void OnDestroy()
    {
        Monster.EventManager.RemoveEventListener(GlobalEvents.UpdateUIShopItemSlot, this);
        if (ShopManager.instance != null)
        {
            ShopManager.instance.OnSuccessResponseEvent -= OnSuccessResponseEvent;
        }
    }

    /// <summary>
    /// Clears all twelve timer flags. The ShopTimer objects and itemDesciption are not touched
    /// here.
    /// </summary>
    void Init()
    {
        isMonthlyShopItemUpdateTimer = false;
        isMonthlyMaterialUpdateTimer = false;
        isMonthlyCristalUpdateTimer = false;
        isMonthlyFreeAutoEnchantUpdateTimer = false;
        isDailySpecialGachaTimer = false;
        isUpdateTimer = false;
        isUpdateGachaRateTimer = false;
        isUpdateSpotItemTimer = false;
        isUpdateDoubleBonusTimer = false;
        isMonthlyAdvBoostUpdateTimer = false;
        isStepUpTimer = false;
        isWeekDayTimer = false;
    }

    /// <summary>
    /// Returns true when the slot holds an entry with this sn, and false when no entry is set.
    /// </summary>
    public bool CheckSn(int sn)
    {
        if (data_ != null)
        {
            return data_.sn == sn;
        }

        return false;
    }

    /// <summary>
    /// Shows or hides the focus sprite; does nothing when no sprite is assigned.
    /// </summary>
    public void ActiveFucus(bool active)
    {
        if (spriteFocus != null)
        {
            spriteFocus.gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// One WaitForSeconds instance is reused for every 0.3 second wait. Each pass checks the flags
    /// in a fixed order and calls the matching timer method; several flags can be on at once, and
    /// each method clears only its own flag.
    /// </summary>
    private IEnumerator UpdateRoutine()
    {
        WaitForSeconds delay = new WaitForSeconds(0.3f);

        while (true)
        {
            if (isMonthlyShopItemUpdateTimer == true)
            {
                UpdateTimerForMonthlyShopItem();
            }

            if (isMonthlyMaterialUpdateTimer == true)
            {
                UpdateTimerForMonthlyMaterial();
            }

            if (isMonthlyCristalUpdateTimer == true)
            {
                UpdateTimerForMonthlyCristal();
            }

            if (isMonthlyAdvBoostUpdateTimer == true)
            {
                UpdateTimerForMonthlyAdvBoost();
            }

            if (isMonthlyFreeAutoEnchantUpdateTimer == true)
            {
                UpdateTimerForAutoEnchantCharItem();
            }

            if (isUpdateTimer == true)
            {
                UpdateTimer();
            }

            if (isUpdateGachaRateTimer == true)
            {
                UpdateTimerGachaRate();
            }

            if (isUpdateSpotItemTimer == true)
            {
                UpdateTimerSpotItem();
            }

            if (isUpdateDoubleBonusTimer == true)
            {
                UpdateDoubleBonusTimer();
            }

            if (isStepUpTimer == true)
            {
                UpdateStepUpTimer();
            }

            if (isDailySpecialGachaTimer == true)
            {
                UpdateDailySpecialGachaTimer();
            }

            if (isWeekDayTimer == true)
            {
                UpdateUIWeekDayTimer();
            }

            // The loop never exits on its own; StopAllCoroutines in OnDisable is what ends it.
            yield return delay;
        }
    }

    /// <summary>
    /// Rebuilds the whole slot from data_ and does nothing while no entry is set. It is reached
    /// from SetData and from the UpdateUIShopItemSlot event; the event path does not call Init, so
    /// flags that are already on stay on.
    /// </summary>
    void UpdateUI()
    {
        if (data_ != null)
        {
            // The purchase-complete mark is hidden first; UpdateUIBuyPossiable may show it again
            // later in this pass for a sequence package that is no longer valid.
            if (shopBuyComplete != null)
            {
                shopBuyComplete.SetActive(false);
            }

            // An invalid entry makes the shop rebuild instead of this slot being drawn, and the
            // early return leaves every other widget as it was. While the continuity popup is
            // open, drawing continues instead.
            if (data_.IsValid() == false && AbstractPopupUI<ShopBuyContinuityPopup>.IsShow() == false)
            {
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_REFRESH_SHOP));
                return;
            }


            if (null != nameLabel)
            {
                nameLabel.text = data_.name;
            }

            if (null != descLabel)
            {
                // Builds the purchase-limit line, and a period limit takes priority over a
                // lifetime limit. With DAILY and limit_period_buy_count 3, SHOP50 receives (3,
                // able count, 3); an EventShop item uses LOBBY100 with only (able count, limit).
                // An INFINITY period or a zero period limit falls through to limit_buy_count, and
                // with neither limit the text stays empty.
                System.Text.StringBuilder stringBuf = new System.Text.StringBuilder(256);

                if (data_.GetPeriodType() != LIMIT_PERIOD_TYPE.INFINITY && data_.limit_period_buy_count > 0)
                {
                    if (data_.GetItemType() != ITEM_TYPE_INDEX.EventShop)
                    {
                        if (data_.GetPeriodType() == LIMIT_PERIOD_TYPE.DAILY)
                        {
                            stringBuf.AppendFormat(Localization.Localize("SHOP50"), data_.limit_period_buy_count, data_.GetAbleLimitedPeriodBuyCount(), data_.limit_period_buy_count);
                        }
                        else if (data_.GetPeriodType() == LIMIT_PERIOD_TYPE.WEEK)
                        {
                            stringBuf.AppendFormat(Localization.Localize("SHOP51"), data_.limit_period_buy_count, data_.GetAbleLimitedPeriodBuyCount(), data_.limit_period_buy_count);
                        }
                        else if (data_.GetPeriodType() == LIMIT_PERIOD_TYPE.MONTH)
                        {
                            stringBuf.AppendFormat(Localization.Localize("SHOP52"), data_.limit_period_buy_count, data_.GetAbleLimitedPeriodBuyCount(), data_.limit_period_buy_count);
                        }
                        else if (data_.GetPeriodType() == LIMIT_PERIOD_TYPE.HALF_MONTH)
                        {
                            stringBuf.AppendFormat(Localization.Localize("SHOP87"), data_.limit_period_buy_count, data_.GetAbleLimitedPeriodBuyCount(), data_.limit_period_buy_count);
                        }
                    }
                    else
                    {
                        stringBuf.AppendFormat(Localization.Localize("LOBBY100"), data_.GetAbleLimitedPeriodBuyCount(), data_.limit_period_buy_count);
                    }

                }
                else if (0 < data_.limit_buy_count)
                {
                    stringBuf.AppendFormat(Localization.Localize("SHOP59"), data_.limit_buy_count, data_.GetAbleLimitedBuyCount(), data_.limit_buy_count);
                }

                // Kept in a field because the timer methods rebuild descLabel from it on every
                // tick.
                itemDesciption = stringBuf.ToString();

                // Chooses which countdown, if any, follows the limit line. Newbie items count to
                // the player's newbie-support end, and spot and exchange-gacha items count to the
                // entry's limit end. Monthly and auto-enchant items get a countdown only while
                // ShopManager lists them as discounted, and it runs to that discount's end. Each
                // path calls UpdateTimerSpotItem right away so the label is correct before the
                // first tick.
                if (data_.IsNewbieItemValid() == true)
                {
                    if (spotItemTimer == null)
                    {
                        spotItemTimer = new ShopTimer();
                    }
                    spotItemTimer.Setup(FriendManager.instance.myData.now, FriendManager.instance.myData.newbieSupportData.SupportTime.dest);
                    isUpdateSpotItemTimer = true;
                    UpdateTimerSpotItem();
                }
                else if (data_.GetItemType() == ITEM_TYPE_INDEX.Spot_Item || data_.GetItemType() == ITEM_TYPE_INDEX.Exchange_Gacha)
                {
                    if (spotItemTimer == null)
                    {
                        spotItemTimer = new ShopTimer();
                    }
                    spotItemTimer.Setup(FriendManager.instance.myData.now, data_.GetLimitEndTime());
                    isUpdateSpotItemTimer = true;
                    UpdateTimerSpotItem();
                }
                else if ((data_.GetItemType() == ITEM_TYPE_INDEX.Cristal_Monthly || data_.GetItemType() == ITEM_TYPE_INDEX.Material_Monthly || data_.GetItemType() == ITEM_TYPE_INDEX.AdvBoost_Monthly) && ShopManager.instance.IsExistInDiscountedGrossItem(data_.sn) == true)
                {
                    if (spotItemTimer == null)
                    {
                        spotItemTimer = new ShopTimer();
                    }
                    long remainEndTime = ShopManager.instance.GetLimitEndTimeDiscountedGrossItem(data_.sn);
                    spotItemTimer.Setup(FriendManager.instance.myData.now, remainEndTime);
                    isUpdateSpotItemTimer = true;
                    UpdateTimerSpotItem();
                }
                else if (data_.GetItemType() == ITEM_TYPE_INDEX.Auto_Enchant_Char_Item && ShopManager.instance.IsExistInDiscountedGrossItem(data_.sn) == true)
                {
                    if (spotItemTimer == null)
                    {
                        spotItemTimer = new ShopTimer();
                    }
                    long remainEndTime = ShopManager.instance.GetLimitEndTimeDiscountedGrossItem(data_.sn);
                    spotItemTimer.Setup(FriendManager.instance.myData.now, remainEndTime);
                    isUpdateSpotItemTimer = true;
                    UpdateTimerSpotItem();
                }
                else if (data_.sn == CommonData.SpecialBaseGachaSN)
                {
                    // The base special gacha shows the free special gacha entry's countdown
                    // instead of its own; see UpdateDailySpecialGachaTimer.
                    isDailySpecialGachaTimer = true;
                    UpdateDailySpecialGachaTimer();
                }
                else
                {
                    // Resets the shared timer with zero start and end times, then shows the limit
                    // line alone.
                    if (spotItemTimer != null)
                    {
                        spotItemTimer.Setup(0, 0);
                    }
                    descLabel.text = itemDesciption;
                }
            }

            // The gift ribbon takes priority over the newbie-support ribbon; with neither, the
            // ribbon is hidden.
            if (null != spriteTopSideTag)
            {
                if (data_.is_gift == true)
                {
                    spriteTopSideTag.gameObject.SetActive(true);
                    spriteTopSideTag.spriteName = "label_gift";
                }
                else if (data_.isNewbieSupportItem == true)
                {
                    spriteTopSideTag.gameObject.SetActive(true);
                    spriteTopSideTag.spriteName = "label_gift2";
                }
                else
                {
                    spriteTopSideTag.gameObject.SetActive(false);
                }
            }

            if (null != priceLabel)
            {
                // USD prices are stored in hundredths, so 499 is shown as 4.99. Other price types
                // are whole numbers with a group separator, so 12000 is shown as 12,000.
                if (data_.GetPriceType() == ITEM_PRICE_TYPE.CURRENCY_USD)
                {
                    priceLabel.text = string.Format("{0,0:f2}", data_.GetPrice() * 0.01f);
                }
                else
                {
                    int price = data_.GetPrice();

                    // Crack_bless_item prices take the SPECIAL_DISCOUNT percentage off and round
                    // down. For example, 1000 at 15 percent becomes 850, and 999 at 15 percent
                    // becomes floor(849.15) = 849.
                    if (data_.GetItemType() == ITEM_TYPE_INDEX.Crack_bless_item)
                    {
                        int discountPer = CommonUtil.GetAbliltyDisCount(E_ABLILTY_SUB_TAB.SPECIAL_DISCOUNT);
                        if (discountPer > 0)
                        {
                            price = Mathf.FloorToInt(price - price * (discountPer / 100.0f));
                        }
                    }

                    priceLabel.text = string.Format("{0:#,###0}", price);
                }

                // A discounted price raises the price label by 10 and shows every discount object.
                // Index 1 gets the discounted amount, and the sprite at index 2 is stretched to
                // the price label's printed width plus 10, rounded.
                if (data_.GetDiscountedPrice() > 0)
                {
                    CommonUtil.SetLocalPositionY(priceLabel.gameObject, 10);

                    for (int i = 0; i < discount.Length; i++)
                    {
                        if (null != discount[i])
                        {
                            discount[i].SetActive(true);

                            if (i == 1)
                            {
                                UILabel discountLabel = discount[i].GetComponentInChildren<UILabel>();
                                if (null != discountLabel)
                                {
                                    discountLabel.text = string.Format("{0:#,###0}", data_.GetDiscountedPrice());
                                }
                            }
                            else if (i == 2)
                            {
                                UISprite discountLabel = discount[i].GetComponentInChildren<UISprite>();
                                if (null != discountLabel)
                                {
                                    Vector2 printedSize = priceLabel.printedSize;
                                    discountLabel.width = Mathf.RoundToInt(printedSize.x + 10f);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Without a discount, the price label goes back to Y 0 and every discount
                    // object is hidden.
                    CommonUtil.SetLocalPositionY(priceLabel.gameObject, 0f);

                    for (int i = 0; i < discount.Length; i++)
                    {
                        if (null != discount[i])
                        {
                            discount[i].SetActive(false);
                        }
                    }
                }
            }

            // The parent of the price-grade sprite is hidden for every entry.
            if (null != priceGrade)
            {
                UnityEngine.GameObject gradeParentObj = priceGrade.cachedTransform.parent.gameObject;
                if (gradeParentObj != null)
                {
                    gradeParentObj.SetActive(false);
                }
            }

            // Before the bonus block below, only UpdateUIBuyPossiable can show these again, and
            // that block runs only when disableObj has stayed hidden.
            if (disableObj != null)
            {
                disableObj.SetActive(false);
            }

            if (needBuyPrevItem != null)
            {
                needBuyPrevItem.SetActive(false);
            }

            // Period and sequence items go through the stage lock and the sequence-package checks.
            if (data_.isPeriodItem == true || data_.isSequenceBuyItem == true)
            {
                UpdateUIBuyPossiable();
            }

            // At most one monthly-style handler runs, picked by the first matching flag. Each one
            // decides whether the buy button is locked and may start its own countdown flag.
            if (data_.isMonthlyShopItem == true)
            {
                UpdateUIForMonthlyShopItem();
            }
            else if (data_.isMonthlyMaterialItem == true)
            {
                UpdateUIForMonthlyMaterial();
            }
            else if (data_.isMonthlyCristalItem == true)
            {
                UpdateUIForMonthlyCristal();
            }
            else if (data_.isAutoEnchantCharItem == true)
            {
                UpdateUIForAutoEnchantItem();
            }
            else if (data_.isMonthlyAdvBoostItem == true)
            {
                UpdateUIForMonthlyAdvBoost();
            }
            else if (data_.GetItemType() == ITEM_TYPE_INDEX.Exchange_Gacha)
            {
                UpdateExchangeGacha();
            }

            // The bonus sprite starts hidden and is shown again only when bonus rewards are
            // appended below.
            if (null != bonusSprite)
            {
                bonusSprite.cachedGameObject.SetActive(false);
            }

            // Extra bonus data is handled only for slots that are not disabled and that have a
            // description label and a bonus sprite. A double bonus hands descLabel over to
            // UpdateDoubleBonusTimer. Otherwise the reward texts are appended to the current label
            // text, each after an NGUI colour tag, and any double-bonus countdown left from before
            // is stopped.
            if (null != disableObj && disableObj.activeSelf == false && null != descLabel && null != bonusSprite)
            {
                extraData_ = data_.GetExtraData();

                if (extraData_ != null && extraData_.IsValid() == true)
                {
                    if (extraData_.IsDoubleBonus() == true)
                    {
                        if (doubleBonusTimer == null)
                        {
                            doubleBonusTimer = new ShopTimer();
                        }
                        doubleBonusTimer.Setup(FriendManager.instance.myData.now, extraData_.GetEndDt());
                        isUpdateDoubleBonusTimer = true;
                        UpdateDoubleBonusTimer();
                    }
                    else
                    {
                        StringBuilder stringBuilder = new StringBuilder();
                        ShopItemInfo[] bonuses = extraData_.GetBonuses();
                        // The first bonus decides whether any are shown: when bonuses[0].type is 0
                        // nothing is appended. After a valid first entry, later entries with type
                        // 0 are skipped.
                        if (bonuses[0].type > 0)
                        {
                            stringBuilder.Append(descLabel.text);

                            for (int i = 0; i < bonuses.Length; i++)
                            {
                                if (bonuses[i].type == 0)
                                {
                                    continue;
                                }
                                stringBuilder.Append("[77fff1]");
                                string rewardText = CommonUtil.GetBonusRewardText((REWARD_TYPE)bonuses[i].type, bonuses[i].value, bonuses[i].qty, true);

                                stringBuilder.Append(rewardText);
                            }

                            bonusSprite.cachedGameObject.SetActive(true);
                            descLabel.text = stringBuilder.ToString();
                        }

                        if (doubleBonusTimer != null)
                        {
                            isUpdateDoubleBonusTimer = false;
                            doubleBonusTimer.Setup(0, 0);
                        }
                    }
                }
            }

            // The rate-info button appears only for gacha entries on a slot that is not disabled.
            if (null != buttonPercentInfo && null != disableObj)
            {
                buttonPercentInfo.SetActive(data_.isGachaInfo() && disableObj.activeSelf == false);
            }

            // A gacha-rate event with a description shows its banner and turns on the flag;
            // UpdateTimerGachaRate hides the banner once the event's close time has passed.
            if (null != objectGachaRateEvent && null != labelGachaRateEvent)
            {
                ShopGachaRateData gachaRate = data_.GetGachaRateData();
                if (gachaRate != null && gachaRate.IsValid() == true && !string.IsNullOrEmpty(gachaRate.desc))
                {
                    objectGachaRateEvent.SetActive(true);

                    labelGachaRateEvent.text = gachaRate.desc;

                    isUpdateGachaRateTimer = true;
                }
                else
                {
                    objectGachaRateEvent.SetActive(false);
                }
            }

            // Order matters here. UpdateBonusCntUI and UpdateUIStepUp decide whether bonusObject
            // and StepUpObj are active, and UpdateTextureIcon reads both, so it runs last.
            // UpdateBuyButton runs after the monthly handlers and can override their button and
            // label state. UpdateUIWeekDay runs after the description block and replaces
            // itemDesciption and the shared timer for week-day items.
            UpdateBonusCntUI();
            UpdateBuyButton();
            UpdateLimit(data_);
            UpdateBouns(extraData_, data_);
            UpdateUIStepUp();
            UpdateUIWeekDay();
            UpdateUISequenceItem();
            UpdateTextureIcon(data_);
        }
    }

    /// <summary>
    /// For a limited-count entry, shows limit_sell_cnt minus ShopManager's total sell count,
    /// clamped at 0: limits of 100 and 37 sold give 63, and 100 and 120 give 0. Other entries hide
    /// the object.
    /// </summary>
    private void UpdateLimit(ShopMasterData data_)
    {
        if (null != limitedObj)
        {

            limitedObj.SetActive(false);

            if (data_.isLimitedCntItem() == true)
            {
                int sellCount = ShopManager.GetTotalSellCnt(data_.sn);
                limitedObj.SetActive(true);

                int currentBuy = Mathf.Max(data_.limit_sell_cnt - sellCount, 0);
                UILabel label = limitedObj.GetComponentInChildren<UILabel>();
                if (null != label)
                {
                    label.text = (currentBuy > 0) ? string.Format(Localization.Localize("SHOP53"), currentBuy) : string.Format(Localization.Localize("SHOP53"), currentBuy);
                }
            }
        }
    }

    /// <summary>
    /// Loads "ui/shopItem/&lt;icon&gt;.png" and its "_alpha.png" companion from asset bundles, and
    /// hides the icon when the main texture is missing. The small-icon clip is queued for
    /// ShowIconAnimation only if the slot is active at this point.
    /// </summary>
    private void UpdateTextureIcon(ShopMasterData data_)
    {
        if (null != iconTexture)
        {
            Texture texture = AssetBundleLoader.Load<Texture>("ui/shopItem/" + data_.icon + ".png");

            if (null != texture)
            {
                iconTexture.cachedGameObject.SetActive(true);
                iconTexture.mainTexture = texture;
                iconTexture.alphaTexture = AssetBundleLoader.Load<Texture>("ui/shopItem/" + data_.icon + "_alpha.png");

                if (gameObject.activeSelf == true)
                {
                    nowPlayAnimation = smallIconAniName;
                }

                // Raises the icon to ItemUpIconPosY while either the bonus object or the step-up
                // object is showing; otherwise the current Y is kept.
                Vector3 localPosition = iconTexture.cachedTransform.localPosition;
                localPosition.y = (null != bonusObject && bonusObject.activeSelf == true) || (null != StepUpObj && StepUpObj.activeSelf == true) ? ItemUpIconPosY : localPosition.y;
                iconTexture.cachedTransform.localPosition = localPosition;
            }
            else
            {
                iconTexture.cachedGameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Double-bonus extra data takes priority and shows SHOP67; otherwise the entry's own
    /// bonus_desc is shown, and with neither the bonus object is hidden. The parameters shadow the
    /// fields of the same names, so the values passed in are the ones used.
    /// </summary>
    private void UpdateBouns(ShopExtraData extraData_, ShopMasterData data_)
    {
        if (null != objectBonus && null != labelBonus)
        {
            if (extraData_ != null && extraData_.IsValid() == true && extraData_.IsDoubleBonus() == true)
            {
                objectBonus.SetActive(true);

                labelBonus.text = Localization.Localize("SHOP67");
            }
            else if (string.IsNullOrEmpty(data_.bonus_desc) == false)
            {
                objectBonus.SetActive(true);

                labelBonus.text = data_.bonus_desc;
            }
            else
            {
                objectBonus.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The banner is shown only for sequence-buy items drawn in a normal list, not when SetData was
    /// called from the buy popup.
    /// </summary>
    private void UpdateUISequenceItem()
    {
        if (sequenceItemBanner != null)
        {
            sequenceItemBanner.SetActive(false);

            if (data_.isSequenceBuyItem == true && isCallFromBuyPopup == false)
            {
                sequenceItemBanner.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Exchange-gacha slots hide every price-type sprite and replace the entry name with a fixed
    /// localized title; UpdateBuyButton later replaces the price with the BILLINGPACKAGE03 text.
    /// </summary>
    private void UpdateExchangeGacha()
    {
        for (int i = 0; i < priceTypeSprites.Length; i++)
        {
            if (null != priceTypeSprites[i])
            {
                priceTypeSprites[i].gameObject.SetActive(false);
            }
        }

        if (null != nameLabel)
        {
            nameLabel.text = Localization.Localize("LOBBY_EXCHANGE_SHOP25");
        }
    }

    /// <summary>
    /// Week-day items carry a string of '0' and '1' flags indexed by DayOfWeek, with Sunday at 0.
    /// On an active day the slot shows the week-day banner, points the shared timer at the end of
    /// the current run of active days, and sets a SHOP69 limit line with a countdown. On an
    /// inactive day, or when the string is empty, only the banner is hidden.
    /// </summary>
    private void UpdateUIWeekDay()
    {
        if (data_.is_weekday.IsNullOrEmpty() != true)
        {
            long unixTime = FriendManager.instance.myData.now;
            System.DateTime date = TimerManager.GetLocalDate(unixTime);

            int nowWeekDay = (int)date.DayOfWeek;
            char[] arrWeekDay = data_.is_weekday.ToCharArray();
            int nRemainDay = 0;

            if (arrWeekDay.Length > 0 && arrWeekDay[nowWeekDay] == '1')
            {
                if (null != WeekDayObj)
                {
                    WeekDayObj.SetActive(true);
                }

                // Counts the run of '1' days from today up to Saturday, and never wraps to Sunday.
                // Finding a '0', or passing Saturday, ends the run and takes one off the count. On a Wednesday (3) with
                // "0011100", indexes 3 and 4 give 2 and index 5 brings it back to 1, so one extra
                // day is added to the end time.
                for (int i = nowWeekDay; i <= (int)System.DayOfWeek.Saturday + 1; i++)
                {
                    if (i > (int)System.DayOfWeek.Saturday || arrWeekDay[i] == '0')
                    {
                        nRemainDay--;
                        break;
                    }

                    nRemainDay++;
                }


                if (spotItemTimer == null)
                {
                    spotItemTimer = new ShopTimer();
                }


                // GetTime splits now into day, hour, minute and second, and the differences below
                // are added into diff. At 10:30:15 they are 13, 30 and 45, giving 13*3600 + 30*60
                // + 45 = 48645 seconds.
                int nTempDay = 0;
                int nTempHour = 0;
                int nTempMinute = 0;
                int nTempSec = 0;

                TimerManager.GetTime(unixTime, out nTempDay, out nTempHour, out nTempMinute, out nTempSec);

                nTempHour = 23 - nTempHour;
                nTempMinute = 60 - nTempMinute;
                nTempSec = 60 - nTempSec;


                long diff = (nTempHour * 60 * 60) + (nTempMinute * 60) + nTempSec;
                // remainSec equals diff. The end time is now plus diff plus 86400 seconds for each
                // extra day counted above, and nothing extra is added when nRemainDay is 0.
                long remainSec = unixTime + diff - unixTime;
                long endTime = unixTime + remainSec + (nRemainDay > 0 ? (86400 * nRemainDay) : 0);

                spotItemTimer.Setup(unixTime, endTime);


                // The title key is WEEKDAY_ITEM_TITLE followed by the day number, from 0 for
                // Sunday to 6 for Saturday.
                if (null != WeekDayTitleLabel)
                {
                    WeekDayTitleLabel.text = Localization.Localize("WEEKDAY_ITEM_TITLE" + nowWeekDay);
                }


                // itemDesciption is replaced with the week-day limit line, which
                // UpdateUIWeekDayTimer puts before the countdown.
                System.Text.StringBuilder stringBuf = new System.Text.StringBuilder(128);
                stringBuf.AppendFormat(Localization.Localize("SHOP69"), data_.GetAbleLimitedPeriodBuyCount(), data_.limit_period_buy_count);

                itemDesciption = stringBuf.ToString();

                UpdateUIWeekDayTimer();
            }
            else
            {
                if (null != WeekDayObj)
                {
                    WeekDayObj.SetActive(false);
                }
            }
        }
        else
        {
            if (null != WeekDayObj)
            {
                WeekDayObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Rebuilds descLabel from itemDesciption plus a SHOP60 countdown, adding a newline only when
    /// the base text is not empty, and keeps its flag on while time remains. At zero it clears the
    /// flag and calls RefreshTab. spotItemTimer is read without a null check, so UpdateUIWeekDay
    /// must have created it first.
    /// </summary>
    private void UpdateUIWeekDayTimer()
    {
        if (null != descLabel)
        {
            int nauseaTime = spotItemTimer.UpdateChargeTimer();

            if (nauseaTime > 0)
            {
                isWeekDayTimer = true;

                System.Text.StringBuilder stringBuf = new System.Text.StringBuilder(256);
                stringBuf.Append(itemDesciption);
                if( !string.IsNullOrEmpty(stringBuf.ToString()) )
                {
                    stringBuf.Append("\n");
                }
                stringBuf.AppendFormat(Localization.Localize("SHOP60"), TimerManager.GetShortKoreanTimeString(nauseaTime));

                descLabel.text = stringBuf.ToString();
            }
            else
            {
                isWeekDayTimer = false;

                RefreshTab();
            }
        }
    }

    /// <summary>
    /// When the entry has step-up data, shows the step-up object, saves the step-up order and loads
    /// "ui/shopItem/&lt;strfilename&gt;.png" with its "_alpha.png" into StepUpTexture; a missing
    /// texture leaves StepUpTexture as it was. The first countdown text is written right away
    /// through UpdateStepUpTimer.
    /// </summary>
    private void UpdateUIStepUp()
    {
        if (null != StepUpObj)
        {
            ShopStepUpData StepUpData = data_.GetStepUpData();

            if (StepUpData != null)
            {
                StepUp_Oder = StepUpData.orde;


                StepUpObj.SetActive(true);


                StepUpCountList StepUpRWData = data_.GetStepUpRewardData(StepUpData, 0);

                System.Text.StringBuilder stringBuf01 = new System.Text.StringBuilder(128);
                System.Text.StringBuilder stringBuf02 = new System.Text.StringBuilder(128);

                stringBuf01.AppendFormat("ui/shopItem/{0}{1}", StepUpData.strfilename, ".png");
                stringBuf02.AppendFormat("ui/shopItem/{0}{1}", StepUpData.strfilename, "_alpha.png");

                Texture texture = AssetBundleLoader.Load<Texture>(stringBuf01.ToString());

                if (null != texture)
                {
                    StepUpTexture.cachedGameObject.SetActive(true);
                    StepUpTexture.mainTexture = texture;
                    StepUpTexture.alphaTexture = AssetBundleLoader.Load<Texture>(stringBuf02.ToString());
                }
                UpdateStepUpTimer();
            }
            else
            {
                StepUpObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Looks up the step-up data by the saved order. While seconds remain, StepUpLabel shows SHOP85
    /// with the remaining time and the flag stays on; at zero the flag is cleared and RefreshTab
    /// reloads the shop. If the lookup returns null, nothing changes, including the flag.
    /// </summary>
    private void UpdateStepUpTimer()
    {
        ShopStepUpData StepUpData = data_.GetStepUpData(StepUp_Oder);

        if (StepUpData != null)
        {
            if (StepUpData.GetCloseRemainSec() > 0)
            {
                ShopBuyUserInfo shopUserData = ShopManager.GetShopBuyUserInfo(StepUpData.shop_sn);


                System.Text.StringBuilder stringBuf = new System.Text.StringBuilder(256);
                stringBuf.AppendFormat(Localization.Localize("SHOP85"), TimerManager.GetShortKoreanTimeString(StepUpData.GetCloseRemainSec()));

                StepUpLabel.text = stringBuf.ToString();

                isStepUpTimer = true;
            }
            else
            {
                isStepUpTimer = false;

                RefreshTab();
            }
        }
    }

    /// <summary>
    /// DailyBoxExp is locked with DAILYBOX_LOCK_MSG while the player's stage is below 60112. A
    /// sequence package that is no longer valid shows the purchase-complete mark. A valid one for
    /// which ShopManager returns no sequence list shows the needs-previous-purchase notice. Both
    /// labels are taken with GetComponentInChildren and used without a null check.
    /// </summary>
    void UpdateUIBuyPossiable()
    {
        if (data_.GetItemType() == ITEM_TYPE_INDEX.DailyBoxExp && FriendManager.instance.myData.stage < 60112)
        {
            if (null != disableObj)
            {
                disableObj.SetActive(true);
                disableObj.GetComponentInChildren<UILabel>().text = Localization.LocalizeStatic("DAILYBOX_LOCK_MSG");
            }

        }
        else if (data_.GetItemType() == ITEM_TYPE_INDEX.SequencePakage)
        {
            System.Collections.Generic.List<int> sequenceItemList = ShopManager.instance.GetDicSequenceItemKeyToList(data_.sn);

            if (data_.IsValid() == false)
            {
                shopBuyComplete.SetActive(true);
            }
            else if (data_.IsValid() == true && sequenceItemList == null && null != needBuyPrevItem)
            {
                needBuyPrevItem.SetActive(true);
                needBuyPrevItem.GetComponentInChildren<UILabel>().text = Localization.Localize("SHOPBUYSEQUENCE_NOT_POSSIABLE");
            }
        }
    }

    /// <summary>
    /// Elapses the monthly shop timer first so that distanceTime is current. While time remains,
    /// buying is locked, labelBuyFree is shown to carry the countdown, the price and its type
    /// sprite are hidden, and the countdown flag starts. At zero the normal price display returns.
    /// idx is GetPriceTypeIndex minus 1 and is bounds-checked before use.
    /// </summary>
    void UpdateUIForMonthlyShopItem()
    {
        TimerManager.instance.monthlyShopItemTimerData.Elapse();

        int idx = GetPriceTypeIndex(data_.GetPriceType()) - 1;

        if (TimerManager.instance.monthlyShopItemTimerData.distanceTime > 0f)
        {
            if (null != buttonBuy)
            {
                buttonBuy.isEnabled = false;
            }

            if (null != labelBuyFree)
            {
                labelBuyFree.gameObject.SetActive(true);
            }

            if (null != priceLabel)
            {
                priceLabel.gameObject.SetActive(false);
            }

            if (0 <= idx && priceTypeSprites.Length > idx && null != priceTypeSprites[idx])
            {
                priceTypeSprites[idx].gameObject.SetActive(false);
            }

            isMonthlyShopItemUpdateTimer = true;
            UpdateTimerForMonthlyShopItem();
        }
        else
        {
            if (null != buttonBuy)
            {
                buttonBuy.isEnabled = true;
            }

            if (null != labelBuyFree)
            {
                labelBuyFree.gameObject.SetActive(false);
            }

            if (null != priceLabel)
            {
                priceLabel.gameObject.SetActive(true);
            }

            if (0 <= idx && priceTypeSprites.Length > idx && null != priceTypeSprites[idx])
            {
                priceTypeSprites[idx].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Picks the timer by billing code: the two newtranscendence codes read
    /// monthlyMaterial28TimerData, and transcendence_sub reads monthlyMaterialTimerData. Any other
    /// code leaves distanceTime at 0, so the item stays buyable. Only monthlyMaterialTimerData is
    /// elapsed here. The lock holds while more than one TimeConst.SecPerDay remains.
    /// </summary>
    void UpdateUIForMonthlyMaterial()
    {
        if (data_ != null)
        {
            TimerManager.instance.monthlyMaterialTimerData.Elapse();

            int idx = GetPriceTypeIndex(data_.GetPriceType()) - 1;

            float distanceTime = 0f;

            if (data_.billing_code.Equals("newtranscendence_sub") == true || data_.billing_code.Equals("newtranscendence_sub_dis") == true)
            {
                distanceTime = TimerManager.instance.monthlyMaterial28TimerData.distanceTime;
            }
            else if (data_.billing_code.Equals("transcendence_sub") == true)
            {
                distanceTime = TimerManager.instance.monthlyMaterialTimerData.distanceTime;
            }

            if (distanceTime > TimeConst.SecPerDay)
            {
                if (null != buttonBuy)
                {
                    buttonBuy.isEnabled = false;
                }

                if (null != labelBuyFree)
                {
                    labelBuyFree.gameObject.SetActive(true);
                }

                if (null != priceLabel)
                {
                    priceLabel.gameObject.SetActive(false);
                }

                if (0 <= idx && priceTypeSprites.Length > idx && null != priceTypeSprites[idx])
                {
                    priceTypeSprites[idx].gameObject.SetActive(false);
                }

                isMonthlyMaterialUpdateTimer = true;
                UpdateTimerForMonthlyMaterial();
            }
            else
            {
                if (null != buttonBuy)
                {
                    buttonBuy.isEnabled = true;
                }

                if (null != labelBuyFree)
                {
                    labelBuyFree.gameObject.SetActive(false);
                }

                if (null != priceLabel)
                {
                    priceLabel.gameObject.SetActive(true);
                }

                if (0 <= idx && priceTypeSprites.Length > idx && null != priceTypeSprites[idx])
                {
                    priceTypeSprites[idx].gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// The lock applies only to the entry whose sn is CommonData.AutoEnchantCharSN. The remaining
    /// time comes from the free timer and falls back to the monthly timer once the free one is at
    /// or below 0. When unlocked, labelBuyFree or priceLabel is shown depending on whether the
    /// price type is FREE.
    /// </summary>
    void UpdateUIForAutoEnchantItem()
    {
        if (data_ != null)
        {
            TimerManager.instance.FreeAutoEnchantTimer.Elapse();

            int idx = GetPriceTypeIndex(data_.GetPriceType()) - 1;

            float remainTime = TimerManager.instance.FreeAutoEnchantTimer.remainTime;

            if (remainTime <= 0f)
            {
                remainTime = TimerManager.instance.MonthlyAutoEnchantTimer.remainTime;
            }

            if (data_.sn == CommonData.AutoEnchantCharSN && remainTime > 0f)
            {
                if (null != buttonBuy)
                {
                    buttonBuy.isEnabled = false;
                }

                if (null != labelBuyFree)
                {
                    labelBuyFree.gameObject.SetActive(true);
                }

                if (null != priceLabel)
                {
                    priceLabel.gameObject.SetActive(false);
                }

                if (0 <= idx && priceTypeSprites.Length > idx && null != priceTypeSprites[idx])
                {
                    priceTypeSprites[idx].gameObject.SetActive(false);
                }

                isMonthlyFreeAutoEnchantUpdateTimer = true;
                UpdateTimerForAutoEnchantCharItem();
            }
            else
            {
                if (null != buttonBuy)
                {
                    buttonBuy.isEnabled = true;
                }

                if (null != labelBuyFree)
                {
                    labelBuyFree.gameObject.SetActive(data_.GetPriceType() == ITEM_PRICE_TYPE.FREE);
                }

                if (null != priceLabel)
                {
                    priceLabel.gameObject.SetActive(!(data_.GetPriceType() == ITEM_PRICE_TYPE.FREE));
                }

                if (0 <= idx && priceTypeSprites.Length > idx && null != priceTypeSprites[idx])
                {
                    priceTypeSprites[idx].gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Uses the same lock rule as the monthly material item, with the time taken from
    /// GetMonthlyDistTime. The unlocked branch always shows the price label and hides labelBuyFree,
    /// even for FREE prices.
    /// </summary>
    void UpdateUIForMonthlyCristal()
    {
        if (data_ != null)
        {
            float distanceTime = GetMonthlyDistTime();
            int idx = GetPriceTypeIndex(data_.GetPriceType()) - 1;

            if (distanceTime > TimeConst.SecPerDay)
            {
                if (null != buttonBuy)
                {
                    buttonBuy.isEnabled = false;
                }

                if (null != labelBuyFree)
                {
                    labelBuyFree.gameObject.SetActive(true);
                }

                if (null != priceLabel)
                {
                    priceLabel.gameObject.SetActive(false);
                }

                if (0 <= idx && priceTypeSprites.Length > idx && null != priceTypeSprites[idx])
                {
                    priceTypeSprites[idx].gameObject.SetActive(false);
                }

                isMonthlyCristalUpdateTimer = true;
                UpdateTimerForMonthlyCristal();
            }
            else
            {
                if (null != buttonBuy)
                {
                    buttonBuy.isEnabled = true;
                }

                if (null != labelBuyFree)
                {
                    labelBuyFree.gameObject.SetActive(false);
                }

                if (null != priceLabel)
                {
                    priceLabel.gameObject.SetActive(true);
                }

                if (0 <= idx && priceTypeSprites.Length > idx && null != priceTypeSprites[idx])
                {
                    priceTypeSprites[idx].gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Same as the crystal handler, except that an unlocked FREE entry shows labelBuyFree instead
    /// of the price.
    /// </summary>
    void UpdateUIForMonthlyAdvBoost()
    {
        if (data_ != null)
        {
            float distanceTime = GetMonthlyDistTime();
            int idx = GetPriceTypeIndex(data_.GetPriceType()) - 1;

            if (distanceTime > TimeConst.SecPerDay)
            {
                if (null != buttonBuy)
                {
                    buttonBuy.isEnabled = false;
                }

                if (null != labelBuyFree)
                {
                    labelBuyFree.gameObject.SetActive(true);
                }

                if (null != priceLabel)
                {
                    priceLabel.gameObject.SetActive(false);
                }

                if (0 <= idx && priceTypeSprites.Length > idx && null != priceTypeSprites[idx])
                {
                    priceTypeSprites[idx].gameObject.SetActive(false);
                }

                isMonthlyAdvBoostUpdateTimer = true;
                UpdateTimerForMonthlyAdvBoost();
            }
            else
            {
                if (null != buttonBuy)
                {
                    buttonBuy.isEnabled = true;
                }

                if (null != labelBuyFree)
                {
                    labelBuyFree.gameObject.SetActive(data_.GetPriceType() == ITEM_PRICE_TYPE.FREE);
                }

                if (null != priceLabel)
                {
                    priceLabel.gameObject.SetActive(!(data_.GetPriceType() == ITEM_PRICE_TYPE.FREE));
                }

                if (0 <= idx && priceTypeSprites.Length > idx && null != priceTypeSprites[idx])
                {
                    priceTypeSprites[idx].gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Shows the bonus-count block for entries with bonus_buy_count above 0 when its label and
    /// description object are assigned. diffCount is the entry's bonus_buy_count minus the
    /// player's, so 5 and 3 give 2, shown through SHOP76 with the description object. A difference
    /// of exactly 1 shows SHOP75 and hides the description object. With no purchase info for the
    /// player, the block is shown but its labels are left unchanged.
    /// </summary>
    void UpdateBonusCntUI()
    {
        if (data_ != null)
        {
            if (bonusObject != null)
            {
                bonusObject.SetActive(false);
            }

            bool isBonus = data_.bonus_buy_count > 0;
            if (isBonus && null != bonusCntLabel && null != bonusCntDescObj)
            {
                if (bonusObject != null)
                {
                    bonusObject.SetActive(true);
                }

                ShopBuyUserInfo shopInfo = ShopManager.GetShopBuyUserInfo(data_.sn);

                if (shopInfo != null)
                {
                    var diffCount = data_.bonus_buy_count - shopInfo.bonus_buy_count;

                    if (diffCount == 1)
                    {
                        bonusCntDescObj.SetActive(false);
                        bonusCntLabel.text = Localization.Localize("SHOP75");
                    }
                    else
                    {
                        bonusCntDescObj.SetActive(true);
                        bonusCntLabel.text = string.Format(Localization.Localize("SHOP76"), diffCount);
                    }

                    if (bonusInfoLabel != null)
                    {
                        bonusInfoLabel.text = data_.description;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets up the buy area in three tiers. First, a balloon message for grow packages whose
    /// mission has started, or for monthly premium or magical packages whose timer is still
    /// running. Second, the exchange-gacha text. Otherwise the price, free or cooldown text is
    /// chosen from IsCanBuy and GetRemainSec, followed by the VIP and guild-level locks.
    /// </summary>
    void UpdateBuyButton()
    {
        if ( data_ != null )
        {
            if ( spriteNewIcon != null )
            {
                spriteNewIcon.gameObject.SetActive(false);
            }

            StringBuilder balloonLabel = new StringBuilder(32);
            if ( data_.isGrowPackage == true && MissionManager.CheckGrowPackageStartMission(data_.sn) == true )
            {
                balloonLabel.Append("SHOP_BUY_MISSION_REWARD");
            }
            else if ( data_.isMonthlyPremium == true && TimerManager.instance.MonthlyPremium700Timer.IsTimeEnd() == false ) {
                balloonLabel.Append("PREMIUM_PACKAGE_APPLY");
            }
            else if ( data_.isMonthlyMagical == true && TimerManager.instance.MonthlyMagical165Timer.IsTimeEnd() == false ) {
                balloonLabel.Append("MONTHLY_MAGICAL_APPLY");
            }

            // Every key appended above is longer than five characters and nothing else is
            // appended, so this check is true exactly when one of the three balloon cases matched.
            if ( 5 < balloonLabel.Length )
            {
                if ( null != buttonBuy )
                {
                    buttonBuy.isEnabled = true;
                }

                if ( null != labelBuyFree )
                {
                    labelBuyFree.gameObject.SetActive(true);
                    labelBuyFree.text = Localization.Localize(balloonLabel.ToString());
                }

                if ( null != priceLabel )
                {
                    priceLabel.gameObject.SetActive(false);
                }

                for ( int i = 0; i < priceTypeSprites.Length; i++ )
                {
                    if ( null != priceTypeSprites[i] )
                    {
                        priceTypeSprites[i].gameObject.SetActive(false);
                    }
                }

                // For the mission-reward balloon, the new icon follows
                // MissionManager.CheckGrowPackageMissionReward for this sn.
                if (balloonLabel.ToString().Equals("SHOP_BUY_MISSION_REWARD") && null != spriteNewIcon)
                {
                    spriteNewIcon.gameObject.SetActive(MissionManager.CheckGrowPackageMissionReward(data_.sn));
                }
            }
            else if (data_.GetItemType() == ITEM_TYPE_INDEX.Exchange_Gacha)
            {
                if (null != labelBuyFree)
                {
                    labelBuyFree.gameObject.SetActive(true);
                    labelBuyFree.text = Localization.Localize("BILLINGPACKAGE03");
                }

                if (null != priceLabel)
                {
                    priceLabel.gameObject.SetActive(false);
                }
            }
            else
            {
                // The button state follows IsCanBuy; UpdatePriceUI then shows either the free
                // label or the price with only the matching type sprite.
                bool isFree = data_.GetPriceType() == ITEM_PRICE_TYPE.FREE;

                if (null != buttonBuy)
                {
                    buttonBuy.isEnabled = data_.IsCanBuy();
                }

                UpdatePriceUI(isFree);

                if (data_.IsCanBuy() == false)
                {
                    // Blocked with time left means a cooldown. The price parts are hidden,
                    // labelBuyFree shows DAILYBOX_FREE_BUY_NOT_YET with the remaining time, and
                    // isUpdateTimer keeps UpdateTimer rewriting that text.
                    if (data_.GetRemainSec() > 0)
                    {
                        for (int i = 0; i < priceTypeSprites.Length; i++)
                        {
                            if (null != priceTypeSprites[i])
                            {
                                priceTypeSprites[i].gameObject.SetActive(false);
                            }
                        }

                        for (int i = 0; i < discount.Length; i++)
                        {
                            if (null != discount[i])
                            {
                                discount[i].SetActive(false);
                            }
                        }

                        if (null != priceLabel)
                        {
                            priceLabel.gameObject.SetActive(false);
                        }

                        if (null != labelBuyFree)
                        {
                            labelBuyFree.gameObject.SetActive(true);
                            labelBuyFree.text = string.Format(Localization.Localize("DAILYBOX_FREE_BUY_NOT_YET"), CommonUtil.GetTimeString(data_.GetRemainSec()));
                        }

                        isUpdateTimer = true;
                        UpdateTimer();
                    }
                    else
                    {
                        // Blocked with no time left: limited-count items show
                        // DAILYBOX_FREE_BUY_MAX when sold out and SHOP35 otherwise, in place of
                        // the price, and free items show DAILYBOX_FREE_BUY_MAX. In both cases
                        // UI_MSG_NEW_UPDATE is sent.
                        if (data_.isLimitedCntItem() == true)
                        {
                            UpdatePriceUI(true);

                            if (null != labelBuyFree)
                            {
                                if (data_.IsLimitedSellEnd() == true)
                                {
                                    labelBuyFree.text = Localization.Localize("DAILYBOX_FREE_BUY_MAX");
                                }
                                else
                                {
                                    labelBuyFree.text = Localization.Localize("SHOP35");
                                }
                            }
                        }
                        else if (isFree == true && null != labelBuyFree)
                        {
                            labelBuyFree.text = Localization.Localize("DAILYBOX_FREE_BUY_MAX");                            
                        }

                        GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
                    }
                }
                else if (isFree == true && null != labelBuyFree)
                {
                    labelBuyFree.text = Localization.Localize("DAILYBOX_FREE_BUY");
                }

                // These locks run only when nothing earlier has disabled the slot. The VIP test
                // locks while vip_limit is above 0 and MonthlyPremium700Timer has ended, and the
                // guild test locks when guild_shop_buy is above the guild's shop_level.
                if (null != disableObj && disableObj.activeSelf == false)
                {
                    bool isDisable = 0 < data_.vip_limit && TimerManager.instance.MonthlyPremium700Timer.IsTimeEnd() == true ? true : false;
                    
                    disableObj.SetActive(isDisable);
                    if ( isDisable == true )
                    {
                        var disableLabel = disableObj.GetComponentInChildren<UILabel>();
                        if ( null != disableLabel )
                        {
                            disableLabel.text = string.Format(Localization.Localize("VIPSYSTEM10"), data_.vip_limit);
                        }
                    }

                    isDisable = data_.guild_shop_buy > FriendManager.instance.myData.guildData.shop_level;
                    disableObj.SetActive(isDisable);
                    if (isDisable == true)
                    {
                        var disableLabel = disableObj.GetComponentInChildren<UILabel>();
                        if (null != disableLabel)
                        {
                            disableLabel.text = string.Format(Localization.Localize("GUILD_SHOP17"), data_.guild_shop_buy);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// For a free entry, shows labelBuyFree and hides the price label and every type sprite.
    /// Otherwise it shows the price label with only the sprite at index GetPriceTypeIndex - 1, so
    /// RUBY (8) lights index 7.
    /// </summary>
    private void UpdatePriceUI(bool isFree)
    {
        if (data_ != null)
        {
            if (null != labelBuyFree)
            {
                labelBuyFree.gameObject.SetActive(isFree);
            }

            if (null != priceLabel)
            {
                priceLabel.gameObject.SetActive(!isFree);
            }

            for (int i = 0; i < priceTypeSprites.Length; i++)
            {
                if (null != priceTypeSprites[i])
                {
                    if (isFree == true)
                    {
                        priceTypeSprites[i].gameObject.SetActive(false);
                    }
                    else
                    {
                        priceTypeSprites[i].gameObject.SetActive(i + 1 == GetPriceTypeIndex(data_.GetPriceType()));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tick for a cooldown. While seconds remain, the label shows the time left, or SHOP35 when the
    /// week-day banner is active in the hierarchy.
    /// </summary>
    void UpdateTimer()
    {
        if (data_ != null)
        {
            if (data_.GetRemainSec() > 0)
            {
                if (null != labelBuyFree)
                {
                    if ( null != WeekDayObj && WeekDayObj.activeInHierarchy == true )
                    {
                        labelBuyFree.text = Localization.Localize("SHOP35");
                    }
                    else
                    {
                        labelBuyFree.text = string.Format(Localization.Localize("DAILYBOX_FREE_BUY_NOT_YET"), CommonUtil.GetTimeString(data_.GetRemainSec()));
                    }
                }
            }
            else
            {
                // Once the cooldown reaches zero, the ShopManager timer for this item stops and
                // the shop event data is requested again. isUpdateTimer is cleared here, so the
                // request and the handler are added once.
                ShopManager.StopTimerWithKey(data_.sn);
                isUpdateTimer = false;
                ShopManager.instance.OnSuccessResponseEvent += OnSuccessResponseEvent;
                ShopManager.instance.RequestShopEvent_Refresh();
            }
        }
    }

    /// <summary>
    /// Countdown for the monthly shop item: shows MONTHLYSHOPITEM02 with the time left and keeps
    /// buying locked. At zero, UpdateUIForMonthlyShopItem restores the price and the flag is
    /// cleared.
    /// </summary>
    void UpdateTimerForMonthlyShopItem()
    {
        TimerManager.instance.monthlyShopItemTimerData.Elapse();
        float distanceTime = TimerManager.instance.monthlyShopItemTimerData.distanceTime;

        if (distanceTime > 0f)
        {
            if (null != buttonBuy)
            {
                buttonBuy.isEnabled = false;
            }

            if (null != labelBuyFree)
            {
                labelBuyFree.text = string.Format(Localization.Localize("MONTHLYSHOPITEM02"), TimerManager.GetVeryShortKoreanTimeString(distanceTime));
            }
        }
        else
        {
            UpdateUIForMonthlyShopItem();
            isMonthlyShopItemUpdateTimer = false;
        }
    }

    /// <summary>
    /// Picks the timer using ShopManager.GetMonthlyItemType: MonthlyCristal_1 and AdvBoost each
    /// elapse and read their own timer. Any other type returns 0, which callers treat as unlocked.
    /// </summary>
    float GetMonthlyDistTime()
    {
        float distTime = 0f;

        MONTHLY_ITEM_TYPE eMonthlyItemType = ShopManager.GetMonthlyItemType(data_);        
        if (MONTHLY_ITEM_TYPE.MonthlyCristal_1 == eMonthlyItemType)
        {
            TimerManager.instance.monthlyCristalTimerData1.Elapse();
            distTime = TimerManager.instance.monthlyCristalTimerData1.distanceTime;
        }
        else if (MONTHLY_ITEM_TYPE.AdvBoost == eMonthlyItemType)
        {
            TimerManager.instance.monthlyAdvBoostTimerData.Elapse();
            distTime = TimerManager.instance.monthlyAdvBoostTimerData.distanceTime;
        }

        return distTime;
    }

    /// <summary>
    /// The label shows distanceTime minus one TimeConst.SecPerDay. Once less than that remains,
    /// UpdateUIForMonthlyMaterial unlocks buying and the flag is cleared.
    /// </summary>
    void UpdateTimerForMonthlyMaterial()
    {
        TimerManager.instance.monthlyMaterialTimerData.Elapse();

        float distanceTime = 0;

        if (data_.billing_code.Equals("newtranscendence_sub") == true || data_.billing_code.Equals("newtranscendence_sub_dis") == true)
        {
            distanceTime = TimerManager.instance.monthlyMaterial28TimerData.distanceTime;
        }
        else if (data_.billing_code.Equals("transcendence_sub") == true)
        {
            distanceTime = TimerManager.instance.monthlyMaterialTimerData.distanceTime;
        }


        if (distanceTime >= TimeConst.SecPerDay)
        {
            if (null != buttonBuy)
            {
                buttonBuy.isEnabled = false;
            }

            if (null != labelBuyFree)
            {
                labelBuyFree.text = string.Format(Localization.Localize("MONTHLYSHOPITEM02"), TimerManager.GetVeryShortKoreanTimeString(distanceTime - TimeConst.SecPerDay));
            }
        }
        else
        {
            UpdateUIForMonthlyMaterial();
            isMonthlyMaterialUpdateTimer = false;
        }
    }

    /// <summary>
    /// Elapses both auto-enchant timers and picks the remaining time the same way
    /// UpdateUIForAutoEnchantItem does. At a day or more, the label uses the very short time
    /// string; below a day it uses the hour-minute string.
    /// </summary>
    void UpdateTimerForAutoEnchantCharItem()
    {
        TimerManager.instance.FreeAutoEnchantTimer.Elapse();
        TimerManager.instance.MonthlyAutoEnchantTimer.Elapse();

        float remainTime = TimerManager.instance.FreeAutoEnchantTimer.remainTime;

        if (remainTime <= 0f)
        {
            remainTime = TimerManager.instance.MonthlyAutoEnchantTimer.remainTime;
        }

        if (data_.sn == CommonData.AutoEnchantCharSN && remainTime > 0f)
        {
            if (null != buttonBuy)
            {
                buttonBuy.isEnabled = false;
            }

            if (null != labelBuyFree)
            {
                if (remainTime >= TimeConst.SecPerDay)
                {
                    labelBuyFree.text = string.Format(Localization.Localize("MONTHLYSHOPITEM02"), TimerManager.GetVeryShortKoreanTimeString(remainTime));
                }
                else
                {
                    labelBuyFree.text = string.Format(Localization.Localize("MONTHLYSHOPITEM02"), TimerManager.GetHourMinuteTimeString(remainTime, true));
                }
            }
        }
        else
        {
            UpdateUIForAutoEnchantItem();
            isMonthlyFreeAutoEnchantUpdateTimer = false;
        }
    }

    /// <summary>
    /// Uses GetMonthlyDistTime, like the unlock check, and, like the material countdown, shows the
    /// time above one SecPerDay.
    /// </summary>
    void UpdateTimerForMonthlyCristal()
    {
        float distanceTime = GetMonthlyDistTime();

        if (distanceTime >= TimeConst.SecPerDay)
        {
            if (null != buttonBuy)
            {
                buttonBuy.isEnabled = false;
            }

            if (null != labelBuyFree)
            {
                labelBuyFree.text = string.Format(Localization.Localize("MONTHLYSHOPITEM02"), TimerManager.GetVeryShortKoreanTimeString(distanceTime - TimeConst.SecPerDay));
            }
        }
        else
        {
            UpdateUIForMonthlyCristal();
            isMonthlyCristalUpdateTimer = false;
        }
    }

    /// <summary>
    /// Same countdown as the crystal item, ending in UpdateUIForMonthlyAdvBoost.
    /// </summary>
    void UpdateTimerForMonthlyAdvBoost()
    {
        float distanceTime = GetMonthlyDistTime();

        if (distanceTime >= TimeConst.SecPerDay)
        {
            if (null != buttonBuy)
            {
                buttonBuy.isEnabled = false;
            }

            if (null != labelBuyFree)
            {
                labelBuyFree.text = string.Format(Localization.Localize("MONTHLYSHOPITEM02"), TimerManager.GetVeryShortKoreanTimeString(distanceTime - TimeConst.SecPerDay));
            }
        }
        else
        {
            UpdateUIForMonthlyAdvBoost();
            isMonthlyAdvBoostUpdateTimer = false;
        }
    }

    /// <summary>
    /// Only watches for the end. The banner text set in UpdateUI is not updated on each tick, and a
    /// missing or closed rate event hides the banner and clears the flag.
    /// </summary>
    void UpdateTimerGachaRate()
    {
        ShopGachaRateData gachaRate = data_.GetGachaRateData();

        if (gachaRate == null || gachaRate.GetCloseRemainSec() <= 0)
        {
            isUpdateGachaRateTimer = false;

            if (null != objectGachaRateEvent)
            {
                objectGachaRateEvent.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Reads the seconds left from the shared timer, using 0 when there is no timer. At 0 the flag
    /// is cleared, and an exchange-gacha slot reloads through RefreshTab. descLabel is rewritten on
    /// every call: itemDesciption first, then, while time remains, a newline if needed and
    /// LOBBY_EXCHANGE_SHOP26 or SHOP60 with the time.
    /// </summary>
    void UpdateTimerSpotItem()
    {
        int nRemainTime = 0;

        if (spotItemTimer != null)
        {
            nRemainTime = spotItemTimer.UpdateChargeTimer();
        }

        if (0 >= nRemainTime)
        {
            isUpdateSpotItemTimer = false;

            if (data_.GetItemType() == ITEM_TYPE_INDEX.Exchange_Gacha)
            {
                RefreshTab();
            }
        }

        if (null != descLabel)
        {
            System.Text.StringBuilder stringBuf = new System.Text.StringBuilder(256);
            stringBuf.Append(itemDesciption);

            if (0 < nRemainTime)
            {
                if (!string.IsNullOrEmpty(stringBuf.ToString()))
                {
                    stringBuf.Append("\n");
                }

                if (data_.GetItemType() == ITEM_TYPE_INDEX.Exchange_Gacha)
                {
                    stringBuf.AppendFormat(Localization.Localize("LOBBY_EXCHANGE_SHOP26"), TimerManager.GetShortKoreanTimeString(nRemainTime));
                }
                else
                {
                    stringBuf.AppendFormat(Localization.Localize("SHOP60"), TimerManager.GetShortKoreanTimeString(nRemainTime));
                }
            }

            descLabel.text = stringBuf.ToString();
        }
    }

    /// <summary>
    /// The label is replaced rather than appended to: it gets SHOP66 with the received count, max
    /// count and time left, or an empty string once the timer reaches 0. nRecvCnt is
    /// plus_max_recv_cnt minus the plusBonusList value for the item, floored at 0, so 3 and 1 give
    /// 2. Without event data or a list entry, both counts stay 0.
    /// </summary>
    void UpdateDoubleBonusTimer()
    {
        if (extraData_ == null)
        {
            extraData_ = data_.GetExtraData();
        }

        int nRemainTime = 0;
        if (doubleBonusTimer != null)
        {
            nRemainTime = doubleBonusTimer.UpdateChargeTimer();
        }

        if (0 >= nRemainTime)
        {
            isUpdateDoubleBonusTimer = false;
        }

        if (null != descLabel && extraData_ != null)
        {
            int nRecvCnt = 0;
            int nMaxCnt = 0;

            ShopEventData shopEventData = ShopManager.instance._shopEventData;
            if (shopEventData != null && shopEventData.plusBonusList.ContainsKey(extraData_.item_sn) == true)
            {
                nMaxCnt = extraData_.plus_max_recv_cnt;
                nRecvCnt = nMaxCnt - shopEventData.plusBonusList[extraData_.item_sn];
                nRecvCnt = Mathf.Max(nRecvCnt, 0);
            }

            System.Text.StringBuilder stringBuf = new System.Text.StringBuilder(256);

            if (0 < nRemainTime)
            {
                stringBuf.AppendFormat(Localization.Localize("SHOP66"), nRecvCnt, nMaxCnt, TimerManager.GetShortKoreanTimeString(nRemainTime));
            }

            descLabel.text = stringBuf.ToString();
        }
    }

    /// <summary>
    /// Reads the free special gacha entry rather than data_, and shows that entry's remaining
    /// seconds and limit_period_buy_count through SHOP86. At 0 seconds the label is emptied but the
    /// flag stays on. If the entry is missing, the label is cleared and the flag is turned off.
    /// </summary>
    void UpdateDailySpecialGachaTimer()
    {
        ShopMasterData shopMasterData = ShopManager.instance.MasterTable.GetData(CommonData.SpecialFreeGachaSN);
        if (shopMasterData != null)
        {
            float remainTime = shopMasterData.GetRemainSec();
            System.Text.StringBuilder stringBuf = new System.Text.StringBuilder(256);

            if (0f < remainTime)
            {
                stringBuf.AppendFormat(Localization.Localize("SHOP86"), TimerManager.GetDayGourMinuteTimeString(remainTime, true), shopMasterData.limit_period_buy_count);
            }

            descLabel.text = stringBuf.ToString();
        }
        else
        {
            descLabel.text = string.Empty;
            isDailySpecialGachaTimer = false;
        }
    }

    /// <summary>
    /// A sequence-buy item opens the continuity popup for this sn unless the popup is already open,
    /// in which case the purchase goes straight to ShopBuyClient. Other items always buy directly,
    /// with this slot as the result listener.
    /// </summary>
    void Buy()
    {
        if (data_.isSequenceBuyItem == true)
        {
            if (AbstractPopupUI<ShopBuyContinuityPopup>.IsShow() == false)
            {
                ShopBuyContinuityPopup.Show(data_.sn);
            }
            else
            {
                Monster.TManager<ShopBuyClient>.Instance.Buy(data_, this);
            }
        }
        else
        {
            Monster.TManager<ShopBuyClient>.Instance.Buy(data_, this);
        }
    }

    /// <summary>
    /// Maps a price type to a 1-based position in priceTypeSprites: KRW 4, USD 5, RAID 6, KEY and
    /// MILEAGE both 7, RUBY 8, GUILD_RUBY 9. Any other type uses its enum value. Callers subtract 1
    /// to get the array index.
    /// </summary>
    int GetPriceTypeIndex(ITEM_PRICE_TYPE priceType)
    {
        if (priceType == ITEM_PRICE_TYPE.CURRENCY_KRW)
        {
            return 4;
        }

        if (priceType == ITEM_PRICE_TYPE.CURRENCY_USD)
        {
            return 5;
        }

        if (priceType == ITEM_PRICE_TYPE.RAID)
        {
            return 6;
        }

        if (priceType == ITEM_PRICE_TYPE.KEY)
        {
            return 7;
        }

        if (priceType == ITEM_PRICE_TYPE.MILEAGE)
        {
            return 7;
        }

        if (priceType == ITEM_PRICE_TYPE.RUBY)
        {
            return 8;
        }

        if (priceType == ITEM_PRICE_TYPE.GUILD_RUBY)
        {
            return 9;
        }

        return (int)priceType;
    }


    /// <summary>
    /// Builds the event with an empty name and then sets its type to UI_REFRESH_SHOP, the same
    /// event UpdateUI sends for invalid entries.
    /// </summary>
    void SendRefreshTabEvent()
    {
        CustomEventObj eventObj = new CustomEventObj(string.Empty);
        eventObj.type = CustomEventObj.UI_REFRESH_SHOP;
        GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(eventObj);
    }

    /// <summary>
    /// Sets shop_last_update_dt to default(DateTime), the earliest DateTime value, before asking
    /// ShopManager to check its data; OnSuccessLoadData then sends the refresh event.
    /// </summary>
    void RefreshTab()
    {
        FriendManager.instance.myData.shop_last_update_dt = new System.DateTime();
        ShopManager.CheckValidData(OnSuccessLoadData);
    }

    /// <summary>
    /// Handler added in UpdateTimer for the refresh response. It redraws the buy area and then
    /// clears isUpdateTimer.
    /// </summary>
    void OnSuccessResponseEvent(object sender, System.EventArgs e)
    {
        UpdateBuyButton();
        isUpdateTimer = false;
    }

    /// <summary>
    /// Removes itself from ShopManager.OnSuccessLoadData and sends UI_REFRESH_SHOP.
    /// </summary>
    void OnSuccessLoadData(object sender, System.EventArgs e)
    {
        ShopManager.instance.OnSuccessLoadData -= OnSuccessLoadData;

        SendRefreshTabEvent();
    }

    /// <summary>
    /// Shows the entry's gacha_info in an OK popup with an image.
    /// </summary>
    void OnPercentInfo()
    {
        PopupUI.instance.ShowOkWithImg(data_.gacha_info, null, string.Empty);
    }

    /// <summary>
    /// Builds the tooltip from the description plus, for period-limited entries, a new line with
    /// the same period text UpdateUI uses. EventShop entries get that period text here as well, not
    /// LOBBY100. The tooltip is placed at the sender's world position and anchored to the upper
    /// right.
    /// </summary>
    void OnClickTooltip( GameObject sender )
    {
        StringBuilder sb = new StringBuilder(256);
        sb.Append(data_.description);

        if ( data_.GetPeriodType() != LIMIT_PERIOD_TYPE.INFINITY && data_.limit_period_buy_count > 0 )
        {
            sb.AppendLine();
            if ( data_.GetPeriodType() == LIMIT_PERIOD_TYPE.DAILY )
            {
                sb.AppendFormat(Localization.Localize("SHOP50"), data_.limit_period_buy_count, data_.GetAbleLimitedPeriodBuyCount(), data_.limit_period_buy_count);
            }
            else if ( data_.GetPeriodType() == LIMIT_PERIOD_TYPE.WEEK )
            {
                sb.AppendFormat(Localization.Localize("SHOP51"), data_.limit_period_buy_count, data_.GetAbleLimitedPeriodBuyCount(), data_.limit_period_buy_count);
            }
            else if ( data_.GetPeriodType() == LIMIT_PERIOD_TYPE.MONTH )
            {
                sb.AppendFormat(Localization.Localize("SHOP52"), data_.limit_period_buy_count, data_.GetAbleLimitedPeriodBuyCount(), data_.limit_period_buy_count);
            }
            else if ( data_.GetPeriodType() == LIMIT_PERIOD_TYPE.HALF_MONTH ) {
                sb.AppendFormat(Localization.Localize("SHOP87"), data_.limit_period_buy_count, data_.GetAbleLimitedPeriodBuyCount(), data_.limit_period_buy_count);
            }
        }

        Vector3 pos = sender.transform.position;
        TooltipUI.Show(sb.ToString(), string.Empty, pos.x, pos.y, 0f, TextAnchor.UpperRight, 0f, true, true, null);
    }
}
