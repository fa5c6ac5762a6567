/// <summary>
/// One row of the equipment ability table: the highest value (max_value) and the highest rate
/// (max_rate, a fraction) that an ability (type, an EquipAbilityType number) may reach; 0 is no limit.
/// </summary>
public class DataEquipAbility
{
	public int type;
	public float max_value;
	public float max_rate;
}
