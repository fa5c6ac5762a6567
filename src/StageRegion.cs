/// <summary>
/// The regions of the stage map, in the order the map walks them (CommonUtil tests ranges of this
/// order): the five worlds at easy, normal and hard, then Despair, Heaven, Orient, Destruction, the
/// chaos regions, and last the regions outside the main walk (the crack regions are 90 and 91,
/// as CommonUtil.GetLastStageIndex tests them).
/// </summary>
public enum StageRegion
{
	Easy_Frontier = 0,
	Easy_Swamp,
	Easy_Fortress,
	Easy_Lava,
	Easy_Mineral,
	Normal_Frontier,
	Normal_Swamp,
	Normal_Fortress,
	Normal_Lava,
	Normal_Mineral,
	Hard_Frontier,
	Hard_Swamp,
	Hard_Fortress,
	Hard_Lava,
	Hard_Mineral,
	Easy_Despair,
	Normal_Despair,
	Hard_Despair,
	Easy_Heaven,
	Normal_Heaven,
	Hard_Heaven,
	Easy_Orient,
	Normal_Orient,
	Hard_Orient,
	Easy_Destruction,
	Normal_Destruction,
	Hard_Destruction,
	Mineral_Chaos,
	Lava_Chaos,
	Swamp_Chaos,
	CRACK_FIRST = 90,
	CRACK_SECOND,
	Easy_Event,
	Borderline,
}
