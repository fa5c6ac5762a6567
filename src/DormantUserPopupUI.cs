/*
 * Each time the object is enabled, fills the label with the dormant-user text formatted with the
 * player's nickname.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/popup/DormantUserPopupUI")]
public class DormantUserPopupUI : MonoBehaviour {

    public UILabel comment_;

    void OnEnable()
    {
        comment_.text = string.Format(Localization.Localize("DORMANT1"), FriendManager.instance.myData.nick);
    }
}
