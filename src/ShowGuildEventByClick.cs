/*
 * Opens the guild event info popup, passing false, when clicked.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/guild/New/ShowGuildEventByClick")]
public class ShowGuildEventByClick : MonoBehaviour
{
	private void OnClick()
	{
		GuildEventInfoPopup.Show(false);
	}
}
