/// <summary>
/// A shop countdown: Setup(now, end) in server seconds; UpdateChargeTimer gives the whole
/// seconds left.
/// </summary>
public class ShopTimer
{
	private TimerData _timer;

	public void Setup(long now, long end)
	{
		_timer.Setup(now, end);
	}

	public int UpdateChargeTimer()
	{
		return _timer.UpdateTimer();
	}
}
