using UnityEngine;
using System.Collections;

/// <summary>
/// A player's picture on the UITexture of its object: the profile image at a URL when the player
/// has one, or else the picture of a character (with its enchant level).
/// </summary>
[RequireComponent(typeof(UITexture))]
[AddComponentMenu("Script/UI/Common/ThumbnailImage")]
public class ThumbnailImage : MonoBehaviour
{
	private string url_ = string.Empty;
	private int character_;
	private int enchantLv_;
	private bool pending_;

	/// <summary>
	/// Shows the image now (a URL image arrives once downloaded; the character picture stays
	/// until then).
	/// </summary>
	public void SetData(string url, int character, int enchantLv)
	{
		Store(url, character, enchantLv);
		Apply();
	}

	/// <summary>
	/// As SetData, applied at the next Update, for an object that is being set up or shown.
	/// </summary>
	public void SetData_AfterUpdate(string url, int character, int enchantLv)
	{
		Store(url, character, enchantLv);
		pending_ = true;
	}

	private void Store(string url, int character, int enchantLv)
	{
		url_ = null == url ? string.Empty : url;
		character_ = character;
		enchantLv_ = enchantLv;
	}

	private void Update()
	{
		if (pending_)
			Apply();
	}

	private void OnEnable()
	{
		if (pending_)
			Apply();
	}

	private void Apply()
	{
		UITexture texture = GetComponent<UITexture>();
		StopCoroutine("LoadProfileImage");

		if (character_ > 0)
			CommonUtil.SetCharacterTexture(texture, character_, enchantLv_, false);
		else
			texture.mainTexture = null;

		// A URL image is fetched only while the object is active; otherwise it waits for OnEnable.
		pending_ = !string.IsNullOrEmpty(url_) && !gameObject.activeInHierarchy;
		if (!string.IsNullOrEmpty(url_) && gameObject.activeInHierarchy)
			StartCoroutine("LoadProfileImage", url_);
	}

	private IEnumerator LoadProfileImage(string url)
	{
		WWW www = new WWW(url);
		yield return www;

		// On error the character picture stays.
		if (null == www.error && url == url_)
			GetComponent<UITexture>().mainTexture = www.texture;
	}
}
