/*
 * Shows one equipment slot on the exchange screen, either a required source or the reward. The two
 * SetData overloads that take an ExchangeSourceData fill the icon, the count label, the colliders
 * and the button state. The four-argument overload also stores a click callback and a slot number.
 * OnClickSlot sends these back with the source's id list and remaining count, and OnTextureClick
 * shows the source's tooltip text.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Script/UI/newLobby/Event/Exchange/EventExchangeEquipSlot")]
public class EventExchangeEquipSlot : MonoBehaviour
{
	public UITexture texIcon_;
	public BoxCollider2D texCollider_;
	public UILabel labelCount_;
	public RewardIcon icon_;

	/// <summary>
	/// Gets the source id list, the remaining needed count and the slot number. Only the
	/// four-argument SetData assigns it, so a slot filled through any other overload ignores
	/// clicks.
	/// </summary>
	private System.Action<List<int>, int, int> clickListener_;
	
	// 必要装備ID
	private int equipId_ = 0;
	private ExchangeSourceData data_;
	// 一回の交換時に必要な数
	private int needCount_;
	private int slotNumber_;

	public void SetData(ExchangeSourceData data, int giveCount)
	{
		// data.ids must hold at least one id. The first id is the one used for the icon and the
		// equipment lookup.
		this.equipId_ = data.ids[0];
		this.data_ = data;
		// The old icon and texture are cleared first so that a reused slot does not keep the
		// previous image when no new one is set.
		if (null != icon_) {
			icon_.DestoryIcon();
		}
		if (null != texIcon_) {
			texIcon_.mainTexture = null;
		}
		// 拡大テクスチャがあるものはそっちを優先
		if (!string.IsNullOrEmpty(data_.icon)) {
			if (null != texIcon_) {
				CommonUtil.SetExtendEquipTexture(texIcon_, "ui/equipIcons/"+data_.icon+".png");
			}
			else {
				icon_.ShowTextureIconWithTooltipData(data.type, this.equipId_, 0, TextAnchor.MiddleCenter);
			}
		}
		else {
			// アイコンが置いていない場合はiconを表示
			if (null != icon_) {
				icon_.ShowTextureIconWithTooltipData(data.type, this.equipId_, 0, TextAnchor.MiddleCenter);
			}
			else if (null != texIcon_) {
				EquipData equipData = EquipDataManager.GetEquipData(this.equipId_);
				if (equipData != null) {
					CommonUtil.SetExtendEquipTexture(texIcon_, equipData.iconpath);
				}
			}
		}
		
		// The slot's own collider is switched on each time and may be switched off again just
		// below.
		BoxCollider2D boxCollider2D = gameObject.GetComponent<BoxCollider2D>();
		if(null != boxCollider2D)
		{
			boxCollider2D.enabled = true;
		}
		
		if(null != texCollider_)
		{
			// When texIcon_ has a collider, only one of the two colliders stays enabled: the
			// texture collider if tooltip text exists, otherwise the slot's own collider.
			texCollider_.enabled = !string.IsNullOrEmpty(data_.tooltip);
			if(null != boxCollider2D)
			{
				boxCollider2D.enabled = string.IsNullOrEmpty(data_.tooltip);
			}
		}
		if (null != labelCount_) {
			labelCount_.text = string.Format(Localization.Localize("LOBBY16"), giveCount, data.need_qty);
		}
		UIButton button = transform.GetComponentInChildren<UIButton>();
		if(null != button)
		{
			// The button is disabled once the given count reaches the need. For example, need 5
			// and given 5 disables it, while given 3 leaves it enabled.
			button.isEnabled = giveCount >= data.need_qty ? false : true;
		}
		
		// For example, need 5 and given 3 leaves 2. Giving more than needed makes this zero or
		// negative.
		needCount_ = data.need_qty - giveCount;
	}
	
	public void SetData(ExchangeSourceData data, int giveCount, System.Action<List<int>, int, int>func, int slotNumber)
	{
		SetData(data, giveCount);
		this.clickListener_ = func;
		this.slotNumber_ = slotNumber;
	}
	

	public void SetData(int equipId, int count)
	{
		this.equipId_ = equipId;
		EquipData equipData = EquipDataManager.GetEquipData(this.equipId_);
		if (equipData != null) {
			CommonUtil.SetExtendEquipTexture(texIcon_, equipData.iconpath);
		}
	}
	
	public void SetData(REWARD_TYPE type, int id, int count)
	{
		// Reward display: a sprite icon with its count, and the count text written into
		// labelCount_ by the helper.
		this.icon_.ShowSpriteIconWithTooltipData(type, id, count, TextAnchor.MiddleCenter);
		CommonUtil.SetRewardCntText(type, count, ref labelCount_, true);
	}
	
	public void OnClickSlot()
	{
		if(null != this.clickListener_)
		{
			// slotNumber_ is 1-based when set by EventExchangeMain, which passes i + 1.
			this.clickListener_(this.data_.ids, this.needCount_, this.slotNumber_);
		}
	}
	
	[NGUIEventHandler()]
	private void OnTextureClick()
	{
		if (null != this.texIcon_)
		{
			Vector3 pos = this.texIcon_.transform.position;
			// The tooltip is placed at the texture's world position.
			TooltipUI.Show(this.data_.tooltip, "", pos.x, pos.y, 10f, TextAnchor.MiddleCenter);
		}
	}
}
