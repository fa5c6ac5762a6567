/// <summary>
/// Chat server kinds: normal is 0, guild is 1.
/// </summary>
public enum ChatServerType
{
	Normal,
	Guild
}
