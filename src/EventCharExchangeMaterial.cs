/// <summary>One material of a character exchange: a reward-type thing (type, id) and how many.
/// A character material with id 0 stands for the character being exchanged for.</summary>
public class EventCharExchangeMaterial
{
	public REWARD_TYPE type;
	public int id;
	public int qty;

	public EventCharExchangeMaterial Copy()
	{
		return (EventCharExchangeMaterial)MemberwiseClone();
	}
}
