using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Downloads pictures of the patch server (such as lobby banners) onto a UITexture, keeping each
/// under a number (the banner's serial) for the rest of the run, and tells the caller when the
/// picture is in place.
/// </summary>
public class TextureDownloader : GlobalReferencingMonoBehaviour<TextureDownloader>
{
	/// <summary>What a finished download reports.</summary>
	public class ImageDownloadData
	{
		public string url;
		public long key;
		public UITexture uiTexture;
		public Texture texture;
	}

	private Dictionary<long, Texture> cache_ = new Dictionary<long, Texture>();

	/// <summary>
	/// Puts the picture at url on target (at once when already fetched under key), then calls
	/// onComplete. A failed download calls nothing.
	/// </summary>
	public void LoadImage(string url, UITexture target, long key, System.Action<ImageDownloadData> onComplete)
	{
		if (string.IsNullOrEmpty(url) || null == target)
			return;

		ImageDownloadData data = new ImageDownloadData { url = url, key = key, uiTexture = target };
		Texture cached;
		if (cache_.TryGetValue(key, out cached) && null != cached)
		{
			Finish(data, cached, onComplete);
			return;
		}

		StartCoroutine(Download(data, onComplete));
	}

	public void Reset()
	{
		StopAllCoroutines();
		cache_.Clear();
	}

	private IEnumerator Download(ImageDownloadData data, System.Action<ImageDownloadData> onComplete)
	{
		WWW www = new WWW(data.url);
		yield return www;

		if (null != www.error || null == www.texture)
			yield break;

		cache_[data.key] = www.texture;
		if (null != data.uiTexture)
			Finish(data, www.texture, onComplete);
	}

	private static void Finish(ImageDownloadData data, Texture texture, System.Action<ImageDownloadData> onComplete)
	{
		data.texture = texture;
		data.uiTexture.mainTexture = texture;
		if (null != onComplete)
			onComplete(data);
	}
}
