/// <summary>Slots of a LobbyCharacterView that guild screens load a character into.</summary>
public static class CharacterIconType
{
	/// <summary>The single character of a small view.</summary>
	public const int THUMBNAIL = 1;
}
