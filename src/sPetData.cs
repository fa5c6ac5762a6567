/*
 * Pet character data that adds a rare grade, bound to the "rare_grade" property.
 */
#region

using System;
using UnityEngine;

#endregion

[Serializable]
public class sPetData : sCharacterData {
    [Monster.PropertyInt("rare_grade")] public int rare_grade;
}
