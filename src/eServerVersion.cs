/// <summary>
/// Version tag of the game room server protocol (marshalled by grmar as a 16-bit value). The game
/// only passes it through.
/// </summary>
public enum eServerVersion
{
	None = 0,
}
