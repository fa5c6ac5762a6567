/*
 * Shows one soul stone slot. SetData shows an item's icon, enchant level and lock badge, or an
 * empty state, and Lock marks the slot as unavailable. A click calls the custom callback set by
 * SetClickEvent with the slot and direction; with no callback, it opens the stone's tooltip.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/popup/SoulStoneInfoSlot")]
public class SoulStoneInfoSlot : MonoBehaviour
{
	public delegate void			OnClickEvent(int slot, int direction);
	
	public UITexture				iconTexture_;
	public UILabel					labelEnchantLevel_;
	
	public UISprite					lockIcon_;
	public GameObject				labelBlank_;

	public UISprite spriteIconLock;
	
	private SoulStoneItem			item_;
	private CharacterData			charData_;
	private OnClickEvent			onClickEvent_;
	private int						direction_;
	/// <summary>
	/// Stays -1 until SetClickEvent assigns a slot.
	/// </summary>
	private int						slot_ = -1;
	private TextAnchor				tooltipAlignment_ = TextAnchor.MiddleRight;
	
	public void SetClickEvent(OnClickEvent clickEvent, int slot, int direction)
	{
		onClickEvent_ = clickEvent;
		slot_ = slot;
		direction_ = direction;
	}
	
	/// <summary>
	/// Every call first hides the slot-lock icon and shows the blank marker. A null item also hides
	/// the icon, level and lock badge, so Lock must call this first and then override the first
	/// two.
	/// </summary>
	public void SetData(SoulStoneItem item, CharacterData charData, TextAnchor tooltipAlignment = TextAnchor.MiddleRight)
	{
		item_ = item;
		charData_ = charData;
		tooltipAlignment_ = tooltipAlignment;
		
		if(null != lockIcon_)
		{
			lockIcon_.gameObject.SetActive(false);
		}
		if(null != labelBlank_)
		{
			labelBlank_.SetActive(true);
		}
		
		if(null == item_)
		{
			iconTexture_.gameObject.SetActive(false);
			if(null != labelEnchantLevel_)
			{
				labelEnchantLevel_.gameObject.SetActive(false);
			}
			if(null != spriteIconLock)
			{
				spriteIconLock.gameObject.SetActive(false);
			}
		}
		else
		{
			iconTexture_.gameObject.SetActive(true);
			CommonUtil.SetExtendEquipTexture(iconTexture_, item_.data.iconpath);
			// 강화 수치
			if(null != labelEnchantLevel_)
			{
				labelEnchantLevel_.gameObject.SetActive(true);
				if(0 < item_.enchant_lv)
				{
					// A positive level shows as "+n", such as "+4"; zero or below leaves the label
					// empty.
					labelEnchantLevel_.text = "+" + item.enchant_lv.ToString();
				}
				else
				{
					labelEnchantLevel_.text = string.Empty;
				}
			}
			if(null != spriteIconLock)
			{
				spriteIconLock.gameObject.SetActive(item.isLock);
			}
		}
	}
	
	/// <summary>
	/// Empties the slot through SetData, then swaps the blank marker for the slot-lock icon.
	/// </summary>
	public void Lock()
	{
		SetData(null, null);
		
		if(null != labelBlank_)
		{
			labelBlank_.SetActive(false);
		}
		if(null != lockIcon_)
		{
			lockIcon_.gameObject.SetActive(true);
		}
	}
	
	[NGUIEventHandler]
	private void OnClick()
	{
		// 커스텀 클릭 이벤트가 있으면 그걸 호출하고 리턴시킨다.
		if(null != onClickEvent_)
		{
			onClickEvent_(slot_, direction_);
			return;
		}
		
		// With no custom callback, only a filled slot reacts, showing the tooltip at this slot's
		// position with the stored alignment and playing a click sound.
		if(null != item_)
		{
			TooltipUI.ShowSoulStoneToolTip(charData_, item_, transform.position.x, transform.position.y, tooltipAlignment_);
			AudioManager.PlaySFX("click_01");
		}
	}
}
