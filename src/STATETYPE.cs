/// <summary>The kinds of AI state.</summary>
public enum STATETYPE
{
	NONE,
	IDLE,
	PATROL,
	HIT,
	PETMOVE,
	PARTYMOVE,
	ATTACK,
	DIE,
	REVIVE,
}
