/*
 * Renames each listed sprite by replacing everything after its last underscore with the character
 * id, so with charId 2005 "icon_a_17" becomes "icon_a_2005". Null entries are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/Training/TrainingSlotChangeList")]
public class TrainingSlotChangeList : MonoBehaviour
{
    public List<UISprite> sprList_ = new List<UISprite>();

    public void Change(int charId)
    {
        string spriteName = string.Empty;

        for (int i = 0; i < sprList_.Count; ++i)
        {
            UISprite spr = sprList_[i];

            if (null != spr)
            {
                spriteName = spr.spriteName;

                int findIndex = spriteName.LastIndexOf('_');

                // Names without an underscore are left unchanged.
                if (CommonConst.InvalidFindIndex != findIndex)
                {
                    spr.spriteName = spriteName.Substring(0, findIndex + 1) + charId.ToString();
                }
            }
        }
    }
}
