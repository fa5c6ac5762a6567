/*
 * Draws one cell of an exchange entry, either a source character with its given and needed counts
 * or a reward of any type. The two-argument SetData sets up a source cell, and the four-argument
 * form also stores a click listener and slot number, which OnClickSlot passes on. The
 * three-argument SetData sets up a reward cell and switches between the character icon and a
 * generic reward icon. OnClick shows a tooltip, and for ORIENTAL-class characters the tooltip text
 * includes the rank derived from the stored enchant level. SetBlind and SetSelect toggle optional
 * overlays.
 */
using UnityEngine;
using System;

/// <summary>
/// 이벤트 교환소 캐릭터 슬롯
/// </summary>
[AddComponentMenu("Script/UI/newLobby/Event/Exchange/EventExchangeCharSlot")]
public class EventExchangeCharSlot : MonoBehaviour
{
	public UISprite	sprCharIcon_ = null;
	public UIImageGauge	gradeGauge_ = null;
	public UILabel labelCount_ = null;
    public RewardIcon rewardIcon_ = null;

    public GameObject SelectSlot_ = null;
    public GameObject Blind_ = null;

    /// <summary>
    /// Receives value_, rewardType_, needCount_ and slotNumber_, in that order.
    /// </summary>
    private Action<int, REWARD_TYPE, int, int> clickListener_ = null;
    private int value_ = 0;
    /// <summary>
    /// Counts the entries still missing, not the total required.
    /// </summary>
    private int needCount_ = 0;
    private int slotNumber_ = 0;
    private REWARD_TYPE rewardType_;
    /// <summary>
    /// Holds an enchant level for ORIENTAL characters, not a given count; OnClick uses it to build
    /// the rank text.
    /// </summary>
    private int giveCount_ = 0;

    /// <summary>
    /// False when no blind overlay is assigned.
    /// </summary>
    public bool IsBlind
    {
        get { return null != Blind_ && Blind_.activeInHierarchy; }
    }

	/// <summary>
	/// 이벤트 보유량 세팅
	/// </summary>
	public void SetData(ExchangeSourceData data, int giveCount)
	{
		// 캐릭터 아이디
		value_ = data.ids[0];

        // Only the first entry of data.ids is shown as the cell's character.
        rewardType_ = data.type;

		// 캐릭터 아이템
		CommonUtil.SetCharacterIcon(sprCharIcon_, value_);

		// 캐릭터 등급 스프라이트
		gradeGauge_.SetCountForCharacterGrade(value_, 1);
		
		// 캐릭터 강화 레벨 
		if (null != labelCount_)
		{
			// The count label takes giveCount and need_qty, for example 2 and 5.
			labelCount_.text = string.Format(
				Localization.Localize("LOBBY16"), 
				giveCount, data.need_qty);

			// 오리엔탈일 경우 강화레벨 표시 추가
			CHARACTER_CLASS characterClass = CharacterDataManager.GetCharacterClass(value_);
			// For ORIENTAL characters, the enchant level derived from giveCount replaces the count
			// label text and the icon.
			if (characterClass == CHARACTER_CLASS.ORIENTAL)
			{
                int enchantLv = CharTrainingDataManager.GetEnchantLv(value_, giveCount);

				CommonUtil.SetCharacterEnchantLabel(
					labelCount_, value_, enchantLv, CHARACTER_CLASS.NONE
				);

                CommonUtil.SetCharacterIcon(sprCharIcon_, value_, enchantLv);

                giveCount_ = enchantLv;
			}
		}
		
		// 교환하기 버튼 처리.
		UIButton btnExchange = GetComponentInChildren<UIButton>();
		// Disabled once the need is met; for example, with need_qty 5 and giveCount 5, the button
		// turns off. needCount_ then becomes need_qty minus giveCount, so 5 minus 2 leaves 3.
		if (null != btnExchange)
		{
			// 교환횟수가 다 된 경우 꺼버림.
			btnExchange.isEnabled = !(giveCount >= data.need_qty);
		}
		
		// EventGradeCharacterSelect창에서 교환될 캐릭터수를 지정해주기 위함.
		needCount_ = data.need_qty - giveCount;

    }

