/// <summary>
/// One row of the equipment training table (EquipTrainingStepUpTable): the step (ENCHANT_LV) of one
/// equipment slot (SUBCATEGORY) of a character kind (TARGET_ID), the mental level it gives, its price
/// in coin and up to two materials, the ticket count that buys it instead, and up to four material
/// items (charMatList).
/// </summary>
public class TrainingEquipStepUpData : JsonParser<TrainingEquipStepUpData>
{
	public int TARGET_ID;
	public int SUBCATEGORY;
	public int ENCHANT_LV;
	public int MENTAL_LV;
	public int PRICE_COIN;
	public int PRICE_MAT_ID_01;
	public int PRICE_MAT_QTY_01;
	public int PRICE_MAT_ID_02;
	public int PRICE_MAT_QTY_02;
	public int NEED_TICKET;
	public TrainingEquipStepUpMatCharData[] charMatList = new TrainingEquipStepUpMatCharData[]
	{
		new TrainingEquipStepUpMatCharData(), new TrainingEquipStepUpMatCharData(), new TrainingEquipStepUpMatCharData(), new TrainingEquipStepUpMatCharData(),
	};
}
