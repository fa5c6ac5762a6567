/// <summary>A material character a training step asks for: its kind, how many, and its rank (dan).</summary>
public class TrainingStepUpMatCharData
{
	public int id;
	public int qty;
	public int dan_lv;
}
