/// <summary>Keys of the raid play information of the user data.</summary>
public enum RAID_MODE
{
	RAID_MODE_BOSS = 1,
	RAID_MODE_AW = 2,
}
