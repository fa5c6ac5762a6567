/*
 * Shows the description of a selected one-shot item and hides itself for NONE. The text comes from
 * the localization key "ITEMDESC" plus the item's enum value, with "_PVP" added for AUTO_REPLAY
 * when both the lobby mode and the scene mode are PvP. Random and round items show the lower
 * sprite; others show the upper sprite moved to the given x.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/ready/OneShotItemDesc")]
public class OneShotItemDesc : MonoBehaviour
{
    public UILabel descLabel;
    public UISprite upperSprite;
    public UISprite lowerSprite;

    void Awake()
    {
	
    }

    /// <summary>A one-shot item (not a random one).</summary>
    public void SelectItem(ONESHOT_ITEM_TYPE itemType)
    {
        // Treats the item as neither random nor round, which puts the upper sprite at x = 0.
        SelectItem(itemType, false);
    }

    public void SelectItem(ONESHOT_ITEM_TYPE itemType, bool isRandomItem, bool isRoundItem = false, float x = 0.0f)
    {
        if (itemType == ONESHOT_ITEM_TYPE.NONE)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            string postFix = string.Empty;

            GameMode gameMode = SharedData.GetGameMode(-1);
            SCENE_GAMES_MODE gamesMode = GamesMain.GameMode;

            if (gameMode == GameMode.PvP && gamesMode == SCENE_GAMES_MODE.PVP)
            {
                if (itemType == ONESHOT_ITEM_TYPE.AUTO_REPLAY)
                {
                    postFix = "_PVP";
                }
            }

            this.gameObject.SetActive(true);
            // If the enum value were 5, the key would be "ITEMDESC5", or "ITEMDESC5_PVP" for
            // AUTO_REPLAY in PvP.
            descLabel.text = Localization.Localize("ITEMDESC" + (int)(itemType) + postFix);

            if (isRandomItem)
            {
                upperSprite.gameObject.SetActive(false);
                lowerSprite.gameObject.SetActive(true);
            }
            else if (isRoundItem)
            {
                upperSprite.gameObject.SetActive(false);
                lowerSprite.gameObject.SetActive(true);
            }
            else
            {
                upperSprite.gameObject.SetActive(true);
                // Only x changes; the sprite's y and z positions are kept.
                Vector3 localPos = upperSprite.transform.localPosition;
                localPos.x = x;
                upperSprite.transform.localPosition = localPos;
                lowerSprite.gameObject.SetActive(false);
            }
        }
    }
}
