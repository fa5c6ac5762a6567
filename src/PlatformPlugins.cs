using System.Collections;
using System.Collections.Generic;
using LitJson;
using Monster;
using UnityEngine;
using System.IO;
using System.Text;

public abstract class PlatformPlugins : MonoBehaviour
{
	public delegate void ResultFunc(string result);

	private static PlatformPlugins instance_;

	protected bool show_msg_ = false;

	protected bool _isPurchasePhase = false;
	protected int purchasedCount_ = 0;
	protected long receiverUsn_ = 0L;
	protected ShopMasterData itemData_;

	protected string verifyParam_ = null;

	protected int _retryCount;

	protected GameObject eventListener_;

	protected bool _isProcessingRemainTransaction = false;
	protected Dictionary<string, KeyValuePair<string, string>> purchaseTable_ = new Dictionary<string, KeyValuePair<string, string>>();

	protected ResultFunc _resultFunc;
	protected ResultFunc _successFunc;
	protected ResultFunc _failedFunc;

	protected string marketUrl1_ = string.Empty;
	protected string marketUrl2_ = string.Empty;
	protected Rect safeArea_;

	public static PlatformPlugins instance
	{
		get
		{
			if (null == instance_)
			{
				instance_ = FindObjectOfType(typeof(PlatformPlugins)) as PlatformPlugins;
				if (null == instance_)
#if UNITY_IOS && !UNITY_EDITOR
					instance_ = new GameObject("PlatformPlugins").AddComponent<PlatformPluginsForIOS>();
#elif UNITY_ANDROID && !UNITY_EDITOR
					instance_ = new GameObject("PlatformPlugins").AddComponent<PlatformPluginsForAOS>();
#else
					instance_ = new GameObject("PlatformPlugins").AddComponent<PlatformPluginsForFake>();
#endif
			}

			return instance_;
		}
	}

	public string marketUrl1
	{
		set { marketUrl1_ = value; }
	}

	public string marketUrl2
	{
		set { marketUrl2_ = value; }
	}

	private void OnDestroy()
	{
		instance_ = null;
	}

	public virtual void OpenGiveawayView(int location)
	{
		ProgressUI.instance.Show();

		CyraVan.TurnBoard(true);
	}

	public virtual void ShowNoticeAt(int location, GameObject eventReceiver)
	{
		eventListener_ = eventReceiver;
	}

	public virtual void SetAllowPushNotification(bool notice, bool game, bool night, ResultFunc resultFunc)
	{
		if (resultFunc != null)
		{
			_resultFunc = resultFunc;
		}
	}

	public virtual void GetAllowPushNotification(ResultFunc resultFunc)
	{
		if (resultFunc != null)
		{
			_resultFunc = resultFunc;
		}
	}

	public virtual void KakaoUnregister(bool show_msg = true)
	{
		show_msg_ = show_msg;
	}

	public virtual bool KakaoLocalUser(bool isLogin, GameObject eventListener = null)
	{
		if (isLogin || SharedData.CheckKakaoUserUpdateTimeStamp())
		{
			Debug.Log(string.Format("[PlatformPlugins] KakaoLocalUser"));

			eventListener_ = eventListener;


			return true;
		}
		else
		{
			GlobalReferencingMonoBehaviour_Destroyable<UserDataUpdateUtil>.Instance.SendUpdateFriendList(eventListener, "onSuccessFriendList", false);
			return false;
		}
	}

	public virtual bool KakaoSendTemplateMessage(string userid, string nick, string msg, int templateID, GameObject eventListener)
	{
		eventListener_ = eventListener;

		if (FriendManager.instance.IsKakaoFriend(userid))
		{
			return true;
		}
		else
		{
			if (eventListener != null)
			{
				eventListener.SendMessage("onSendKakaoMessage", string.Empty, SendMessageOptions.DontRequireReceiver);
			}

			return false;
		}
	}

	public virtual void Purchase(long receiverUsn, ShopMasterData itemData, string transactionId, string rawData)
	{
#if UNITY_ANDROID
		receiverUsn_ = receiverUsn;
		itemData_ = itemData;

		TManager<ShopBuyClient>.Instance.status = BILLING_STATUS.PURCHASE;
#endif
	}

	public virtual void Consume(List<string> list, string rawData, bool isOnPurchase)
	{
		if (list.Count == 0)
		{
			return;
		}

		TManager<ShopBuyClient>.Instance.status = BILLING_STATUS.CONSUME;


		Debug.Log("Consume : " + rawData);
	}

	public static bool isPlatformAOS
	{
		get {
#if UNITY_ANDROID
			return true;
#else
			return false;
#endif
		}
	}

