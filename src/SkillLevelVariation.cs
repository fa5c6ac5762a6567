/*
 * Groups the overrides that SkillData.SetSkillLevel applies when this level matches the requested
 * one.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SkillLevelVariation {
    public SkillLevelVariation() { }
    public int level;
    public List<SkillLevelElement> elements;
}
