using System.Text;

/// <summary>
/// One step of an equipment set's bonus: worn with at least enableCondition pieces of the set, it
/// gives up to two abilities.
/// </summary>
public class SetAbilDataDetail
{
	public int enableCondition;
	public EquipAbilityType type1 = EquipAbilityType.NONE;
	public int value1;
	public EquipAbilityType type2 = EquipAbilityType.NONE;
	public int value2;

	/// <summary>The abilities as text, on one line.</summary>
	public string desc { get { return Describe(", "); } }

	/// <summary>The abilities as text, one a line.</summary>
	public string desc_CarriageReturn { get { return Describe("\n"); } }

	private string Describe(string separator)
	{
		StringBuilder sb = new StringBuilder();
		Append(sb, type1, value1, separator);
		Append(sb, type2, value2, separator);
		return sb.ToString();
	}

	private static void Append(StringBuilder sb, EquipAbilityType type, int value, string separator)
	{
		if (type == EquipAbilityType.NONE)
			return;
		if (sb.Length > 0)
			sb.Append(separator);
		sb.AppendFormat(Localization.Localize("EQUIPABIL" + (int)type), value);
	}
}
