/*
 * Fills one monster entry in a banner. The icon uses the character's original index when it has
 * one. The description text comes from a different source depending on the current game mode.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/lobby/Banner/MonsterBannerItem")]
public class MonsterBannerItem : MonoBehaviour
{
    public UISprite _icon;
    public UILabel _desc;

    /// <summary>
    /// Modes not listed in the switch leave _desc with whatever text it already had.
    /// </summary>
    public void SetData(int character)
    {
        CommonUtil.SetCharacterIcon(_icon, GetCharacterIdx(character));

        switch( SharedData.GetGameMode( -1 ) )
        {
            case GameMode.UnderTemple:
            _desc.text = ContentsLocalizeManager.GetText(CONTENTS_ROOT_TYPE.UNDERTEMPLE_MONSTER_DESC, character);
            break;

            case GameMode.LiPin:
            _desc.text = ContentsLocalizeManager.GetText(CONTENTS_ROOT_TYPE.LIPPIN_ATTACK_DESC, character);
            break;

            case GameMode.Ordeal:
            _desc.text = ContentsLocalizeManager.GetText(CONTENTS_ROOT_TYPE.ORDEAL_MONSTER_DESC, character);
            break;

            case GameMode.Chaos:
            _desc.text = ContentsLocalizeManager.GetText(CONTENTS_ROOT_TYPE.CHAOS_MONSTER_DESC, character);
            break;

            case GameMode.CHANCELAND:
            _desc.text = ChanceLandDataManager.instance.GetStageMobInfo( character );
            break;
        }
    }

    /// <summary>
    /// Returns original_char_idx only when the data exists and that value is positive. Otherwise it
    /// returns the given index, and it logs an error when the data is missing.
    /// </summary>
    private int GetCharacterIdx(int index)
    {
        sCharacterData data = CharacterDataManager.GetCharacterData( index );
        if( data != null )
        {
            if( data.original_char_idx > 0 )
            {
                return data.original_char_idx;
            }
        }  
        else
        {
            Debug.LogError("data has null.");
        }

        return index;
    }
}
