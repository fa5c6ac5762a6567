using UnityEngine;

/// <summary>A character's place in a side of the PvP round intro (LevelRoundUIPanel_pvp holds one
/// group per side); the intro shows or hides the group as a whole.</summary>
[AddComponentMenu("Script/UI/InGame/NewPVPInGameSlot")]
public class NewPVPInGameSlot : MonoBehaviour
{
}
