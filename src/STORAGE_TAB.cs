/// <summary>The tab the storage screen shows.</summary>
public enum STORAGE_TAB
{
	CHARACTER = 0,
	EQUIPMENT = 1,
}
