/// <summary>
/// Pet ability subtype, whose only member is PET_PASSIVE with value 0.
/// </summary>
public enum E_PET_ABILITY_SUB_TYPE
{
	PET_PASSIVE
}
