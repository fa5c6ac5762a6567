/*
 * Asks whether to spend the enchant-assist item on a beyond-enchant. It shows how many are needed
 * and how many are owned, and enables the use button only when enough are owned. The three
 * properties query singletons on every read, so each value is recomputed each time it is used. The
 * use button tells EnchantMain to use the item before closing. The close button clears the stored
 * listener and method name first, while the enchant button closes with them still set.
 */
using UnityEngine;

public class PopupUIBeyondEnchantAssist : AbstractPopupUI<PopupUIBeyondEnchantAssist>
{
	#region Inspector Public
		public UILabel _labelExplain;
		public UILabel _labelHaveItemCount;
		public UISprite _spriteHaveIcon;
		public UISprite _spriteUseIcon;
		public UIButton _useButton;
	#endregion
	#region Private Property
		/// <summary>
		/// 초월 강화 보조 아이템
		/// </summary>
		private MaterialData _enchantAssistItem
		{
			get
			{
				// Returns null when the manager is missing; InitUI then logs an error and leaves
				// the UI untouched.
				if (EnchantMaterialDataManager.instance != null)
					return EnchantMaterialDataManager.instance.GetEnchantMaterialData(CommonConst.EnchantAssistItemID);
				return null;
			}
		}
		/// <summary>
		/// 초월 강화 보조 아이템 보유 개수
		/// </summary>
		private int _currentHaveEnchantAssitItem
		{
			get
			{
				if (FriendManager.instance != null && FriendManager.instance.myData != null && FriendManager.instance.myData.MaterialList != null)
				{
					// Takes the StackCnt of the first material with the assist item id, and 0 when
					// there is none or any object on the path is null.
					var data = FriendManager.instance.myData.MaterialList.Find(x => x.ItemID == CommonConst.EnchantAssistItemID);
					return (data != null) ? data.StackCnt : 0;
				}
				return 0;
			}
		}
		/// <summary>
		/// 초월 강화 보조 아이템 필요 개수
		/// </summary>
		private int _necessaryEnchantAssistItemCount
		{
			get
			{
				if (EnchantMain.instance != null)
					return EnchantMain.instance.GetNecessaryEnchantAssistItemCount();
				return 0;
			}
		}
	#endregion

	#region Base
		public override void OnShow(GameObject eventListener = null, string methodName = "")
		{
			base.OnShow(eventListener, methodName);

			InitUI();
		}
	#endregion

	private void InitUI()
	{
		if (_enchantAssistItem == null)
		{
			Debug.LogError("초월 강화 보조 아이템 데이터가 등록되어 있지 않습니다. ItemID = " + CommonConst.EnchantAssistItemID);
			return;
		}
		// Any exception is logged, and labels not yet set keep their previous values.
		try
		{
			// For example, needing 3 and owning 2 disables the button and shows the count in red.
			// Owning 0 always disables it, even when 0 are needed.
			bool isEnableUseItem = (0 < _currentHaveEnchantAssitItem && _necessaryEnchantAssistItemCount <= _currentHaveEnchantAssitItem);
			_labelExplain.text = string.Format(Localization.Localize("BEYOND_ENCHANT_ASSIST_EXPLAIN"), _necessaryEnchantAssistItemCount);
			_labelHaveItemCount.text = _currentHaveEnchantAssitItem.ToString();
			_labelHaveItemCount.color = (isEnableUseItem) ? Color.white : Color.red;
			_spriteHaveIcon.spriteName = _spriteUseIcon.spriteName = CommonConst.EnchantAssistItemSpriteName;
			_useButton.isEnabled = isEnableUseItem;
		}
		catch (System.Exception e)
		{
			Debug.LogError(e);
		}
	}
	protected override void OnClose()
	{
		base.OnClose();
	}

	#region UI Event
		private void OnClickToClose()
		{
			this.eventListener_ = null;
			this.methodName_ = string.Empty;
			OnClose();
		}
		/// <summary>
		/// 초월 강화 보조 버튼 눌렀을 경우
		/// </summary>
		private void OnClickToEnchantUseAssistItem()
		{
			EnchantMain.instance.SetUseEnchantAssistItem(true);
			OnClose();
		}
		/// <summary>
		/// 강화 버튼 눌렀을 경우
		/// </summary>
		private void OnClickToEnchant()
		{
			OnClose();
		}
	#endregion
}
