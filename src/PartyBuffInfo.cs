/// <summary>
/// The party buff popup of the management screen: the list of party buffs (PartyBuffList, which
/// fills itself when shown) with the ones the current team meets marked.
/// </summary>
public class PartyBuffInfo : AbstractPopupUI<PartyBuffInfo>, IEscapeListener
{
	public void showPartyBuff()
	{
		OnShow();
		LobbySceneBase.AddEscapeUI(this);
	}

	[NGUIEventHandler]
	void OnClickClose()
	{
		OnClose();
	}

	public bool OnEscapeMessage()
	{
		OnClose();
		return true;
	}

	protected override void OnClose()
	{
		LobbySceneBase.RemoveEscapeUI(this);
		base.OnClose();
	}
}
