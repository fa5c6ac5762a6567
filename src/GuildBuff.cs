/// <summary>A guild buff in force (GuildBuffManager): which buff, its bonus and the time it has left.</summary>
public class GuildBuff
{
	public int id;
	public GUILD_BUFF_GROUP group;
	public GUILD_BUFF_SUB_GROUP subGroup;
	/// <summary>The member buff's own amount (0 for a guild buff, whose amount its table gives).</summary>
	public float value;
	public int shop_sn;
	public TimerData timer;

	public bool IsRemain()
	{
		return !timer.IsTimeEnd();
	}

	public string buffIcon
	{
		get
		{
			GuildBuffData data = GuildBuffDataManager.Instance.GetData(id);
			return data == null ? string.Empty : data.icon;
		}
	}

	public string guildRaidBuffIcon
	{
		get { return buffIcon; }
	}
}
