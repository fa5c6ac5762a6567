using Monster;

/// <summary>
/// What a failed game reply is parsed into ({"err": code, "reason": text}); WWWUtil also uses the
/// type to mark a queued reply as failed.
/// </summary>
public class ErrorPacket : IJsonPacket
{
	[PropertyInt("err")]
	public int err;

	[PropertyString("reason")]
	public string reason = string.Empty;
}
