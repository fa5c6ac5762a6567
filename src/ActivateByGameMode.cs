using UnityEngine;

/// <summary>
/// Shows its object only in the listed game modes (an empty list shows it in every mode). UpdateUI
/// applies the current mode.
/// </summary>
[AddComponentMenu("Script/UI/ActivateByGameMode")]
public class ActivateByGameMode : MonoBehaviour
{
	public GameMode[] gameModes = new GameMode[0];

	public void UpdateUI()
	{
		bool show = gameModes.Length == 0 || System.Array.IndexOf(gameModes, SharedData.GetGameMode()) >= 0;
		gameObject.SetActive(show);
	}
}
