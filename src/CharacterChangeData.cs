/// <summary>
/// Holds three public integers with no behaviour: grade, charge_type and charge.
/// </summary>
public class CharacterChangeData
{
	public int grade;

	public int charge_type;

	public int charge;
}
