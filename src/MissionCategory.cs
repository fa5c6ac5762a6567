/// <summary>The mission categories (MissionType numbers) that the shortcut popup orders its
/// missions by.</summary>
public enum MissionCategory
{
	DAILY = (int)MissionType.DAILY,
	WEEKLY = (int)MissionType.WEEKLY,
	EVENT = (int)MissionType.EVENT,
	RUNNING_CHALLENGE = (int)MissionType.RUNNING_CHALLENGE,
	/// <summary>The daily and weekly missions that quests are made of.</summary>
	DAILY_MISSION = (int)MissionType.ROTATION_DAILY,
	WEEKLY_MISSION = (int)MissionType.ROTATION_WEEKLY,
	GROW_PACKAGE = (int)MissionType.SHOP_GROW_PACKAGE,
	EVENT_LUCKYBAG = (int)MissionType.EVENT_LUCKYBAG,
	EVENT_LIKABILITY = (int)MissionType.EVENT_LIKABILITY,
	EVENT_PUZZLE = (int)MissionType.EVENT_PUZZLE_2,
	EVENT_BINGO = (int)MissionType.EVENT_BINGO,
	GROW_HELP_MISSION_ONGOING = (int)MissionType.GROWING_HELP,
}
