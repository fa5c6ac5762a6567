/*
 * Shows round markers for a guild occupation battle and sets the played rounds to the off sprite.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/GuildOccupy/GuildOccupyRound")]
public class GuildOccupyRound : MonoBehaviour
{
    public UISprite[] _round;

    /// <summary>
    /// A total of 3 shows only the first marker, at the origin. Any other total shows the first
    /// three from right to left: index 2 at x 0, index 1 at -22 and index 0 at -44.
    /// </summary>
    public void SetTotalRound(int a_totalRound)
    {
        for (int i = 0; i < _round.Length; i++)
        {
            _round[i].cachedGameObject.SetActive(false);
        }

        if(a_totalRound == 3)
        {
            _round[0].cachedGameObject.SetActive(true);
            _round[0].cachedTransform.localPosition = new Vector3(0, 0, 0);
        }
        else
        {
            int j = 0;
            for (int i = 2; i >= 0; i--)
            {
                _round[i].cachedGameObject.SetActive(true);
                _round[i].cachedTransform.localPosition = new Vector3(-22 * j, 0, 0);
                j++;
            }
        }
    }

    /// <summary>
    /// Marks the first a_round markers off; a count above the marker total changes nothing.
    /// </summary>
    public void SetCurrentRound(int a_round)
    {
        if (_round.Length < a_round)
        {
            return;
        }

        for (int i = 0; i < a_round; i++)
        {
            _round[i].spriteName = SpriteDefine._SPRITE_GUILDOCC_ENEMY_OFF;
        }
    }
}
