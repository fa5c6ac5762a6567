/*
 * Shows a reward box as either closed or open, with an optional fading light and a
 * CustomEffectComponent effect. Awake starts the box closed with its button disabled. Callers then
 * open it and enable the button, and a click forwards the box to the parent's SelectItem handler.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/game/StageResultRewardBox")]
public class StageResultRewardBox : MonoBehaviour
{
	public UISprite openSprite;
	public UISprite closeSprite;
	public UIButton button;

	public UISprite lightSprite;
	public CustomEffectComponent customEffect;

	void Awake()
	{
		if(button != null)
			button.isEnabled = false;

		Close();
	}

	/// <summary>
	/// When showLight is false, the light and the effect stay as Close left them.
	/// </summary>
	public void Open(bool showLight)
	{
		openSprite.color = Color.white;
		openSprite.gameObject.SetActive(true);
		closeSprite.gameObject.SetActive(false);

		if(showLight)
		{
			lightSprite.gameObject.SetActive(true);
			// Old tweens are cleared so that each open restarts the fade from alpha 0.
			CommonUtil.ClearTweens(lightSprite.gameObject);
			CommonUtil.AddTweenAlpha(lightSprite.gameObject, 0f, 1f, 0.5f, 0f);

			if(customEffect != null)
			{
				customEffect.Destroy();
				customEffect.Play();
			}
		}
	}

	public void OpenWithEffectPath(string path, bool showLight)
	{
		openSprite.color = Color.white;
		openSprite.gameObject.SetActive(true);
		closeSprite.gameObject.SetActive(false);

		if(showLight)
		{
			lightSprite.gameObject.SetActive(true);
			CommonUtil.ClearTweens(lightSprite.gameObject);
			CommonUtil.AddTweenAlpha(lightSprite.gameObject, 0f, 1f, 0.5f, 0f);
		}

		// Unlike Open, the effect here does not depend on showLight. An empty path leaves the
		// effect destroyed and not replayed.
		if(customEffect != null)
		{
			customEffect.Destroy();

			if(! string.IsNullOrEmpty( path ) )
			{
				customEffect.prefab = null;
				customEffect.prefabBundlePath = path;
				customEffect.Play();
			}
		}
	}

	public void OpenDisabled()
	{
		Open(false);
		// The grey tint must come after Open, because Open resets the color to white.
		openSprite.color = new Color(0.5f,0.5f,0.5f,1f);
	}

	public void Close()
	{
		if(customEffect != null)
			customEffect.Stop();

		openSprite.gameObject.SetActive(false);
		closeSprite.gameObject.SetActive(true);
		lightSprite.gameObject.SetActive(false);
	}

	public void EnableButton(bool enable)
	{
		if(button != null)
			button.isEnabled = enable;
	}

	void OnClick()
	{
		// Unity's SendMessage reports an error by default if no component on the parent has a
		// SelectItem method.
		transform.parent.SendMessage("SelectItem", this);
	}
}
