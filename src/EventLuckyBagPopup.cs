using UnityEngine;

/// <summary>
/// The lucky bag event's confirmation panel: asks whether to refresh a mission, telling how many
/// refreshes are left and what an extra one costs; OK calls the asker's method.
/// </summary>
public class EventLuckyBagPopup : MonoBehaviour
{
	public UILabel messageLabel;

	private GameObject mReceiver;
	private string mMethod = string.Empty;

	public void ShowRefreshMissionMsg(EVENT_LUCKYBAG_TYPE type, int remainCount, int cost, GameObject receiver, string method)
	{
		mReceiver = receiver;
		mMethod = method;
		gameObject.SetActive(true);
		if (messageLabel != null)
		{
			messageLabel.text = 0 < remainCount
				? string.Format(Localization.Localize("EVENT_LUCKYBAG_REFRESH"), remainCount)
				: string.Format(Localization.Localize("EVENT_LUCKYBAG_REFRESH_COST"), cost);
		}
	}

	[NGUIEventHandler]
	private void OnClickOk()
	{
		gameObject.SetActive(false);
		if (mReceiver != null && !string.IsNullOrEmpty(mMethod))
			mReceiver.SendMessage(mMethod, SendMessageOptions.DontRequireReceiver);
	}

	[NGUIEventHandler]
	private void OnClickCancel()
	{
		gameObject.SetActive(false);
	}
}
