/// <summary>One possible drop of a raid stage (LoadTableRaidStageDropInfo): the reward's type and
/// id, with the text that describes it.</summary>
public class RaidStageDropData
{
	public int type;
	public int id;
	public string sub_desc = string.Empty;
	public string text_key = string.Empty;
}
