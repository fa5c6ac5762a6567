using System.Collections.Generic;

/// <summary>
/// The guild buffs in force for the player: the guild's buff bought in the guild shop (group
/// COMMON, one at a time) and the member buffs, each until its end time. The login, battle start
/// and guild chat replies add them.
/// </summary>
public class GuildBuffManager
{
	static GuildBuffManager _instance;

	public static GuildBuffManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GuildBuffManager();
			}
			return _instance;
		}
	}

	readonly List<GuildBuff> buffs = new List<GuildBuff>();

	/// <summary>Puts the buff in force from now until end (server seconds); it replaces a buff of the same group.</summary>
	public void Add(int id, GUILD_BUFF_GROUP group, GUILD_BUFF_SUB_GROUP subGroup, float value, long now, long end, int shop_sn)
	{
		Remove(group);
		GuildBuff buff = new GuildBuff();
		buff.id = id;
		buff.group = group;
		buff.subGroup = subGroup;
		buff.value = value;
		buff.shop_sn = shop_sn;
		buff.timer.Setup(now, end);
		buffs.Add(buff);
	}

	public void Remove(GUILD_BUFF_GROUP group)
	{
		buffs.RemoveAll(buff => buff.group == group);
	}

	public GuildBuff GetData(GUILD_BUFF_GROUP group)
	{
		return buffs.Find(buff => buff.group == group && buff.IsRemain());
	}

	public GuildBuff GetData(GUILD_BUFF_SUB_GROUP subGroup)
	{
		return buffs.Find(buff => buff.subGroup == subGroup && buff.IsRemain());
	}

	public bool IsCheckRemain(GUILD_BUFF_SUB_GROUP subGroup)
	{
		return GetData(subGroup) != null;
	}

	/// <summary>The guild's own buff is in force.</summary>
	public bool IsCommonCheckRemain()
	{
		return GetData(GUILD_BUFF_GROUP.COMMON) != null;
	}

	/// <summary>A member buff is in force.</summary>
	public bool IsPrivateCheckRemain()
	{
		return buffs.Exists(buff => buff.group != GUILD_BUFF_GROUP.COMMON && buff.IsRemain());
	}
}
