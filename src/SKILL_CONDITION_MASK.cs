/// <summary>AI mask bits that concern skill use (see AI.CheckMask).</summary>
public enum SKILL_CONDITION_MASK
{
	NOT_STICKY = 1 << 12,
}
