/// <summary>Names of the guild events (SharedData.guild_event_list) that guild screens check.</summary>
public static class GuildEventKey
{
	/// <summary>More ruby exchanges a day.</summary>
	public const string EXCHAGE_RUBY_COUNTUP = "EXCHAGE_RUBY_COUNTUP";
	/// <summary>Food fills the guild monster more.</summary>
	public const string FEED_SATIETYUP = "FEED_SATIETYUP";
}
