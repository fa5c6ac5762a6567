// Replaces NGUI (the Unity UI library, no registry serves it): UISprite, a widget showing one
// named sprite of an atlas.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	public UISpriteData GetAtlasSprite()
	{
		return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
	}

	/// <summary>Inner border of the sprite: left, bottom, right, top.</summary>
	public Vector4 border
	{
		get
		{
			UISpriteData sd = GetAtlasSprite();
			return sd == null ? Vector4.zero : new Vector4(sd.borderLeft, sd.borderBottom, sd.borderRight, sd.borderTop);
		}
	}

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData sd = GetAtlasSprite();
		if (sd == null) return;
		int w = sd.width + sd.paddingLeft + sd.paddingRight;
		int h = sd.height + sd.paddingTop + sd.paddingBottom;
		if ((mType == Type.Simple || mType == Type.Filled) && w > 0 && h > 0) SetSize(w, h);
	}
}
