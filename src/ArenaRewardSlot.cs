/*
 * Fills one reward row of a ranking reward list from either a single GamesRewardData or a
 * GamesRewardDataPair. Each SetData overload stores its argument in a field and then calls the
 * matching Update method, which reads only that field, so the field must be set first. Slots 0 and
 * 1 show the first record's rewards and slots 2 and 3 show the pair's second record. The first
 * record's mode and category decide the rank area layout and whether the description label shows
 * the reward text, desc or extra.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/grandarena/ArenaRewardSlot")]
public class ArenaRewardSlot : MonoBehaviour {
    public UILabel rankLabel;
    public UILabel rewardDescLabel;
    public UISprite rankBgSprite;

    public UISprite rewardBgSprite;
    /// <summary>
    /// Every path indexes this directly up to 1, and up to 3 when a pair has data2, so the
    /// inspector array needs at least that many entries.
    /// </summary>
    public SlotItem[] slotItem;
    GamesRewardData data_;
    GamesRewardDataPair pairData_;
    
    private void SetData(GamesRewardData Data)
    {
        data_ = Data;
        UpdateUI();
    }
    private void SetData(GamesRewardDataPair Data)
    {
        pairData_ = Data;
        UpdatePairUI();
    }

    private void UpdatePairUI()
    {
        rankLabel.text = pairData_.data1.desc;
        string firstRewardText = string.Empty;
        string secondRewardText = string.Empty;
        string rewardDesc = string.Empty;

        GamesRewardData temp_data = pairData_.data1;

        // type, qty and itemId are read as parallel arrays, and entries beyond the second are
        // skipped. With one entry, slot 1 is hidden and the background is 66 wide. With two, both
        // slots show, the width is 127 and the texts are joined through GAMESREWARD3. If type is
        // empty, nothing here runs and slot 1 keeps its earlier state.
        for (int i = 0; i < temp_data.type.Length; ++i)
        {
            if (i == 0)
            {
                slotItem[1].gameObject.SetActive(false);
                firstRewardText = slotItem[0].SetData((REWARD_TYPE)temp_data.type[i], temp_data.qty[i], false, temp_data.itemId[i]);
                rewardDesc = firstRewardText;

                rewardBgSprite.width = 66;
            }
            else if (i == 1) // 2개 이상 없으니까
            {
                slotItem[i].gameObject.SetActive(true);
                secondRewardText = slotItem[i].SetData((REWARD_TYPE)temp_data.type[i], temp_data.qty[i], false, temp_data.itemId[i]);
                rewardDesc = string.Format(Localization.Localize("GAMESREWARD3"), firstRewardText, secondRewardText);
                rewardBgSprite.width = 127;
            }
        }

        // With an empty type array this still sets the label, to a space followed by the
        // GAMESREWARD1 text.
        rewardDescLabel.text = rewardDesc + " " + Localization.Localize("GAMESREWARD1");

        if (pairData_.data1.mode != SCENE_GAMES_MODE.GUILDBATTLE && pairData_.data1.category == 0)
        {
            // Valentine modes hide the rank area and put desc into the description label,
            // replacing the reward text.
            if (pairData_.data1.mode == SCENE_GAMES_MODE.VALENTINE_SEND || pairData_.data1.mode == SCENE_GAMES_MODE.VALENTINE_RCV)
            {
                rankBgSprite.gameObject.SetActive(false);
                rewardDescLabel.text = pairData_.data1.desc;
                rankLabel.gameObject.SetActive(false);
            }
            else
            {
                rankBgSprite.width = 120;
                rankLabel.width = 17;
                rankLabel.height = 17;
                CommonUtil.SetLocalPositionX(rankLabel.gameObject, 60.0f);
            }
        }
        else if (pairData_.data1.category == 2)
        {
            rankBgSprite.width = 160;
            rankLabel.width = 17;
            rankLabel.height = 17;
            CommonUtil.SetLocalPositionX(rankLabel.gameObject, 80.0f);
            rewardDescLabel.text = pairData_.data1.extra;
            // Uses the integer half of the slot count, so with four slots this hides slots 0 and
            // 1; second-group slots are handled by the data2 branch below.
            for (int i = 0; i < slotItem.Length / 2; ++i)
            {
                slotItem[i].gameObject.SetActive(false);
            }
        }

        // 길드경기장의 경우 2번째 그룹
        if (pairData_.data2 != null)
        {
            // Shows slots 2 onward first, and the loop below then hides slot 3 again when there is
            // only one reward.
            SetActivePair2(true);

            firstRewardText = string.Empty;
            secondRewardText = string.Empty;
            rewardDesc = string.Empty;
            temp_data = pairData_.data2;

            for (int i = 0; i < temp_data.type.Length; ++i)
            {
                if (i == 0)
                {
                    slotItem[3].gameObject.SetActive(false);
                    firstRewardText = slotItem[2].SetData((REWARD_TYPE)temp_data.type[i], temp_data.qty[i], false, temp_data.itemId[i]);
                    rewardDesc = firstRewardText;
                }
                else if (i == 1) // 2개 이상 없으니까
                {
                    slotItem[i + 2].gameObject.SetActive(true);
                    secondRewardText = slotItem[i + 2].SetData((REWARD_TYPE)temp_data.type[i], temp_data.qty[i], false, temp_data.itemId[i]);
                    rewardDesc = string.Format(Localization.Localize("GAMESREWARD3"), firstRewardText, secondRewardText);
                }
            }

            if (pairData_.data2.mode != SCENE_GAMES_MODE.GUILDBATTLE && pairData_.data2.category == 0)
            {
            }
            else if (pairData_.data2.category == 2)
            {
                // Category 2 in the second record hides every second-group slot, undoing
                // SetActivePair2(true).
                for (int i = 2; i < slotItem.Length; ++i)
                {
                    slotItem[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            SetActivePair2(false);
        }
    }

    private void SetActivePair2(bool active)
    {
        // Starts at 2 so that the first group's slots 0 and 1 are never touched.
        for (int i = 2; i < slotItem.Length; ++i)
        {
            slotItem[i].gameObject.SetActive(active);
        }
    }

    private void UpdateUI()
    {
        rankLabel.text = data_.desc;
        string firstRewardText = string.Empty;
        string secondRewardText = string.Empty;
        string rewardDesc = string.Empty;

        for (int i = 0; i < data_.type.Length; ++i)
        {
            if (i == 0)
            {
                slotItem[1].gameObject.SetActive(false);
                // Unlike the pair path, this passes true as the third argument and joins two
                // rewards with GAMESREWARD2 rather than GAMESREWARD3.
                firstRewardText = slotItem[0].SetData((REWARD_TYPE)data_.type[i], data_.qty[i], true, data_.itemId[i]);
                rewardDesc = firstRewardText;

                rewardBgSprite.width = 66;
            }
            else if (i == 1) // 2개 이상 없으니까
            {
                slotItem[i].gameObject.SetActive(true);
                secondRewardText = slotItem[i].SetData((REWARD_TYPE)data_.type[i], data_.qty[i], true, data_.itemId[i]);
                rewardDesc = string.Format(Localization.Localize("GAMESREWARD2"), firstRewardText, secondRewardText);
                rewardBgSprite.width = 127;
            }
        }

        rewardDescLabel.text = rewardDesc + " " + Localization.Localize("GAMESREWARD1");
        if (data_.mode != SCENE_GAMES_MODE.GUILDBATTLE && data_.category == 0)
        {            
            if (data_.mode == SCENE_GAMES_MODE.VALENTINE_SEND || data_.mode == SCENE_GAMES_MODE.VALENTINE_RCV)
            {
                rankBgSprite.gameObject.SetActive(false);
                rewardDescLabel.text = data_.desc;
                rankLabel.gameObject.SetActive(false);
            }
            else
            {
                // Non-Valentine category 0 rows here use a 160-wide rank background with the label
                // at x 80, against 120 and 60 in the pair layout.
                rankBgSprite.width = 160;
                rankLabel.width = 17;
                rankLabel.height = 17;
                CommonUtil.SetLocalPositionX(rankLabel.gameObject, 80.0f);
            }
        }
        else if (data_.category == 2)
        {
            rankBgSprite.width = 160;
            rankLabel.width = 17;
            rankLabel.height = 17;
            CommonUtil.SetLocalPositionX(rankLabel.gameObject, 80.0f);
            rewardDescLabel.text = data_.extra;
            // Single records of category 2 hide all slots, so only the extra text remains.
            foreach(var item in slotItem)
                item.gameObject.SetActive(false);
        }
    }
}
