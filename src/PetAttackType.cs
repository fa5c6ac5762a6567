/// <summary>Which stat a pet's normal skill raises (its attack type icon).</summary>
public enum PetAttackType
{
	None = 0,
	Attack = 1,
	Defense = 2,
	HP = 3,
}
