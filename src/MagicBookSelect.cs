/// <summary>The wait before a magic tile's book may be taken again: seconds left and in all.</summary>
public class MagicBookSelect
{
	public float coolTime;
	public float coolTimeMax;
}
