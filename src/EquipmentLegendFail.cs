/*
 * Holds inspector references to a message label, a GameObject and two
 * EquipmentEnchantResultAbility rows.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/enchant/EquipmentLegendFail")]
public class EquipmentLegendFail : MonoBehaviour {
    public UILabel msgLabel;
	public GameObject offObj;
	public EquipmentEnchantResultAbility _equipentBefore;
    public EquipmentEnchantResultAbility _equipentAfter;
}
