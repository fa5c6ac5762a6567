namespace VoiceTalk.GuildOccupy
{
	/// <summary>Where the guild war's voice talk room connection stands (GuildOccupyVoiceTalkController.State).</summary>
	public enum GuildOccupyVoiceTalkConnectionState
	{
		Initial,
		Joining,
		Joined,
		Fail,
		Leaving,
		Leaved,
	}
}
