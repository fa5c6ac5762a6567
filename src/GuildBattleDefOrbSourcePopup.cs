using UnityEngine;

/// <summary>The part of the defence orb popup where the characters to give are picked (opened by its add button).</summary>
[AddComponentMenu("Script/UI/newLobby/GuildBattleLobby/GuildBattleDefOrbSourcePopup")]
public class GuildBattleDefOrbSourcePopup : MonoBehaviour
{
	public UICustomGrid m_grid;

	/// <summary>Forgets the characters shown, and hides.</summary>
	public void Clear()
	{
		if (m_grid != null)
		{
			m_grid.Clear();
		}
		gameObject.SetActive(false);
	}

	[NGUIEventHandler]
	void OnClickClose()
	{
		gameObject.SetActive(false);
	}
}
