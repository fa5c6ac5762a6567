/// <summary>
/// What a world dungeon stage is known to reward (the region table's "rewardInfo"); the stage
/// info shows the text WORLD_REGION_REWARD_ with the value's number. None shows no note.
/// </summary>
public enum Region_RewardInfo
{
	None = 0
}
