/// <summary>One possible drop of a raid stage (LoadTableRaidStageDropInfo): the reward's type and
/// id, whether its tooltip shows the reward's description, and its text key.</summary>
public class RaidStageDropData
{
	public int type;
	public int id;
	public bool sub_desc;
	public string text_key = string.Empty;
}
