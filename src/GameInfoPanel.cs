/*
 * Fills the game-info tab with the bundle version and account ids from FriendManager, and routes
 * its buttons to clipboard copies, support pages, web pages and account withdrawal. Withdrawal
 * takes two confirmation popups, each naming the next method on this object as a string, before
 * SendWithdraw sends the request, whose success and failure handlers are also named by string;
 * renaming any of them breaks the chain.
 */
using UnityEngine;

/// <summary>
/// 컨피그 창의 옵션 탭 중 게임 정보 부분의 유아이.
/// - 버전, 계정 아이디 복사, 가이드/고객센터/약관 열기, 회원 탈퇴를 제공한다.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/config/GameInfoPanel")]
public class GameInfoPanel : MonoBehaviour 
{
	public UILabel versionLabel = null;
	public UILabel useridLabel = null;
	public UILabel userkakaoidLabel = null;
	public UIButton kakaocopyButton = null;
	public GameObject devSupportButton = null;
	
	public DevSupportPanel devSupportPanel = null;

	void Start ()
	{
		this.versionLabel.text = PlatformPlugins.instance.GetBundleVersion();
		this.useridLabel.text = FriendManager.instance.myData.pid;
		this.userkakaoidLabel.text = FriendManager.instance.myData.kakaoUserData.userid;
		// The copy button is disabled when the id is null or empty, matching the early return in
		// ClickKakaoCopy.
		this.kakaocopyButton.isEnabled = !string.IsNullOrEmpty(FriendManager.instance.myData.kakaoUserData.userid);
		
		// The dev support button is shown only when PATCH_TARGET_DIST is false; OnClickDevSupport
		// repeats the check before opening the panel.
		if(PatchSystem.PatchInfo.PATCH_TARGET_DIST)
		{
			this.devSupportButton.SetActive(false);
		}
		else
		{
			this.devSupportButton.SetActive(true);
		}
	}
	
	public void ClickCopy() 
	{
		// When pid is empty, nothing is copied and no popup appears.
		if(string.IsNullOrEmpty(FriendManager.instance.myData.pid)) 
			return;

		PlatformPlugins.instance.CopyToClipboard(FriendManager.instance.myData.pid);
		PopupUI.instance.ShowOk(Localization.Localize("CONFIG9"));
	}
	
	public void ClickKakaoCopy()
	{
		if(string.IsNullOrEmpty(FriendManager.instance.myData.kakaoUserData.userid)) 
			return;

		PlatformPlugins.instance.CopyToClipboard(FriendManager.instance.myData.kakaoUserData.userid);
		PopupUI.instance.ShowOk(Localization.Localize("CONFIG19"));		
	}
	
	public void ClickGuide() 
	{
		PlatformPlugins.instance.OpenCustomerSupport(CustomerSupportPage.GUIDE);
	}
	
	public void ClickCS() 
	{
		PlatformPlugins.instance.OpenCustomerSupport(CustomerSupportPage.FAQ);
	}

	public void ClickPolicy()
	{
		PlatformPlugins.instance.OpenWeb("http://help.example/m/policy/policy.asp?gameCode=monster");
	}

	public void ClickWithdraw()
	{
		PopupUI.instance.ShowOkCancel(Localization.Localize("CONFIG4"), this.gameObject, "ConfirmWithdraw");
	}
	
	public void ConfirmWithdraw()
	{
		PopupUI.instance.ShowOkCancel(Localization.Localize("CONFIG5"), this.gameObject, "SendWithdraw");
	}
	
	public void SendWithdraw()
	{
		string _args = "withdraw?sid="+ FriendManager.instance.myData.sid;
		WWWUtil.instance.Get(_args,
			this.gameObject,
			"onWithdrawSuccess",
			"onWithdrawFailed",
			true,
			false,
			true);
	}

	void onWithdrawSuccess() 
	{
		PlatformPlugins.instance.KakaoUnregister(true);
		CyraVan.Withdraw();
	}
	
	void onWithdrawFailed() 
	{
		PopupUI.instance.ShowOk( Localization.Localize("CONFIG7"));
	}

	[NGUIEventHandler]
	void ClickItemProbability()
	{
		PlatformPlugins.instance.OpenGiveawayView(11);
	}
	
	public void OnClickDevSupport()
	{
		if(PatchSystem.PatchInfo.PATCH_TARGET_DIST)
			return;
		
		if(this.devSupportPanel != null)
		{
			this.devSupportPanel.gameObject.SetActive(true);
		}
	}
}
