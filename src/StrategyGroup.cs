using UnityEngine;

/// <summary>
/// A character's tactic (StrategyType) as a row of four marks, the chosen one lit; where changing
/// is allowed, touching a mark picks that tactic and tells OnChangedStrategyEvent.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/ready/StrategyGroup")]
public class StrategyGroup : MonoBehaviour
{
	/// <summary>The lit marks, in StrategyType order from ATTACK_MAX to DEFENSE_MIN.</summary>
	public GameObject[] _selectObjects;
	public GameObject _descObj;
	public UILabel _descLabel;
	public bool _isViewDescObj;

	public System.Action<StrategyType> OnChangedStrategyEvent;
	public bool EnableChange;

	private CharacterData _data;
	private StrategyType _type = StrategyType.None;

	public void SetData(ref CharacterData data)
	{
		_data = data;
		SetData(data == null ? StrategyType.None : data.strategyType);
	}

	public void SetData(StrategyType type)
	{
		_type = type;
		UpdateUI();
	}

	public void ClearUI()
	{
		_data = null;
		SetData(StrategyType.None);
	}

	private void UpdateUI()
	{
		if (_selectObjects != null)
		{
			for (int i = 0; i < _selectObjects.Length; i++)
			{
				if (_selectObjects[i] != null)
					_selectObjects[i].SetActive(_type == StrategyType.ATTACK_MAX + i);
			}
		}
		bool showDesc = _isViewDescObj && _type != StrategyType.None;
		if (_descObj != null)
			_descObj.SetActive(showDesc);
		if (_descLabel != null)
			_descLabel.text = showDesc ? Localization.Localize("STRATEGY_DESC" + (int)_type) : string.Empty;
	}

	private void Change(StrategyType type)
	{
		if (!EnableChange || type == _type)
			return;
		if (_data != null)
			_data.strategyType = type;
		SetData(type);
		if (OnChangedStrategyEvent != null)
			OnChangedStrategyEvent(type);
	}

	[NGUIEventHandler]
	void ClickAttackMax() { Change(StrategyType.ATTACK_MAX); }

	[NGUIEventHandler]
	void ClickAttackMin() { Change(StrategyType.ATTACK_MIN); }

	[NGUIEventHandler]
	void ClickDefenseMax() { Change(StrategyType.DEFENSE_MAX); }

	[NGUIEventHandler]
	void ClickDefenseMin() { Change(StrategyType.DEFENSE_MIN); }
}
