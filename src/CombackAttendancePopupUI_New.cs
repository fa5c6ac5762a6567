using UnityEngine;

/// <summary>
/// The attendance check shown on lobby entry (or from the reward button): the days attended of the
/// attendance kind the player is on. The day's reward is already in the mail box when it shows;
/// closing it on lobby entry lets the lobby go on with its entry popups.
/// </summary>
public class CombackAttendancePopupUI_New : AbstractPopupUI<CombackAttendancePopupUI_New>
{
	public UILabel countLabel;
	public UILabel titleLabel;

	private bool mLobbyEnter;

	public static void Show(bool lobbyEnter)
	{
		CombackAttendancePopupUI_New popup = instance;
		MyData myData = FriendManager.instance.myData;
		popup.mLobbyEnter = lobbyEnter;
		popup.OnShow();
		if (popup.titleLabel != null)
			popup.titleLabel.text = Localization.Localize("ATTENDANCE_TITLE_" + myData.attendance_type);
		if (popup.countLabel != null)
			popup.countLabel.text = string.Format(Localization.Localize("ATTENDANCE_DAY"), myData.attendance_cnt);
		myData.attendance_new = 0;
	}

	protected override void OnClose()
	{
		base.OnClose();
		if (mLobbyEnter && LobbyMainNew.instance != null)
			LobbyMainNew.instance.ToggleChangeState();
	}
}
