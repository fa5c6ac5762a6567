/*
 * Shows a tooltip at this icon's position with the localized adventure boost title and body text
 * when the icon is clicked.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/common/AdvBoostBuffIcon")]
public class AdvBoostBuffIcon : MonoBehaviour 
{
    void OnClick()
    {
        string title = Localization.Localize("ADV_BOOST_06");
        string text = string.Format(Localization.Localize("ADV_BOOST_07"));
        TooltipUI.Show(title, text, gameObject.transform.position.x, 
                                    gameObject.transform.position.y, 30,
                                    TextAnchor.MiddleLeft );
    }
}
