using UnityEngine;

/// <summary>
/// The bar under a chat list that shows the newest line while the player has scrolled up; a tap
/// scrolls the list (rootParent) to the bottom.
/// </summary>
public class NewChatPreview : MonoBehaviour
{
	public UILabel nickLabel;
	public UILabel messageLabel;
	public UITexture thumbnail;
	/// <summary>The chat list the preview belongs to.</summary>
	public GameObject rootParent;

	public void SetData(long usn, string nick, string message, string imgURL, int character, int enchantLv)
	{
		if (nickLabel != null)
			nickLabel.text = nick;
		if (messageLabel != null)
			messageLabel.text = message;
		if (thumbnail != null)
			CommonUtil.SetCharacterTexture(thumbnail, character, enchantLv, false);
	}

	[NGUIEventHandler]
	private void OnClick()
	{
		if (rootParent != null)
			rootParent.SendMessage("SetMaxScrollBarPos", SendMessageOptions.DontRequireReceiver);
		gameObject.SetActive(false);
	}
}
