/// <summary>
/// Ability modes: ALL is -1, AM_NONE aliases NON (0), and the other modes sit in the 10s and 100s.
/// </summary>
public enum E_ABLILTY_MODE
{
	ALL = -1,
	NON,
	AM_NONE = NON,
	STAGE = 10,
	GUILE_OCCUPATION,
	ORDEAL,
	PVP,
	RAID = 103,
	TEAM = 106,
	ARENA = 100,
	GUILD,
	WEEK,
	UNKERTEMPLE = 104,
	CRACK,
	GOLDCRACK = 107,
	EVENTDESCENT,
	GUILD_3VS1,
	GUILD_RAID
}
