using UnityEngine;

/// <summary>
/// The platform layer off a device (PlatformPlugins.instance makes it when the build is neither iOS
/// nor Android). There is no platform account and no store: sign-in answers as a guest with the
/// device id; a channel (Kakao/Apple) sign-in connects a local stand-in account (the device id as
/// its player and channel id, no friends) until its logout; purchases come back unpaid, push
/// settings are accepted, and push, analytics and device features do nothing. Answers that a device
/// would send back later by message are sent at once.
/// </summary>
public class PlatformPluginsForFake : PlatformPlugins
{
	/// <summary>Channel numbers of GetChannelID / ConnectToChannel: 1 Kakao, 2 Apple.</summary>
	private const string NO_CHANNEL = "-1";

	private string sdkZone_ = "dev";
	private string channel_ = NO_CHANNEL;
	private string beforeLoginPID_ = string.Empty;

	private static void SendToTitle(string method, object value)
	{
		GameObject title = GameObject.Find("TitleMain");
		if (title != null)
		{
			title.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
		}
	}

	public override string GetPlatformName() { return "Fake"; }

	public override void SetZone(string sdkzone, string billingzone)
	{
		sdkZone_ = string.IsNullOrEmpty(sdkzone) ? "dev" : sdkzone;
		GameObject title = GameObject.Find("TitleMain");
		if (title != null)
		{
			title.SendMessage("onSetZoneComplete", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>Signs in as a guest: the player id is the device id.</summary>
	public override void SessionSignIn(GameObject listener, string onSuccess, string onFailed)
	{
		if (listener != null)
		{
			listener.SendMessage(onSuccess, GetPlayerID(), SendMessageOptions.DontRequireReceiver);
		}
	}

	public override void ResetSession() { }

	public override string GetBundleVersion() { return Application.version; }

	/// <summary>The channel connected by the last sign-in (-1: none).</summary>
	public override void CheckLoginChannel()
	{
		SendToTitle("onCheckLoginChannel", channel_);
	}

	/// <summary>Connects the stand-in account: the device id is its player and channel id.</summary>
	public override void ConnectToChannel(int channelCode, ResultFunc successFunc, ResultFunc failedFunc)
	{
		_successFunc = successFunc;
		_failedFunc = failedFunc;
		channel_ = channelCode.ToString();
		OnConnectToChannelSuccess("{\"channelCode\":" + channelCode + ",\"playerID\":\"" + GetPlayerID() + "\",\"channelID\":\"" + GetPlayerID() + "\"}");
	}

	public override void SelectChannelConnectOption(string PID) { }

	public override void LogoutChannel(int channelCode)
	{
		channel_ = NO_CHANNEL;
		onLogoutComplete("YES");
	}

	/// <summary>Unregisters the stand-in account at once, as its logout does: the channel is left.</summary>
	public override void KakaoUnregister(bool show_msg = true)
	{
		base.KakaoUnregister(show_msg);
		channel_ = NO_CHANNEL;
		onUnregisterComplete("YES");
	}

	public override void OpenWeb(string url) { Application.OpenURL(url); }
	public override void CopyToClipboard(string str) { }
	public override void KeepScreenOn(bool enable) { }

	/// <summary>The terms count as accepted.</summary>
	public override void ShowTermsOfServiceView(GameObject listener, string onClosed, string onFailed)
	{
		if (listener != null)
		{
			listener.SendMessage(onClosed, SendMessageOptions.DontRequireReceiver);
		}
	}

	public override void OpenCouponView() { }
	public override void OpenAchievement(int location) { }
	public override void OpenCustomerSupport(CustomerSupportPage page) { }
	public override void ShowExit() { ShowExitConfirm(); }
	public override void ShowExitInLobby() { ShowExitConfirm(); }
	public override void ShowExitInMyVillage() { ShowExitConfirm(); }
	public override void ShowExitInTitle(bool enableExitConfirm)
	{
		if (enableExitConfirm)
		{
			ShowExitConfirm();
		}
		else
		{
			Quit();
		}
	}

	/// <summary>Asks before quitting (OK quits).</summary>
	private void ShowExitConfirm()
	{
		PopupUI.instance.ShowOkCancel(Localization.Localize("EXIT_CONFIRM"), Quit);
	}
	public override void Quit() { Application.Quit(); }
	public override void OpenMarket() { }
	public override void ShowWebview(bool isFake) { }
	public override void ShowActivityIndicator(bool bShow) { }
	public override string GetXigncodeCookie() { return string.Empty; }
	public override string GetStoreName() { return "editor"; }
	public override void RequestPermissionUndefined(string[] permission, GameObject listener) { }
	public override StoreType GetStoreType() { return StoreType.Editor; }
	public override void LaunchPong() { }
	public override void SetSecurityToken(string token) { }
	public override void ReleaseSecurityToken() { }
	public override string GetCertValue() { return string.Empty; }
	public override void DetectAppFalsification() { }
	/// <summary>The push settings count as accepted (an empty answer).</summary>
	public override void SetAllowPushNotification(bool notice, bool game, bool night, ResultFunc resultFunc)
	{
		base.SetAllowPushNotification(notice, game, night, resultFunc);
		OnSetAllowPushNotification(string.Empty);
	}
	public override void RegisterLocalPushAlarm(int registerID, PushType pushType, string title, string msg, long elapseSeconds) { }
	public override void UnregisterLocalPushAlarm(int registerID) { }
	public override bool IsRegistedLocalPushAlarm(int registerID) { return false; }
	public override bool IsHotfixBuild() { return false; }
	public override Rect GetSafeArea() { return new Rect(0, 0, Screen.width, Screen.height); }
	public override void UpdateBadgeCount(int count) { }
	public override float GetBatteryScale() { return 1f; }
	public override string GetPlayerID() { return SystemInfo.deviceUniqueIdentifier; }
	public override string GetChannelID(int channelCode) { return channel_ == channelCode.ToString() ? GetPlayerID() : string.Empty; }
	/// <summary>A guest has no platform token; the stand-in account's is its channel and id.</summary>
	public override string GetGameToken() { return channel_ == NO_CHANNEL ? string.Empty : channel_ + "-" + GetPlayerID(); }
	public override string GetGameCode() { return string.Empty; }
	public override string GetSDKZone() { return sdkZone_; }
	public override string GetCountryCode() { return "KR"; }
	public override void NativeLog(string msg) { Debug.Log(msg); }
	public override void SendCyraVan(int logId, int logDetailId, string desc) { }
	public override void StartTitle() { }
	public override void SetBeforeLoginPID(string PID) { beforeLoginPID_ = PID ?? string.Empty; }
	public override string GetBeforeGameLoginPID() { return beforeLoginPID_; }
	public override void RemoveAllCachedResponses() { }
	public override void ShareSNS(string desc, string path) { }
	public override void KakaoLocalUserConfigPopup(GameObject eventListener = null) { }

	/// <summary>No store, so nothing is left to verify.</summary>
	public override void GetRemainTransactions() { }
	public override void GetSkuList() { }

	/// <summary>No store takes payment here: the purchase comes back failed and is cancelled with the server.</summary>
	public override void Purchase(long receiverUsn, ShopMasterData itemData, string transactionId, string rawData)
	{
		base.Purchase(receiverUsn, itemData, transactionId, rawData);
		SetPurchaseEnd();
		onPurchaseFailed("{\"transactionId\":\"" + (transactionId ?? string.Empty) + "\",\"error\":1}");
	}

	/// <summary>The stand-in account as the channel's user, with no friends (the title, which names no
	/// listener, gets the answers by name).</summary>
	public override bool KakaoLocalUser(bool isLogin, GameObject eventListener = null)
	{
		bool result = base.KakaoLocalUser(isLogin, eventListener);
		if (result)
		{
			eventListener_ = eventListener ?? GameObject.Find("TitleMain");
			if (channel_ != NO_CHANNEL)
			{
				onLocalUserComplete("{\"userid\":\"" + GetPlayerID() + "\",\"playerID\":\"" + GetPlayerID() + "\"}");
			}
			onFriendsComplete(string.Empty);
		}
		return result;
	}
}
