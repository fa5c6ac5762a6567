using System;

namespace CharacterCombo
{
	/// <summary>One grant of a combo option. For a buff, param is its time (0 or less keeps it while the combo lasts).</summary>
	[Serializable]
	public class ComboOptionDetail
	{
		public OptionType type = OptionType.Buff;
		public string paramString = string.Empty;
		public float param = 0f;

		public ComboOptionDetail()
		{
		}

		public ComboOptionDetail(ComboOptionDetail src)
		{
			type = src.type;
			paramString = src.paramString;
			param = src.param;
		}
	}
}
