/// <summary>State of one level's crack reward in SharedData.crackReward.</summary>
public enum CRACK_REWARD_STATUS
{
	NONE = 0,
	ADD = 1,
	PASS = 2,
}
