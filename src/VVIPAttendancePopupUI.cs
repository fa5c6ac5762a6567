using UnityEngine;

/// <summary>The VVIP attendance panel as a lobby entry popup; closing it calls the opener's method.</summary>
public class VVIPAttendancePopupUI : AbstractPopupUI<VVIPAttendancePopupUI>
{
	public VVIPAttendancePanel panel;

	public void Show(GameObject eventListener, string methodName)
	{
		OnShow(eventListener, methodName);
		if (panel != null)
			panel.SetData(true);
	}
}
