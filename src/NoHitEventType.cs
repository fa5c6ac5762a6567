/// <summary>The events a NoHit passive listens to.</summary>
public enum NoHitEventType
{
	PROCESS_DAMAGE = 0,
	DIE,
}
