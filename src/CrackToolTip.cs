/*
 * Builds a tooltip from the player's current targets, listing character names and localized group
 * names separated by commas, followed by two localized lines with the remaining count. Null
 * targets and targets whose name resolves to empty are skipped. The same static method serves
 * clicks on this component and callers that pass any transform for positioning.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

[AddComponentMenu("Script/UI/newLobby/crack/CrackToolTip")]
public class CrackToolTip : MonoBehaviour
{
    void OnClick()
    {
        ShowCrackToolTip(transform);
    }

    static public void ShowCrackToolTip(Transform a_transform)
    {
        StringBuilder sb = new StringBuilder(100);
        List<CrackBlessTarget> list = FriendManager.instance.myData.crackBlessTargets;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null)
            {
                string targetName = string.Empty;
                if (list[i].type == CrackBlessTarget.TYPE.CHARACTER)
                {
                    sCharacterData charData = CharacterDataManager.GetCharacterData(list[i].id);
                    if (charData != null)
                    {
                        targetName = charData.name;
                    }
                }
                else if (list[i].type == CrackBlessTarget.TYPE.GROUP)
                {
                    targetName = Localization.Localize("CRACK_BLESS_GROUP" + list[i].id);
                }

                if (!string.IsNullOrEmpty(targetName))
                {
                    // A separator is added only once the builder already holds a name, so the list
                    // has no leading comma.
                    if (!string.IsNullOrEmpty(sb.ToString()))
                    {
                        sb.Append(", ");
                    }
                    sb.Append(targetName);
                }
            }
        }
        // These lines are added even when no name was written, in which case the text starts with
        // a line break.
        sb.Append("\n").Append(Localization.Localize("CRACK_BLESS_03"));
        sb.Append("\n").AppendFormat(Localization.Localize("CRACK_BLESS_03_COUNT"), FriendManager.instance.myData.crackBlessCount);

        TooltipUI.Show(
            Localization.Localize("CRACK_BLESS_02"),
            sb.ToString(),
            a_transform.position.x,
            a_transform.position.y,
            0.0f,
            TextAnchor.MiddleLeft);
    }
}
