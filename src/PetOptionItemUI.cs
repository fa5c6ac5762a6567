/*
 * Draws one pet skill slot: an icon loaded from an asset bundle path built from data.icon, a
 * description for the given enchant level, and a blind overlay when there is no data.
 */
using UnityEngine;

public class PetOptionItemUI : MonoBehaviour
{
	public UITexture icon;
	public UILabel desc;
	public GameObject blind;

	public CustomEffectComponent effect;

	public void RefreshUI(PetAbilityData data, int petEnchantLV)
	{
		if (blind != null)
		{
			// The blind is hidden first so a reused slot drops its earlier blind state.
			blind.gameObject.SetActive(false);
		}

		if (data == null)
		{
			if (blind != null)
			{
				blind.gameObject.SetActive(true);
			}

			return;
		}

		if (icon != null)
		{
			icon.mainTexture = AssetBundleLoader.Load<Texture>(string.Format("ui/skillIcons/{0}.png", data.icon));
		}

		if (desc != null)
		{
			desc.text = data.GetSkillDescription(petEnchantLV);
		}
	}

	public void PlayEffect()
	{
		if (effect != null)
		{
			// Stop before Play restarts an effect that is still running.
			effect.Stop();
			effect.Play();
		}
	}

	public void DestroyEffect()
	{
		if (effect != null && effect.prefab != null)
		{
			effect.Destroy();
		}
	}
}
