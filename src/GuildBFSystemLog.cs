/// <summary>A guild war field log line of the war itself (its end ...), by text key.</summary>
public class GuildBFSystemLog : GuildBFLog
{
	readonly string key;

	public GuildBFSystemLog(string key) : base(null)
	{
		this.key = key;
	}

	public override string text
	{
		get { return Localization.Localize(key); }
	}
}
