/// <summary>What an equipment training step raises (equipment training table's training_type).</summary>
public enum TRAING_EQUIP_TYPE
{
	TYPE_DAN_UP = 1,
	TYPE_ABILITY = 2,
}
