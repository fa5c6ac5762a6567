/// <summary>
/// Holds one guild's name, id, grade, side and resources for the panels.
/// </summary>
public class GuildBattleFieldTeamInfo
{
    public string name;
    public int gid;
    public int grade;
    public GUILD_BF_TEAM team;
    public GwGuildResourceInfo resInfo;
};
