/*
 * Runs the lobby's rolling banner carousel. Awake hooks the NGUI callbacks and loads the banner
 * records, sorted by recommend and then by sn. CheckEventState creates a UI item for each banner
 * whose time window has started and destroys the item when the window has finished. A placeholder
 * item stands in while no banner is live. OnEnable starts two coroutines: one polls banner state
 * every 0.1 s, and one centers the next item every _timeToRollNext seconds unless a drag is in
 * progress. Clicking a banner follows its quick link, or shows a popup and requests fresh data
 * when the banner is outside its window.
 */
using Monster;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RollingBanner
{
	[AddComponentMenu("Script/UI/newLobby/lobby/Banner/RollingBannerController")]
	public class RollingBannerController : MonoBehaviour, IEventListener
	{
		/// <summary>
		/// Seconds between automatic advances; the roll happens once the elapsed time strictly
		/// exceeds this value.
		/// </summary>
		public float _timeToRollNext = 5f;

		public Object _prefabItem;
		public UIScrollView _scrollViewComponent;
		public UIWrapContent _wrapContentsComponent;
		public UICenterOnChild _centerOnChildComponent;
		public RollingBannerPageController _pageController;

		private delegate void DelegateOnChangeBannerState();

		/// <summary>
		/// Pairs a banner record with its UI object; a null uiObject means the banner is not
		/// currently shown.
		/// </summary>
		private class BannerObjectInfo
		{
			public BannerObjectInfo(BannerData info)
			{
				data = info;
				uiObject = null;
			}

			public BannerData data;
			public GameObject uiObject;
		}

		/// <summary>
		/// Holds every record in recommend and sn order, including banners not yet started or
		/// already finished.
		/// </summary>
		private List<BannerObjectInfo> _listBanner = new List<BannerObjectInfo>();
		/// <summary>
		/// Holds only the live item transforms, kept sorted by name so that list order matches the
		/// order the wrap content shows them in.
		/// </summary>
		private List<Transform> _listBannerUIObject = new List<Transform>();
		private GameObject _defaultBannerUIObject = null;

		#region Rolling Items
		/// <summary>
		/// The counter whose remainder picks the next item to roll to; ResetPosition sets it back
		/// to 0.
		/// </summary>
		private int _rollingIndex = 0;
		/// <summary>
		/// The list index the last automatic roll centered on.
		/// </summary>
		private int _wrapIndex = 0;
		/// <summary>
		/// The list index reported by the last center callback, whether from rolling or from a
		/// drag.
		/// </summary>
		private int _centeredIndex = 0;
		private bool _stopRolling = false;
		private float _elapsedRollTime = 0.0f;

		private WaitForSeconds delay = new WaitForSeconds(0.1f);
		#endregion

		#region Unity Functions
		private void Awake()
		{
			if (_wrapContentsComponent != null)
			{
				// Assigned an empty handler; items are positioned by ResetPosition rather than per
				// wrap.
				_wrapContentsComponent.onInitializeItem = OnInitializedItem;
			}

			if (_centerOnChildComponent != null)
			{
				_centerOnChildComponent.onCenter = OnCenteredItem;
			}

			// This private method is only called here, so the record list is read from
			// RollingBannerData once, when the component wakes.
			UpdateBannerData();
		}

		private void OnEnable()
		{
			// With no records, no coroutines start and the placeholder created during Awake stays.
			if(_listBanner.Count > 0)
			{
                StopCoroutine(UpdateBannerUI());
				StartCoroutine(UpdateBannerUI());

				StopCoroutine(RollBannerItems());
				StartCoroutine(RollBannerItems());
			}
		}
		#endregion

		#region Wrap Content Callback
		private void OnInitializedItem(GameObject gameObj, int wrapIndex, int realIndex)
		{
		}
		#endregion

		#region Center On Child Callback
		private void OnCenteredItem(GameObject centeredGameObj)
		{
			if (null == centeredGameObj)
			{
				return;
			}

			// An object not in the list, such as the placeholder, gives -1, which becomes page 0;
			// pages are otherwise 1-based.
			int centerIndex = _listBannerUIObject.IndexOf(centeredGameObj.transform);
			_pageController.SetPage(centerIndex + 1);

			_centeredIndex = centerIndex;
		}
		#endregion

		#region Roll Items
		private IEnumerator RollBannerItems()
		{
			for (; ; )
			{
				// Waits one frame first, so Time.deltaTime always covers a frame that has passed.
				yield return null;

				if (_stopRolling == true)
				{
					// Held at zero while dragging, so a full interval restarts after the drag
					// ends.
					_elapsedRollTime = 0.0f;
				}
				else
				{
					_elapsedRollTime += Time.deltaTime;

					if (_elapsedRollTime > _timeToRollNext)
					{
						OnTimeToRollNext();
						_elapsedRollTime = 0f;
					}
				}

			}
		}

		private void OnTimeToRollNext()
		{
			int countRolling = _listBannerUIObject.Count;

			if (countRolling > 1)
			{
				// if dragged
				if (_centeredIndex != _wrapIndex)
				{
					// After a drag, rolling restarts from the item after the centered one. With 3
					// items, and a drag from 0 to 2, _rollingIndex becomes 3, and the next line
					// picks 3 % 3 = 0.
					_rollingIndex = _wrapIndex = _centeredIndex + 1;
				}

				// Post-increment uses the current value and then advances it: _rollingIndex 1 with
				// 3 items picks index 1 and leaves 2.
				_wrapIndex = (_rollingIndex++) % countRolling;
				Transform nextBanner = _listBannerUIObject[_wrapIndex];

				if (null != nextBanner)
				{
					_centerOnChildComponent.CenterOn(nextBanner);
				}
			}
			else
			{
				// Zero or one live item never rolls.
				_rollingIndex = 0;
			}
		}
		#endregion

		private void UpdateBannerData()
		{
			BannerData[] bannerData = RollingBannerData.instance.GetBannerInfo();

			_listBanner.Clear();
			for (int i = 0; i < bannerData.Length; i++)
			{
				_listBanner.Add(new BannerObjectInfo(bannerData[i]));
			}

			// Ascending recommend, with ties broken by ascending sn.
			_listBanner.Sort(SortByRecommend);

			// Passing null skips the change callback inside the loop. OnChangeBannerState is then
			// called once anyway, so the placeholder and page count are set up even if nothing
			// started.
			CheckEventState(null);
			OnChangeBannerState();
		}

        IEnumerator UpdateBannerUI()
		{
			while (true)
			{
				CheckEventState(OnChangeBannerState);
				yield return delay;
			}
		}

		private void CheckEventState(DelegateOnChangeBannerState onChangeDelegator)
		{
			bool isBannerChanged = false;
			for (int index = 0; index < _listBanner.Count; ++index)
			{
				BannerObjectInfo info = _listBanner[index];
				// NotYet and None leave the banner's UI as it is.
				BannerEventTimerState timerState = CheckEventTimer(info.data);

				switch (timerState)
				{
					case BannerEventTimerState.Started:
					{
						if (info.uiObject == null)
						{
							// The first banner to go live replaces the placeholder.
							if (_defaultBannerUIObject != null)
							{
								DestroyObjectDefaultBannerItemUI();
							}

							info.uiObject = CreateObjectBannerItemUI(info.data);
							// Items are created inactive and only turn visible when
							// OnDownloadComplete runs.
							StartDownloadTexture(info);
							ResetPosition();

							isBannerChanged = true;
						}
					} break;

					case BannerEventTimerState.Finished:
					{
						if (info.uiObject != null)
						{
							DestoryObjectBannerItemUI(ref info.uiObject);
							ResetPosition();

							isBannerChanged = true;
						}
					} break;
				}
			}

			if (isBannerChanged == true && onChangeDelegator != null)
			{
				onChangeDelegator();
			}
		}

		/// <summary>
		/// Elapses both timers and classifies by remaining time. Start and end both above zero is
		/// NotYet. Start at or below zero with end above is Started. Both at or below zero is
		/// Finished. Start above zero with end at or below gives None. isUnlimitTime is not
		/// considered here.
		/// </summary>
		private BannerEventTimerState CheckEventTimer(BannerData data)
		{
			data.startTimer.Elapse();
			data.endTimer.Elapse();

			float remainTimeStart = data.startTimer.remainTime;
			float remainTimeEnd = data.endTimer.remainTime;

			if (remainTimeStart > 0f && remainTimeEnd > 0f)
			{
				return BannerEventTimerState.NotYet;
			}
			else if (remainTimeStart <= 0f && remainTimeEnd > 0f)
			{
				return BannerEventTimerState.Started;
			}
			else if (remainTimeStart <= 0f && remainTimeEnd <= 0f)
			{
				return BannerEventTimerState.Finished;
			}

			return BannerEventTimerState.None;
		}

		private void ResetPosition()
		{
			// Children are ordered by name, so the zero-padded names from CreateObjectBannerItemUI
			// decide the display order. The panel offset, clip and any spring are then zeroed so
			// the first item is in view.
			_wrapContentsComponent.SortAlphabetically();
			_wrapContentsComponent.WrapContent();

			_scrollViewComponent.panel.transform.localPosition = Vector3.zero;
			_scrollViewComponent.panel.clipOffset = Vector2.zero;

			SpringPanel spring = _scrollViewComponent.GetComponent<SpringPanel>();
			if (spring != null)
			{
				spring.target = Vector3.zero;
			}

			// Rolling restarts from the first item after any change in the item set.
			_rollingIndex = 0;
		}

		#region Create & Destroy UI GameObject
		private GameObject CreateObjectBannerItemUI(BannerData bannerData)
		{
			GameObject newItem = Object.Instantiate(_prefabItem) as GameObject;
			newItem.SetActive(false);

			// The "0#######" format pads to at least eight digits: recommend 5 and sn 123 give
			// "item_00000005_00000123". For values of up to eight digits, name order therefore
			// equals recommend order, then sn order.
			newItem.name = string.Format("item_{0:0#######}_{1:0#######}", bannerData.recommend, bannerData.sn);

			Transform itemTransform = newItem.transform;
			// Parented under the wrap content so that WrapContent lays it out with the other
			// items.
			itemTransform.parent = _wrapContentsComponent.transform;
			itemTransform.localPosition = Vector3.zero;
			itemTransform.localScale = Vector3.one;

			RollingBannerItem rollingBannerItem = newItem.GetComponent<RollingBannerItem>();
			if (rollingBannerItem != null)
			{
				rollingBannerItem.OnClickBannerItem = OnClickBannerItem;
				rollingBannerItem.OnDragStartBannerItem = OnDragStartBannerItem;
				rollingBannerItem.OnDragEndBannerItem = OnDragEndBannerItem;
                rollingBannerItem.SetData(bannerData);
			}

			// The Contains check keeps the list free of duplicates, and the sort keeps it in name
			// order.
			if (!_listBannerUIObject.Contains(itemTransform))
			{
				_listBannerUIObject.Add(itemTransform);
				_listBannerUIObject.Sort(SortByName);
			}

			return newItem;
		}

		private GameObject CreateObjectDefaultBannerItemUI()
		{
			GameObject newItem = Object.Instantiate(_prefabItem) as GameObject;
			newItem.SetActive(false);

			// Named with zeros for both values, so the placeholder would sort before any real
			// item. It gets no drag handlers and is not added to _listBannerUIObject.
			newItem.name = string.Format("item_{0:0#######}_{1:0#######}", 0, 0);

			Transform itemTransform = newItem.transform;
			itemTransform.parent = _wrapContentsComponent.transform;
			itemTransform.localPosition = Vector3.zero;
			itemTransform.localScale = Vector3.one;

			RollingBannerItem rollingBannerItem = newItem.GetComponent<RollingBannerItem>();
			if (rollingBannerItem != null)
			{
				rollingBannerItem.OnClickBannerItem = OnClickBannerItem;
				rollingBannerItem.SetDefaultData();
			}

			return newItem;
		}

		private void DestoryObjectBannerItemUI(ref GameObject bannerObj)
		{
			_listBannerUIObject.Remove(bannerObj.transform);
			_listBannerUIObject.Sort(SortByName);

			// DestroyImmediate removes the child at once, so the ResetPosition that follows no
			// longer lays it out; Destroy would only remove it at the end of the frame.
			Object.DestroyImmediate(bannerObj);
			bannerObj = null;
		}

		private void DestroyObjectDefaultBannerItemUI()
		{
			Object.DestroyImmediate(_defaultBannerUIObject);
			_defaultBannerUIObject = null;
		}
		#endregion

		private void StartDownloadTexture(BannerObjectInfo info)
		{
			if (info.uiObject == null)
				return;

			UITexture textureComponent = info.uiObject.GetComponent<UITexture>();
			if (textureComponent == null)
			{
				Object.DestroyObject(info.uiObject);
				info.uiObject = null;

				return;
			}

			string patchBaseUrl = PatchSystem.PatchDownloadManager.PatchServerBaseURL;
			// The image URL is the patch server base, then "/banner/", then the banner's file
			// name.
			string pathImageUrl = patchBaseUrl + "/banner/" + info.data.imgFileName;

			GlobalReferencingMonoBehaviour<TextureDownloader>.Instance.LoadImage(pathImageUrl, textureComponent, info.data.sn, OnDownloadComplete);
		}

		private void OnChangeBannerState()
		{
			// Creates the placeholder when there are no records or no live items, then resets the
			// layout to show it.
			if (_listBanner.Count == 0 || _listBannerUIObject.Count == 0)
			{
				_defaultBannerUIObject = CreateObjectDefaultBannerItemUI();
				ResetPosition();
			}

			_pageController.Initialize(_listBannerUIObject.Count);
			// Dragging is enabled only with two or more live items.
			_scrollViewComponent.enabled = _listBannerUIObject.Count > 1;
		}

		private void OnDownloadComplete(TextureDownloader.ImageDownloadData data)
		{
			data.uiTexture.gameObject.SetActive(true);

			data.uiTexture.MakePixelPerfect();
		}

		/// <summary>
		/// Banners with isUnlimitTime skip both window checks and always follow their link.
		/// Otherwise a click outside the window shows a popup whose OK button requests new data.
		/// </summary>
		private void OnClickBannerItem(RollingBannerItem clickedBannerItem)
		{
			BannerData selectedData = clickedBannerItem.bannerData;
			BannerEventTimerState timerState = CheckEventTimer(selectedData);

			if (selectedData.isUnlimitTime == false && timerState == BannerEventTimerState.NotYet)
			{
				PopupUI.instance.ShowOk(Localization.instance.Get("ROLLING_BANNER01"), RequestRefresh);
				return;
			}
			else if (selectedData.isUnlimitTime == false && timerState == BannerEventTimerState.Finished)
			{
				PopupUI.instance.ShowOk(Localization.instance.Get("ROLLING_BANNER02"), RequestRefresh);
				return;
			}
   
			CommonUtil.QuickLink(selectedData.quickLinkType, selectedData.linkParam);
		}

		/// <summary>
		/// Dragging pauses the automatic roll until OnDragEndBannerItem clears the flag.
		/// </summary>
		private void OnDragStartBannerItem(RollingBannerItem draggingBannerItem)
		{
			_stopRolling = true;
		}

		private void OnDragEndBannerItem(RollingBannerItem draggedBannerItem)
		{
			_stopRolling = false;
		}

		private void RequestRefresh()
		{
			// Passing -1 forces a new request unless the stored hash happens to be -1.
			RollingBannerData.instance.CheckHash(-1);
		}

		#region Sort
		private static int SortByRecommend(BannerObjectInfo l_value, BannerObjectInfo r_value)
		{
			if (l_value.data.recommend < r_value.data.recommend)
			{
				return -1;
			}
			else if (l_value.data.recommend > r_value.data.recommend)
			{
				return 1;
			}

			if (l_value.data.sn < r_value.data.sn)
			{
				return -1;
			}
			else if (l_value.data.sn > r_value.data.sn)
			{
				return 1;
			}

			return 0;
		}

		private static int SortByName(Transform l_value, Transform r_value)
		{
			// A culture-sensitive name comparison; with the zero-padded names it orders by
			// recommend, then by sn.
			return string.Compare(l_value.name, r_value.name);
		}
		#endregion
	}
}
