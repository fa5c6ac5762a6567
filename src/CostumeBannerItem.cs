using System;
using UnityEngine;

/// <summary>
/// One catalogue banner of the costume shop: shows the catalogue's banner image and name and
/// passes a tap or a drag on to CostumeCatalogueMain.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/costume/shop/CostumeBannerItem")]
public class CostumeBannerItem : MonoBehaviour
{
	public BundleTexture bannerTexture;
	public UILabel nameLabel;

	public Action<CostumeBannerItem> OnClickBannerItem;
	public Action<CostumeBannerItem> OnDragStartBannerItem;
	public Action<CostumeBannerItem> OnDragEndBannerItem;

	public CostumeCatalogueMain.CustomeBannerData bannerData { get; private set; }

	public void SetData(CostumeCatalogueMain.CustomeBannerData data)
	{
		bannerData = data;
		if (null == data || null == data.data)
			return;

		if (null != bannerTexture && !string.IsNullOrEmpty(data.data.banner))
			bannerTexture.LoadTexture(data.data.banner);
		if (null != nameLabel)
			nameLabel.text = data.data.name;
	}

	void OnClick()
	{
		if (null != OnClickBannerItem)
			OnClickBannerItem(this);
	}

	void OnDragStart()
	{
		if (null != OnDragStartBannerItem)
			OnDragStartBannerItem(this);
	}

	void OnDragEnd()
	{
		if (null != OnDragEndBannerItem)
			OnDragEndBannerItem(this);
	}
}
