/*
 * Grid slot for one summonable equipment piece or exclusive item. Both setters and the data
 * property store a SummonsData and call UpdateUI. UpdateUI picks the equipment or exclusive-item
 * drawing path from rewardType, and any other type leaves the slot unchanged. The summon button
 * opens the matching summon view for the type, and tapping the icon shows a tooltip with a title
 * and description at the slot's position.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/Summons/SummonsEquipmentSlot")]
public class SummonsEquipmentSlot : MonoBehaviour
{
	private const string possibleSummonText		= "[FFFD52]{0}/{1}[-]";
	private const string impossibleSummonText	= "[FFFFFF]{0}/{1}[-]";

	public UISprite equipTypeSprite;
	
	public UIEquipGrade _guageGrade;
	public UILabel nameLabel;
	
	public UILabel countLabel;
	
	public UIButton summonButton;

    public RewardIcon rewardIcon;

    protected SummonsData data_;

    public SummonsData data
    {
        get
        {
            return data_;
        }
        // Assigning data goes through SetData, so the slot redraws immediately.
        set
        {
            SetData(value);
        }
    }

    public void SetData(SummonsData data)
    {
        data_ = data;
        UpdateUI();
    }

    /// <summary>
    /// Builds a fresh entry with zero held, so the count shows 0 over rewardCount_.
    /// </summary>
    public void SetData(REWARD_TYPE type, int id, int rewardCount_)
    {
        data_ = new SummonsData();
        data_.haveCount = 0;
        data_.id = id;
        data_.needCount = rewardCount_;
        data_.rewardType = type;
        UpdateUI();
    }

    protected virtual void UpdateUI()
    {
        if(data_.rewardType == REWARD_TYPE.SUMMON_EQUIPMENT)
        {
            UpdateEquipUI();
        }
        else if(data_.rewardType == REWARD_TYPE.SUMMON_EXCLUSIVE_ITEM)
        {
            UpdateExclusiveItemUI();
        }
    }

    private void UpdateEquipUI()
    {
        // When no equipment data is found for the id, nothing in the slot is updated.
        EquipData euq_data = EquipDataManager.GetEquipData(data.id);

        if(euq_data != null)
        {
            rewardIcon.ShowSpriteIcon(data_.rewardType, data_.id);
            if (null != equipTypeSprite)
            {
                equipTypeSprite.spriteName = CommonUtil.GetEquipmentCategoryIconSpriteName(euq_data.mainCate,
                                                                                           euq_data.subCate, euq_data.subEventCate);
                equipTypeSprite.MakePixelPerfect();
            }

            this._guageGrade.Init((int)euq_data.grade);

            nameLabel.text	= euq_data.name;
            countLabel.text	= GetCountText(data_.haveCount, data_.needCount);
        }
    }

    private void UpdateExclusiveItemUI()
    {
        rewardIcon.ShowSpriteIcon(data_.rewardType, data_.id);
        
        if(null != equipTypeSprite)
        {
            // For exclusive items the id is used directly as the equipment sub-category to pick
            // the category icon.
            E_SUB_CATE subCate = (E_SUB_CATE)data_.id;
            E_MAIN_CATE mainCate = EquipDataManager.GetMainCate(subCate);
            equipTypeSprite.spriteName = CommonUtil.GetEquipmentCategoryIconSpriteName(mainCate, subCate, E_SUB_EVENT_CATE.eSEC_NONE);
            equipTypeSprite.MakePixelPerfect();
        }

        // Exclusive items pass a fixed value to the grade gauge instead of a looked-up grade.
        this._guageGrade.Init(101);

        nameLabel.text = CommonUtil.GetRewardText(data_.rewardType, data_.id, 0, null);
        countLabel.text = GetCountText(data_.haveCount, data_.needCount);
    }

    /// <summary>
    /// Have 2 with need 3 gives the second format; have 3 with need 3 gives the first.
    /// </summary>
    private string GetCountText(int haveCount, int rewardCount)
	{
		if (haveCount < rewardCount)
		{
			return string.Format(impossibleSummonText, haveCount, rewardCount);
		}
		
		return string.Format(possibleSummonText, haveCount, rewardCount);
	}
    
	public void OnSummonsButton()
	{
        // Equipment opens the summons view, exclusive items open their own popup, and any other
        // type does nothing.
        if (data_.rewardType == REWARD_TYPE.SUMMON_EQUIPMENT)
		{
			SummonsUI.ShowEquipment(data_.id, data_.needCount, data_.haveCount);
		}
        else if(data_.rewardType == REWARD_TYPE.SUMMON_EXCLUSIVE_ITEM)
        {
            AbstractPopupUI<SummonExclusiveItemPopupUI>.instance.Show(data_.id, data_.needCount, data_.haveCount);
        }
	}    

	public void OnClickIcon()
    {
        string title = string.Empty;
        string description = string.Empty;

        if (data_.rewardType == REWARD_TYPE.SUMMON_EQUIPMENT)
        {
            EquipData euq_data = EquipDataManager.GetEquipData(data.id);
            if (euq_data != null)
            {
                // Legendary is checked before ancient, so an item flagged as both gets the
                // legendary title; only the plain title includes the grade.
                if (euq_data.isLegendary)
                {
                    title = string.Format(Localization.Localize("TOOLTIP1"), euq_data.name);
                }
                else if (euq_data.isAncient)
                {
                    title = string.Format(Localization.Localize("TOOLTIP4"), euq_data.name);
                }
                else
                {
                    title = string.Format(Localization.Localize("TOOLTIP0"), euq_data.grade, euq_data.name);
                }

                description = EquipData.Desc(euq_data, 0, true);
            }
        }
        else if(data_.rewardType == REWARD_TYPE.SUMMON_EXCLUSIVE_ITEM)
        {
            title = RewardLocalizeManager.GetName((int)data_.rewardType, data_.id);
            description = RewardLocalizeManager.GetDesc((int)data_.rewardType, data_.id);
        }

        // An unknown equipment id or another reward type still opens the tooltip, with an empty
        // title and description.
        TooltipUI.Show(title,
		               description,
		               transform.position.x, transform.position.y);

        AudioManager.PlaySFX("click_01");
    }
}
