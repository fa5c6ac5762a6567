/// <summary>The theme a monster is weak against.</summary>
public enum OppositeTheme
{
	None = 0,
}
