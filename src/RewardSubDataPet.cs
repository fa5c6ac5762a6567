/// <summary>
/// The pet a reward gives, with the fields of a pet in the server's pet lists (pet_no is the pet's
/// serial number, pet_id its kind, attribute_type and skill_info_1..3 its skills).
/// </summary>
public class RewardSubDataPet : RewardSubDataBase<RewardSubDataPet>
{
	public long pet_no;
	public int pet_id;
	public int attribute_type;
	public int skill_info_1;
	public int skill_info_2;
	public int skill_info_3;
	public int enchant_exp;
	public int enchant_lv;
	public bool lock_yn;
	public bool is_new;

	public RewardSubDataPet()
	{
	}

	public RewardSubDataPet(string text)
	{
		Parse(text);
	}
}
