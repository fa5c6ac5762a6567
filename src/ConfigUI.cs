/*
 * Holds the settings window as a singleton, found in the scene or instantiated from a prefab on
 * first access. It starts inactive and is opened with Show. Opening turns off collision on every
 * other UICamera that had it on, so input reaches only rootCamera. OnClickToClose turns those
 * cameras back on, runs the one-shot hide callback and destroys the window, which clears mInstance
 * so the next access builds a fresh one.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// - 로비>우측상단 환경설정 버튼 누르면 나오는 유아이. (설정_나의정보, 게임, 세부기능, 기타 항목)
/// - 계정 등록/ 로그아웃/ 진행계틱 리스트/ 푸쉬알람 설정/ 레벨 기능 잠금 설정 등등의 항목으로 구성되어 있다. 
/// </summary>
public class ConfigUI : MonoBehaviour 
{
	public enum TAB_TYPE
	{
		MYINFO = 0,
		GAME,
		DETAIL,
		ETC,
		MAX
	}
	
	static ConfigUI mInstance = null;
	/// <summary>
	/// Searches the scene first and loads the prefab only when none is found; Awake then
	/// deactivates the clone, so callers must use Show.
	/// </summary>
	public static ConfigUI instance
	{
		get
		{
			if(null == mInstance) 
			{
				mInstance = GameObject.FindObjectOfType(typeof(ConfigUI)) as ConfigUI;
				
				if(null == mInstance) 
				{
					GameObject loadObj = AssetBundleLoader.Load<GameObject>("ui/ConfigUI.prefab");
					GameObject clone = Instantiate(loadObj, Vector3.zero, Quaternion.identity) as GameObject;
					mInstance = clone.GetComponent<ConfigUI>();
				}
			}
			return mInstance;
		}
	}
	
	/// <summary>
	/// Reports only the cached field; unlike instance, it neither searches the scene nor creates
	/// the window.
	/// </summary>
	public static bool IsCreate()
	{
		return (mInstance == null) ? false : true;
	}
	
	public GameObject[] settingPanels = new GameObject[(int)TAB_TYPE.MAX];
	
	public UICustomCheckbox[] checkBoxList = new UICustomCheckbox[(int)TAB_TYPE.MAX];
	
	public delegate void OnHideEventDelegate();

	public UICamera rootCamera;
	private OnHideEventDelegate _onHidePopup;
	
	[HideInInspector]
	private List<UICamera> cameraList_ = new List<UICamera>();

	private bool mUpdateKakaoChannelIDFlag = false;
	private bool mUpdateAppleChannelIDFlag = false;

	void Awake()
	{
		this.gameObject.SetActive(false);
		AlarmPushSetting.GetAllowPushNotification();
	}
	
	void OnDestroy()
	{
		mInstance = null;
	}
	
	public void Show()
	{
		bool wasVisible = this.gameObject.activeSelf;
		this.gameObject.SetActive(true);
		// The earlier active state guards the capture: a second Show while open would clear
		// cameraList_ and find the other cameras already disabled, leaving nothing to restore on
		// close.
		if(!wasVisible)
			EnableCollision(false);
	}
	
	void Show(int tab)
	{
		bool wasVisible = this.gameObject.activeSelf;
		this.gameObject.SetActive(true);
		if(!wasVisible)
			EnableCollision(false);
		this.OnSelectTab(tab);
	}
	
	public void Show(int tab, OnHideEventDelegate onHidePopupDelegator)
	{
		this._onHidePopup = onHidePopupDelegator;
		Show(tab);
	}
	
	/// <summary>
	/// With false, records the other UICameras that currently have collision on and switches them
	/// off; with true, switches only those back on, skipping any destroyed since.
	/// </summary>
	void EnableCollision(bool enable)
	{
		if(!enable)
		{
			this.cameraList_.Clear();
			UICamera[] cameras = GameObject.FindObjectsOfType(typeof(UICamera)) as UICamera[];
			foreach(UICamera tempCamera in cameras)
			{
				if(tempCamera == this.rootCamera)
					continue;
				
				if(tempCamera.IsCollisionEnabled())
				{
					tempCamera.EnableCollision(false);
					this.cameraList_.Add(tempCamera);
				}
			}
		}
		else
		{
			foreach(UICamera tempCamera in this.cameraList_)
			{
				if(null != tempCamera)
				{
					tempCamera.EnableCollision(true);
				}
			}
		}
	}

	
	/// <summary>
	/// Checks only the box whose index equals tabIdx, e.g. 2 checks checkBoxList[2]; an index
	/// outside the array leaves all unchecked.
	/// </summary>
	void OnSelectTab(int tabIdx)
	{
		for(int ii = 0; ii < checkBoxList.Length; ++ii)
		{
			checkBoxList[ii].isChecked = (tabIdx == ii);
		}
	}
	
	void OnActive(int index)
	{
		for(int ii = 0; ii < settingPanels.Length; ++ii)
		{
			settingPanels[ii].SetActive(ii == index);
		}
	}
	
	public void OnClickToClose() 
	{
		this.EnableCollision(true);
		
		if(this._onHidePopup != null)
		{
			this._onHidePopup();
			this._onHidePopup = null;
		}
		
		GameObject.Destroy(this.gameObject);
	}
}
