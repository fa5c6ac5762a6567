using UnityEngine;

/// <summary>
/// The event attendance check, shown on lobby entry or from the event menu: the days attended in
/// the attendance event and the rewards given so far. Closing it on lobby entry lets the lobby go
/// on with its entry popups.
/// </summary>
public class EventAttendancePopupUI : AbstractPopupUI<EventAttendancePopupUI>
{
	public UILabel countLabel;
	public UILabel titleLabel;

	private bool mLobbyEnter;

	public static void Show(bool lobbyEnter = false)
	{
		EventAttendancePopupUI popup = instance;
		MyData myData = FriendManager.instance.myData;
		popup.mLobbyEnter = lobbyEnter;
		popup.OnShow();
		if (popup.titleLabel != null)
			popup.titleLabel.text = Localization.Localize("ATTENDANCE_EVENT_TITLE_" + myData.attendance_event_type);
		if (popup.countLabel != null)
			popup.countLabel.text = string.Format(Localization.Localize("ATTENDANCE_DAY"), myData.attendance_event_cnt);
		myData.attendance_event_new = 0;
	}

	protected override void OnClose()
	{
		base.OnClose();
		if (mLobbyEnter && LobbyMainNew.instance != null)
			LobbyMainNew.instance.ToggleChangeState();
	}
}
