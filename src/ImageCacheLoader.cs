using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Downloads players' profile pictures by URL onto a UITexture, keeping each picture under a key
/// (the player's id) so that it is fetched once per run. The texture's object is shown once its
/// picture is set; an empty URL leaves it as it is.
/// </summary>
public class ImageCacheLoader : GlobalReferencingMonoBehaviour<ImageCacheLoader>
{
	private Dictionary<string, Texture> cache_ = new Dictionary<string, Texture>();

	/// <summary>
	/// Puts the picture at url on target. With a cacheKey, a picture already fetched under that key
	/// is used at once; an empty key always downloads and keeps nothing.
	/// </summary>
	public void LoadImage(string url, UITexture target, string cacheKey)
	{
		if (string.IsNullOrEmpty(url) || null == target)
			return;

		Texture cached;
		if (!string.IsNullOrEmpty(cacheKey) && cache_.TryGetValue(cacheKey, out cached) && null != cached)
		{
			Show(target, cached);
			return;
		}

		StartCoroutine(Download(url, target, cacheKey));
	}

	/// <summary>
	/// Forgets every picture (on return to the title, where another account may log in).
	/// </summary>
	public void Reset()
	{
		StopAllCoroutines();
		cache_.Clear();
	}

	private IEnumerator Download(string url, UITexture target, string cacheKey)
	{
		WWW www = new WWW(url);
		yield return www;

		// A failed download leaves the texture as it was.
		if (null != www.error || null == www.texture)
			yield break;

		if (!string.IsNullOrEmpty(cacheKey))
			cache_[cacheKey] = www.texture;

		// The target may have gone while the picture was on its way.
		if (null != target)
			Show(target, www.texture);
	}

	private static void Show(UITexture target, Texture texture)
	{
		target.mainTexture = texture;
		target.gameObject.SetActive(true);
	}
}
