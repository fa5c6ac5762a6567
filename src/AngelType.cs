/// <summary>
/// Where a character is in use, as bit numbers of a use mask (1 &lt;&lt; value): the arena attack
/// team, the arena defence team, the guild battle advance team. CHAR_MAX counts them.
/// </summary>
public enum AngelType
{
	CHAR_ATTACK = 0,
	CHAR_DEFENCE,
	CHAR_ADVATNCE,
	CHAR_MAX,
}
