/// <summary>
/// The guild occupation war's season, as the replies' season_info gives it: its type (0 the beta
/// season, below 0 the alpha test, above 0 a numbered season), its number and its end.
/// </summary>
public class OccupySeasonData : JsonParser<OccupySeasonData>
{
	public int season_type;
	public int season_order;
	public long season_end_dt;

	public bool IsAlpha
	{
		get { return season_type < 0; }
	}

	public bool IsBeta
	{
		get { return season_type == 0; }
	}
}
