using UnityEngine;

/// <summary>A guild event of the guild event popup: its name and the time it has left; a touch closes the popup.</summary>
[AddComponentMenu("Script/UI/newLobby/Guild/GuildEventInfoSlot")]
public class GuildEventInfoSlot : MonoBehaviour
{
	public UILabel labelName_;
	public UILabel labelTime_;

	GuildEventData data_;
	System.Action onClose_;

	public void SetData(GuildEventData data, System.Action onClose)
	{
		data_ = data;
		onClose_ = onClose;
		if (labelName_ != null)
		{
			labelName_.text = Localization.Localize(data.name);
		}
		if (labelTime_ != null)
		{
			labelTime_.text = CommonUtil.GetTimeString(data.timer.UpdateTimer());
		}
	}

	[NGUIEventHandler]
	void OnClick()
	{
		if (onClose_ != null)
		{
			onClose_();
		}
	}
}
