using UnityEngine;

/// <summary>The popup that tells that the crack bless was used.</summary>
public class CrackBlessCompletePopup : AbstractPopupUI<CrackBlessCompletePopup>
{
	public UILabel labelMessage;

	public void ShowPopup()
	{
		OnShow(null, string.Empty);
		if (null != labelMessage)
			labelMessage.text = Localization.Localize("CRACK_BLESS_COMPLETE");
	}

	[NGUIEventHandler]
	void OnClickOk()
	{
		OnClose();
	}
}
