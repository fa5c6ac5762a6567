/// <summary>
/// What a character info screen shows. The value doubles as the view slot (1-based) that
/// LobbyCharacterView.LoadCharacter takes, so PET loads into the first slot.
/// </summary>
public static class CHARACTER_INFO_KIND
{
	public const int CHARACTER = 0;
	public const int PET = 1;
}
