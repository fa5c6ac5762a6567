/// <summary>
/// One row of the level balance table (text/data/levelBalance.txt): the factors that scale a
/// monster's attack, defence and hp for a boss type, mode and difficulty, a theme, a stage and so
/// on. A factor the row leaves out stays 1 (no change).
/// </summary>
public class sStatusRate : JsonParser<sStatusRate>
{
	public float atk = 1f;
	public float def = 1f;
	public float hp = 1f;
}
