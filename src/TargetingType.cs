/// <summary>Which enemy an AI picks as its target.</summary>
public enum TargetingType
{
	None = 0,
	Closest,
	LowHP,
	HighHP,
	LowHPRate,
	HighHPRate,
	LowMaxHP,
	HighMaxHP,
	LowAtk,
	HighAtk,
	LowDef,
	HighDef,
}
