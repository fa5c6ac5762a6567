/// <summary>
/// Control modes; MAX equals 3, the count of real modes.
/// </summary>
public enum CTRL_STATE
{
	Touch,
	Pad,
	Auto,
	MAX
}
