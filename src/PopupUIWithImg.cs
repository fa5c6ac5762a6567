using UnityEngine;

/// <summary>
/// A notice made of one picture (ui/texture/NAME) with a button that follows a quick link; closing
/// it, either way, calls the opener's method.
/// </summary>
public class PopupUIWithImg : AbstractPopupUI<PopupUIWithImg>
{
	public UITexture texture;

	private QUICK_LINK_TYPE mQuickLink = QUICK_LINK_TYPE.NONE;

	public static void Show(string imageName, QUICK_LINK_TYPE quickLink, GameObject eventListener, string methodName)
	{
		PopupUIWithImg popup = instance;
		popup.mQuickLink = quickLink;
		popup.OnShow(eventListener, methodName);
		if (popup.texture != null)
			popup.texture.mainTexture = AssetBundleLoader.Load<Texture>("ui/texture/" + imageName);
	}

	[NGUIEventHandler]
	private void OnClickLink()
	{
		QUICK_LINK_TYPE link = mQuickLink;
		OnClose();
		if (link != QUICK_LINK_TYPE.NONE)
			CommonUtil.QuickLink(link, 0);
	}
}
