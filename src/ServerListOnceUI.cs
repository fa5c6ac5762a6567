using UnityEngine;

/// <summary>
/// The server list of a first launch (TitleMain.uiOnceServerList), shown while no server choice is saved
/// and the title's touch area is off. It selects a server as ServerListUI does but saves the choice only
/// when it is confirmed; the confirm button then asks the title screen to connect (TitleMain.ClickConnect),
/// and later launches show ServerListUI instead.
/// </summary>
public class ServerListOnceUI : ServerListUI
{
	protected override void Select(int index)
	{
		mIndex = index;
		ServerInfo.SetGameServer(mServerIDs[index]);
		if (serverNameLabel != null)
			serverNameLabel.text = ServerInfo.server_name;
	}

	void ClickConfirm()
	{
		if (mServerIDs.Length == 0)
			return;
		PlayerPrefs.SetInt(PREF_SERVER, mServerIDs[mIndex]);
		SendMessageUpwards("ClickConnect", SendMessageOptions.DontRequireReceiver);
	}
}
