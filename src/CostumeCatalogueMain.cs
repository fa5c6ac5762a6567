/*
 * Runs a rolling banner of costume catalogue entries. SetData destroys any existing banner objects
 * and rebuilds _dataList from the shop master data. Every 0.1 seconds, UpdateBannerUI checks each
 * entry's time window. It creates banner UI for started entries and destroys it for finished ones,
 * then resets the wrap layout and page indicator. A second coroutine centres the next banner every
 * _timeToRollNext seconds while no drag is in progress. Clicking a banner stores its sn and asks
 * the shop manager to check master data; OnSuccessDetailLoadData later opens the change popup for
 * that sn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RollingBanner;
using UnityEngine;
using LitJson;

[AddComponentMenu("Script/UI/newLobby/costume/shop/CostumeCatalogueMain")]
public class CostumeCatalogueMain : MonoBehaviour
{
	public UnityEngine.Object _prefabItem;
	public UIScrollView _scrollView;
	public UIWrapContent _wrapContent;
	public UICenterOnChild _centerOnChild;
	public RollingBannerPageController _pageController;

	/// <summary>
	/// _rollingIndex is an ever-growing roll counter, _wrapIndex is the last roll target within
	/// _transList, and _centeredIndex is the banner last reported by the centre callback.
	/// </summary>
	int _rollingIndex;
	int _wrapIndex;
	int _centeredIndex;

	bool _stopRolling;
	float _elapsedRollTime;
	public float _timeToRollNext = 5;

	public class CustomeBannerData
	{
		public CatalogueMasterData data;
		public GameObject uiObject;
	}

	/// <summary>
	/// _dataList has one entry per master record. _transList holds only the live banner transforms
	/// sorted by name, and a banner's index in it is its page.
	/// </summary>
	List<CustomeBannerData> _dataList = new List<CustomeBannerData>();
	List<Transform> _transList = new List<Transform>();

	/// <summary>
	/// This holds the sn between OnOpenToCataloguePopupFromSN and OnSuccessDetailLoadData; -1 means
	/// no request is pending.
	/// </summary>
	int _sn = -1;

	public void UpdateUI()
	{
		// With no current master data, the whole banner is hidden and nothing is built.
		if(CostumeShopManager.Master.GetNowData() == null)
		{
			gameObject.SetActive(false);
			return;
		}

		SetData();
	}

	#region wrapContent 
	void Awake()
	{
		if (_wrapContent != null)
		{
			_wrapContent.onInitializeItem = new UIWrapContent.OnInitializeItem(OnInitializedItem);
		}

		if (_centerOnChild != null)
		{
			_centerOnChild.onCenter = new UICenterOnChild.OnCenterCallback(OnCenteredItem);
		}
	}

	void OnInitializedItem(GameObject gameObj, int wrapIndex, int realIndex)
	{}

	void OnCenteredItem(GameObject centeredGameObj)
	{
		if (null == centeredGameObj)
		{
			return;
		}

		int centeredRollingIndex = _transList.IndexOf(centeredGameObj.transform);
		// Pages are 1-based, so centring the transform at index 2 shows page 3. A transform not in
		// the list gives IndexOf -1, which becomes page 0.
		_pageController.SetPage(centeredRollingIndex + 1);
		_centeredIndex = centeredRollingIndex;
	}
	#endregion

	/// <summary>
	/// Both coroutines are started each time the object is enabled; Unity stops a GameObject's
	/// coroutines when it is deactivated.
	/// </summary>
	void OnEnable()
	{

		StopCoroutine(UpdateBannerUI());
		StartCoroutine(UpdateBannerUI());

		StopCoroutine(RollBannerItems());
		StartCoroutine(RollBannerItems());
	}

	void SendUpdateData()
	{
		// CostumeShopManager 정보 갱신시 콜백 
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEvent("UI_COSTUME_REFRESH_CATALOG"));
	}

	void SetData()
	{
		// json data 코스튬 list UI 적용
		AllDestoryObjectBannerItem();
		_dataList.Clear();
		_wrapContent.SortAlphabetically();

		List<CatalogueMasterData> masterList = CostumeShopManager.Master.GetMasterDatas();

		for (int i = 0; i < masterList.Count; ++i)
		{
			CustomeBannerData data = new CustomeBannerData();
			data.data = masterList[i];
			_dataList.Add(data);
		}
	}

	IEnumerator UpdateBannerUI()
	{
		var delay = new WaitForSeconds(0.1f);

		while (true)
		{		
			CheckEventState();
			yield return delay;
		}
	}

	void OnChangeBannerState()
	{
		// With no entries or no live banners, a UI_COSTUME_REFRESH_CATALOG event asks listeners to
		// refresh the catalogue.
		if(_dataList.Count == 0 || _transList.Count == 0)
		{
			SendUpdateData();
		}
		_pageController.Initialize(_transList.Count);
		UpdateFristPageOn();

		// Scrolling is allowed only with two or more banners.
		_scrollView.enabled = _transList.Count > 1;
	}

	#region RollingBannerSystem

	void CheckEventState()
	{
		bool isStateChange = false;

		for (int i = 0; i < _dataList.Count; ++i)
		{
			CustomeBannerData checkData = _dataList[i];

			BannerEventTimerState state = CheckEventTimer(checkData.data);

			// Both states act only on a change: Started creates missing UI and Finished destroys
			// present UI. None leaves the banner as it is.
			switch (state)
			{
				case BannerEventTimerState.Started:

					
					if(checkData.uiObject == null)
					{
						checkData.uiObject = CreateObjectBannerItemUI(checkData);
						ResetPosition();

						isStateChange = true;
					}
					break;
				case BannerEventTimerState.Finished:

					
					if(checkData.uiObject != null)
					{
						DestoryObjectBannerItemUI(ref checkData.uiObject);
						ResetPosition();

						isStateChange = true;
					}

					break;
			}
		}

		// The page indicator is rebuilt once per pass, not once per changed entry.
		if(isStateChange)
		{
			OnChangeBannerState();
		}
	}

	BannerEventTimerState CheckEventTimer(CatalogueMasterData data)
	{
		long nowTime = FriendManager.instance.myData.now;
			
		// A valid entry counts as started. Otherwise it is finished only when both open and close
		// times are before now, so an entry that has not opened yet returns None.
		if (data.isValid())
		{
			return BannerEventTimerState.Started;
		}
		else
		{
			if (data.open_dt < nowTime && data.close_dt < nowTime)
			{
				return BannerEventTimerState.Finished;
			}
		}

		return BannerEventTimerState.None;
	}

	void UpdateFristPageOn()
	{
		if(_dataList.Count == 0 || _transList.Count == 0)
		{
			return;
		}

		Transform target = _transList[0];

		if (target != null)
		{
			_centerOnChild.CenterOn(target);
		}
	}

	IEnumerator RollBannerItems()
	{
		while (true)
		{
			yield return null;

			if (_stopRolling)
			{
				_elapsedRollTime = 0;
				continue;
			}

			_elapsedRollTime += Time.deltaTime;

			if (_elapsedRollTime > _timeToRollNext)
			{
				OnTimeToRollNext();
				_elapsedRollTime = 0;
			}
		}
	}

	void OnTimeToRollNext()
	{
		int count = _transList.Count;

		if (count > 1)
		{
			// If the user dragged to another banner, rolling resumes after it. With count 3,
			// centred 1 and wrap 0, both indices become 2. The wrap is then 2 % 3 = 2 and the roll
			// counter 3. On the next roll the centred index equals 2, so the wrap becomes 3 % 3 =
			// 0, back to the first banner.
			if (_centeredIndex != _wrapIndex)
			{
				_rollingIndex = _wrapIndex = _centeredIndex + 1;
			}

			_wrapIndex = _rollingIndex++ % count;

			Transform target = _transList[_wrapIndex];

			if(target != null)
			{
				_centerOnChild.CenterOn(target);
			}
		}
		else
		{
			// With one banner or none, there is nothing to roll to.
			_rollingIndex = 0;
		}
	}

	void ResetPosition()
	{
		// This re-sorts and re-lays out the children, moves the panel and clip offset to the
		// origin, and retargets any spring so the view starts at the first banner.
		_wrapContent.SortAlphabetically();
		_wrapContent.WrapContent();

		_scrollView.panel.transform.localPosition = Vector3.zero;
		_scrollView.panel.clipOffset = Vector3.zero;

		SpringPanel panel = _scrollView.GetComponent<SpringPanel>();

		if (panel != null)
		{
			panel.target = Vector3.zero;
		}

		_rollingIndex = 0;
	}

	#endregion

	GameObject CreateObjectBannerItemUI(CustomeBannerData data)
	{
		GameObject p = Instantiate(_prefabItem) as GameObject;
		p.SetActive(false);
		// SortByName compares this name, so banners order by sn as text; "item_10" sorts before
		// "item_9".
		p.name = string.Format("item_{0}", data.data.sn);

		Transform t = p.transform;
		t.parent = _wrapContent.transform;
		t.localPosition = Vector3.zero;
		t.localScale = Vector3.one;

		CostumeBannerItem item = p.GetComponent<CostumeBannerItem>();

		if (item != null)
		{
			item.OnClickBannerItem = OnClickBannerItem;
			item.OnDragStartBannerItem = OnDragStartBannerItem;
			item.OnDragEndBannerItem = OnDragEndBannerItem;
			item.SetData(data);
		}

		if (_transList.Contains(t) == false)
		{
			_transList.Add(t);
			_transList.Sort(SortByName);
		}

		return p;
	}

	void DestoryObjectBannerItemUI(ref GameObject bannerObj)
	{
		_transList.Remove(bannerObj.transform);
		_transList.Sort(SortByName);

		// DestroyImmediate removes the child at once so the layout reset that follows no longer
		// sees it. Setting the ref to null clears the entry's uiObject.
		DestroyImmediate(bannerObj);
		bannerObj = null;
	}

	void AllDestoryObjectBannerItem()
	{
		for (int i = 0; i < _dataList.Count; ++i)
		{
			if (_dataList[i].uiObject != null)
			{
				DestoryObjectBannerItemUI(ref _dataList[i].uiObject);
			}
		}
	}

	static int SortByName(Transform l_value, Transform r_value)
	{
		return string.Compare(l_value.name, r_value.name);
	}

	//Event 
	void OnClickBannerItem(CostumeBannerItem clickedBannerItem)
	{
		CustomeBannerData l_data = clickedBannerItem.bannerData;

		BannerEventTimerState state = CheckEventTimer(l_data.data);

		// A banner whose window ended but which has not been removed yet shows a message; OK
		// triggers a catalogue refresh instead of opening the popup.
		if(state == BannerEventTimerState.Finished)
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("ROLLING_BANNER02"), SendUpdateData);
			return ;
		}

		OnOpenToCataloguePopupFromSN(clickedBannerItem.bannerData.data.sn);
	}

	void OnDragStartBannerItem(CostumeBannerItem draggingBannerItem)
	{
		_stopRolling = true;
	}

	void OnDragEndBannerItem(CostumeBannerItem draggedBannerItem)
	{
		_stopRolling = false;
	}

	public void OnSuccessDetailLoadData(object sender, EventArgs e)
	{
		// Only a positive pending sn opens the popup. Resetting afterwards makes a later load
		// success with no click open nothing.
		if (_sn > 0)
		{
			CostumeCatalogueChangePopupUI.Show(CostumeShopManager.Master.GetDataFromSN(_sn), null, string.Empty);
		}
		_sn = -1;
	}

	public void OnOpenToCataloguePopupFromSN(int sn)
	{
		_sn = sn;
		CostumeShopManager.instance.CheckMasterData(_sn);
	}
}
