/// <summary>The state of a chance-land board spot before the server has sent it.</summary>
public enum E_CHANCE_LAND_EVENT_BUTTON_STATUS
{
	LOCK = 0,
}
