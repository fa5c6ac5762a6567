/// <summary>AI mask bits for actors (see AI.CheckMask). Cooldowns of a character with IGNORE_COOLTIME_CHANGE are never shortened.</summary>
public enum ActorMask
{
	IGNORE_COOLTIME_CHANGE = 1 << 5,
}
