/// <summary>The boss raid match server's answer codes (a ushort on the wire, see msmar).</summary>
public enum eMatchServerERROR
{
	MS_ERROR_OK = 0,
	NOT_RAID_PLAY_TIME,
	MATCHING_START_FAIL,
	MATCHING_START_FAIL_ALREADY_MATCHED,
	MATCHING_CANCEL_FAIL,
	MATCH_FAIL_NOT_EXIST_RAID_SERVER,
	MATCHING_FAIL,
	CHEAT_USER,
	NONE = 0xFFFF
}
