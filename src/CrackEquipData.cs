/// <summary>A character equipment the crack bless can give: its kind and the level range of its line.</summary>
public class CrackEquipData
{
	public int _equipID;
	public int _minLv;
	public int _maxLv;
}
