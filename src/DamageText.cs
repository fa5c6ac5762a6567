using UnityEngine;

/// <summary>
/// The pivot over a monster where its score and coin texts rise: Init puts the text prefab
/// (ui/ScoreText.prefab, ui/CoinText.prefab) under it, and hudText shows each new value.
/// </summary>
public class DamageText : MonoBehaviour
{
	public HUDText hudText;

	public void Init(GameObject textPrefab)
	{
		GameObject go = NGUITools.AddChild(gameObject, textPrefab);
		hudText = go.GetComponentInChildren<HUDText>();
		if (hudText == null)
			hudText = go.AddComponent<HUDText>();
	}
}
