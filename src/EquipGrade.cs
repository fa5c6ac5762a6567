public enum EquipGrade
{
	E_EG_NONE,
	/// <summary>Energy pieces, which are not announced; no equipment of the tables has this grade.</summary>
	ENERGY,
	E_EG_NORMAL = 5,
	E_EG_HIGH,
	E_EG_RARE,
	E_EG_EVENT = 50,
	E_EG_NCSOFTITEM = 90,
	E_EG_ANCIENT = 95,
	E_EG_LEGENDARY = 99,
	LEGENDARY = E_EG_LEGENDARY,
	E_EG_LEGENDARY_BEYOND = 100,
	/// <summary>
	/// These members continue implicitly from 100, giving 101, 102 and 103.
	/// </summary>
	E_EG_CHARACTER_EQUIPMENT,
	E_EG_ORIENT_EQUIPMENT,
	E_EG_RAID_EQUIPMENT
}
