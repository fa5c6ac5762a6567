/// <summary>
/// Which list of a CharacterEquipSkillData a LevelVariation or a SkillLevelElement points into.
/// </summary>
public enum memberDataType
{
	AnimationSignalData,
	EffectData,
	SoundData,
	SkillData,
	PassiveSKillData,
	LeaderSkillData,
	ProjectileData,
}
