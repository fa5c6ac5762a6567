/// <summary>
/// Where a mission's or quest's shortcut button leads (the quick_link number of the mission
/// tables; CommonUtil.QuickLink opens the place). Numbered in the order listed; NONE, 0, is no link.
/// </summary>
public enum QUICK_LINK_TYPE
{
	NONE = 0,
	TOWN,
	STAGE_NORMAL,
	DUNGEON_UNDERTEMPLE,
	RAID_NORMAL,
	RAID_AWAKEN,
	BATTLE_TEAM,
	SHOP_ITEM,
	SCENE_ORDEAL,
	SCENE_GROW_HELP,
}
