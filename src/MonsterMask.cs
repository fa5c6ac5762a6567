/// <summary>AI mask bits for monsters (see AI.CheckMask).</summary>
public enum MonsterMask
{
	NoHPBar = 1 << 4,
}