	public static bool isPlatformIOS
	{
		get {
#if UNITY_IOS
			return true;
#else
			return false;
#endif
		}
	}

	public static bool isPlatformEditor
	{
		get {
#if UNITY_EDITOR
			return true;
#else
			return false;
#endif
		}
	}

	public abstract string GetPlatformName();
	public abstract void SetZone(string sdkzone, string billingzone);
	public abstract void SessionSignIn(GameObject listener, string onSuccess, string onFailed);
	public abstract void ResetSession();
	public abstract string GetBundleVersion();

	public abstract void CheckLoginChannel();
	public abstract void ConnectToChannel(int channelCode, ResultFunc successFunc, ResultFunc failedFunc);

	public abstract void SelectChannelConnectOption(string PID);
	public abstract void LogoutChannel(int channelCode);

	public abstract void OpenWeb(string url);
	public abstract void CopyToClipboard(string str);
	public abstract void KeepScreenOn(bool enable);
	public abstract void ShowTermsOfServiceView(GameObject listener, string onClosed, string onFailed);
	public abstract void OpenCouponView();
	public abstract void OpenAchievement(int location);
	public abstract void OpenCustomerSupport(CustomerSupportPage page);
	public abstract void ShowExit();
	public abstract void Quit();
	public abstract void OpenMarket();
	public abstract void ShowWebview(bool isFake);
	public abstract void ShowActivityIndicator(bool bShow);

	public abstract string GetXigncodeCookie();

	public abstract string GetStoreName();
	public abstract void RequestPermissionUndefined(string[] permission, GameObject listener);
	public abstract StoreType GetStoreType();

	public abstract void LaunchPong();

	public abstract void SetSecurityToken(string token);
	public abstract void ReleaseSecurityToken();
	public abstract string GetCertValue();
	public abstract void DetectAppFalsification();

	public abstract void RegisterLocalPushAlarm(int registerID, PushType pushType, string title, string msg, long elapseSeconds);
	public abstract void UnregisterLocalPushAlarm(int registerID);
	public abstract bool IsRegistedLocalPushAlarm(int registerID);

	public abstract bool IsHotfixBuild();

	public abstract Rect GetSafeArea();

	public abstract void UpdateBadgeCount(int count);
	public abstract float GetBatteryScale();

	public abstract string GetPlayerID();
	public abstract string GetChannelID(int channelCode);
	public abstract string GetGameToken();
	public abstract string GetGameCode();
	public abstract string GetSDKZone();
	public abstract string GetCountryCode();

	public abstract void NativeLog(string msg);
	public abstract void SendCyraVan(int logId, int logDetailId, string desc);

	public abstract void StartTitle();

	public abstract void SetBeforeLoginPID(string PID);
	public abstract string GetBeforeGameLoginPID();

	public abstract void RemoveAllCachedResponses();

	public abstract void ShareSNS(string desc, string path);

	public abstract void KakaoLocalUserConfigPopup(GameObject eventListener = null);

	public bool isDevZone
	{
		get
		{
			return GetSDKZone().Equals("dev");
		}
	}

	public bool isRealZone
	{
		get
		{
			return !isDevZone;
		}
	}

	public bool isGooglePlay
	{
		get
		{
			return GetStoreType() == StoreType.GooglePlay;
		}
	}

	public bool isAppStore
	{
		get
		{
			return GetStoreType() == StoreType.AppStore;
		}
	}

	public bool isKakaoMarket
	{
		get
		{
			return GetStoreType() == StoreType.KakaoMarket;
		}
	}

	public bool isEditorMarket
	{
		get
		{
			return GetStoreType() == StoreType.Editor;
		}
	}

	public void KakaoSendTemplateMessage(UserData userData, string msg, int templateID)
	{
		if (userData.isMessageBlocked)
		{
			if (eventListener_ != null)
			{
				eventListener_.SendMessage("onSendKakaoMessage", "{\"status\":-16}");
			}
		}
		else
		{
			KakaoSendTemplateMessage(userData.kakaoUserData.userid, userData.nick, msg, templateID, null);
		}
	}

    public void onCloseNotice()
	{
		if (eventListener_ != null)
		{
			eventListener_.SendMessage("onCloseNotice");
		}
	}

	public abstract void GetRemainTransactions();
	public abstract void GetSkuList();

	protected void OnConnectToChannelSuccess(string result)
	{
		result = result.Replace("\\", string.Empty).Replace("\"{", "{").Replace("}\"", "}");

		if (_successFunc != null)
			_successFunc(result);

		_successFunc = null;
		_failedFunc = null;
	}

	protected void OnConnectToChannelFail(string result)
	{
		result = result.Replace("\\", string.Empty).Replace("\"{", "{").Replace("}\"", "}");

		if (_failedFunc != null)
			_failedFunc(result);

		_successFunc = null;
		_failedFunc = null;
	}

