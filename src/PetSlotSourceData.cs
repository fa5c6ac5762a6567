/// <summary>
/// PetData copy that also carries an in-use flag and a click callback, which
/// PetSlotSource.SetData(PetData) reads. The constructor copies only the listed fields; others,
/// such as participant, keep their defaults.
/// </summary>
public class PetSlotSourceData : PetData
{
	public bool IsUsing;
	public PetSlotSource.OnClickDelegate ClickListener;

	public PetSlotSourceData()
	{
	}

	public PetSlotSourceData(PetData data, bool isUsing = false, PetSlotSource.OnClickDelegate listener = null)
	{
		csn = data.csn;
		character = data.character;
		enchant_lv = data.enchant_lv;
		enchant_pnt = data.enchant_pnt;
		dbid = data.dbid;
		isNew = data.isNew;
		locked = data.locked;
		normal_skill_type = data.normal_skill_type;
		rare_skill_type = data.rare_skill_type;
		rare_unique_skill_type = data.rare_unique_skill_type;
		awake_skill_type = data.awake_skill_type;

		IsUsing = isUsing;
		ClickListener = listener;
	}
}
