using System;
using System.Collections.Generic;

namespace CharacterCombo
{
	/// <summary>What a combo grants when its count reaches activeCombo, with the effects played on the owner and the target.</summary>
	[Serializable]
	public class ComboOption
	{
		public int activeCombo = 0;
		public string effName = string.Empty;
		public string TargetEffName = string.Empty;
		public string paramString = string.Empty;
		public List<ComboOptionDetail> options = new List<ComboOptionDetail>();

		public ComboOption()
		{
		}

		public ComboOption(ComboOption src)
		{
			activeCombo = src.activeCombo;
			effName = src.effName;
			TargetEffName = src.TargetEffName;
			paramString = src.paramString;
			options = src.options != null ? src.options.ConvertAll(o => new ComboOptionDetail(o)) : new List<ComboOptionDetail>();
		}
	}
}
