/// <summary>
/// Life state of an entity: alive is 0 and dead is 1.
/// </summary>
public enum E_NS_LIFE_STATE
{
	eNS_ALIVE,
	eNS_DEAD
}
