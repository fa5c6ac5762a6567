using System;
using System.Collections.Generic;

namespace CharacterCombo
{
	/// <summary>
	/// A combo of a character: each qualifying action within validTime of the last raises curCombo,
	/// and the option whose activeCombo matches is granted. After the last option the combo cools
	/// down for cooltime seconds. The fields after the serialized ones are the running state.
	/// </summary>
	[Serializable]
	public class ComboData
	{
		public ComboType type = ComboType.Strike;
		public ComboCondition condition = ComboCondition.All;
		public int CustomSkillIndex = -1;
		public float validTime = 0f;
		public float cooltime = 0f;
		public bool clearOnLastCombo = false;
		public string failEffName = string.Empty;
		public List<ComboOption> options = new List<ComboOption>();

		[NonSerialized] public int index;
		[NonSerialized] public int curCombo;
		[NonSerialized] public float remainTime;
		[NonSerialized] public float remainCooltime;
		[NonSerialized] public ComboOption curComboOption;
		[NonSerialized] public AI ai;
		[NonSerialized] public AI tagetai;
		[NonSerialized] public bool maintainTag;
		[NonSerialized] public bool bUse;

		public ComboData()
		{
		}

		public ComboData(ComboData src)
		{
			type = src.type;
			condition = src.condition;
			CustomSkillIndex = src.CustomSkillIndex;
			validTime = src.validTime;
			cooltime = src.cooltime;
			clearOnLastCombo = src.clearOnLastCombo;
			failEffName = src.failEffName;
			options = src.options != null ? src.options.ConvertAll(o => new ComboOption(o)) : new List<ComboOption>();
		}
	}
}
