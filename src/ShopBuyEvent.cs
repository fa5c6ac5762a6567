/*
 * Singleton popup that shows shop offers as a single banner with a buy button, a list of package
 * rows, or three slot buttons. The static Show helpers build a ShopEventPopupData, can limit it to
 * once per day through a PlayerPrefs key, and pass it to ShowPopup, which resets the view, starts
 * the banner download and applies the frame type. The buy and slot buttons are filled from Update
 * only after the banner texture finishes loading, and Update also ticks their countdowns each
 * frame. The close paths here end in ClickClose, which then calls Next on any delegate set with
 * SetDelegate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Monster;
using UnityEngine;

public class ShopBuyEvent : AbstractPopupUI<ShopBuyEvent>, Monster.IEventListener, IEscapeListener, IBillingResultListener
{
	public UITexture m_bannerTexture;

	public UIButton m_okButton;

	public UIButton m_shopButton;

	public GameObject m_slotPanel;

	public ShopBuyButton m_buyButton;

	public ShopBuyButton[] m_buttons;

	public GameObject m_listBannerObj;

	public UILabel m_packageDesc;

	public UICustomGrid m_grid;

	public GameObject m_billingPrefab;

	/// <summary>
	/// Data of the popup now shown, kept so Update can build the banner buttons once the texture
	/// has loaded.
	/// </summary>
	private ShopEventPopupData m_GetPopupData;

	/// <summary>
	/// Offer that ClickBuy and ClickMoveToShop act on: the first master of a banner popup, or the
	/// master of the slot picked in ClickBuyItems. InitPopup clears it.
	/// </summary>
	private ShopMasterData m_masterData;

	private IPopupOpenListener m_delegate;

	/// <summary>
	/// Set at the end of LoadTextureRoutine, consumed by the next Update, and cleared by InitPopup
	/// on each show.
	/// </summary>
	private bool m_IsUpdateBannerUI;

	[HideInInspector]
	public SHOP_POPUP_FRAME_TYPE m_frameType;

	[HideInInspector]
	public SHOP_POPUP_BUTTON_EVENT m_buttonType;

	/// <summary>
	/// Only a single-banner popup with a purchase button has a buy button whose countdown needs
	/// ticking. CheckTimer also ticks the three slot buttons.
	/// </summary>
	public bool IsBuyButtonPopup => m_frameType == SHOP_POPUP_FRAME_TYPE.TYPE_BANNER && m_buttonType == SHOP_POPUP_BUTTON_EVENT.PURCHASE;

	public bool IsCheckTimerType => IsBuyButtonPopup || m_frameType == SHOP_POPUP_FRAME_TYPE.TYPE_SLOT_3;

	public void onSetPrevShopTab()
	{
	}

	public void onReloadShopData()
	{
		Close(clearListener: true);
	}

	public void onSuccessBuyItem()
	{
		Close();
	}

	public void onFailedBuyItem()
	{
	}

	public static bool ShowPackageBuy(BillingPackageInfo info, GameObject eventListener = null, string methodName = "")
	{
		ShopEventPopupData shopEventPopupData = new ShopEventPopupData(info.GetFrameType(), SHOP_POPUP_BUTTON_EVENT.CLOSE, info.banner_image);
		shopEventPopupData.AddMasterData(info);
		return Show(shopEventPopupData, CommonConst.PACKAGE_BUY_DATE_KEY, eventListener, methodName);
	}

	public static bool ShowPackageList(List<BillingPackageInfo> list, GameObject eventListener = null, string methodName = "")
	{
		ShopEventPopupData shopEventPopupData = new ShopEventPopupData(SHOP_POPUP_FRAME_TYPE.TYPE_BANNER_LIST, SHOP_POPUP_BUTTON_EVENT.CLOSE, string.Empty);
		shopEventPopupData.AddBilllingInfo(list);
		return Show(shopEventPopupData, CommonConst.PACKAGE_BUY_DATE_KEY, eventListener, methodName);
	}

	public static bool ShowFeatherPackageBuy(ShopMasterData masterData, GameObject eventListener = null, string methodName = "")
	{
		ShopEventPopupData shopEventPopupData = new ShopEventPopupData(SHOP_POPUP_FRAME_TYPE.TYPE_BANNER, SHOP_POPUP_BUTTON_EVENT.PURCHASE, masterData.banner_image);
		shopEventPopupData.AddMasterData(masterData);
		return Show(shopEventPopupData, CommonConst.FEATHER_PACKAGE_BUY_DATE_KEY, eventListener, methodName);
	}

	public static bool ShowBanner(ShopMasterData masterData, string dailyCheckKey = "", GameObject eventListener = null, string methodName = "")
	{
		ShopEventPopupData shopEventPopupData = new ShopEventPopupData(SHOP_POPUP_FRAME_TYPE.TYPE_BANNER, SHOP_POPUP_BUTTON_EVENT.PURCHASE, masterData.banner_image);
		shopEventPopupData.AddMasterData(masterData);
		return Show(shopEventPopupData, dailyCheckKey, eventListener, methodName);
	}

	/// <summary>
	/// With an empty key the popup opens every time. Otherwise the key is checked with
	/// IsDailyOpenableWithKey. If it passes, today's date ticks are stored under the key. If it
	/// fails, the popup is hidden, the listener receives methodName through SendMessage, and false
	/// is returned.
	/// </summary>
	public static bool Show(ShopEventPopupData data, string dailyCheckKey = "", GameObject eventListener = null, string methodName = "")
	{
		if (!string.IsNullOrEmpty(dailyCheckKey))
		{
			if (CommonUtil.IsDailyOpenableWithKey(dailyCheckKey))
			{
				PlayerPrefs.SetString(dailyCheckKey, DateTime.Today.Ticks.ToString());
			}
			else
			{
				Hide();
				if (null != eventListener && !string.IsNullOrEmpty(methodName))
				{
					eventListener.SendMessage(methodName);
				}
				return false;
			}
		}
		AbstractPopupUI<ShopBuyEvent>.instance.ShowPopup(data, eventListener, methodName);
		return true;
	}

	public static void Hide()
	{
		AbstractPopupUI<ShopBuyEvent>.instance.ClickClose();
	}

	public static void SetDelegate(IPopupOpenListener delegate_)
	{
		AbstractPopupUI<ShopBuyEvent>.instance.m_delegate = delegate_;
	}

	public bool OnEscapeMessage()
	{
		ClickClose();
		return true;
	}

	private void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
	}

	private void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}

	private void Update()
	{
		if (m_IsUpdateBannerUI)
		{
			SetBannerUIWithData(m_GetPopupData);
			m_IsUpdateBannerUI = false;
		}
		// Runs every frame so countdown labels stay current; CheckTimer returns at once for popups
		// without timers.
		CheckTimer();
	}

	/// <summary>
	/// Hides every optional part and clears the grid, so each show starts from a blank layout
	/// before SetPopupWithData turns on what the frame type needs.
	/// </summary>
	private void InitPopup()
	{
		m_masterData = null;
		m_shopButton.gameObject.SetActive(value: false);
		m_buyButton.SetActive(isVisible: false);
		m_okButton.gameObject.SetActive(value: false);
		m_slotPanel.SetActive(value: false);
		m_bannerTexture.cachedGameObject.SetActive(value: false);
		m_listBannerObj.SetActive(value: false);
		m_grid.Clear();
		m_IsUpdateBannerUI = false;
	}

	/// <summary>
	/// Downloads the banner from the patch server URL plus the given path and keeps it transparent
	/// until done. It then flags Update to fill the buttons.
	/// </summary>
	private IEnumerator LoadTextureRoutine(string url)
	{
		m_bannerTexture.mainTexture = null;
		m_bannerTexture.alpha = 0f;
		WWW www = new WWW(PatchSystem.PatchInfo.serverURL + url);
		yield return www;
		m_bannerTexture.mainTexture = www.texture;
		m_bannerTexture.alpha = 1f;
		m_IsUpdateBannerUI = true;
	}

	private void LoadTexture(string url)
	{
		m_bannerTexture.cachedGameObject.SetActive(value: true);
		// Stopping by name cancels an earlier download still running, so an older banner cannot
		// finish after a newer one and overwrite it.
		StopCoroutine("LoadTextureRoutine");
		StartCoroutine("LoadTextureRoutine", url);
	}

	/// <summary>
	/// InitPopup must run before SetPopupWithData, because it clears m_masterData, which
	/// UpdateTypeBannerUI then sets. It must also run before LoadTexture, which reactivates the
	/// banner texture that InitPopup hid. The banner path is the event image folder, then the
	/// banner name, then .png.
	/// </summary>
	private void ShowPopup(ShopEventPopupData data, GameObject eventListener = null, string methodName = "")
	{
		m_GetPopupData = data;
		OnShow(eventListener, methodName);
		InitPopup();
		if (data.IsViewBanner)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(CommonUtil.GetEventImagePath()).Append(data.banner_name).Append(".png");
			LoadTexture(stringBuilder.ToString());
		}
		SetPopupWithData(data);
	}

	private void SetPopupWithData(ShopEventPopupData data)
	{
		m_frameType = data.frameType;
		m_buttonType = data.buttonType;
		switch (data.frameType)
		{
		case SHOP_POPUP_FRAME_TYPE.TYPE_BANNER:
			UpdateTypeBannerUI(data);
			break;
		case SHOP_POPUP_FRAME_TYPE.TYPE_BANNER_LIST:
			UpdateTypeBannerListUI(data);
			break;
		}
		if (data.buttonType == SHOP_POPUP_BUTTON_EVENT.LINK_SHOP)
		{
			m_shopButton.gameObject.SetActive(value: true);
		}
	}

	/// <summary>
	/// Only the first master is used. A null or empty list leaves m_masterData null, so
	/// SetBannerUIWithData later shows no buy button.
	/// </summary>
	private void UpdateTypeBannerUI(ShopEventPopupData data)
	{
		if (data.masterList != null && data.masterList.Count > 0)
		{
			m_masterData = data.masterList[0];
		}
	}

	private void UpdateTypeBannerListUI(ShopEventPopupData data)
	{
		// Billing infos are copied into a List<object> for SetDataList.
		List<object> list = new List<object>();
		for (int i = 0; i < data.billingInfoList.Count; i++)
		{
			list.Add(data.billingInfoList[i]);
		}
		m_listBannerObj.SetActive(value: true);
		m_packageDesc.text = string.Format(Localization.Localize("BILLINGPACKAGE05"), FriendManager.instance.myData.nick);
		m_grid.SetDataList(m_billingPrefab, list);
		m_grid.repositionNow = true;
	}

	private void SetBannerUIWithData(ShopEventPopupData data)
	{
		if (data.frameType == SHOP_POPUP_FRAME_TYPE.TYPE_SLOT_3)
		{
			m_slotPanel.SetActive(value: true);
			// The three slot buttons need at least three masters; with fewer, the panel shows but
			// no button gets data.
			if (data.masterList == null || data.masterList.Count < 3)
			{
				return;
			}
			for (int i = 0; i < m_buttons.Length; i++)
			{
				m_buttons[i].SetData(data.masterList[i]);
			}
		}
		else if (data.frameType == SHOP_POPUP_FRAME_TYPE.TYPE_BANNER && data.buttonType == SHOP_POPUP_BUTTON_EVENT.PURCHASE && m_masterData != null)
		{
			m_buyButton.SetActive(isVisible: true);
			m_buyButton.SetData(m_masterData);
		}
	}

	private void CheckTimer()
	{
		if (!IsCheckTimerType)
		{
			return;
		}
		if (IsBuyButtonPopup)
		{
			m_buyButton.UpdateTimer();
		}
		else if (m_frameType == SHOP_POPUP_FRAME_TYPE.TYPE_SLOT_3)
		{
			for (int i = 0; i < m_buttons.Length; i++)
			{
				m_buttons[i].UpdateTimer();
			}
		}
	}

	/// <summary>
	/// With clearListener set, the stored listener and method name are emptied before closing.
	/// </summary>
	private void Close(bool clearListener = false)
	{
		if (clearListener)
		{
			eventListener_ = null;
			methodName_ = string.Empty;
		}
		ClickClose();
	}

	private void OnReloadShopData()
	{
		// Resets the last shop update time to the default DateTime before calling
		// ShopManager.CheckValidData. The callback passed to it, OnSuccessLoadData, closes the
		// popup with the listener cleared.
		FriendManager.instance.myData.shop_last_update_dt = new DateTime();
		ShopManager.CheckValidData(OnSuccessLoadData);
	}

	private void OnSuccessLoadData(object sender, EventArgs e)
	{
		Close(clearListener: true);
	}

	private void ClickBuy()
	{
		Monster.TManager<ShopBuyClient>.Instance.Buy(m_masterData, this);
	}

	/// <summary>
	/// m_masterData is still read after closing, because in this class only InitPopup clears it.
	/// </summary>
	private void ClickMoveToShop()
	{
		Close(clearListener: true);
		CommonUtil.OpenShopSceneWithMasterData(m_masterData);
		SharedData.m_DragTargetData = m_masterData;
	}

	/// <summary>
	/// The delegate is read before OnClose, and its Next is called after the popup has closed and
	/// stopped listening for events.
	/// </summary>
	private void ClickClose()
	{
		IPopupOpenListener delegate_ = m_delegate;
		Monster.EventManager.RemoveEventListener(this);
		OnClose();
		if (delegate_ != null)
		{
			delegate_.Next();
		}
	}

	/// <summary>
	/// Slots are numbered from 1: slot 1 buys with the master of m_buttons[0], and a slot past the
	/// last button is ignored.
	/// </summary>
	private void ClickBuyItems(int slot)
	{
		int buttonIndex = slot - 1;
		if (! (m_buttons.Length <= buttonIndex))
		{
			m_masterData = m_buttons[buttonIndex].master;
			ClickBuy();
		}
	}
}
