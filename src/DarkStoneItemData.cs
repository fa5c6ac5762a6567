/// <summary>A dark stone item: its name, grade and icon.</summary>
public class DarkStoneItemData
{
	public int id;
	public string name = string.Empty;
	public int grade;
	public string iconpath = string.Empty;
}
