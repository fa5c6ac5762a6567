/// <summary>
/// Record for one ordeal table row, filled field by field from JSON by OrdealTableManager.
/// </summary>
public class OrdealData
{
	public enum TYPE
	{
		PLAYER = 0,
		ENEMY,
	}
	
	public enum CATEGORY
	{
		BUFF = 0,
		PASSIVE
	}
	
	public int      id;
	public TYPE     type;
	public CATEGORY category;
	public int      index;
	public string   title = string.Empty;
}
