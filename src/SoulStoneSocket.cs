using UnityEngine;

/// <summary>
/// One of a character's stone sockets on the soul stone screen: shows the stone set in it, or an
/// empty socket, and hands the stone to the handler on a tap.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/popup/SoulStoneSocket")]
public class SoulStoneSocket : MonoBehaviour
{
	public delegate void SelectHandler(SoulStoneItem item);

	public UITexture iconTexture_;
	public UILabel enchantLvLabel_;
	public GameObject emptyObj_;

	private SoulStoneItem item_;
	private SelectHandler handler_;

	/// <summary>item null empties the socket; handler null makes it ignore taps.</summary>
	public void SetData(SoulStoneItem item, SelectHandler handler)
	{
		item_ = item;
		handler_ = handler;

		bool has = item_ != null && item_.data != null;
		iconTexture_.gameObject.SetActive(has);
		emptyObj_.SetActive(!has);
		enchantLvLabel_.text = has && item_.enchant_lv > 0 ? "+" + item_.enchant_lv : string.Empty;
		if (has)
		{
			CommonUtil.SetExtendEquipTexture(iconTexture_, item_.data.iconpath);
		}
	}

	[NGUIEventHandler]
	private void OnClick()
	{
		if (item_ != null && handler_ != null)
		{
			AudioManager.PlaySFX("click_01");
			handler_(item_);
		}
	}
}
