using UnityEngine;

/// <summary>
/// The detail of a limited-time event of the event menu: its picture, title and end time; Go runs
/// the event as a tap on its menu button does.
/// </summary>
public class LimitEventDetailInfoPopup : AbstractPopupUI<LimitEventDetailInfoPopup>
{
	public UITexture texture;
	public UILabel titleLabel;
	public UILabel timeLabel;

	private EventMenu.EventMenuData mData;
	private EventMenu.EventMenuButtonEventReciever mReceiver;

	public static void Show(EventMenu.EventMenuData data, EventMenu.EventMenuButtonEventReciever receiver)
	{
		LimitEventDetailInfoPopup popup = instance;
		popup.mData = data;
		popup.mReceiver = receiver;
		popup.OnShow();
		if (popup.titleLabel != null)
			popup.titleLabel.text = data.eventTitle;
		if (popup.texture != null && !string.IsNullOrEmpty(data.textureImageName))
			popup.texture.mainTexture = AssetBundleLoader.Load<Texture>(data.textureImageName);
		if (popup.timeLabel != null)
		{
			data.endTimer.Elapse();
			popup.timeLabel.text = TimerManager.GetKoreanTimeString(Mathf.Max(data.endTimer.remainTime, 0f));
		}
	}

	[NGUIEventHandler]
	private void OnClickGo()
	{
		EventMenu.EventMenuData data = mData;
		EventMenu.EventMenuButtonEventReciever receiver = mReceiver;
		OnClose();
		if (receiver != null)
			receiver.ExecuteEvent(data, false);
	}
}