	protected void onLogoutComplete(string success)
	{
        Debug.Log(string.Format("onLogoutComplete Result : {0}", success));
		if ("YES" == success)
		{
			if (!TManager<GameConfig>.Instance.isGuestLogined)
			{
				ResetSession();
			}

			PopupUI.instance.ShowOk(Localization.Localize("CONFIG2"), gameObject, "GotoTitleScene");

			TManager<GameConfig>.Instance.isKakaoLogined = false;
			TManager<GameConfig>.Instance.isAppleLogined = false;
			TManager<GameConfig>.Instance.isGuestLogined = false;
		}
		else
		{
			SharedData.isInGameAppleLogined = false;
			SharedData.isInGameKakaoLogined = false;
			
			PopupUI.instance.ShowOk(Localization.Localize("CONFIG3"), null, string.Empty);
		}
	}

	protected void onUnregisterComplete(string success)
	{
		if ("YES" == success)
		{
			if (show_msg_)
			{
				PopupUI.instance.ShowOk(Localization.Localize("CONFIG6"), gameObject, "GotoTitleScene");
			}
			else
			{
				GotoTitleScene();
			}
		}
		else
		{
			PopupUI.instance.ShowOk(Localization.Localize("CONFIG7"), null, string.Empty);
		}
	}

	protected void OnSetAllowPushNotification(string result)
	{
		if (_resultFunc != null)
		{
			_resultFunc(result);
			_resultFunc = null;
		}
	}

	protected void OnGetAllowPushNotification(string result)
	{
		if (_resultFunc != null)
		{
			_resultFunc(result);
			_resultFunc = null;
		}
	}

	protected void onSendKakaoMessage(string result)
	{
		if (null != eventListener_)
		{
			eventListener_.SendMessage("onSendKakaoMessage", result, SendMessageOptions.DontRequireReceiver);
		}
	}

	protected void sendVerify(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return;
		}

#if UNITY_ANDROID
		TManager<ShopBuyClient>.Instance.status = BILLING_STATUS.VERIFY;
#endif

		System.Text.StringBuilder sbUrl = new System.Text.StringBuilder(50);

		sbUrl.Append("billingverify?sid=").Append(FriendManager.instance.myData.sid);
		sbUrl.Append("&storetype=").Append(instance.GetStoreName());
		sbUrl.Append("&purchases=").Append(text);

		if (_isPurchasePhase)
		{
			sbUrl.Append("&phase=").Append("true");
		}
		else if (_isProcessingRemainTransaction)
		{
			sbUrl.Append("&phase=").Append("false");
		}

