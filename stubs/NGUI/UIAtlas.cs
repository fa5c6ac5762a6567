// Replaces NGUI (the Unity UI library, no registry serves it): UIAtlas, a named set of sprites.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	/// <summary>The sprites of the atlas (filled by whoever builds the atlas).</summary>
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name) || spriteList == null) return null;
		for (int i = 0; i < spriteList.Count; ++i)
			if (spriteList[i] != null && spriteList[i].name == name) return spriteList[i];
		return null;
	}
}
