/// <summary>Ways a unit moves on the navigation mesh.</summary>
public static class Locomotion
{
	/// <summary>Navigation-mesh area masks.</summary>
	public enum LocomotionType
	{
		GROUND = 1,
	}
}
