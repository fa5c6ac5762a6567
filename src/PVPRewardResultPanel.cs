/*
 * Shows the result of a reward claim. Show first hides every item slot, then parses the server's
 * JSON reply to update the player's coin and cash, fill reward slots and pass president data on.
 * It then broadcasts a UI update so other views refresh their currency. Rewards from the
 * "rewards1" and "rewards2" arrays fill slot pairs 0–1 and 2–3 through LoadReward. Rank, play
 * count and a mode-specific character panel are set last, followed by a sound effect.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Script/UI/newLobby/pvp/PVPRewardResultPanel")]
public class PVPRewardResultPanel : MonoBehaviour 
{
    public UILabel titleLabel;
    public UILabel rankLabel;
    public UILabel playCountLabel;
    public PVPRewardItemSlot[] itemSlots;
    public GameObject [] modeCharacterPanel;
    public ClickToOpenPanel btnMessage;

    public void Show(string text, int rank, int playCount, SCENE_GAMES_MODE mode)
    {
        gameObject.SetActive(true);
        // The title key is "GAMEMODE" plus the mode's integer value.
        titleLabel.text = Localization.Localize("GAMEMODE" + (int)mode);
                
        // Hiding all slots first means only slots filled from this reply stay visible.
        foreach (PVPRewardItemSlot slot in itemSlots)
        {
            slot.gameObject.SetActive(false);
        }

        LitJson.JsonReader reader = new LitJson.JsonReader(text);
        // Each token is checked against the known property names; LoadReward reads through its
        // whole array before this loop resumes.
        while (reader.Read())
        {
            if (JsonUtil.IsPropertyName(reader, "coin"))
            {
                FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "cash"))
            {
                FriendManager.instance.myData.cash = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "rewards1"))
            {
                LoadReward(reader, 1);
            }
            else if (JsonUtil.IsPropertyName(reader, "rewards2"))
            {
                LoadReward(reader, 2);
            }
            else if (JsonUtil.IsPropertyName(reader, "president"))
            {
                FriendManager.instance.ParsePresidentData(reader);
            }
        }
        reader.Close();

        // Sent after coin and cash are written, so listeners see the new values.
        GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));

        if (null != rankLabel)
        {
            rankLabel.text = rank.ToString();
        }
        		
        if (null != playCountLabel)
        {
            playCountLabel.text = playCount.ToString();
        }

        // Guild battle leaves the character panels as they are. For other modes, the panel whose
        // index equals the mode value is shown and the rest are hidden; nothing changes if the
        // mode value is past the end of the array.
        if (mode != SCENE_GAMES_MODE.GUILDBATTLE)
        {
            int index = (int)mode;
            if (index < modeCharacterPanel.Length)
            {
                for (int i = 0; i < modeCharacterPanel.Length; ++i)
                {
                    modeCharacterPanel[i].SetActive(i == index);
                }
            }
        }

        AudioManager.PlaySFX("mission_reward");
    }

    /// <summary>
    /// Reads one reward array. rewardType and amount hold the latest values seen, and each object
    /// end appends that pair. Reading stops at the end of the array.
    /// </summary>
    void LoadReward(LitJson.JsonReader reader, int rewardIndex)
    {
        List<KeyValuePair<REWARD_TYPE, int>> rewardList = new List<KeyValuePair<REWARD_TYPE, int>>();
                
        // These values are not reset between objects, so an object without a field keeps the
        // previous object's value.
        REWARD_TYPE rewardType = REWARD_TYPE.NONE;
        int amount = 0;
           
        while (reader.Read())
        {
            if (JsonUtil.IsArrayEndToken(reader))
                break;

            if (JsonUtil.IsObjectEndToken(reader))
            {
                rewardList.Add(new KeyValuePair<REWARD_TYPE, int>(rewardType, amount));
                CommonUtil.UpdateNewIconByReward(rewardType);
            }
            else if (JsonUtil.IsPropertyToken(reader))
            {
                if (JsonUtil.IsPropertyName(reader, "ticket_type"))
                {
                    rewardType = (REWARD_TYPE)JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "count"))
                {
                    amount = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "add_cash"))
                {
                    // add_cash and add_coin set both the type and the amount from one property.
                    rewardType = REWARD_TYPE.CASH;
                    amount = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "add_coin"))
                {
                    rewardType = REWARD_TYPE.COIN;
                    amount = JsonUtil.GetValueInt(reader);
                }
            }
        }

        // rewardIndex 1 maps to slots 0 and 1, and rewardIndex 2 to slots 2 and 3. At most two
        // rewards per array are shown, and any extra rewards are dropped.
        int baseIndex = (rewardIndex - 1) * 2;

        for (int i = 0; i < Mathf.Min(2, rewardList.Count); i++)
        {
            itemSlots[baseIndex + i].SetData(rewardList[i].Key, rewardList[i].Value);            
        }
    }
}
