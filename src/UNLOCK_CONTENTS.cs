/// <summary>
/// A content the player unlocks (the id a mission's unlock reward names; MissionManager queues it
/// for UnlockContentPopupUI). NONE shows the popup without a named content.
/// </summary>
public enum UNLOCK_CONTENTS
{
	NONE = 0,
}
