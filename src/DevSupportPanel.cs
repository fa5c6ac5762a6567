using UnityEngine;

/// <summary>
/// 개발 지원 패널 (결제 테스트 환경 전환, 로그 전송)
/// </summary>
public class DevSupportPanel : MonoBehaviour
{
	private static readonly string KAKAO_BILLING_TEST = "KAKAO_BILLING_TEST";
	public static bool	configKakaoBilling
	{ 
		get
		{
#if UNITY_EDITOR
			return false;
#else
			if(!PlayerPrefs.HasKey(KAKAO_BILLING_TEST)) return false;
			
			return (PlayerPrefs.GetInt(KAKAO_BILLING_TEST) == 0) ? false : true;
#endif
		}
	}

	public UILabel kakaoBillingTestLabel;

	// Use this for initialization
	void Start ()
	{
		SetKakaoBillingTestLabel();
	}
	
	void SetKakaoBillingTestLabel()
	{
		if(kakaoBillingTestLabel != null)
		{
			kakaoBillingTestLabel.text = string.Format("카카오 빌링 테스트 환경\n Zone : {0}, Target : {1}", configKakaoBilling ? "REAL" : "DEV", ServerInfo.route);
		}
	}

	public void OnClickToClose() 
	{
		this.gameObject.SetActive(false);
	}

	public void OnClickToSendLog()
	{
		Debug.SendDebugToFTP_Ready();
	}

	static CallbackVoidFunc cav = null;
	public void OnClickToKakaoBillingTest()
	{
		if(PatchSystem.PatchInfo.PATCH_TARGET_DIST)
		{
			PopupUI.instance.ShowOk("LIVE 빌드에서 사용할 수 없습니다.");
		}
		else if(PlatformPlugins.instance.GetStoreType() != StoreType.KakaoMarket)
		{
			PopupUI.instance.ShowOk("카카오 빌드에서만 테스트 가능합니다.");
		}
		else
		{
			PopupUI.instance.ShowOkCancel(configKakaoBilling?"QA 테스트 환경으로 변경됩니다.\n(앱을 다시 실행시켜 주세요.)":"카카오 빌링 테스트 환경으로 변경됩니다.\n(앱을 다시 실행시켜 주세요.)",         
				new CallbackVoidFunc(()=>{
					{
						PlayerPrefs.SetInt(KAKAO_BILLING_TEST, configKakaoBilling?0:1);
					}
					
					PlatformPlugins.instance.ResetSession();
					Application.Quit();
				})
			);
		}
	}
}
