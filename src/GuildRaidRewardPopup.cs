using UnityEngine;

/// <summary>The guild raid's daily and weekly reward popup, shown when the raid lobby reply says rewards wait.</summary>
[AddComponentMenu("Script/UI/newLobby/popup/GuildRaidRewardPopup")]
public class GuildRaidRewardPopup : AbstractPopupUI<GuildRaidRewardPopup>, IEscapeListener
{
	public static void Show()
	{
		instance.OnShow();
	}

	public override void OnShow(GameObject eventListener = null, string methodName = "")
	{
		base.OnShow(eventListener, methodName);
		LobbySceneBase.AddEscapeUI(this);
	}

	protected override void OnClose()
	{
		LobbySceneBase.RemoveEscapeUI(this);
		base.OnClose();
	}

	public bool OnEscapeMessage()
	{
		OnClose();
		return true;
	}
}
