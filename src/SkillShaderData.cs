using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The skill looks of a model (a component on the model's prefab): the materials its skills switch the
/// model to, by name. ShaderController picks one when a skill signal names it.
/// </summary>
public class SkillShaderData : MonoBehaviour
{
	public List<SkillMaterialData> datas = new List<SkillMaterialData>();

	/// <summary>The look of that name, or null when the model has none.</summary>
	public SkillMaterialData FindData(string name)
	{
		if (string.IsNullOrEmpty(name))
			return null;
		return datas.Find(x => x != null && x.Name == name);
	}
}
