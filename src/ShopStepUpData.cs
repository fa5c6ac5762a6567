/// <summary>
/// One step of a step-up gacha (the step-up table): the shop item it belongs to, its order and
/// image, the reward of each buy count, and the time it closes.
/// </summary>
public class ShopStepUpData : JsonParser<ShopStepUpData>
{
	public int sn;
	public int shop_sn;
	public int orde;
	public string strfilename;
	public long end_dt;
	public System.Collections.Generic.List<StepUpCountList> rewards = new System.Collections.Generic.List<StepUpCountList>();

	public long GetCloseRemainSec()
	{
		return end_dt - FriendManager.instance.myData.now;
	}
}
