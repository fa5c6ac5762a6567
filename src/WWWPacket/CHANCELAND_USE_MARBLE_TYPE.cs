namespace WWWPacket
{
	/// <summary>What a chance-land marble was spent on, as the use log records it.</summary>
	public enum CHANCELAND_USE_MARBLE_TYPE
	{
		REVIVAL = 1,
		RECOVERY = 2,
		BUFF = 3,
	}
}
