/// <summary>
/// Exchange shop kinds; NON is 0, and MAX equals 4 as an end marker.
/// </summary>
public enum EXCHANGESHOPTYPE
{
	NON,
	MIHO,
	RAIDE,
	MINA,
	MAX
}
