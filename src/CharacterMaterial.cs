using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The materials of a character's model: a skill may put another material on it for a while
/// (ChangeMaterial, RestoreMaterial), petrification greys it, and the blend colour of hits can be
/// switched on.
/// </summary>
public class CharacterMaterial : MonsterMaterial
{
	public Color petrificationColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	private readonly Dictionary<Renderer, Material[]> saved_ = new Dictionary<Renderer, Material[]>();
	private readonly Dictionary<Material, Color> colors_ = new Dictionary<Material, Color>();
	private bool blendColor_;

	public bool isEnableBlendColor
	{
		get { return blendColor_; }
		set
		{
			blendColor_ = value;
			foreach (Material m in Materials)
				if (m != null)
					m.SetFloat("_EnableBlendColor", value ? 1f : 0f);
		}
	}

	/// <summary>Every renderer of the model shows material until RestoreMaterial.</summary>
	public void ChangeMaterial(Material material)
	{
		if (material == null)
			return;
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
		{
			if (!saved_.ContainsKey(r))
				saved_[r] = r.materials;
			Material[] changed = new Material[Mathf.Max(1, r.materials.Length)];
			for (int i = 0; i < changed.Length; ++i)
				changed[i] = material;
			r.materials = changed;
			r.material = material;
		}
	}

	public void RestoreMaterial()
	{
		foreach (KeyValuePair<Renderer, Material[]> pair in saved_)
		{
			if (pair.Key == null)
				continue;
			pair.Key.materials = pair.Value;
			pair.Key.material = pair.Value.Length > 0 ? pair.Value[0] : null;
		}
		saved_.Clear();
	}

	public void StartPetrificationShader()
	{
		foreach (Material m in Materials)
		{
			if (m == null || colors_.ContainsKey(m))
				continue;
			colors_[m] = m.color;
			m.color = petrificationColor;
		}
	}

	public void StopPetrificationShader()
	{
		foreach (KeyValuePair<Material, Color> pair in colors_)
			pair.Key.color = pair.Value;
		colors_.Clear();
	}
}
