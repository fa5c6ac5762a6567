using System;
using UnityEngine;

namespace RollingBanner
{
	/// <summary>
	/// One banner of the rolling banner: its data, and the touch it passes on to the controller
	/// (a click follows the banner's link, a drag pauses the rolling).
	/// </summary>
	[AddComponentMenu("Script/UI/newLobby/lobby/Banner/RollingBannerItem")]
	public class RollingBannerItem : MonoBehaviour
	{
		public Action<RollingBannerItem> OnClickBannerItem;
		public Action<RollingBannerItem> OnDragStartBannerItem;
		public Action<RollingBannerItem> OnDragEndBannerItem;

		public BannerData bannerData { get; private set; }

		public void SetData(BannerData data)
		{
			bannerData = data;
		}

		/// <summary>The banner shown when no event runs: no link.</summary>
		public void SetDefaultData()
		{
			bannerData = new BannerData { isUnlimitTime = true, quickLinkType = QUICK_LINK_TYPE.NONE };
		}

		private void OnClick()
		{
			if (OnClickBannerItem != null)
				OnClickBannerItem(this);
		}

		private void OnDragStart()
		{
			if (OnDragStartBannerItem != null)
				OnDragStartBannerItem(this);
		}

		private void OnDragEnd()
		{
			if (OnDragEndBannerItem != null)
				OnDragEndBannerItem(this);
		}
	}
}
