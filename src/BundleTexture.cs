using UnityEngine;

/// <summary>
/// Shows a picture from the asset bundles (AssetBundleLoader) on the UITexture of its object, with
/// the optional separate alpha picture the game's textures come with.
/// </summary>
[RequireComponent(typeof(UITexture))]
[AddComponentMenu("Script/UI/Common/BundleTexture")]
public class BundleTexture : MonoBehaviour
{
	private UITexture uiTexture_;
	private string mainTexturePath_ = string.Empty;

	public UITexture uiTexture
	{
		get
		{
			if (null == uiTexture_)
				uiTexture_ = GetComponent<UITexture>();
			return uiTexture_;
		}
	}

	/// <summary>The path of the picture shown, or empty.</summary>
	public string mainTexturePath
	{
		get { return mainTexturePath_; }
	}

	/// <summary>
	/// Shows the picture at path (e.g. "ui/bg/x.png"), with the alpha picture at alphaPath when one
	/// is given. A missing picture leaves the texture empty.
	/// </summary>
	public void LoadTexture(string path, string alphaPath = "")
	{
		mainTexturePath_ = null == path ? string.Empty : path;
		uiTexture.mainTexture = string.IsNullOrEmpty(path) ? null : AssetBundleLoader.Load<Texture>(path);
		uiTexture.alphaTexture = string.IsNullOrEmpty(alphaPath) ? null : AssetBundleLoader.Load<Texture>(alphaPath);
	}

	/// <summary>
	/// Lets go of the pictures.
	/// </summary>
	public void Dispose()
	{
		uiTexture.mainTexture = null;
		uiTexture.alphaTexture = null;
		mainTexturePath_ = string.Empty;
	}

	public void MakePixelPerfact()
	{
		uiTexture.MakePixelPerfect();
	}
}
