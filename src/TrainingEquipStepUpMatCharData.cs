/// <summary>A material item an equipment training step asks for: its id, how many, and its level.</summary>
public class TrainingEquipStepUpMatCharData
{
	public int id;
	public int qty;
	public int lv;
}