	public void SetData(ExchangeSourceData data, int giveCount, Action<int, REWARD_TYPE, int, int> func, int slotNumber)
	{
		// The shared setup runs first, so a source cell gets the same display whether or not it is
		// clickable.
		SetData(data, giveCount);
		
		clickListener_ = func;
		
		slotNumber_ = slotNumber;
	}

    // 캐릭터 외 리워드가 있는 특별 아이템
    public void SetData(REWARD_TYPE type, int value, int count)
    {
        // 일단 안보이게
        sprCharIcon_.transform.parent.gameObject.SetActive(false);
        if (null != rewardIcon_)
        {
            rewardIcon_.gameObject.SetActive(false);
        }

        rewardType_ = type;

        // CHARACTER and PET rewards use the character icon; any other type uses rewardIcon_ when
        // one is assigned.
        if (type == REWARD_TYPE.CHARACTER || rewardType_ == REWARD_TYPE.PET)
        {
            sprCharIcon_.transform.parent.gameObject.SetActive(true);
            value_ = value;
            CommonUtil.SetCharacterIcon(sprCharIcon_, value);

            // 캐릭터 등급 스프라이트
            gradeGauge_.SetCountForCharacterGrade(value, 1);
        }
        else if (null != rewardIcon_)
        {
            rewardIcon_.gameObject.SetActive(true);
            rewardIcon_.ShowSpriteIconWithTooltipData(type, value, count);
        }

        // The count text is set for every reward type, after the icon choice.
        CommonUtil.SetRewardCntText(type, count, ref labelCount_);

        // 오리엔탈일 경우 강화레벨 표시 추가
        CHARACTER_CLASS characterClass = CharacterDataManager.GetCharacterClass(value);
        // Reward cells use enchant source count 0, and giveCount_ is reset so the tooltip matches.
        if (characterClass == CHARACTER_CLASS.ORIENTAL)
        {
            int enchantLv = CharTrainingDataManager.GetEnchantLv(value, 0);

            CommonUtil.SetCharacterEnchantLabel(
                labelCount_, value, enchantLv, CHARACTER_CLASS.NONE
            );

            CommonUtil.SetCharacterIcon(sprCharIcon_, value_, enchantLv);

            giveCount_ = 0;
        }
    }

    public void OnClickSlot()
    {
        if (null != clickListener_)
        {
            clickListener_(value_, rewardType_, needCount_, slotNumber_);
        }
    }

    public void OnClick()
    {
        // The class check comes first, so an ORIENTAL character shows the rank tooltip even when
        // rewardType_ is PET; non-character rewards defer to rewardIcon_.
        CHARACTER_CLASS characterClass = CharacterDataManager.GetCharacterClass(value_);
        if (characterClass == CHARACTER_CLASS.ORIENTAL)
        {
            string dan = CharTrainingDataManager.GetDanString(value_, giveCount_);
            int charGrade = CharacterDataManager.GetCharacterGrade(value_);
            string strTooltip = string.Format(Localization.Localize("EVENT_EXCHANGE2_7"), CommonUtil.GetCharacterGradeName(charGrade), CharacterDataManager.GetCharacterName(value_), dan);
            Vector3 pos = this.transform.position;
            // The tooltip is anchored at the cell's world position.
            TooltipUI.Show(strTooltip, string.Empty, pos.x, pos.y, 0f, TextAnchor.UpperRight, 0f, true, true);
        }
        else if (rewardType_ == REWARD_TYPE.CHARACTER || rewardType_ == REWARD_TYPE.PET)
        {
            int charGrade = CharacterDataManager.GetCharacterGrade(value_);
            string strTooltip = string.Format(Localization.Localize("LOBBY48"), CommonUtil.GetCharacterGradeName(charGrade), CharacterDataManager.GetCharacterName(value_));
            Vector3 pos = this.transform.position;
            TooltipUI.Show(strTooltip, string.Empty, pos.x, pos.y, 0f, TextAnchor.UpperRight, 0f, true, true);
        }
        else
        {
            rewardIcon_.OnClickShowTooltip();
        }
    }

    public void SetBlind(bool bFlag)
    {
        if (null != Blind_)
        {
            Blind_.SetActive(bFlag);
        }
    }

    public void SetSelect(bool bFlag)
    {
        if (null != SelectSlot_)
        {
            SelectSlot_.SetActive(bFlag);
        }
    }
}
