/// <summary>
/// Allowed error margin, in percent, that the game room server uses when it checks reported values
/// (marshalled by grmar as a 16-bit value). The game only passes it through.
/// </summary>
public enum eErrorRangePercent
{
	None = 0,
}
