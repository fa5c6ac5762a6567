/*
 * Hides the assigned popup object whenever this object is clicked.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/dungeon/ClickClosePopup")]
public class ClickClosePopup : MonoBehaviour {
    public GameObject popup;

	void OnClick()
    {
        popup.SetActive(false);
    }
}
