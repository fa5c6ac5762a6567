/*
 * Shows this button only while the player's own data has the new-year event flag set;
 * ClickWebviewOpen opens the achievement webview at the server-supplied event location.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/lobby/AchievementWebviewButton")]
public class AchievementWebviewButton : MonoBehaviour
{
    void Awake()
    {
        gameObject.SetActive(FriendManager.instance.myData.newyear_event_enabled);
    }

    void ClickWebviewOpen()
    {
        PlatformPlugins.instance.OpenAchievement( ServerInfo.event_webview_location );
    }
}
