/// <summary>
/// One magic book of the guild war's magic book table (MagicBookManager): its number, group
/// (E_MAGICBOOK_GROUP), use (MAGICBOOK_TYPE), texts, how long it lasts, and whether marbles may
/// pick it (lv3). stackCount is how many of it the list being shown holds.
/// </summary>
public class MagicBookTable
{
	public int index;
	public int group;
	public int type;
	public string name = string.Empty;
	public string desc1 = string.Empty;
	public string desc2 = string.Empty;
	/// <summary>Seconds it lasts (0 for a book that acts at once).</summary>
	public int duration;
	public int lv3;
	public int stackCount;
	/// <summary>The effect while it lasts (E_MB_ABILITY_TYPE) and its value: a rate for the stat
	/// books (0.1 is +10%), seconds for the battle time book.</summary>
	public int ability;
	public float param;

	public E_MAGICBOOK_GROUP bookType
	{
		get { return (E_MAGICBOOK_GROUP)group; }
	}
}
