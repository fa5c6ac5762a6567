/// <summary>A member's grade in its guild, as the guild replies number it (see GuildMemberGrade).</summary>
public enum GuildGradeType
{
	MASTER = 0,
	NORMAL = 1,
	SUB_MASTER = 2,
}
