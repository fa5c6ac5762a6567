/*
 * Serializable set of one icon GameObject and its icon, line and summons sprites; Reset hides the
 * line and summons overlays.
 */
using UnityEngine;

[System.Serializable]
public class SpriteIconObject
{
    public GameObject gameObject;
	public UISprite iconSprite;
	public UISprite lineSprite;
	public UISprite summonsSprite;

	public void Reset()
	{
		lineSprite.gameObject.SetActive(false);
		summonsSprite.gameObject.SetActive(false);
	}

	~SpriteIconObject()
	{
		gameObject = null;
		iconSprite = null;
		lineSprite = null;
		summonsSprite = null;
	}
}
