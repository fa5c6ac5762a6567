/// <summary>
/// One row of the character training table: the step (ENCHANT_LV) of a character kind (TARGET_ID),
/// its price in coin and material, the ticket count that buys it instead, and up to four material
/// characters (CHAR_ID_0n, CHAR_QTY_0n, CHAR_DAN_0n fill charMatList).
/// </summary>
public class TrainingStepUpData : JsonParser<TrainingStepUpData>
{
	public int TARGET_ID;
	public int ENCHANT_LV;
	public int PRICE_COIN;
	public int PRICE_MAT_ID;
	public int PRICE_MAT_QTY;
	public int NEED_TICKET;
	public TrainingStepUpMatCharData[] charMatList = new TrainingStepUpMatCharData[]
	{
		new TrainingStepUpMatCharData(), new TrainingStepUpMatCharData(), new TrainingStepUpMatCharData(), new TrainingStepUpMatCharData(),
	};
}
