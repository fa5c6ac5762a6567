/// <summary>The graphics quality the shaders run at.</summary>
public enum SpecMode
{
	NONE = 0,
	LOW,
	HIGH,
}
