using UnityEngine;

/// <summary>One skill look of a model: the material that a skill signal of this name puts on the model.</summary>
[System.Serializable]
public class SkillMaterialData
{
	public string Name = string.Empty;
	public Material Material;
}
