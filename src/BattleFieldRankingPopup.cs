using UnityEngine;

/// <summary>The guild war ranking popup of the guild war lobby (rows: BattleFieldGuildRankSlot).</summary>
[AddComponentMenu("Script/UI/newLobby/GuildBattleLobby/BattleFieldRankingPopup")]
public class BattleFieldRankingPopup : AbstractPopupUI<BattleFieldRankingPopup>, IEscapeListener
{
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
