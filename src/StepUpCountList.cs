/// <summary>The reward a step-up gacha gives at one buy count.</summary>
public class StepUpCountList
{
	public int count;
	public int reward_type;
	public int reward_value;
}
