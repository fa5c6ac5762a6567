using UnityEngine;

/// <summary>
/// The VVIP attendance: the days attended since the login missions were finished. Shown in the
/// mission screen's login tab and in the lobby entry popup; the popup's showing counts as seeing
/// today's attendance.
/// </summary>
public class VVIPAttendancePanel : MonoBehaviour
{
	public UILabel daysLabel;

	public void SetData(bool isPopup)
	{
		MyData myData = FriendManager.instance.myData;
		if (daysLabel != null)
			daysLabel.text = string.Format(Localization.Localize("ATTENDANCE_DAY"), myData.acc_login_days);
		if (isPopup)
			myData.acc_today_new = 0;
	}
}
