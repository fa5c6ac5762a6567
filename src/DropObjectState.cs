/// <summary>The life of a dropped object.</summary>
public enum DropObjectState
{
	IDLE = 0,
	MOVE,
	END,
}
