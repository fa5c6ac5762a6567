/// <summary>How a character reacts to being tapped.</summary>
public enum ClickTouchState
{
	None = 0,
	Dim,
}
