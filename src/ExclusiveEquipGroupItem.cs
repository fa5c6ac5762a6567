/// <summary>
/// One choice of an exclusive-equipment summon: a character whose exclusive equipment can be
/// drawn, in a group of such characters (groupID). A group entry (isGroupType) stands for its whole
/// group; isMultiSlectable lets it be picked along with others.
/// </summary>
public class ExclusiveEquipGroupItem
{
	public int groupID;
	public int charID;
	public bool isGroupType;
	public bool isMultiSlectable;
}
