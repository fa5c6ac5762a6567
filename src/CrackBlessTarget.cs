/// <summary>A character, or a character group, that the crack blessing may be given to.</summary>
public class CrackBlessTarget
{
	public enum TYPE
	{
		CHARACTER = 0,
		GROUP = 1,
	}

	public TYPE type;
	/// <summary>A character id, or a group number.</summary>
	public int id;

	public CrackBlessTarget(TYPE type, int id)
	{
		this.type = type;
		this.id = id;
	}
}
