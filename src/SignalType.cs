/// <summary>What an animation event asks for; carried in the event's intParameter.</summary>
public enum SignalType
{
	Effect = 0,
	Skill,
	Sound,
	OnOff,
	Avoid,
	AniSpeed,
	SaveTargetPos,
	SavePos,
	ScaleEffect,
	ScaleEffectPos,
	ScelaEffectTarget,
	ScaleEffectTargetPos,
	ScaleEffectSaveTargetPos,
	WarpToSavePos,
	ShakeCamera,
	ChangeMaterial,
	PropAttack,
	ChildPropOnOff,
	BuffAction,
	CutScene,
}
