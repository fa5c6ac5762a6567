/// <summary>How an equipment piece is gained, as listed by WeaponGainPlace: in a stage, or through a quick link.</summary>
public enum eWeaponGainType
{
	STAGE_TYPE = 0,
	QUICK_LINK_TYPE = 1,
}
