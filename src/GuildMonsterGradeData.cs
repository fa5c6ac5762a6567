/// <summary>One row of the guild monster grade table (text/data guild monster grades): the monster of the grade, its bonuses and what evolving to it needs.</summary>
public class GuildMonsterGradeData
{
	public int grade;
	public int ctype;
	public float addRateATK;
	public float addRateDEF;
	public float addRateEXP;
	public int addGOLD;
	public int required_grade;
	public int required_monster_lv;
	public int required_guild_ruby;
	public int lv_up_reward_box_grade;
	public int satiety_reward_box_grade;
	public string lv_up_tooltip = string.Empty;
	public string lv_up_tooltip_max_level = string.Empty;
	public string satiety_tooltip = string.Empty;
	public string satiety_tooltip_max_level = string.Empty;
}
