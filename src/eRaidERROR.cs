/// <summary>The boss raid in-game server's answer codes (a ushort on the wire, see rsmar).</summary>
public enum eRaidERROR
{
	MS_ERROR_OK = 0,
	NO_MATCH_DATA,
	FAIL_NOT_PAUSE_USER,
	FAIL_NOT_KICK_TIME,
	NONE = 0xFFFF
}
