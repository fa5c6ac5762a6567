/*
 * One level-up override: SkillData.SetSkillLevel sets the field named by fieldName from the text
 * in value.
 */
using UnityEngine;

[System.Serializable]
public class SkillLevelElement {
    public SkillLevelElement() { }

    public memberDataType dataType;
    public string fieldName;
    public int selectedSubElement;
    public string subFieldName;
    public string value;    
}
