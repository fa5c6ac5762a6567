using UnityEngine;

/// <summary>
/// The title screen's server list (TitleMain.uiServerList), shown once a server choice has been saved
/// under "server". On showing it selects the saved server in ServerInfo (the first listed one when the
/// saved id is no longer listed); the arrow buttons step through the list, and a touch on the title's
/// touch area then connects to the selected server.
/// </summary>
public class ServerListUI : MonoBehaviour
{
	/// <summary>The PlayerPrefs key holding the chosen server id.</summary>
	public const string PREF_SERVER = "server";

	public UILabel serverNameLabel;

	protected int[] mServerIDs = new int[0];
	protected int mIndex = 0;

	protected virtual void OnEnable()
	{
		mServerIDs = ServerInfo.GetGameServerIDArray();
		if (mServerIDs.Length == 0)
			return;

		int saved = PlayerPrefs.GetInt(PREF_SERVER, mServerIDs[0]);
		mIndex = Mathf.Max(0, System.Array.IndexOf(mServerIDs, saved));
		Select(mIndex);
	}

	/// <summary>Selects the listed server at index in ServerInfo and shows its name.</summary>
	protected virtual void Select(int index)
	{
		mIndex = index;
		ServerInfo.SetGameServer(mServerIDs[index]);
		PlayerPrefs.SetInt(PREF_SERVER, mServerIDs[index]);
		if (serverNameLabel != null)
			serverNameLabel.text = ServerInfo.server_name;
	}

	void ClickNext()
	{
		if (mServerIDs.Length > 0)
			Select((mIndex + 1) % mServerIDs.Length);
	}

	void ClickPrev()
	{
		if (mServerIDs.Length > 0)
			Select((mIndex + mServerIDs.Length - 1) % mServerIDs.Length);
	}
}