		verifyParam_ = text;
		WWWUtil.instance.Get(sbUrl.ToString(), gameObject, "onVerifySuccess", "onVerifyFailed", true, true);
	}

	protected void onVerifySuccess(string text)
	{
		List<string> list = new List<string>();
		List<string> succeededIds = new List<string>();
		List<string> failedIds = new List<string>();
		long auctionSaleSn = 0L;
		bool isBonus = false;
		long date = CommonUtil.ParseNowTime(text);
		long buy_last_dt = 0L;
		int buy_cnt = 0;
		int total_buy_cnt = 0;
		int account_bonus_buy_count = 0;
		int fail_cnt = 0;
		int verify_result = CommonConst.IAP_VERIFY_SUCCESS;
		long auto28dtEnd = 0L;
		bool isConsumePhase = false;
		string returnStr = string.Empty;

		JsonReader reader = new JsonReader(text);

		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "cash"))
			{
				int newCash = JsonUtil.GetValueInt(reader);
				purchasedCount_ = newCash - FriendManager.instance.myData.cash;
				FriendManager.instance.myData.cash = newCash;
			}
			else if (JsonUtil.IsPropertyName(reader, "mileage"))
			{
				int newMileage = JsonUtil.GetValueInt(reader);
				FriendManager.instance.myData.mileage_pnt = newMileage;
			}
			else if (JsonUtil.IsPropertyName(reader, "mission_list"))
			{
				MissionManager.UpdateMissionList(reader, true, true);
			}
			else if (JsonUtil.IsPropertyName(reader, "plus_bonus_list"))
			{
				ShopManager.instance.ParsePlusBonusList(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "president"))
			{
				FriendManager.instance.ParsePresidentData(reader, false);
			}
			else if (JsonUtil.IsPropertyName(reader, "gross_per_month"))
			{
				CommonUtil.ParseMonthlyData(reader, date);
			}
			else if (JsonUtil.IsPropertyName(reader, "buy_last_dt"))
			{
				buy_last_dt = JsonUtil.GetValueLong(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "buy_cnt"))	
			{
				buy_cnt = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "total_buy_cnt"))	
			{
				total_buy_cnt = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "bonus_buy_count"))	
			{
				account_bonus_buy_count = JsonUtil.GetValueInt(reader);
			}		
			else if (JsonUtil.IsPropertyName(reader, "next0am"))
			{
				FriendManager.instance.myData.next0am = JsonUtil.GetValueLong(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "nextsunday0am"))
			{
				FriendManager.instance.myData.nextsunday0am = JsonUtil.GetValueLong(reader);
			}	
			else if (JsonUtil.IsPropertyName(reader, "nextmonthdayone0am"))
			{
				FriendManager.instance.myData.nextmonthdayone0am = JsonUtil.GetValueLong(reader);
			}	
			else if (JsonUtil.IsPropertyName(reader, "nexthalfmonthdayone0am"))
			{
				FriendManager.instance.myData.nexthalfmonthdayone0am = JsonUtil.GetValueLong(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "first_buy"))
			{
				FriendManager.instance.myData.isMonthlyFirstBuy = JsonUtil.GetValueBoolean(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "week_first_buy"))
			{
				FriendManager.instance.myData.isWeeklyFirstBuy = JsonUtil.GetValueBoolean(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "auto_enchant_28_end_dt"))
			{
				auto28dtEnd = JsonUtil.GetValueLong(reader);
				TimerManager.instance.MonthlyAutoEnchantTimer.Setup(date, auto28dtEnd);
			}
			else if (JsonUtil.IsPropertyName(reader, "succ_ids"))
			{
				while (reader.Read())
				{
					if (JsonUtil.IsArrayEndToken(reader))
					{
						break;
					}

					if (JsonUtil.IsObjectStartToken(reader))
					{
						isBonus = false;
						continue;
					}
					if (JsonUtil.IsPropertyToken(reader))
					{
						if (JsonUtil.IsPropertyName(reader, "transactionId"))
						{
							string transactionId = JsonUtil.GetValue(reader);
							list.Add(transactionId);
							succeededIds.Add(transactionId);
						}
						else if (JsonUtil.IsPropertyName(reader, "fusn"))
						{
							auctionSaleSn = JsonUtil.GetValueLong(reader);
						}
						else if (JsonUtil.IsPropertyName(reader, "bonus"))
						{
							isBonus = JsonUtil.GetValueBoolean(reader);
						}
						continue;
					}
				}
			}
			else if (JsonUtil.IsPropertyName(reader, "failed_ids"))
			{
				string transactionId = string.Empty;

				while (reader.Read())
				{
					if (JsonUtil.IsArrayEndToken(reader))
					{
						break;
					}

					if (JsonUtil.IsObjectEndToken(reader))
					{
						if (verify_result == CommonConst.IAP_VERIFY_ERROR ||
							verify_result == CommonConst.IAP_VERIFY_ERROR_RECEIPT ||
							verify_result == CommonConst.IAP_VERIFY_ERROR_OTHER ||
							verify_result == CommonConst.IAP_VERIFY_ERROR_ALEADY_CONSUME)
						{
							failedIds.Add(transactionId);
						}

						continue;
					}
					if (JsonUtil.IsPropertyToken(reader))
					{
						if (JsonUtil.IsPropertyName(reader, "transactionId"))
						{
							transactionId = JsonUtil.GetValue(reader);
						}
						else if (JsonUtil.IsPropertyName(reader, "result"))
						{
							verify_result = JsonUtil.GetValueInt(reader);
						}						
						else if (JsonUtil.IsPropertyName(reader, "fail_cnt"))
						{
							fail_cnt = JsonUtil.GetValueInt(reader);
						}
						continue;
					}
				}
			}
			else if (JsonUtil.IsPropertyName(reader, "remove_shop_item_list"))
			{
				ShopManager.instance.ParseShopItemFilterList(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "dc_item_list"))
			{
				ShopManager.instance.ParseDiscountGrossItemList(reader, date);
			}
			else if (JsonUtil.IsPropertyName(reader, "adv_boost_cnt"))
			{
				SharedData.AdvBoostCnt = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "adv_boost_max_cnt"))
			{
				SharedData.AdvBoostMaxCnt = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "phase"))
			{
				isConsumePhase = JsonUtil.GetValueBoolean(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "rawdata"))
			{
				returnStr = JsonUtil.GetValue(reader);
			}
		}

		reader.Close();

		if (succeededIds.Count > 0)
		{
			string transactionId = succeededIds[succeededIds.Count - 1];

			if (purchaseTable_.ContainsKey(transactionId) == true)
			{
				string billing_code = purchaseTable_[transactionId].Key;
				string data = purchaseTable_[transactionId].Value;

				ShopMasterData shopMasterData = ShopManager.instance.MasterTable.GetDataWithItemId(billing_code);

				if (shopMasterData != null)
				{
					if( FriendManager.instance.IsMyUsn(auctionSaleSn) || 0L == auctionSaleSn )
					{
                        int shop_id = 0;
						ShopExtraData  shopExtraData = shopMasterData.GetExtraData();
						
						if( shopExtraData != null )
							shop_id = shopExtraData.sn;

						CyraVan.PurchaseBillingItem(shopMasterData.GetPrice(), shopMasterData.GetPriceType(), transactionId, data, shopMasterData.sn, shop_id, shopMasterData.billing_code, shopMasterData.tablePrice);
					}
					else
					{
						CyraVan.GiftCash(auctionSaleSn, CommonUtil.GetNumberFromString(billing_code), shopMasterData.GetPrice(), transactionId, data);
					}
				}
			}
		}
		else if (verify_result != CommonConst.IAP_VERIFY_SUCCESS && verify_result != CommonConst.IAP_VERIFY_SUCCESSED)
		{
			_isPurchasePhase = false;

			string failedTransactionId = failedIds[failedIds.Count - 1];

			if (fail_cnt < CommonData.RemainTransactionCheckCount)
			{
				//소비는 일단 다음 실행시 시도해보자
				string retryErrorText = string.Format(Localization.Localize("ERROR161"), verify_result);

				PopupUI.instance.ShowOk(retryErrorText, gameObject, "LoadTitle");

				CyraVan.BuyCancel(verify_result, failedTransactionId, PURCHASE_LOG_TYPE.TYPE_VERIFY_ERROR);
			}
			else
			{
				//구매 오류 이므로 소비실패하더라도 강제로 소비!!
				string consumeErrorText = string.Format(Localization.Localize("ERROR162"), verify_result);

				PopupUI.instance.ShowOk(consumeErrorText, null, string.Empty);
				list.Add(failedTransactionId);

				CyraVan.BuyCancel(verify_result, failedTransactionId, PURCHASE_LOG_TYPE.TYPE_VERIFY_ERROR_CONSUME);
			}
		}

		ShopMasterData nowBuyMasterData = ShopManager.NowBuyMasterData;
		
		// 구매 제한 갱신
		if (nowBuyMasterData != null)
		{
			nowBuyMasterData.SetShopBuyInfo(buy_cnt, total_buy_cnt, account_bonus_buy_count, buy_last_dt);
		}

		ShopManager.instance.SequenceItemAddDictionary();

		EventManager eventManager = GlobalReferencingMonoBehaviour<EventManager>.Instance;

		eventManager.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
		eventManager.dispatchEvent(new CustomEventObj(CustomEventObj.UI_REFRESH_SHOP));

		Consume(list, returnStr, isConsumePhase);
	}

	protected void onVerifyFailed(string reason)
	{
		if (_isProcessingRemainTransaction)
		{
			Consume(new List<string>(purchaseTable_.Keys), string.Empty, false);
		}
		else
		{
			resendVerify(reason);
		}
	}

	protected void resendVerify(string error)
	{
		if (--_retryCount == 0)
		{
			PopupUI.instance.ShowOkCancel(Localization.Localize("ERROR1"), gameObject, "resetResendVerify", string.Empty);
		}
		else
		{
			sendVerify(verifyParam_);
		}
	}

	protected void resetResendVerify()
	{
		_retryCount = CommonData.VerifyTransactionCheckCount;
		sendVerify(verifyParam_);
	}

	protected void onGetRemainTransactions(string text)
	{
		Debug.Log("onGetRemainTransactions:" + text);

		parsePurchases(text);

		_isPurchasePhase = false;
		_isProcessingRemainTransaction = true;

		ProgressUI.instance.Hide();

		_retryCount = CommonData.VerifyTransactionCheckCount;
		sendVerify(text);
	}

	protected void onGetSkuList(string text)
	{
		ProgressUI.instance.Hide();
		Debug.Log("onGetSkuList : " + text);

		ShopManager.instance.onGetSkuList( text );
    }

	protected void onPurchase(string text)
	{
		Debug.Log("onPurchase:" + text);

		parsePurchases(text);

		_isPurchasePhase = true;
		_isProcessingRemainTransaction = false;

		ProgressUI.instance.Hide();

		_retryCount = CommonData.VerifyTransactionCheckCount;
		sendVerify(text);
    }

	protected void parsePurchases(string text)
	{
		purchaseTable_.Clear();

		string billing_code = null;
		string transactionId = null;
		string market_tid = null;

		JsonReader reader = new JsonReader(text);

		while (reader.Read())
		{
			if (JsonUtil.IsObjectEndToken(reader))
			{
				if (transactionId != null)
				{
					purchaseTable_.Add(transactionId, new KeyValuePair<string, string>(billing_code, market_tid));
				}
				continue;
			}
			if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "itemId"))
				{
					billing_code = JsonUtil.GetValue(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "transactionId"))
				{
					transactionId = JsonUtil.GetValue(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "marketTID"))
				{
					market_tid = JsonUtil.GetValue(reader);
				}
				continue;
			}
		}

		reader.Close();
	}

	protected void onPurchaseFailed(string text)
	{
		Debug.Log("onPurchaseFailed:" + text);

		string transactionId = string.Empty;
		int stateId = 0;

		JsonReader reader = new JsonReader(text);

		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "transactionId"))
			{
				transactionId = JsonUtil.GetValue(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "error"))
			{
				stateId = JsonUtil.GetValueInt(reader);
			}
			continue;
		}

		reader.Close();

		CyraVan.BuyCancel(stateId, transactionId, PURCHASE_LOG_TYPE.TYPE_PURCHASE_ERROR);

		System.Text.StringBuilder sbUrl = new System.Text.StringBuilder(50);

		sbUrl.Append("billingcancel?sid=").Append(FriendManager.instance.myData.sid);
		sbUrl.Append("&tid=").Append(transactionId);

		WWWUtil.instance.Get(sbUrl.ToString(), gameObject, "onCancelSuccess", "onCancelSuccess", true, false);
	}
		
	protected void onConsume(string text)
	{
		Debug.Log("onConsume:" + text);

		ProgressUI.instance.Hide();

		if (string.IsNullOrEmpty(text))
		{
			onConsumeSuccess(string.Empty);
		}
		else
		{
			string url = "billingconsume?sid=" + FriendManager.instance.myData.sid;
			url = url + "&storetype=" + instance.GetStoreName();
			url = url + "&purchases=" + text;

			WWWUtil.instance.Get(url, gameObject, "onConsumeSuccess", "onConsumeSuccess", true, false);
		}
	}
		
	protected void onConsumeSuccess(string text)
	{

		bool endPurchase = true;

		if (_isPurchasePhase)
		{
			AudioManager.PlaySFX("item_buy");

			if ( FriendManager.instance.IsMyUsn(receiverUsn_) || receiverUsn_ == 0L ) //내 자신 이거나! 경매장 판매 구매가 아니라면.
			{
				ShopMasterData shopMasterData = ShopManager.NowBuyMasterData;

				if(shopMasterData != null)
				{
					if( shopMasterData.GetItemType() == ITEM_TYPE_INDEX.Cash_Monthly ){
						RewardItemUI.ShowCashForMonthly(purchasedCount_, Localization.Localize("SHOP8"), gameObject, "onCloseCash");
						FriendManager.instance.SetUnreadMessage(1);
						endPurchase = false;	
					}
					else if( shopMasterData.GetItemType() == ITEM_TYPE_INDEX.SequencePakage ||
							 shopMasterData.GetItemType() == ITEM_TYPE_INDEX.BillingPackage  || //빌링 패키지
						     shopMasterData.GetItemType() == ITEM_TYPE_INDEX.BeyondPackage   || //비욘드 패키지
							 shopMasterData.GetItemType() == ITEM_TYPE_INDEX.Material_Monthly || //매월 정액제
							 shopMasterData.GetItemType() == ITEM_TYPE_INDEX.Cristal_Monthly || //매월 정액제 크리스탈
							 shopMasterData.GetItemType() == ITEM_TYPE_INDEX.AdvBoost_Monthly || //매월 정액제 ADV부스트
							 shopMasterData.GetItemType() == ITEM_TYPE_INDEX.Premium_Monthly )
					{
						RewardItemUI.ShowRewardWithFileName(shopMasterData.icon, Localization.Localize("SHOP8"), shopMasterData.name, gameObject, "onCloseCash", false);
						FriendManager.instance.SetUnreadMessage(1);
						endPurchase = false;	
					}
					else if( shopMasterData.GetItemType() == ITEM_TYPE_INDEX.Grow_Package ||
							 shopMasterData.GetItemType() == ITEM_TYPE_INDEX.Auto_Enchant_Char_Item )
					{
						bool isGrowPackage = shopMasterData.GetItemType() == ITEM_TYPE_INDEX.Grow_Package;
						
						RewardItemUI.ShowRewardWithFileName(shopMasterData.icon, Localization.Localize("SHOP8"), shopMasterData.name, gameObject, "onCloseCash", isGrowPackage);
						endPurchase = false;
						if(shopMasterData.GetItemType() == ITEM_TYPE_INDEX.Grow_Package ){
							FriendManager.instance.SetUnreadMessage(1);
						}
					}
					else if( shopMasterData.GetItemType() == ITEM_TYPE_INDEX.Monthly_Magical_165 )
					{
						RewardItemUI.ShowRewardWithFileName(shopMasterData.icon, Localization.Localize("SHOP8"), shopMasterData.name, gameObject, "onCloseCash", false);
						endPurchase = false;
						FriendManager.instance.SetUnreadMessage(1);
					}
					else if( shopMasterData.GetItemType() == ITEM_TYPE_INDEX.TimeLimit_Costume )
					{
						RewardItemUI.ShowRewardWithFileName(shopMasterData.icon, Localization.Localize("SHOP8"), shopMasterData.name, gameObject, "onCloseCash", false);
						endPurchase = false;
						FriendManager.instance.SetUnreadMessage(1);
					}
					else if(purchasedCount_ == 0 && shopMasterData.GetItemType() ==  ITEM_TYPE_INDEX.Cash && !shopMasterData.is_gift )
					{
						RewardItemUI.ShowRewardWithFileName(shopMasterData.icon, Localization.Localize("SHOP8"), shopMasterData.name, gameObject, "onCloseCash", false);
						endPurchase = false;
						FriendManager.instance.SetUnreadMessage(1);
					}
					else if( purchasedCount_ != 0 )
					{
						RewardItemUI.ShowCash(purchasedCount_, Localization.Localize("SHOP8"), gameObject, "onCloseCash");
						endPurchase = false;
					}

					if( CommonData.MonthlyAdvBoostItemSN == shopMasterData.sn ||
						CommonData.MonthlyAdvBoostItemDiscountSN == shopMasterData.sn )
						PlayerPrefs.DeleteKey(CommonConst.MONTHLY_ADVBOOST_DATE_KEY);
				}
				else{
					Debug.LogError("data has null.");
					// 구매 아이템 데이터가 null 인경우 우선 캐시만 처리해 줍니다.
					if( purchasedCount_ == 100 ){
						RewardItemUI.ShowCashForMonthly(purchasedCount_, Localization.Localize("SHOP8"), gameObject, "onCloseCash");
						endPurchase = false;	
					}
					else if( purchasedCount_ != 0 )
					{
						RewardItemUI.ShowCash(purchasedCount_, Localization.Localize("SHOP8"), gameObject, "onCloseCash");
						endPurchase = false;
					}
				}
			}
			else
			{
				PopupUI.instance.ShowOk(Localization.Localize("SHOP12"), gameObject, "onCloseCash");
				endPurchase = false;

				UserData userData = FriendManager.instance.FindUserData(receiverUsn_);

				if (userData != null)
				{
					string msg = string.Format(Localization.Localize("SHOP13"), FriendManager.instance.myData.kakaoUserData.name, itemData_.name);
					KakaoSendTemplateMessage(userData, msg, 2493);
				}
			}

			// 경매장 상품 갱신
			Monster.EventManager.SendEvent(GlobalEvents.UpdateUIShopItemSlot, true );

			NewIcon.SetShopNewIcon();

			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
		}

		if (endPurchase)
		{
			SetPurchaseEnd();
		}
	}

	protected void SetPurchaseEnd()
	{
		ShopManager.NowBuyMasterData = null;

		TManager<ShopBuyClient>.Instance.status = BILLING_STATUS.NONE;


		_isPurchasePhase = false;
		_isProcessingRemainTransaction = false;
    }

	protected void onCloseCash()
	{
		if (FriendManager.instance.myData.isWeeklyFirstBuy)
		{
			PopupUI.instance.ShowOk(Localization.Localize("SHOP54"), gameObject, "onCloseCash");
			FriendManager.instance.myData.isWeeklyFirstBuy = false;
			return;
		}

		if (FriendManager.instance.myData.isMonthlyFirstBuy)
		{
			PopupUI.instance.ShowOk(Localization.Localize("SHOP19"), gameObject, "onCloseCash");
			FriendManager.instance.myData.isMonthlyFirstBuy = false;
			return;
		}

		if (AbstractPopupUI<ShopBuyMissionPopup>.IsShow())
		{
			AbstractPopupUI<ShopBuyMissionPopup>.instance.needUpdateUI = true;
		}
		else if (AbstractPopupUI<ShopBuyPremiumPopup>.IsShow())
		{
			AbstractPopupUI<ShopBuyPremiumPopup>.instance.Close();
		}
		else if (AbstractPopupUI<ShopBuyMissionPopup_MagicalM>.IsShow())
		{
			AbstractPopupUI<ShopBuyMissionPopup_MagicalM>.instance.needUpdateUI = true;
		}

		SetPurchaseEnd();
		Monster.EventManager.SendEvent(GlobalEvents.Event_Success_BillingItem, true);
	}

	protected void onCancelSuccess(string text)
	{
		TManager<ShopBuyClient>.Instance.status = BILLING_STATUS.NONE;

		PopupUI.instance.ShowOk(string.Format(Localization.Localize("SHOP9")), null, string.Empty);
	}

	protected void onLocalUserComplete(string result)
	{
		if (null != eventListener_)
		{
			eventListener_.SendMessage("onLocalUserComplete", result, SendMessageOptions.DontRequireReceiver);
		}
	}

	protected void onLocalUserError(string result)
	{
		if (null != eventListener_)
		{
			eventListener_.SendMessage("onLocalUserError", result, SendMessageOptions.DontRequireReceiver);
		}
	}

	protected void onFriendsComplete(string result)
	{
		if (null != eventListener_)
		{
			eventListener_.SendMessage("onFriendsComplete", result, SendMessageOptions.DontRequireReceiver);
		}
	}

	protected void onFriendsError(string result)
	{
		if (null != eventListener_)
		{
			eventListener_.SendMessage("onFriendsError", result, SendMessageOptions.DontRequireReceiver);
		}
	}
		
	protected void GotoTitleScene()
	{
		LevelLoaderUtil.LoadTitleLevel();
	}

	protected void onReceivedReward(string argv)
	{
		SendCheckRaven();
	}

	protected void onClosedGiveaway(string argv)
	{
		ProgressUI.instance.Hide();

		Debug.Log(">>>>>>>>>>>>>>> onClosedGiveaway");

		StringBuilder sbUrl = new StringBuilder(50);

		sbUrl.Append("getusergoods?sid=").Append(FriendManager.instance.myData.sid);

		WWWUtil.instance.Get(sbUrl.ToString(), this, typeof(WWWPacket.UserGoods), "onSuccessUserGoods", true, false);
	}

	protected void onSuccessUserGoods(IJsonPacket packet, string text, bool failed)
	{
		WWWPacket.UserGoods userGoods = packet as WWWPacket.UserGoods;

		if (userGoods.detail == null)
			return;
		
		MyData myData = FriendManager.instance.myData;

		myData.coin = userGoods.detail.coin;
		myData.cash = userGoods.detail.cash;
		myData.friendship = userGoods.detail.friendship;

		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));

		CyraVan.TurnBoard(false);
	}

	protected void SendCheckRaven()
	{
		// 메일 있는지 확인 패킷
		StringBuilder sbUrl = new StringBuilder(50);
		
		sbUrl.Append("checkraven?sid=").Append(FriendManager.instance.myData.sid);

		WWWUtil.instance.Get(sbUrl.ToString(), gameObject, "onSuccessCheckRaven", "onFailedCheckRaven", false, false);
	}

	protected void onSuccessCheckRaven(string data)
	{
		JsonReader reader = new JsonReader(data);
		
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "result"))
			{
				string result = JsonUtil.GetValue(reader);
				
				//0 로 해줘도 메일 아이콘이 그냥 true 로되있길래 이렇게 함.
				if(result == "ok"){
					
					FriendManager.instance.SetUnreadMessage(1);
					
					CustomEventObj customEventObj = new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE);
					GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(customEventObj);
				}
			}
		}
		
		reader.Close();
	}

	protected void onFailedCheckRaven(string reason)
	{

	}
	
	public float iOSVersion()
	{
		float system_version = -1f; // iOS 인경우에만 버전이 세팅 된다.
		
		string split_version_tag = SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty);
		
		float.TryParse(split_version_tag.Split('.')[0], out system_version);
		
		return system_version;
	}

    public abstract void ShowExitInLobby();

    public abstract void ShowExitInMyVillage();

    public abstract void ShowExitInTitle(bool enableExitConfirm);

	public void ShareSNS(string desc)
	{
		ProgressUI.instance.Show();
		StartCoroutine(TakeScreenShot(desc));
	}

	private IEnumerator TakeScreenShot(string desc)
	{
		yield return new WaitForEndOfFrame();

		string path = Application.temporaryCachePath + "/t.png";

		if (File.Exists(path))
		{
			File.Delete(path);
		}

		Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0f, 0f, (float)Screen.width, (float)Screen.height), 0, 0, false);
		tex.Apply();

		byte[] imageByte = tex.EncodeToPNG();

		Object.DestroyImmediate(tex);

		File.WriteAllBytes(path, imageByte);

		ShareSNS(desc, path);
	}

	protected void onShareSNS(string result)
	{
		ProgressUI.instance.Hide();
	}
}
