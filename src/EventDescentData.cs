/// <summary>A descent event (by id): its title and its stages by difficulty (diff[0] the first).</summary>
public class EventDescentData
{
	public class Difficulty
	{
		public int stage;
	}

	public int id;
	public string title = string.Empty;
	public Difficulty[] diff = new Difficulty[0];
}
