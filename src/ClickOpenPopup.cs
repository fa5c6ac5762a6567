/*
 * Activates the assigned popup object when this object receives a click message.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/dungeon/ClickOpenPopup")]
public class ClickOpenPopup : MonoBehaviour
{
	public GameObject popup;

	void OnClick()
	{
		popup.SetActive(true);
	}
}
