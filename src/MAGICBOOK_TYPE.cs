/// <summary>How a magic book is used: on a tile chosen on the field (REMOTE) or on the whole side at once (PARTY).</summary>
public enum MAGICBOOK_TYPE
{
	NONE = 0,
	REMOTE = 1,
	PARTY = 2,
}
