using UnityEngine;

/// <summary>
/// The summary shown when an automatic replay run ends: how many plays, clears and fails it had
/// (SharedData.autoReplayStatus). Closing it ends the run and calls the listener's method.
/// </summary>
public class AutoReplayStatePopup : AbstractPopupUI<AutoReplayStatePopup>
{
	public UILabel playCountLabel;
	public UILabel successCountLabel;
	public UILabel failCountLabel;

	public void Show()
	{
		Show(null, string.Empty);
	}

	public void Show(GameObject listener, string method)
	{
		AutoReplayStatus status = SharedData.autoReplayStatus;
		if (status != null)
		{
			if (playCountLabel != null) playCountLabel.text = status.playCount.ToString();
			if (successCountLabel != null) successCountLabel.text = status.successCount.ToString();
			if (failCountLabel != null) failCountLabel.text = status.failCount.ToString();
		}
		OnShow(listener, method);
	}

	protected override void OnClose()
	{
		SharedData.autoReplayStatus = null;
		SharedData.autoReplay = false;
		base.OnClose();
	}
}
