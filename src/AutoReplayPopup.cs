using UnityEngine;

/// <summary>
/// The automatic replay settings chosen before a run (SharedData.autoReplaySetting): how many
/// plays (0 is until the lives run out) and whether a failed play stops the run.
/// </summary>
public class AutoReplayPopup : AbstractPopupUI<AutoReplayPopup>, IEscapeListener
{
	public UILabel countLabel_;
	public UICustomCheckbox failStopCheck_;

	void OnEnable() { LobbySceneBase.AddEscapeUI(this); }
	void OnDisable() { LobbySceneBase.RemoveEscapeUI(this); }

	public bool OnEscapeMessage()
	{
		OnClose();
		return true;
	}

	public static void Show()
	{
		instance.OnShow();
		instance.UpdateUI();
	}

	private void UpdateUI()
	{
		AutoReplaySetting setting = SharedData.autoReplaySetting;
		countLabel_.text = setting.limitCount > 0 ? setting.limitCount.ToString() : "-";
		failStopCheck_.isChecked = setting.isFailStop;
	}

	[NGUIEventHandler]
	private void OnClickPlus()
	{
		SharedData.autoReplaySetting.limitCount++;
		UpdateUI();
	}

	[NGUIEventHandler]
	private void OnClickMinus()
	{
		if (SharedData.autoReplaySetting.limitCount > 0)
			SharedData.autoReplaySetting.limitCount--;
		UpdateUI();
	}

	[NGUIEventHandler]
	private void OnClickFailStop()
	{
		SharedData.autoReplaySetting.isFailStop = failStopCheck_.isChecked;
	}
}
