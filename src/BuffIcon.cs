using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The icon of a passive skill on the battle HUD: it lights while the passive acts, then shows its
/// cool-down (fillSprite) until the passive is ready; a locked passive is greyed for lockSec.
/// </summary>
public class BuffIcon : MonoBehaviour
{
	public UITexture iconTexture;
	public UISprite fillSprite;
	public UILabel timeLabel;
	public GameObject lockObject;
	public GameObject activeEffect;

	public long csn = -1;
	public int skillIndex = -1;

	PassiveSkillData data_;
	List<SkillTimeData> passiveTimeTable_;
	float activeRemain_;
	float coolRemain_;
	float coolTotal_;
	float lockRemain_;

	public void SetWidthHeight(int width, int height)
	{
		if (iconTexture != null)
		{
			iconTexture.width = width;
			iconTexture.height = height;
		}
	}

	public void SetData(PassiveSkillData data, long csn, int skillIndex)
	{
		this.csn = csn;
		this.skillIndex = skillIndex;
		SetBuffData(data);
	}

	public void SetBuffData(PassiveSkillData data)
	{
		data_ = data;
		if (iconTexture != null && data != null && data.skillIcon != null)
			iconTexture.mainTexture = data.skillIcon;
	}

	/// <summary>True for the icon of this character's passive (data may be null to match any data).</summary>
	public bool SameBuffData(long csn, int skillIndex, PassiveSkillData data)
	{
		return this.csn == csn && this.skillIndex == skillIndex && (data == null || data_ == null || data_ == data);
	}

	/// <summary>The passive fired: the icon lights for its active time, then shows its cool-down.</summary>
	public void PassiveStart(List<SkillTimeData> passiveTimeTable, bool playEffect, bool isDeadChar)
	{
		activeRemain_ = data_ != null ? data_.iconActiveTime : 0f;
		if (activeEffect != null)
			activeEffect.SetActive(playEffect && !isDeadChar);
		PassiveSetCooltime(passiveTimeTable, false);
	}

	/// <summary>Re-reads the cool-down from the table given last (the battle UI faded back in).</summary>
	public void PassiveSetCooltime()
	{
		PassiveSetCooltime(passiveTimeTable_, false);
	}

	public void PassiveSetCooltime(List<SkillTimeData> passiveTimeTable, bool isPassiveOff)
	{
		passiveTimeTable_ = passiveTimeTable;
		coolRemain_ = 0f;
		if (passiveTimeTable != null)
		{
			SkillTimeData time = passiveTimeTable.Find(t => t.skillIndex == skillIndex);
			if (time != null)
				coolRemain_ = time.remainTime;
		}
		coolTotal_ = data_ != null && data_.coolTime > 0f ? data_.coolTime : Mathf.Max(coolRemain_, 0.0001f);
		if (isPassiveOff)
			activeRemain_ = 0f;
		Refresh();
	}

	/// <summary>The passive's effect ended early (its owner died or its buff was removed).</summary>
	public void PassiveCancelTime(PassiveSkillData data, bool die, BuffType type)
	{
		if (data_ != null && data != data_)
			return;
		activeRemain_ = 0f;
		if (die)
			coolRemain_ = 0f;
		Refresh();
	}

	/// <summary>
	/// A cancel of that grade struck the owner: like the buffs it removes, the passive's effect ends
	/// when one of its buffs has a grade not above the cancel's.
	/// </summary>
	public void PassiveCancelTime(PassiveSkillData data, float buffGrade)
	{
		if (data != null && (IsCancelled(data.buffData, buffGrade) || IsCancelled(data.buffData2, buffGrade)))
			PassiveCancelTime(data, false, BuffType.Cancel);
	}

	static bool IsCancelled(BuffData2 buff, float buffGrade)
	{
		return buff != null && buff.type != BuffType.None && buff.grade <= buffGrade;
	}

	public void OffPassiveIcon()
	{
		activeRemain_ = 0f;
		coolRemain_ = 0f;
		Refresh();
	}

	public void SetLockSkill(bool isLock, float lockSec)
	{
		lockRemain_ = isLock ? lockSec : 0f;
		if (lockObject != null)
			lockObject.SetActive(isLock);
	}

	public void IconDestroy()
	{
		Destroy(gameObject);
	}

	void Update()
	{
		float dt = Time.deltaTime;
		if (activeRemain_ > 0f) activeRemain_ -= dt;
		else if (coolRemain_ > 0f) coolRemain_ -= dt;
		if (lockRemain_ > 0f)
		{
			lockRemain_ -= dt;
			if (lockRemain_ <= 0f && lockObject != null)
				lockObject.SetActive(false);
		}
		Refresh();
	}

	void Refresh()
	{
		if (activeEffect != null && activeRemain_ <= 0f)
			activeEffect.SetActive(false);
		if (fillSprite != null)
			fillSprite.fillAmount = activeRemain_ <= 0f && coolRemain_ > 0f ? Mathf.Clamp01(coolRemain_ / coolTotal_) : 0f;
		if (timeLabel != null)
			timeLabel.text = activeRemain_ <= 0f && coolRemain_ > 0f ? Mathf.CeilToInt(coolRemain_).ToString() : string.Empty;
	}
}
