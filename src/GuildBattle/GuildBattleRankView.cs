using UnityEngine;

namespace GuildBattle
{
	/// <summary>The guild battle ranking popup (GuildBattleTotalRankSlot rows); a row's visit closes it.</summary>
	[AddComponentMenu("Script/UI/newLobby/guildbattle_new/GuildBattleRankView")]
	public class GuildBattleRankView : AbstractPopupUI<GuildBattleRankView>, IEscapeListener
	{
		public void Show()
		{
			OnShow();
			LobbySceneBase.AddEscapeUI(this);
		}

		public void Close()
		{
			if (IsShow())
			{
				OnClose();
			}
		}

		protected override void OnClose()
		{
			LobbySceneBase.RemoveEscapeUI(this);
			base.OnClose();
		}

		public bool OnEscapeMessage()
		{
			Close();
			return true;
		}
	}
}
