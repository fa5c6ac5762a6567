/// <summary>One defender of a guild war tile, as the capture member list gives it: the player, its guild and its team.</summary>
public class uDefenderdata
{
	public long _usn;
	public string _nick = string.Empty;
	public string _img_url = string.Empty;
	public int _ctype;
	public int _costume_id;
	public string _guildName = string.Empty;
	public int _guildLevel;
	public CharacterData _deck1;
	public CharacterData _deck2;
	public CharacterData _deck3;
	public PetData _petData;
}
