/*
 * Drives one checkbox slot for buying a one-shot item. Awake sets the price, the checkbox
 * reference and the icon, and OnEnable syncs the checkbox from SharedData. OnActivate, the
 * checkbox callback, checks coins, writes the choice to SharedData and broadcasts UI_UPDATE and
 * MYITEMPANEL_SELECTED_ITEM. OnBack unchecks the slot and clears the choice.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/ready/OneShotItemSlot")]
public class OneShotItemSlot : MonoBehaviour
{
    public GameObject _parent;
    public ONESHOT_ITEM_TYPE itemType;
    public UILabel priceLabel;
    public UISprite icon_gold;
    public UISprite icon_vip;
    public UITexture icon_item;

    [HideInInspector]
    private UICustomCheckbox _checkbox;
    [HideInInspector]
    private bool isVipBenefit_;
    [HideInInspector]
    private bool isInit_;
    private bool _isBack;

    void Awake()
    {
        // The price table is indexed by the enum's integer value, so it must have an entry for
        // every item type used.
        int price = CommonConst.OneshotItemPrices[(int)itemType];

        // A price of zero or less is shown as "FREE".
        priceLabel.text = price > 0 ? price.ToString() : "FREE";

        _checkbox = GetComponent<UICustomCheckbox>();

        // Overwrites the inspector-assigned icon_item with the first UITexture found on this
        // object or its children.
        icon_item = GetComponentInChildren<UITexture>();
        if (icon_item != null)
        {
            icon_item.mainTexture = AssetBundleLoader.Load<Texture>(string.Format("ui/localization/oneshotItem/item_{0}.png", (int)itemType));
        }
    }

    void OnEnable()
    {
        if (null != _checkbox)
        {
            _checkbox.isChecked = SharedData.CheckItemInfo(itemType);
        }

        // Always false here, so the price and gold icon show, the VIP icon is hidden, and the
        // block below never runs.
        isVipBenefit_ = false;

        priceLabel.gameObject.SetActive(!isVipBenefit_);
        if (null != icon_gold) { icon_gold.gameObject.SetActive(!isVipBenefit_); }
        if (null != icon_vip) { icon_vip.gameObject.SetActive(isVipBenefit_); }

        if (isVipBenefit_)
        {
            isInit_ = true;
            _checkbox.isChecked = isVipBenefit_;
        }

        _isBack = false;
    }

    public void ResetOnBack()
    {
        OnBack();
    }

    void OnBack()
    {
        // Marks the reset, so a later OnActivate reports back = true in its event.
        _isBack = true;

        if (null != _checkbox)
        {
            if (_checkbox.isChecked)
            {
                _checkbox.isChecked = false;
            }
        }

        SharedData.SetItemInfo(itemType, false);
        if (itemType == ONESHOT_ITEM_TYPE.AUTO_REPLAY)
        {
            SharedData.autoReplaySetting.Clear();
        }
    }

    /// <summary>
    /// While isInit_ is false, a call only sets it and returns, so that call neither notifies the
    /// parent nor changes SharedData.
    /// </summary>
    void OnActivate(bool isActive)
    {
        if (!isInit_)
        {
            isInit_ = true;
            return;
        }

        _parent.SendMessage("onSelectItem", this);

        // AUTO_REPLAY_PVP_USE_CASH counts as price 0 for the coin check.
        int price = itemType == ONESHOT_ITEM_TYPE.AUTO_REPLAY_PVP_USE_CASH ? 0 : CommonConst.OneshotItemPrices[(int)itemType];

        // Example: a price of 100 with 80 coins unchecks the box, clears isInit_ so the next
        // OnActivate is swallowed, and offers the coin shop unless a tutorial is showing.
        if (isActive && !isVipBenefit_ && FriendManager.instance.myData.coin < price)
        {
            isInit_ = false;
            _checkbox.isChecked = false;
            isActive = false;

            if (!TutorialUI.IsVisible())
            {
                PopupUI.instance.ShowOkCancel(Localization.Localize("SHOP1"), gameObject, "MoveToCoinShop", string.Empty);
            }
        }
        SharedData.SetItemInfo(itemType, isActive);

        // UI_UPDATE lets listeners such as the info panel refresh their auto-replay state.
        GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));

        CustomEventObj eo = new CustomEventObj(CustomEventObj.MYITEMPANEL_SELECTED_ITEM);
        eo.arguments.Add("type", (int)itemType);
        eo.arguments.Add("check", isActive);
        eo.arguments.Add("back", _isBack);
        GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(eo);
    }
}
