using UnityEngine;

/// <summary>The help text of a screen (HELP_ + its HelpType), in a popup.</summary>
public class CommonHelpPopup : AbstractPopupUI<CommonHelpPopup>
{
	public enum HelpType
	{
		EXCHANGE,
	}

	public UILabel titleLabel;
	public UILabel textLabel;

	public static void OpenForType(HelpType type)
	{
		CommonHelpPopup popup = instance;
		popup.OnShow();
		if (popup.titleLabel != null)
			popup.titleLabel.text = Localization.Localize("HELP_TITLE_" + type);
		if (popup.textLabel != null)
			popup.textLabel.text = Localization.Localize("HELP_" + type);
	}
}
