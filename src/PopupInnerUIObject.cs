using UnityEngine;

/// <summary>
/// The extra block of PopupUI's OK/Cancel popup that shows a cost message with a currency icon and
/// an amount (for example the gold the player holds next to an unlock price).
/// </summary>
[AddComponentMenu("Script/UI/newLobby/popup/PopupInnerUIObject")]
public class PopupInnerUIObject : MonoBehaviour
{
	/// <summary>What the block shows: the message, the icon's sprite name and the amount.</summary>
	public class PopupInnerUIStyle
	{
		public string message = string.Empty;
		public string iconName = string.Empty;
		public int numValue;
	}

	public UILabel messageLabel;
	public UISprite icon;
	public UILabel numLabel;

	public void SetStyle(PopupInnerUIStyle style)
	{
		messageLabel.text = style.message;
		icon.spriteName = style.iconName;
		icon.gameObject.SetActive(!string.IsNullOrEmpty(style.iconName));
		numLabel.text = string.Format("{0:#,###0}", style.numValue);
	}
}
