// Replaces NGUI (the Unity UI library, no registry serves it): UITexture, a widget showing a
// whole texture (with an optional separate alpha texture).
using UnityEngine;

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	[SerializeField] Texture mAlphaTexture;
	[SerializeField] Material mMat;
	[SerializeField] Shader mShader;
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public Texture mainTexture
	{
		get { return mTexture != null ? mTexture : (mMat != null ? mMat.mainTexture : null); }
		set { mTexture = value; }
	}

	public Texture texture { get { return mainTexture; } }

	/// <summary>Separate texture holding the image's transparency.</summary>
	public Texture alphaTexture
	{
		get { return mAlphaTexture; }
		set { mAlphaTexture = value; }
	}

	public Material material { get { return mMat; } set { mMat = value; } }

	public Shader shader
	{
		get { return mShader != null ? mShader : (mMat != null ? mMat.shader : null); }
		set { mShader = value; }
	}

	public Rect uvRect
	{
		get { return mRect; }
		set { mRect = value; }
	}

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		Texture tex = mainTexture;
		if (tex == null) return;
		int w = Mathf.RoundToInt(tex.width * mRect.width);
		int h = Mathf.RoundToInt(tex.height * mRect.height);
		if (w > 0 && h > 0) SetSize(w, h);
	}
}
