/// <summary>
/// Error codes of the platform's channel connect answer (Failed_ConnectToChannel.errorCode) that
/// the title screen handles: the channel account is new, or it is already joined to another player.
/// The numbers are chosen (the platform layer here never sends them).
/// </summary>
public static class NetErrorCode
{
	public const int CONNECT_CHANNEL_OPTION_NEW_CHANNELID = 3001;
	public const int CONNECT_CHANNEL_OPTION_USED_CHANNELID = 3002;
}
