/*
 * Shows one equipment ability from a status record as a localized name and a percentage, with
 * m_type choosing which one. SetData stores the record, and a null record clears both labels.
 * Otherwise UpdateUI clears them for a NONE type or calls SetAbilityLabel. That method picks the
 * stat, runs it through the ability table's limit call, and colours both labels when the call
 * reports a limit.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/ready/CharacterDetailInfoSlot")]
public class CharacterDetailInfoSlot : MonoBehaviour
{
	public EquipAbilityType m_type;

	public UILabel m_nameLabel;
	public UILabel m_rateLabel;

	sStatusData m_status;

	/// <summary>
	/// These wrappers log an error instead of throwing when a label isn't assigned; the getter then
	/// returns an empty string.
	/// </summary>
	string m_name 
	{
		set 
		{
			if(null != m_nameLabel)
			{
				m_nameLabel.text = value;
			}
			else
			{
				Debug.LogError(m_type + " type m_nameLabel has null.");
			}
		}

		get 
		{ 
			if(null != m_nameLabel)
			{
				return m_nameLabel.text;
			}
			else
			{
				Debug.LogError(m_type + " type m_nameLabel has null.");
				return string.Empty;
			}
		}
	}

	string m_rate 
	{
		set 
		{
			if(null != m_rateLabel)
			{
				m_rateLabel.text = value;
			}
			else
			{
				Debug.LogError(m_type + " type m_rateLabel has null.");
			}
		}
		
		get 
		{ 
			if(null != m_rateLabel)
			{
				return m_rateLabel.text;
			}
			else
			{
				Debug.LogError(m_type + " type m_rateLabel has null.");
				return string.Empty;
			}
		}
	}

	public void SetData(sStatusData status)
	{
		m_status = status;

		if(null != m_status)
		{
			UpdateUI();
		}
		else
		{
			Debug.LogError("m_status has null.");
			m_name = string.Empty;
			m_rate = string.Empty;
		}
	}

	void UpdateUI()
	{
		if (m_type == EquipAbilityType.NONE)
		{
			Debug.LogError("m_type has None. plz check this value.");
			m_name = string.Empty;
			m_rate = string.Empty;

			return;
		}

		SetAbilityLabel();
	}

	void SetAbilityLabel()
	{
		bool limit = false;
		string value = "";
		string color = "[-]";

		switch (m_type)
		{

			// SOUL
		case EquipAbilityType.PENETRATION:
			// Rate stats are fractions converted by GetRateValue, while other stats go through
			// GetValue unchanged; CRI and the beyond stats add the equipment part to the base
			// value.
			value = GetRateValue(m_type, m_status.penetration, ref limit); break;
		case EquipAbilityType.CRI:
			value = GetValue(m_type, m_status.cri + m_status.equipCri, ref limit); break;
		case EquipAbilityType.CRIDAMAGE:
			value = GetRateValue(m_type, m_status.criDamage, ref limit); break;
		case EquipAbilityType.BEYOND_CRI:
			value = GetValue(m_type, m_status.beyondCri + m_status.equipBeyondCri_special, ref limit); break;
		case EquipAbilityType.BEYOND_CRIDAMAGE:
			value = GetValue(m_type, m_status.beyondCriDamage + m_status.equipBeyondCriDamage_special, ref limit); break;

		case EquipAbilityType.DODGE:
			value = GetRateValue(m_type, m_status.dodge, ref limit); break;
		case EquipAbilityType.TENACITY:
			value = GetRateValue(m_type, m_status.tenacity, ref limit); break;
		case EquipAbilityType.DAMAGE_REDUCE:
			value = GetValue(m_type, m_status.damageRedution, ref limit); break;
		case EquipAbilityType.BEYOND_DAMAGE_REDUTION:
			value = GetValue(m_type, m_status.beyondDamageRedution, ref limit); break;

		case EquipAbilityType.WEAKNESS_CRITICAL_HIT:
			value = GetValue(m_type, m_status.wcri, ref limit); break;
		case EquipAbilityType.WEAKNESS_CRIDAMAGE_REDUCE:
			value = GetValue(m_type, m_status.weaknessCriDamageRedution, ref limit); break;
		case EquipAbilityType.WEAKNESS_CRIDAMAGE:
			value = GetValue(m_type, m_status.weaknessCriDamage, ref limit); break;

			// 옵션
		case EquipAbilityType.IGNORE_HITTER_PENETRATION:
		case EquipAbilityType.CRIDAMAGE__REDUCE:
		case EquipAbilityType.BEYOND_CRIDAMAGE_REDUCE:
		case EquipAbilityType.DAMAGE_RATE_BY_MAX_HP_REDUCE:
			// These four types are read from equipStatusData by type.
			value = GetValue(m_type, m_status.equipStatusData[m_type], ref limit);
			break;

		}
		// A type not listed in the switch keeps value empty, so its rate label shows only "%".
		if(limit)
		{
				color = "[85CDFF]";
		}
		m_name = color + Localization.Localize("EQUIPABIL_NAME_" + (int)m_type);
		m_rate = color + string.Format("{0}%", value);
	}
	


	/// <summary>
	/// The table call may rewrite value by ref and sets isLimit; the lookup uses m_type, not the
	/// type argument. One decimal is kept, so 7.26 becomes "7.3".
	/// </summary>
	string GetValue(EquipAbilityType type, float value, ref bool isLimit)
	{
		string str = string.Empty;
		isLimit = TableData<TableEquipAbility, DataEquipAbility>.instance.SetLimitValue(m_type, ref value);
		str = string.Format("{0:0.0}", value);
		return str;
	}
	
	/// <summary>
	/// Same as GetValue, except the value is multiplied by 100 after the limit call, so 0.125
	/// becomes "12.5".
	/// </summary>
	string GetRateValue(EquipAbilityType type, float value, ref bool isLimit)
	{
		string str = string.Empty;
		isLimit = TableData<TableEquipAbility, DataEquipAbility>.instance.SetLimitRateValue(m_type, ref value);
		str = string.Format("{0:0.0}", value * 100);
		return str;
	}
}
