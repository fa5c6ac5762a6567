using UnityEngine;

/// <summary>
/// The equipment being upgraded, on the upgrade and result panels: its icon, name and level, its
/// stats now and after the upgrade, and two exp bars (the exp it has within its level, and where
/// the chosen materials would take it).
/// </summary>
[AddComponentMenu("Script/UI/newLobby/enchant/EquipmentEnchantItem")]
public class EquipmentEnchantItem : MonoBehaviour
{
	public UITexture iconTexture_;
	public UIEquipGrade grade_;
	public UILabel nameLabel_;
	public UILabel enchantLvLabel_;
	public UILabel nextEnchantLvLabel_;
	public UILabel descLabel_;
	public UILabel nextDescLabel_;
	public UILabel expLabel_;
	public UIProgressBar curExpBar_;
	public UIProgressBar afterExpBar_;
	public CustomEffectComponent effect_;

	private InventoryData item_;

	public InventoryData item
	{
		get { return item_; }
	}

	/// <summary>Shows the item; playEffect plays the slot's effect once.</summary>
	public void SetItem(InventoryData item, bool playEffect)
	{
		item_ = item;
		if (item_ == null || item_.data == null)
		{
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);

		CommonUtil.SetExtendEquipTexture(iconTexture_, item_.data.iconpath);
		grade_.Init((int)item_.data.grade);
		nameLabel_.text = item_.data.name;
		UpdateCurEnchantLv(item_.enchant_lv);
		UpdateNextEnchantLv(0);
		UpdateDesc(item_.enchant_lv, -1);
		afterExpBar_.gameObject.SetActive(true);

		if (playEffect && effect_ != null)
		{
			effect_.Stop();
			effect_.Play();
		}
	}

	/// <summary>Shows the item after an upgrade from prevEnchantLv: the stats before and after, and the levels gained.</summary>
	public void SetItem(InventoryData item, int prevEnchantLv)
	{
		SetItem(item, true);
		if (item_ == null || item_.data == null)
			return;
		UpdateDesc(prevEnchantLv, item_.enchant_lv);
		UpdateNextEnchantLv(item_.enchant_lv - prevEnchantLv);
	}

	/// <summary>The upgrade has been sent: the preview of the result is hidden until the exp runs.</summary>
	public void StartEnchant()
	{
		afterExpBar_.gameObject.SetActive(false);
		nextEnchantLvLabel_.gameObject.SetActive(false);
	}

	public void UpdateCurEnchantLv(int enchantLv)
	{
		enchantLvLabel_.text = enchantLv > 0 ? "+" + enchantLv : string.Empty;
	}

	/// <summary>The levels the upgrade adds; 0 hides the label.</summary>
	public void UpdateNextEnchantLv(int addEnchantLv)
	{
		nextEnchantLvLabel_.gameObject.SetActive(addEnchantLv > 0);
		nextEnchantLvLabel_.text = addEnchantLv > 0 ? "+" + addEnchantLv : string.Empty;
	}

	/// <summary>The stats at the level; nextEnchantLv below 0 (or equal to it) shows no "after" stats.</summary>
	public void UpdateDesc(int enchantLv, int nextEnchantLv)
	{
		if (item_ == null || item_.data == null)
			return;
		descLabel_.text = EquipData.Desc(item_.data, enchantLv, false).Replace(" / ", "\n");
		bool hasNext = nextEnchantLv >= 0 && nextEnchantLv != enchantLv;
		nextDescLabel_.gameObject.SetActive(hasNext);
		nextDescLabel_.text = hasNext ? EquipData.Desc(item_.data, nextEnchantLv, false).Replace(" / ", "\n") : string.Empty;
	}

	/// <summary>The exp within the level, on the bar and the label.</summary>
	public void UpdateExpValue(int exp, float maxExp)
	{
		curExpBar_.value = Ratio(exp, maxExp);
		UpdateCurExpLabe(exp, (int)maxExp);
	}

	public void UpdateCurExpLabe(int exp, int maxExp)
	{
		expLabel_.text = string.Format("{0:#,###0}/{1:#,###0}", exp, maxExp);
	}

	/// <summary>Where the materials take the exp within the level they reach.</summary>
	public void UpdateAfterExpBar(float exp, float maxExp)
	{
		afterExpBar_.gameObject.SetActive(true);
		afterExpBar_.value = Ratio(exp, maxExp);
	}

	/// <summary>The exp the item has now; once the materials add a level it belongs to a passed level and shows empty.</summary>
	public void UpdateCurExpBar(int addEnchantLv, int exp, float maxExp)
	{
		curExpBar_.value = addEnchantLv > 0 ? 0f : Ratio(exp, maxExp);
	}

	private static float Ratio(float exp, float maxExp)
	{
		return maxExp > 0 ? Mathf.Clamp01(exp / maxExp) : 0f;
	}
}
