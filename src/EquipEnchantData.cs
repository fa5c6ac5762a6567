/*
 * Holds an equipment ability type with its list of integer values.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class EquipEnchantData
{
    public EquipAbilityType abilityType;
    public List<int> valueList = new List<int>();
}
