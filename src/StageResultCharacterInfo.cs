/*
 * Shows a detail popup for one dropped reward. Show activates the object, passes the drop to
 * rewardItem for its icon, and then fills a stat panel or a description panel chosen by reward
 * type. The x overload moves the popup sideways before doing the same. OnEnable hides both panels,
 * so a reward type that UpdateDesc does not handle leaves them hidden only right after the object
 * is enabled.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/game/StageResultCharacterInfo")]
public class StageResultCharacterInfo : MonoBehaviour
{
	/// <summary>
	/// Show always calls Init on this without a check, so it must be assigned.
	/// </summary>
	public StageResultRewardItem rewardItem;

	/// <summary>
	/// Stat panel, filled only for CHARACTER rewards.
	/// </summary>
	public GameObject characterDesc;

	public UILabel atkTypeLabel;
	public UILabel atkLabel;
	public UILabel defLabel;
	public UILabel hpLabel;

	/// <summary>
	/// Its child UILabel receives the equipment or soul stone text.
	/// </summary>
	public GameObject itemDesc;

	//----------------------------------------------------------------------
	void OnEnable()
	{
		if(characterDesc)
			characterDesc.SetActive(false);

		if(itemDesc)
			itemDesc.SetActive(false);
	}

	//----------------------------------------------------------------------
	public void Show(DropItemInfo data)
	{
		gameObject.SetActive(true);

		rewardItem.Init(data);
		// Descriptions are skipped unless both panels exist, because UpdateDesc toggles both of
		// them without null checks.
		if(itemDesc && characterDesc)
			UpdateDesc(data);
	}

	//----------------------------------------------------------------------
	public void Show(DropItemInfo data, float x)
	{
		// Only world x is replaced; y and z stay where they are, so a caller can align the popup
		// with another object's x.
		Vector3 v = transform.position;
		v.x = x;
		transform.position = v;
		Show(data);
	}

	//----------------------------------------------------------------------
	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Each listed type sets both panels. Types not listed here, such as COIN or PET, leave the
	/// panels in whatever state they already had.
	/// </summary>
	private void UpdateDesc(DropItemInfo data)
	{
		if(data.rewardType == REWARD_TYPE.SUMMON_CHARACTER)
		{
			characterDesc.SetActive(false);
			itemDesc.SetActive(false);
		}
		else if(data.rewardType == REWARD_TYPE.SUMMON_EQUIPMENT)
		{
			characterDesc.SetActive(false);
			itemDesc.SetActive(false);
		}
		else if(data.rewardType == REWARD_TYPE.SUMMON_EXCLUSIVE_ITEM)
		{
			characterDesc.SetActive(false);
			itemDesc.SetActive(false);
		}
		else if(data.rewardType == REWARD_TYPE.ENCHANT_MATERIAL)
		{
			characterDesc.SetActive(false);
			itemDesc.SetActive(false);
		}
		else if(data.rewardType == REWARD_TYPE.CHARACTER)
		{
			characterDesc.SetActive(true);
			itemDesc.SetActive(false);

			// The localization key is ATKTYPE followed by the attack type's integer value.
			atkTypeLabel.text = Localization.Localize(string.Format("ATKTYPE{0}", (int)CharacterDataManager.GetCharacterAttackType(data.msg_value)));
			// The stats come from the level in CommonConst.DefaultMaxCharacterLevel, not from any
			// level carried by the drop.
			sStatusData status = CharacterDataManager.GetStatusData(-1, data.msg_value, CommonConst.DefaultMaxCharacterLevel);
			atkLabel.text = status.atk.ToString();
			defLabel.text = status.def.ToString();
			hpLabel.text = status.hp.ToString();
		}
		else if(data.rewardType == REWARD_TYPE.EQUIPMENT)
		{
			characterDesc.SetActive(false);

			EquipData eq = EquipDataManager.GetEquipData(data.msg_value);
			if(eq == null)
				return;

			// Only ids above 100 get a description. At 100 or below, the panel stays hidden and
			// its label is left untouched.
			if(eq.id > 100)
				itemDesc.SetActive(true);
			else
			{
				itemDesc.SetActive(false);
				return;
			}

			string desc = eq.description;
			// Each " / " separator in the stored description becomes a line break.
			itemDesc.GetComponentInChildren<UILabel>().text = desc.Replace(" / ", "\n");
		}
		else if(data.rewardType == REWARD_TYPE.SOUL_STONE)
		{
			characterDesc.SetActive(false);
			itemDesc.SetActive(false);

			SoulStoneData soul_stone_data = SoulStoneDataManager.GetData(data.msg_value);
			if(soul_stone_data == null)
				return;

			itemDesc.SetActive(true);

			RewardSubDataSoulStone sub_data = null;
			// Only the first sub data entry is read. An entry of any other type makes the cast
			// yield null, so the code falls back to the stone's defaults.
			if(data.sub_data_array != null && 0 < data.sub_data_array.Count)
			{
				sub_data = data.sub_data_array[0] as RewardSubDataSoulStone;
			}
			
			string desc = string.Empty;
			// With sub data, the second half comes from the rolled option. Without it, it comes
			// from the stone's default option, but only when type_1st is not NONE. In every other
			// case the panel is shown with an empty label.
			if(sub_data != null)
			{
				desc = SoulStoneData.Desc(soul_stone_data.type_1st, soul_stone_data.value_1st)
					+ " / " + SoulStoneData.Desc(sub_data.option_type, sub_data.option_value);
			}
			else if(soul_stone_data.type_1st != SOUL_STONE_SPECIAL_OPTION.NONE)
			{
				desc = SoulStoneData.Desc(soul_stone_data.type_1st, soul_stone_data.value_1st)
					+ " / " + SoulStoneData.Desc(soul_stone_data.option_type, soul_stone_data.option_default_value);
			}
			itemDesc.GetComponentInChildren<UILabel>().text = desc;
		}
	}
}
