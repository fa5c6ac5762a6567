/// <summary>The mission categories (MissionType numbers) that the shortcut popup orders its
/// missions by.</summary>
public enum MissionCategory
{
	DAILY = MissionType.DAILY,
	WEEKLY = MissionType.WEEKLY,
	EVENT = MissionType.EVENT,
	RUNNING_CHALLENGE = MissionType.RUNNING_CHALLENGE,
	/// <summary>The daily and weekly missions that quests are made of.</summary>
	DAILY_MISSION = MissionType.ROTATION_DAILY,
	WEEKLY_MISSION = MissionType.ROTATION_WEEKLY,
	GROW_PACKAGE = MissionType.SHOP_GROW_PACKAGE,
	EVENT_LUCKYBAG = MissionType.EVENT_LUCKYBAG,
	EVENT_LIKABILITY = MissionType.EVENT_LIKABILITY,
	EVENT_PUZZLE = MissionType.EVENT_PUZZLE_2,
	EVENT_BINGO = MissionType.EVENT_BINGO,
	GROW_HELP_MISSION_ONGOING = MissionType.GROWING_HELP,
}
