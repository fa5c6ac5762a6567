/// <summary>Whether the newbie support offer is open to the player, and until when.</summary>
public class NewbieSupportData
{
	public bool SupportEnable;
	public TimerData SupportTime;
}
