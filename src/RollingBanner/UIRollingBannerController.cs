using System.Collections.Generic;
using UnityEngine;

namespace RollingBanner
{
	/// <summary>
	/// A rolling list of any data (the monsters of a stage ...): one item a datum, under the wrap
	/// content, each told its datum through the "SetData" message; nowCenterIndex is the item in
	/// the middle.
	/// </summary>
	[AddComponentMenu("Script/UI/newLobby/lobby/Banner/UIRollingBannerController")]
	public class UIRollingBannerController : MonoBehaviour
	{
		public GameObject _prefabItem;
		public UIWrapContent _wrapContentsComponent;
		public RollingBannerPageController _pageController;

		private readonly List<object> _dataList = new List<object>();
		private readonly List<GameObject> _items = new List<GameObject>();
		private int _nowCenterIndex;

		public int nowCenterIndex { get { return _nowCenterIndex; } }

		public void SetDataList(List<object> dataList)
		{
			_dataList.Clear();
			if (null != dataList)
				_dataList.AddRange(dataList);

			GameObject parent = null != _wrapContentsComponent ? _wrapContentsComponent.gameObject : gameObject;
			for (int i = 0; i < _dataList.Count; ++i)
			{
				if (i >= _items.Count)
				{
					if (null == _prefabItem)
						break;
					GameObject item = NGUITools.AddChild(parent, _prefabItem);
					item.name = string.Format("item_{0:000}", i);
					_items.Add(item);
				}
				_items[i].SetActive(true);
				_items[i].SendMessage("SetData", _dataList[i], SendMessageOptions.DontRequireReceiver);
			}
			for (int i = _dataList.Count; i < _items.Count; ++i)
				_items[i].SetActive(false);

			_nowCenterIndex = 0;
			if (null != _pageController)
				_pageController.Initialize(_dataList.Count);
		}
	}
}
