/*
 * Refreshes the my-info tab from FriendManager and GameConfig on every enable, then shows the
 * login and logout buttons that fit the current login flags. Each button opens a confirmation
 * popup that calls a Send method on this object by name, so those names must stay as they are.
 * Switching channel sets a SharedData flag and then logs out of the other channel through
 * PlatformPlugins; guest logout and server change both reload the title level.
 */
using UnityEngine;

/// <summary>
/// 컨피그 창의 옵션 탭 중 "내정보" 에 해당 하는 유아이.
/// - 내 기본 정보를 보여준다. (닉네임, 계정, 쿠폰 입력, 계정 기존 연동)
/// </summary>
[AddComponentMenu("Script/UI/newLobby/config/MyInfoPanel")]
public class MyInfoPanel : MonoBehaviour 
{
	public UITexture profile_ = null;
	public UILabel nickname_ = null;
	public UILabel server_ = null;
	public GameObject coupon_ = null;
	public GameObject bestTactics_ = null;
	public GameObject appleLoginButton = null;
	public GameObject appleLogoutButton = null;
	public GameObject kakaoLoginButton = null;
	public GameObject kakaoLogoutButton = null;
	public GameObject guestLogoutButton = null;
	
	void OnEnable()
	{
		try
		{
			// The profile image is requested only for an isKakaoLogined account; otherwise
			// profile_ keeps whatever texture it had.
			if(Monster.TManager<GameConfig>.Instance.isKakaoLogined == true)
			{			
				GlobalReferencingMonoBehaviour<ImageCacheLoader>.Instance.LoadImage(
					FriendManager.instance.myData.kakaoUserData.profile_image_url,
					this.profile_, 
					FriendManager.instance.myData.kakaoUserData.userid);
			}
			
			this.nickname_.text = FriendManager.instance.myData.nick;
			this.server_.text = ServerInfo.server_name;
			
			// 나의 베스트 전술은 특정 소유자만 보이도록 수정
			this.bestTactics_.SetActive(FriendManager.instance.myData.enabled_best_attck_forios);
			this.coupon_.SetActive(true);

			// All five buttons are hidden first, then re-shown by flag. The flags are checked
			// independently, so more than one can apply. appleLoginButton and appleLogoutButton
			// are only hidden here.
			this.appleLoginButton.SetActive(false);
			this.appleLogoutButton.SetActive(false);
			this.kakaoLoginButton.SetActive(false);
			this.kakaoLogoutButton.SetActive(false);
			this.guestLogoutButton.SetActive(false);

			if(Monster.TManager<GameConfig>.Instance.isKakaoLogined == true)
			{
				this.kakaoLogoutButton.SetActive(true);
			}

			if(Monster.TManager<GameConfig>.Instance.isAppleLogined == true)
			{
				this.kakaoLoginButton.SetActive(true);
			}

			if(Monster.TManager<GameConfig>.Instance.isGuestLogined == true)
			{
				this.kakaoLoginButton.SetActive(true);
				this.guestLogoutButton.SetActive(true);
			}
		}
		catch(System.Exception e)
		{
			Debug.LogError("Button UI LinkError" + e.ToString());
		}
	}

	[NGUIEventHandler]
	void ClickToAppleLogin()
	{
		PopupUI.instance.ShowOkCancel(Localization.Localize("CONFIG12"),this.gameObject, "SendAppleLogin");
	}

	[NGUIEventHandler]
	void ClickToAppleLogout()
	{
		PopupUI.instance.ShowOkCancel(Localization.Localize("CONFIG1"),this.gameObject, "SendAppleLogout");
	}
	
	void SendAppleLogin()
	{
		// Proceeds only from an isKakaoLogined or isGuestLogined state: it marks
		// isInGameAppleLogined and then calls SendKakaoLogout, which logs out channel 1.
		if(Monster.TManager<GameConfig>.Instance.isKakaoLogined == true || Monster.TManager<GameConfig>.Instance.isGuestLogined == true)
		{
			SharedData.isInGameAppleLogined = true;
			SendKakaoLogout();
		}
		else
		{
			Debug.LogError("[Channel Login Error] Apple Channel Logined.");
		}
	}
	
	void SendAppleLogout()
	{
		PlatformPlugins.instance.LogoutChannel(2);
	}
	
	[NGUIEventHandler]
	void ClickToKakaoLogin()
	{
		PopupUI.instance.ShowOkCancel(Localization.Localize("CONFIG12"),this.gameObject, "SendKakaoLogIn");
	}
	
	[NGUIEventHandler]
	void ClickTokakaoLogout()
	{		
		PopupUI.instance.ShowOkCancel(Localization.Localize("CONFIG1"),this.gameObject, "SendKakaoLogout");
	}
	
	void SendKakaoLogIn()
	{
		// Mirrors SendAppleLogin: from an isAppleLogined or isGuestLogined state, it marks
		// isInGameKakaoLogined and logs out channel 2 through SendAppleLogout.
		if(Monster.TManager<GameConfig>.Instance.isAppleLogined == true || Monster.TManager<GameConfig>.Instance.isGuestLogined == true)
		{
			SharedData.isInGameKakaoLogined = true;
			SendAppleLogout();
		}
		else
		{
			Debug.LogError("[Channel Login Error] Kakako Channel Logined.");
		}
	}
	
	void SendKakaoLogout()
	{
		PlatformPlugins.instance.LogoutChannel(1);
	}

	[NGUIEventHandler]
	void ClickToGuestLogout()
	{
		PopupUI.instance.ShowOkCancel(Localization.Localize("CONFIG1"),this.gameObject, "SendGuestLogout");
	}

	void SendGuestLogout()
	{
		// The flag is cleared before the title level loads.
		Monster.TManager<GameConfig>.Instance.isGuestLogined = false;
		LevelLoaderUtil.LoadTitleLevel();
	}
	
	void ClickChangeServer() 
	{
		PopupUI.instance.ShowOkCancel(Localization.instance.Get("OPTION8"),this.gameObject,"ChangeServer");
	}
	
	void ChangeServer() 
	{
		LevelLoaderUtil.LoadTitleLevel();
	}

	void ClickCoupon() 
	{
		PlatformPlugins.instance.OpenCouponView();
	}
	
	void ClickBestTactics() 
	{
		string _args = "http://community.example/ArticleList.nhn?search.clubid=0&search.menuid=72&search.boardtype=L";
		PlatformPlugins.instance.OpenWeb(_args);
	}
}
